/*
 * Runs a star-counting round: the question's number becomes that many star clones under
 * star_Parent, placed by a random pattern, dropped in by an animated intro and counted with
 * increase and decrease buttons. Questions come from deserialized JSON, or from generated dummy
 * questions in the tutorial or when no data is loaded; adaptive learning mode picks the question
 * by the adaptive manager's current difficulty and index. Question_SetUp builds the stars and
 * starts Anim_Start, which ends by clearing bool_Submitting. Anim_Submit sets that flag again,
 * animates the outcome at the jar and hands off to Question_Submit or Question_TutorialSubmit,
 * which record the answer and advance.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class GameManager_P275_Proto : GameManager_ZapZapMath
{
    #region JSON parsing and data

    /// <summary>
    /// Top-level response wrapper; its data property carries the question lists read by the rest of
    /// this class.
    /// </summary>
    public class JsonResponse_P275 : JsonResponse
    {
        public ResponseData_P275 data { get; set; }
    }

    /// <summary>
    /// questions is the flat list indexed by GetCurrentQuestionIndex in normal mode; all_questions
    /// groups questions by difficulty for adaptive learning mode and is read by
    /// DeserializeObjectFromJson and GetQuestions.
    /// </summary>
    public class ResponseData_P275 : ResponseData
    {
        public List<ResponseQuestion_P275> questions { get; set; }
        public List<ResponseData_P275_Question> all_questions { get; set; }
    }

    /// <summary>
    /// One difficulty group. difficulty must be an integer string, because
    /// DeserializeObjectFromJson parses it with int.Parse, while GetQuestions matches it by exact
    /// string comparison, so "02" would parse as 2 but would not match a lookup for "2".
    /// </summary>
    public class ResponseData_P275_Question
    {
        public string difficulty { get; set; }
        public List<ResponseQuestion_P275> questions { get; set; }
    }

    /// <summary>
    /// Adds nothing to the base question type; this class reads its id and its question string, and
    /// the question string is the star count.
    /// </summary>
    public class ResponseQuestion_P275 : ResponseQuestion
    {}

    /// <summary>
    /// Null until DeserializeObjectFromJson runs; Question_SetUp treats null as no data and falls
    /// back to dummy questions and difficulty "5".
    /// </summary>
    private JsonResponse_P275 questionData;

    /// <summary>
    /// Filled by GenerateDummyQuestions with five entries and replaced by a new list on each call,
    /// so an index into it only holds until the next generation.
    /// </summary>
    private List<ResponseQuestion_P275> dummyQuestionList;
    #endregion

    /// <summary>
    /// Both are set together to the same string by Question_SetUp: the number of stars shown, which
    /// is also the count the player must enter.
    /// </summary>
    private string question;
    private string answer;

    /// <summary>
    /// Set by Question_SetUp from GetPlayingDifficulty, or "5" when no data is loaded.
    /// </summary>
    private string difficulty;

    /// <summary>
    /// True from ProceedToGameTutorial until the player answers a tutorial question correctly; it
    /// routes Anim_Submit to the tutorial follow-up and makes Question_SetUp use dummy questions.
    /// </summary>
    private bool bool_Tutorial;
    /// <summary>
    /// Submission lock: true while the intro or a submit animation runs, so Anim_Submit ignores
    /// calls until Anim_Start finishes and clears it.
    /// </summary>
    private bool bool_Submitting;

    /// <summary>
    /// Result of comparing the label text with answer, set in Anim_Submit and read afterwards by
    /// the submit coroutines.
    /// </summary>
    private bool bool_QuestionCorrect;

    /// <summary>
    /// Question_SetUp ends the game instead of building a question once this exceeds 4.
    /// </summary>
    public int int_QuestionInt;
    /// <summary>
    /// Index of the next tutorial step to show; GoToNextTutorialStep shows the step at this index
    /// and then moves it.
    /// </summary>
    private int tutorialIndex;
    public GameObject tutorial_Objects;
    
    /// <summary>
    /// Column and row cursor plus grid size for laying out the answer-reveal stars in
    /// Question_Submit.
    /// </summary>
    private int x;
    private int y;
    private int maxX;
    private int maxY;

    #region Correct Ans Animation
    public CorrectAnswerDisplay correctAnsDisplay;
    /// <summary>
    /// Container of the reveal stars (child 1 of the display's animation parent); its widget size
    /// bounds the reveal grid.
    /// </summary>
    private Transform stars;
    private UIWidget stars_UiWidget;
    private UILabel noOfStars_UiLabel;
    private TweenPosition corrAnsUi_TweenPos;
    #endregion

    public UILabel a_Label;
    public GameObject star;
    public GameObject star_Parent;
    public GameObject star_Spawner;

    public GameObject mathling;
    public GameObject mathling_Bubble;
    public GameObject santa;

    public GameObject jar;

    public GameObject star_Bubble;

    public GameObject numbers;

    /// <summary>
    /// Size of star_Parent's widget, read once in OnStart; the patterns place stars within roughly
    /// plus or minus half of these values.
    /// </summary>
    private float maxWidth;
    private float maxHeight;

    /// <summary>
    /// Spacing factor for the overlap checks: Pattern_Scatter rejects centres closer than 1.2 star
    /// widths, and the overflow placements in the other patterns scale their rejection boxes by it.
    /// </summary>
    private float distMultiplier = 1.2f;
    /// <summary>
    /// The mathling tween's configured duration, saved in OnStart so the short moves in the
    /// animations can put it back.
    /// </summary>
    private float oldDuration;

    private TweenPosition santaTweenPos;
    private TweenPosition mathlingTweenPos;

    public TweenScale button_Submit_TweenScale;
    public TweenScale cover_TweenScale;
    private TweenScale santaTweenScale;

    private Animator mathlingAnimator;
    private Animator santaAnimator;
    private Animator jarAnimator;

    public AudioClip audio_PutJar;
    public AudioClip audio_StarsCollect;
    public AudioClip audio_StarSpawn;
    public AudioClip audio_Hohoho;
    public AudioClip audio_Pop;
    public AudioClip audio_Scream;
    public AudioClip audio_Tap;

    /// <summary>
    /// 5 by 5 grid of target points built by Pattern_Special; the first index steps along x, the
    /// second along y.
    /// </summary>
    private Vector2[,] arr_StarGridPos;


    /// <summary>
    /// isAbleQuestionAudio gates the question-audio button: false from OnStart and during
    /// submission, true once Anim_Start has shown the speech bubbles.
    /// </summary>
    public bool isAbleQuestionAudio;
    /// <summary>
    /// True while RunIntroAudio or RunQuestionAudio is playing, so another tap does not start an
    /// overlapping clip.
    /// </summary>
    public bool isPlayingQuestionAudio;
    /// <summary>
    /// True until the intro voice-over has started once; RunIntroAudio clears it immediately, so
    /// the intro plays at most once per OnStart.
    /// </summary>
    private bool isIntro;

    public VoiceOverAssetBundleHandler gameVoiceOverHandler;
    public VoiceOverAssetBundleHandler numberVoiceOverHandler;
    public NumberStatementVoiceOver numberStatementVO;

    #region Tutorial
    /// <summary>
    /// Children of tutorial_Objects in hierarchy order; tutorialIndex selects which one is shown.
    /// </summary>
    private List<GameObject> tutorialStepObjectList = new List<GameObject>();
    #endregion

    #region Functions

    #region Server Overrides
    /// <summary>
    /// Parses the JSON into questionData. In adaptive learning mode it also hands the data to the
    /// adaptive manager's online setup when online, and then reports how many questions each
    /// difficulty holds.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P275>(jsonString);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                AdaptiveLearningManager.Instance.SetUpForOnline(
                    this,
                    questionData.data,
                    totalGameTime);
            }

            // Maps each difficulty number to its question count, e.g. groups "1" with 10 questions
            // and "2" with 8 give {1: 10, 2: 8}. Dictionary.Add throws if two groups parse to the
            // same number.
            Dictionary<int, int> totalQuestionsForDifficulties = new Dictionary<int, int>();

            int difficultyCount = questionData.data.all_questions.Count;
            for (int i = 0; i < difficultyCount; i++)
            {
                // int.Parse throws a FormatException for a difficulty that is not an integer
                // string.
                totalQuestionsForDifficulties.Add(
                    int.Parse(questionData.data.all_questions[i].difficulty),
                    questionData.data.all_questions[i].questions.Count);
            }
            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionsForDifficulties);
        }
    }

    /// <summary>
    /// Linear search of all_questions for the group whose difficulty string equals the argument;
    /// returns that group's list, or null when no group matches.
    /// </summary>
    private List<ResponseQuestion_P275> GetQuestions(string difficulty)
    {
        int questionDifficultiesCount = questionData.data.all_questions.Count;
        for (int i = 0; i < questionDifficultiesCount; i++)
        {
            if (questionData.data.all_questions[i].difficulty == difficulty)
            {
                return questionData.data.all_questions[i].questions;
            }
        }

        return null;
    }

    /// <summary>
    /// Hands the base class the deserialized data object.
    /// </summary>
    protected override GameManager_ZapZapMath.ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// Resolves the question in play. Outside the tutorial with real data, normal mode indexes the
    /// flat list and adaptive mode indexes the group for the manager's current difficulty; dummy
    /// data, the tutorial, or a mode that is neither fall back to the dummy list at the base
    /// question index.
    /// </summary>
    protected ResponseQuestion_P275 GetCurrentQuestion()
    {
        if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
        {
            if (!useDummyData)
            {
                if (GameSetting.IsNormalGameMode())
                {
                    // Normal mode: position in the flat questions list.
                    return questionData.data.questions[GetCurrentQuestionIndex()];
                }
                else if (GameSetting.IsAdaptiveLearningMode())
                {
                    // Adaptive mode: difficulty level 3 looks up the group whose difficulty string
                    // is "3", then takes the adaptive manager's own index within that group.
                    int difficultyLevel = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    List<ResponseQuestion_P275> questions = GetQuestions(difficultyLevel.ToString());
                    int questionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    return questions[questionIndex];
                }
            }
            else
            {
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
        }
        return dummyQuestionList[GetCurrentQuestionIndex()];
    }
    #endregion

    #region Standard Overrides
    /// <summary>
    /// One-time scene setup: voice-over, audio volume, flags, tutorial steps, the reveal display,
    /// and the tween and animator references used by every later question.
    /// </summary>
    protected override void OnStart()
    {
        numberStatementVO.Initialize();

        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();

        // Number voice-over volume depends on the selected language code; any code not listed here
        // plays at full volume.
        if (GameUtilZap.GetSelectedLanguageCode() == "fr")
            numberVoiceOverHandler.GetComponent<AudioSource>().volume = 0.55f;
        else if (GameUtilZap.GetSelectedLanguageCode() == "pt")
            numberVoiceOverHandler.GetComponent<AudioSource>().volume = 0.4f;
        else if (GameUtilZap.GetSelectedLanguageCode() == "it")
            numberVoiceOverHandler.GetComponent<AudioSource>().volume = 0.65f;
        else
            numberVoiceOverHandler.GetComponent<AudioSource>().volume = 1.0f;

        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);

        // Starts locked: bool_Submitting stays true until the first Anim_Start completes, and the
        // question-audio button stays off until then.
        isIntro = true;
        isAbleQuestionAudio = false;
        bool_Submitting = true;
        bool_Tutorial = false;

        // Collects the tutorial steps in child order and hides them all; GoToNextTutorialStep
        // shows one at a time.
        tutorialStepObjectList.Clear();
        foreach (Transform child in tutorial_Objects.transform)
        {
            tutorialStepObjectList.Add(child.gameObject);
        }

        foreach (GameObject obj in tutorialStepObjectList)
        {
            obj.SetActive(false);
        }

        /* Correct Ans Display Animation */
        stars = correctAnsDisplay.animStuff_Parent.GetChild(1);
        // In the reveal display's animation parent, child 0 holds the counter label and child 1
        // holds the reveal stars.
        noOfStars_UiLabel = correctAnsDisplay.animStuff_Parent.GetChild(0).GetComponent<UILabel>();
        stars_UiWidget = stars.GetComponent<UIWidget>();

        // Gives every reveal star a back reference to this manager before Question_Submit calls
        // their OnClick.
        foreach (Transform child in stars)
        {
            child.GetComponent<CountingStars_StarOnClick_Proto>().gameManager = this;
        }

        // Heading of the answer-reveal panel, looked up through localization.
        correctAnsDisplay.corrAnsUi_qLabel().text = GameSetting.GetLocalizedString("Count the stars!");

        /* Correct Ans Display Animation */

        //Set up UIs, transform, which might need reset across retries
        // Get max width and height from star_parent
        maxWidth = star_Parent.GetComponent<UIWidget>().width;
        // Pattern bounds come from star_Parent's widget size at this moment; resizing the widget
        // later does not change where the patterns place stars.
        maxHeight = star_Parent.GetComponent<UIWidget>().height;

        //Get santa tween pos
        santaAnimator = santa.GetComponent<Animator>();
        // Santa's position tween is reset here, and Question_SetUp later overwrites its endpoints
        // with fixed values for every question.
        santaTweenPos = santa.GetComponent<TweenPosition>();
        santaTweenPos.ResetToBeginning();
        santaTweenScale = santa.GetComponent<TweenScale>();
        // The scale tween starts from a mirrored x of -1; Anim_Submit replaces this start with the
        // current scale for its overshoot animation.
        santaTweenScale.from = new Vector3(-1f, 1f, 1f);
        santaTweenScale.ResetToBeginning();

        //Get mathling tween pos
        mathlingTweenPos = mathling.GetComponent<TweenPosition>();
        // The mathling enters from x -1000 at its current height.
        mathlingTweenPos.from = new Vector2(-1000f, mathling.transform.localPosition.y);
        mathlingTweenPos.ResetToBeginning();
        // Kept so the short moves in Anim_Start and Anim_Submit can restore the tween's configured
        // length after the 0.25 s and 0.2 s moves.
        oldDuration = mathlingTweenPos.duration;
        mathlingAnimator = mathling.transform.GetChild(0).GetComponent<Animator>();

        //Reset bubbles
        foreach (Transform child in mathling_Bubble.transform)
        {
            // Resets the speech-bubble fades so Anim_Start can fade them in one by one.
            child.GetComponent<TweenAlpha>().ResetToBeginning();
        }

        // Set set up jar
        jar.SetActive(false);
        // The jar starts hidden; only its animator is cached here.
        jarAnimator = jar.GetComponent<Animator>();

        // Set up star
        star.GetComponent<CountingStars_StarOnClick_Proto>().gameManager = 
            mathlingAnimator.GetComponent<CountingStars_MainCharAnim_Proto>().gameManager = this;
        // The template star is hidden; Question_SetUp clones it under star_Parent for each
        // question, and the lines above gave both the template and the mathling's animation
        // handler this manager as gameManager.
        if (star.activeSelf)
            star.SetActive(false);

        //Set up numbers
        foreach (Transform child in numbers.transform.GetChild(0).GetChild(0))
        {
            // Hides every number popup that Anim_Numbers may show.
            child.gameObject.SetActive(false);
        }

        //Reset cover
        cover_TweenScale.ResetToBeginning();
        // Cover and submit button start at their tween beginnings; Anim_Start plays the cover
        // forward and Anim_Submit plays the button in reverse.
        button_Submit_TweenScale.ResetToBeginning();
    }

    /// <summary>
    /// In adaptive learning mode, both a new question and a replayed question rebuild the round
    /// through InitializeQuestion.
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
    /// After the base ready step, shows the hint animation only in normal mode and only when
    /// showHintButton is set.
    /// </summary>
    protected override void OnGameReady()
    {
        base.OnGameReady();
        if (showHintButton && GameSetting.IsNormalGameMode())
        {
            UiManager_ZapZapMath.Instance.ShowHintAnimation();
        }
    }

    /// <summary>
    /// Starts the first question; later questions arrive through RunNextQuestionAnimation or the
    /// adaptive callbacks.
    /// </summary>
    protected override void OnGameStarted()
    {
        InitializeQuestion();   
    }

    protected override void OnGameEnded()
    {

    }

    /// <summary>
    /// Every path into a new question in this class ends in Question_SetUp.
    /// </summary>
    protected override void InitializeQuestion()
    {
        Question_SetUp();
    }

    /// <summary>
    /// Only marks tutorial play; the first tutorial step is shown by Anim_Start once the first
    /// question is ready.
    /// </summary>
    protected override void ProceedToGameTutorial()
    {
        // Do game specific tutorial initialization here
        bool_Tutorial = true;
    }

    protected override void ProceedToPlayingGame()
    {
        StartGame();
    }

    protected override void OnAnswerSubmitted()
    {

    }

    /// <summary>
    /// Normal and tutorial submission run the same Anim_Submit coroutine, which checks
    /// bool_Submitting and picks its follow-up by bool_Tutorial.
    /// </summary>
    protected override void RunSubmittingAnswer()
    {
        StartCoroutine(Anim_Submit());
    }

    protected override void RunSubmittingAnswerForTutorial()
    {
        StartCoroutine(Anim_Submit());
    }

    /// <summary>
    /// The next question is built and animated from scratch by Question_SetUp.
    /// </summary>
    protected override void RunNextQuestionAnimation()
    {
        InitializeQuestion();
    }

    /// <summary>
    /// Builds five questions with ids "0" to "4", difficulty "1" and a random count each.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P275>();
        for (int i = 0; i < 5; i++)
        {
            ResponseQuestion_P275 question = new ResponseQuestion_P275();
            question.id = i.ToString();
            // The int overload of Random.Range excludes its upper bound, so counts run from 1 to
            // 20, matching the cap in Button_IncreaseAnswer; question and answer get the same
            // string.
            question.question = question.answer = Random.Range(1, 21).ToString();
            question.difficulty = "1";
            dummyQuestionList.Add(question);
        }
    }

    #endregion

    #region Numbers
    //Enable question audio
    public void OnClickIntroAudio()
    {
        // Plays the intro voice-over on tap only on the first question and only if it has not
        // already started.
        if (GetCurrentQuestionIndex() == 0 && isIntro)
        {
            StartCoroutine(RunIntroAudio());
        }
    }

    /// <summary>
    /// Intro voice-over, then chains straight into the question voice-over; it clears isIntro at
    /// once so neither Anim_Start nor OnClickIntroAudio starts it again.
    /// </summary>
    IEnumerator RunIntroAudio()
    {
        isPlayingQuestionAudio = true;
        isIntro = false;
        yield return new WaitForSeconds(0.5f);

        gameVoiceOverHandler.PlayVoiceOverByContext("SantaHasLeftHisStarsBehind");
        // Waits for the value returned by PlayVoiceOverByContext plus half a second.
        yield return new WaitForSeconds(
            gameVoiceOverHandler.PlayVoiceOverByContext("SantaHasLeftHisStarsBehind") + 0.5f);

        isPlayingQuestionAudio = false;
        StartCoroutine(RunQuestionAudio());
    }

    public void OnClickQuestionAudio()
    {
        // Ignored while a clip is already playing or before Anim_Start has enabled question audio.
        if (isPlayingQuestionAudio || !isAbleQuestionAudio)
        {
            return;
        }

        StartCoroutine(RunQuestionAudio());
    }

    /// <summary>
    /// Plays the counting instruction and holds isPlayingQuestionAudio for the returned value plus
    /// half a second.
    /// </summary>
    IEnumerator RunQuestionAudio()
    {
        isPlayingQuestionAudio = true;
        Debug.Log("Playing question audio");

        gameVoiceOverHandler.PlayVoiceOverByContext("CountTheStarsByTapping");
        yield return new WaitForSeconds(
            gameVoiceOverHandler.PlayVoiceOverByContext("CountTheStarsByTapping") + 0.5f);

        isPlayingQuestionAudio = false;
    }
    #endregion

    #region Animations
    /// <summary>
    /// Intro for one question, in order: cover, santa's pass with the star drop, mathling entry,
    /// voice-over, speech bubbles, then star colliders on and the submission lock released. Each
    /// star's target must already be set by a pattern, since only its start point is set here.
    /// </summary>
    private IEnumerator Anim_Start()
    {
        cover_TweenScale.PlayForward();

        yield return new WaitForSeconds(cover_TweenScale.duration);

        //Enter santa
        santaAnimator.Play("ZappyClaus_Enter");
        santaTweenPos.PlayForward();
        santa.GetComponent<AudioSource>().PlayOneShot(audio_Hohoho);

        // Stars start dropping a quarter of the way through santa's move.
        yield return new WaitForSeconds(santaTweenPos.duration / 4f);

        //Drop stars
        for (int i = 0; i < star_Parent.transform.childCount; i++)
        {
            Transform currChild = star_Parent.transform.GetChild(i);

            TweenPosition currStarTweenPos = currChild.GetComponent<TweenPosition>();
            // Start point: the spawner's local position plus those of its three ancestors, minus
            // star_Parent's local position. Only translations are summed; rotation and scale of
            // these transforms are not applied.
            currStarTweenPos.from = star_Spawner.transform.localPosition + star_Spawner.transform.parent.localPosition + star_Spawner.transform.parent.parent.localPosition + star_Spawner.transform.parent.parent.parent.localPosition - star_Parent.transform.localPosition;
            // Colliders stay off during the drop so stars cannot be tapped mid-flight.
            currChild.GetComponent<BoxCollider2D>().enabled = false;
            currChild.gameObject.SetActive(true);
            currStarTweenPos.ResetToBeginning();
            currStarTweenPos.PlayForward();
            santa.GetComponent<AudioSource>().PlayOneShot(audio_StarSpawn);

            // Spreads the drops over a quarter of santa's duration; e.g. a 4 s tween and 10 stars
            // gives 0.1 s between stars, 1 s in all.
            yield return new WaitForSeconds(santaTweenPos.duration / 4f / (float)star_Parent.transform.childCount);
        }

        // Then waits another half of santa's duration before the mathling enters.
        yield return new WaitForSeconds(santaTweenPos.duration / 2f);

        //Enter mathling
        mathlingTweenPos.from = new Vector2(-1000f, mathling.transform.localPosition.y);
        // Walks in from x -1000 to -170 at its current height.
        mathlingTweenPos.to = new Vector2(-170, mathling.transform.localPosition.y);
        mathlingTweenPos.ResetToBeginning();
        mathlingTweenPos.PlayForward();
        mathlingAnimator.Play("MainChar_Enter");

        yield return new WaitForSeconds(mathlingTweenPos.duration + 0.3f);

        // Plays the intro voice-over the first time and the counting instruction afterwards; these
        // coroutines run alongside the rest of this one.
        if (isIntro)
        {
            StartCoroutine(RunIntroAudio());
        }
        else
        {
            StartCoroutine(RunQuestionAudio());
        }

        // Quick 0.25 s slide from the current position to x -440, after which the saved duration
        // is restored.
        mathlingTweenPos.from = mathling.transform.localPosition;
        mathlingTweenPos.to = new Vector2(-440, mathling.transform.localPosition.y);
        mathlingTweenPos.duration = 0.25f;
        mathlingTweenPos.ResetToBeginning();
        mathlingTweenPos.PlayForward();

        yield return new WaitForSeconds(mathlingTweenPos.duration);

        mathlingTweenPos.duration = oldDuration;
        mathlingAnimator.Play("MainChar_Idle");

        yield return new WaitForSeconds(0.05f);

        // Fades in the speech bubbles one after another, each waiting for its own fade duration.
        foreach (Transform child in mathling_Bubble.transform)
        {
            child.GetComponent<TweenAlpha>().PlayForward();

            yield return new WaitForSeconds(child.GetComponent<TweenAlpha>().duration);
        }

        foreach (Transform child in star_Parent.transform)
        {
            // Stars become tappable only now, after every bubble is visible.
            child.GetComponent<BoxCollider2D>().enabled = true;
        }

        isAbleQuestionAudio = true;

        // The first tutorial step is shown from here only while tutorialIndex is 0.
        if (bool_Tutorial)
        {
            if (tutorialIndex == 0)
            {
                GoToNextTutorialStep();
            }
        }
        // Releases the lock; Anim_Submit now accepts the next submit.
        bool_Submitting = false;

        // In adaptive learning mode the manager is told the question is ready only after the full
        // intro.
        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }
    }

    /// <summary>
    /// Scores the entered count and plays one of three outcomes: correct, too high or too low. It
    /// does nothing while bool_Submitting is true, and otherwise sets it at once so repeated taps
    /// cannot start a second run; the lock stays set until the next Anim_Start clears it.
    /// </summary>
    private IEnumerator Anim_Submit()
    {
        if (!bool_Submitting)
        {
            isAbleQuestionAudio = false;
            bool_Submitting = true;

            // Hides tutorial steps, disables star taps and clears number popups before the outcome
            // plays.
            foreach (GameObject obj in tutorialStepObjectList)
            {
                obj.SetActive(false);
            }

            foreach (Transform child in star_Parent.transform)
            {
                child.GetComponent<BoxCollider2D>().enabled = false;
            }

            foreach (Transform child in numbers.transform.GetChild(0).GetChild(0))
            {
                child.gameObject.SetActive(false);
            }

            // Plain string comparison of the entered count with answer, e.g. "7" against "7".
            if (a_Label.text == answer)
            {
                bool_QuestionCorrect = true;
            }
            else
            {
                bool_QuestionCorrect = false;
            }

            // Shrinks the submit button away and fades the bubbles out in order.
            button_Submit_TweenScale.PlayReverse();

            foreach (Transform child in mathling_Bubble.transform)
            {
                child.GetComponent<TweenAlpha>().PlayReverse();

                yield return new WaitForSeconds(child.GetComponent<TweenAlpha>().duration);
            }
            yield return new WaitForSeconds(0.25f);

            // The jar's audio source is on only while its absorb animation runs; it is disabled
            // again after the stars land.
            jar.GetComponent<AudioSource>().enabled = true;
            jarAnimator.Play("JarsAndStars_Absorb");

            yield return new WaitForSeconds(0.1f);

            // Correct: every star plays its inner scale and alpha tweens, flies to the jar while
            // spinning, then shrinks to nothing.
            if (bool_QuestionCorrect)
            {
                foreach (Transform child in star_Parent.transform)
                {
                    child.GetChild(0).GetComponent<TweenScale>().ResetToBeginning();
                    child.GetChild(0).GetComponent<TweenScale>().PlayForward();
                    child.GetChild(0).GetComponent<TweenAlpha>().ResetToBeginning();
                    child.GetChild(0).GetComponent<TweenAlpha>().PlayForward();
                }

                GetSoundManager().PlaySoundEffect(audio_StarsCollect,1f);
                // Waits on the first star's inner scale tween; the whole batch is timed by that
                // one star.
                yield return new WaitForSeconds(star_Parent.transform.GetChild(0).GetChild(0).GetComponent<TweenScale>().duration + 0.1f);

                foreach (Transform child in star_Parent.transform)
                {
                    TweenPosition tweenPosition = child.GetComponent<TweenPosition>();
                    TweenRotation tweenRotation = child.GetComponent<TweenRotation>();
                    tweenPosition.from = child.localPosition;
                    // Target is the jar's local x minus star_Parent's local x, at a fixed y of
                    // -965.
                    tweenPosition.to = new Vector2(jar.transform.localPosition.x - star_Parent.transform.localPosition.x, -965f);
                    tweenPosition.ResetToBeginning();
                    tweenPosition.PlayForward();
                    // Stars left of the jar spin one way, the rest the other way.
                    if (child.localPosition.x < jar.transform.localPosition.x)
                    {
                        tweenRotation.to = new Vector3(0f, 0f, -360f);
                    }
                    else
                    {
                        tweenRotation.to = new Vector3(0f, 0f, 360f);
                    }
                    tweenRotation.PlayForward();
                }
                // Halfway through the flight, the shrink begins.
                yield return new WaitForSeconds(star_Parent.transform.GetChild(0).GetComponent<TweenPosition>().duration / 2f);

                foreach (Transform child in star_Parent.transform)
                {
                    TweenScale tweenScale = child.GetComponent<TweenScale>();
                    tweenScale.from = Vector3.one;
                    tweenScale.to = Vector3.zero;
                    tweenScale.style = UITweener.Style.Once;
                    // A tween that already ran forward sits at its end, so PlayForward alone would
                    // not replay it; resetting first makes it run again from full scale.
                    if (tweenScale.direction == AnimationOrTween.Direction.Forward)
                    {
                        tweenScale.ResetToBeginning();
                    }
                    child.localScale = Vector3.one;
                    tweenScale.PlayForward();
                }
                yield return new WaitForSeconds(star_Parent.transform.GetChild(0).GetComponent<TweenPosition>().duration / 2f);

                // One pop from the first star marks the landing.
                star_Parent.transform.GetChild(0).GetComponent<AudioSource>().PlayOneShot(audio_Pop);
            }
            else
            {
                // Wrong answers split by direction: a count above the answer plays the correct
                // sequence for all stars and then santa's failure; a count below sends only as
                // many stars as were entered. Both branches parse the label and answer with
                // int.Parse.
                if (int.Parse(a_Label.text) > int.Parse(answer))
                {
                    foreach (Transform child in star_Parent.transform)
                    {
                        child.GetChild(0).GetComponent<TweenScale>().ResetToBeginning();
                        child.GetChild(0).GetComponent<TweenScale>().PlayForward();
                        child.GetChild(0).GetComponent<TweenAlpha>().ResetToBeginning();
                        child.GetChild(0).GetComponent<TweenAlpha>().PlayForward();
                    }

                    GetSoundManager().PlaySoundEffect(audio_StarsCollect, 1f);
                    yield return new WaitForSeconds(star_Parent.transform.GetChild(0).GetChild(0).GetComponent<TweenScale>().duration + 0.1f);

                    foreach (Transform child in star_Parent.transform)
                    {
                        TweenPosition tweenPosition = child.GetComponent<TweenPosition>();
                        TweenRotation tweenRotation = child.GetComponent<TweenRotation>();
                        tweenPosition.from = child.localPosition;
                        tweenPosition.to = new Vector2(jar.transform.localPosition.x - star_Parent.transform.localPosition.x, -965f);
                        tweenPosition.ResetToBeginning();
                        tweenPosition.PlayForward();
                        if (child.localPosition.x < jar.transform.localPosition.x)
                        {
                            tweenRotation.to = new Vector3(0f, 0f, -360f);
                        }
                        else
                        {
                            tweenRotation.to = new Vector3(0f, 0f, 360f);
                        }
                        tweenRotation.PlayForward();
                    }
                    yield return new WaitForSeconds(star_Parent.transform.GetChild(0).GetComponent<TweenPosition>().duration / 2f);

                    foreach (Transform child in star_Parent.transform)
                    {
                        TweenScale tweenScale = child.GetComponent<TweenScale>();
                        tweenScale.from = Vector3.one;
                        tweenScale.to = Vector3.zero;
                        tweenScale.style = UITweener.Style.Once;
                        if (tweenScale.direction == AnimationOrTween.Direction.Forward)
                        {
                            tweenScale.ResetToBeginning();
                        }
                        child.localScale = Vector3.one;
                        tweenScale.PlayForward();
                    }
                    yield return new WaitForSeconds(star_Parent.transform.GetChild(0).GetComponent<TweenPosition>().duration / 2f);

                    star_Parent.transform.GetChild(0).GetComponent<AudioSource>().PlayOneShot(audio_Pop);

                    // Santa turns around: x scale is negated, the tween's old start becomes its
                    // new end, and it moves back from where it stands.
                    santa.transform.localScale = new Vector2(-santa.transform.localScale.x, santa.transform.localScale.y);
                    santaTweenPos.to = santaTweenPos.from;
                    santaTweenPos.from = santa.transform.localPosition;
                    santaTweenPos.ResetToBeginning();
                    santaTweenPos.PlayForward();

                    yield return new WaitForSeconds(santaTweenPos.duration / 2f);

                    // After half that move, santa heads for the jar's local position while the
                    // scale tween runs from the current scale over the same duration.
                    santaAnimator.Play("ZappyClaus_Failed");
                    santaTweenPos.from = santa.transform.localPosition;
                    santaTweenPos.to = jar.transform.localPosition;
                    santaTweenPos.ResetToBeginning();
                    santaTweenPos.PlayForward();
                    santaTweenScale.from = santa.transform.localScale;
                    santaTweenScale.duration = santaTweenPos.duration;
                    santaTweenScale.ResetToBeginning();
                    santaTweenScale.PlayForward();
                    santa.GetComponent<AudioSource>().PlayOneShot(audio_Scream);

                    yield return new WaitForSeconds(santaTweenPos.duration);

                    santa.GetComponent<AudioSource>().PlayOneShot(audio_Pop);
                }
                else
                {
                    // Too low: only the first N stars go to the jar, N being the entered count;
                    // e.g. 4 entered for 7 stars sends stars 0 to 3 and leaves the other 3 in
                    // place. With 0 entered, these loops do nothing.
                    for (int i = 0; i < int.Parse(a_Label.text); i++)
                    {
                        Transform child = star_Parent.transform.GetChild(i);
                        child.GetChild(0).GetComponent<TweenScale>().ResetToBeginning();
                        child.GetChild(0).GetComponent<TweenScale>().PlayForward();
                        child.GetChild(0).GetComponent<TweenAlpha>().ResetToBeginning();
                        child.GetChild(0).GetComponent<TweenAlpha>().PlayForward();
                    }

                    GetSoundManager().PlaySoundEffect(audio_StarsCollect, 1f);
                    yield return new WaitForSeconds(star_Parent.transform.GetChild(0).GetChild(0).GetComponent<TweenScale>().duration + 0.1f);

                    for (int i = 0; i < int.Parse(a_Label.text); i++)
                    {
                        Transform child = star_Parent.transform.GetChild(i);
                        TweenPosition tweenPosition = child.GetComponent<TweenPosition>();
                        TweenRotation tweenRotation = child.GetComponent<TweenRotation>();
                        tweenPosition.from = child.localPosition;
                        tweenPosition.to = new Vector2(jar.transform.localPosition.x - star_Parent.transform.localPosition.x, -965f);
                        tweenPosition.ResetToBeginning();
                        tweenPosition.PlayForward();
                        if (child.localPosition.x < jar.transform.localPosition.x)
                        {
                            tweenRotation.to = new Vector3(0f, 0f, -360f);
                        }
                        else
                        {
                            tweenRotation.to = new Vector3(0f, 0f, 360f);
                        }
                        tweenRotation.PlayForward();
                    }
                    yield return new WaitForSeconds(star_Parent.transform.GetChild(0).GetComponent<TweenPosition>().duration / 2f);

                    for (int i = 0; i < int.Parse(a_Label.text); i++)
                    {
                        Transform child = star_Parent.transform.GetChild(i);
                        TweenPosition tweenPosition = child.GetComponent<TweenPosition>();
                        TweenScale tweenScale = child.GetComponent<TweenScale>();
                        tweenScale.from = Vector3.one;
                        tweenScale.to = Vector3.zero;
                        tweenScale.style = UITweener.Style.Once;
                        // In this branch the shrink lasts a fifth of the flight time.
                        tweenScale.duration = tweenPosition.duration * 0.2f;
                        if (tweenScale.direction == AnimationOrTween.Direction.Forward)
                        {
                            tweenScale.ResetToBeginning();
                        }
                        child.localScale = Vector3.one;
                        tweenScale.PlayForward();
                    }
                    yield return new WaitForSeconds(star_Parent.transform.GetChild(0).GetComponent<TweenPosition>().duration / 2f);

                    star_Parent.transform.GetChild(0).GetComponent<AudioSource>().PlayOneShot(audio_Pop);
                }
            }

            // Every outcome ends with the jar's stars-enter animation and its audio disabled.
            jarAnimator.Play("JarsAndStars_StarsEnter");
            jar.GetComponent<AudioSource>().enabled = false;

            yield return new WaitForSeconds(0.5f);
          
            // Correct: a 0.2 s step to x -190, the success pose for 0.6 s, then a 0.4 s walk off
            // to x 1000.
            if (bool_QuestionCorrect)
            {
                mathlingAnimator.Play("MainChar_Walk");
                mathlingTweenPos.from = mathling.transform.localPosition;
                mathlingTweenPos.to = new Vector2(-190f, mathling.transform.localPosition.y);
                mathlingTweenPos.duration = 0.2f;
                mathlingTweenPos.ResetToBeginning();
                mathlingTweenPos.PlayForward();

                yield return new WaitForSeconds(mathlingTweenPos.duration);
                mathlingTweenPos.duration = oldDuration;

                mathlingAnimator.Play("MainChar_Succeed");
                yield return new WaitForSeconds(0.6f);
                mathlingAnimator.Play("MainChar_Walk");
                mathlingTweenPos.from = mathling.transform.localPosition;
                mathlingTweenPos.to = new Vector2(1000f, mathling.transform.localPosition.y);
                mathlingTweenPos.duration = 0.4f;
                mathlingTweenPos.ResetToBeginning();
                mathlingTweenPos.PlayForward();

                yield return new WaitForSeconds(mathlingTweenPos.duration);
            }
            else
            {
                // Wrong: plays the failed animation and waits 0.7 s.
                mathlingAnimator.Play("MainChar_Failed");
                mathlingTweenPos.from = mathling.transform.localPosition;
                mathlingTweenPos.to = new Vector2(mathling.transform.localPosition.x, mathling.transform.localPosition.y - 85f);
                mathlingTweenPos.ResetToBeginning();

                yield return new WaitForSeconds(0.7f);
            }

            // The tutorial flag chooses which coroutine records the outcome.
            if (bool_Tutorial)
            {
                StartCoroutine(Question_TutorialSubmit());
            }
            else
            {
                StartCoroutine(Question_Submit());
            }

        }
    }
    #endregion

    #region Button

    //Increase answer
    public void Button_IncreaseAnswer()
    {
        // Raises the entered count by one, up to 20, and reads the new number aloud.
        if (int.Parse(a_Label.text) < 20)
        {
            a_Label.text = (int.Parse(a_Label.text) + 1).ToString();

            // The voice-over is looked up with the label text as its context, e.g. "12".
            if (int.Parse(a_Label.text) > 0)
            {
                numberVoiceOverHandler.PlayVoiceOver(numberVoiceOverHandler.GetVoiceOverDataByContext(a_Label.text));
            }
        }
    }

    //Decrease answer
    public void Button_DecreaseAnswer()
    {
        // Lowers the count by one, down to 0; 0 itself is not read aloud.
        if (int.Parse(a_Label.text) > 0)
        {
            a_Label.text = (int.Parse(a_Label.text) - 1).ToString();

            if (int.Parse(a_Label.text) > 0) {
                numberVoiceOverHandler.PlayVoiceOver(numberVoiceOverHandler.GetVoiceOverDataByContext(a_Label.text));
            }
        }
    }

    //Change labels
    public void Anim_Numbers()
    {
        // Shows the entered count as digit objects under numbers' first grandchild, whose children
        // are indexed by digit, plus an extra object at index 10. The label must hold a value from
        // 0 to 20.
        Transform child = numbers.transform.GetChild(0).GetChild(0);
        TweenScale tweenScale = child.GetComponent<TweenScale>();
        TweenAlpha tweenAlpha = child.GetComponent<TweenAlpha>();
        tweenScale.ResetToBeginning();
        tweenAlpha.ResetToBeginning();

        foreach (Transform o in child)
        {
            o.gameObject.SetActive(false);
        }

        // 0 to 9: one digit centred, using the child at that index.
        if (int.Parse(a_Label.text) < 10)
        {
            child.GetChild(int.Parse(a_Label.text)).gameObject.SetActive(true);
            child.GetChild(int.Parse(a_Label.text)).localPosition = Vector2.zero;
        }
        else if (int.Parse(a_Label.text) < 20)
        {
            // 10 to 19: a 1 at x -90 and the unit digit at x 90, e.g. 14 uses children 1 and 4.
            child.GetChild(1).gameObject.SetActive(true);
            child.GetChild(1).localPosition = new Vector2(-90f, 0);
            // 11 needs a second 1 while child 1 is already on the left, so child 10 is shown on
            // the right instead.
            if (a_Label.text == "11")
            {
                child.GetChild(10).gameObject.SetActive(true);
                child.GetChild(10).localPosition = new Vector2(90f, 0);
            }
            else
            {
                child.GetChild(int.Parse(a_Label.text) - 10).gameObject.SetActive(true);
                child.GetChild(int.Parse(a_Label.text) - 10).localPosition = new Vector2(90, 0);
            }
        }
        else
        {
            // 20: children 2 and 0 at x -95 and 95.
            child.GetChild(2).gameObject.SetActive(true);
            child.GetChild(2).localPosition = new Vector2(-95, 0);
            child.GetChild(0).gameObject.SetActive(true);
            child.GetChild(0).localPosition = new Vector2(95, 0);
        }

        // The scale and alpha tweens were reset at the top, so the popup replays each time.
        tweenScale.PlayForward();
        tweenAlpha.PlayForward();
    }

    //Button scale up
    public void Button_Pressed(Transform button)
    {
        // Plays the tap sound and plays the button's scale tween forward; if the tween's start is
        // not one, it is first set to go from one to 1.3 on x and y.
        GetComponent<AudioSource>().PlayOneShot(audio_Tap);
        if (button.GetComponent<TweenScale>().from != Vector3.one)
        {
            button.GetComponent<TweenScale>().from = Vector3.one;
            button.GetComponent<TweenScale>().to = new Vector3(1.3f,1.3f,1f);
        }
        button.GetComponent<TweenScale>().PlayForward();
    }

    //Button scale down
    public void Button_Released(Transform button)
    {
        // Reverses the press tween so the button shrinks back.
        button.GetComponent<TweenScale>().PlayReverse();
    }

    //Check answer submission
    public void Button_Submit()
    {
        // Goes through Anim_Submit, so taps during an intro or an earlier submission are ignored.
        StartCoroutine(Anim_Submit());
    }
    #endregion

    #region Question Submit
    /// <summary>
    /// Records a normal or adaptive answer: feedback sound and display, a wait, the answer-reveal
    /// panel after a miss, the cover closing, then the answer saved with its question id. In normal
    /// mode it then ends the game or moves on to the next question.
    /// </summary>
    private IEnumerator Question_Submit()
    {
        JsonAnswer userAnswer = new JsonAnswer();

        if (bool_QuestionCorrect)
        {
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1.0f);
            // Correct answers raise the base correct count and are sent as "1"; misses are sent as
            // "0".
            IncreaseUserCorrectCount();
            userAnswer.correct = "1";
            ShowCorrect();
        }
        else
        {
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1.0f);
            userAnswer.correct = "0";
            ShowWrong();
        }

        // Normal mode waits a fixed 1.5 s; adaptive mode polls once per frame until the feedback
        // controller's animation ends, waiting at least one frame.
        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(1.5f);
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            do
            {
                yield return null;
            }
            while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }

        // After a miss, shows the reveal panel counting out the right number of stars.
        if (!bool_QuestionCorrect)
        {
            /* Answer Reveal Animation */
            correctAnsDisplay.panel.gameObject.SetActive(true);
            // All reveal stars are hidden and the counter reset before the layout.
            foreach (Transform child in stars)
            {
                child.gameObject.SetActive(false);
            }
            noOfStars_UiLabel.text = "0";
            // Five columns; rows = answer / 5 rounded up. E.g. 7 is 1 remainder 2, so 2 rows; 10
            // gives exactly 2.
            maxX = 5;
            maxY = int.Parse(answer) / maxX;
            if (int.Parse(answer) % maxX > 0)
            {
                maxY++;
            }
            // Height is 90 per gap between rows and is set before the clamp: for 3 stars maxY is 1
            // and height 0, then maxY becomes 2 so the division below is by 1, and both rows sit
            // at y 0.
            stars_UiWidget.height = 90 * (maxY - 1);
            if (maxY <= 1)
            {
                maxY = 2;
            }

            // Places the reveal stars row by row from the top left, stopping after the last column
            // of the last row.
            x = y = 0;
            foreach (Transform child in stars)
            {
                // Widget sizes are ints, so these divisions are integer: width 400 gives x of
                // -200, -100, 0, 100, 200; height 90 with 2 rows gives y of 45 and -45.
                child.localPosition = new Vector2(stars_UiWidget.width / -2 + (stars_UiWidget.width / (maxX - 1)) * x, stars_UiWidget.height / 2 - (stars_UiWidget.height / (maxY - 1)) * y);
                if (x < maxX - 1)
                {
                    x++;
                }
                else
                {
                    x = 0;
                    if (y < maxY - 1)
                    {
                        y++;
                    }
                    else
                    {
                        break;
                    }
                }
            }

            // Slides the panel in from x 2000 to the centre.
            correctAnsDisplay.corrAnsUi_TweenPos().from = new Vector2(2000f, 0f);
            correctAnsDisplay.corrAnsUi_TweenPos().to = Vector2.zero;
            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();

            yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration + 0.25f);
            // Turns on one star per 0.1 s, triggers its click handler and adds it to the counter
            // label; stars must have at least answer children.
            for (int i = 0; i < int.Parse(answer); i++)
            {
                Transform currStar = stars.GetChild(i);
                
                currStar.gameObject.SetActive(true);
                currStar.GetComponent<CountingStars_StarOnClick_Proto>().OnClick();
                noOfStars_UiLabel.text = (int.Parse(noOfStars_UiLabel.text) + 1).ToString();

                yield return new WaitForSeconds(0.1f);
            }
            // Holds the result for 2 s, then slides the panel out to x -2000 and hides it.
            yield return new WaitForSeconds(2f);

            correctAnsDisplay.corrAnsUi_TweenPos().from = Vector2.zero;
            correctAnsDisplay.corrAnsUi_TweenPos().to = new Vector2(-2000f, 0f);
            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();

            yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration);
            correctAnsDisplay.panel.gameObject.SetActive(false);
            /* Answer Reveal Animation */
        }

        // Closes the cover before the answer is stored.
        cover_TweenScale.PlayReverse();

        yield return new WaitForSeconds(cover_TweenScale.duration);

        // The id comes from GetCurrentQuestion at this point, after the waits above, and the
        // stored answer is the label text.
        userAnswer.question_id = GetCurrentQuestion().id;
        userAnswer.answer = a_Label.text;
        AddUserAnswerIntoList(userAnswer);
        // Updates the progress bar with the outcome, question id and entered text.
        UpdateCurrentQuestionInProgressBar(
            bool_QuestionCorrect,
            userAnswer.question_id,
            userAnswer.answer);

        Debug.Log("Adding answer to userAnswer list: " + userAnswer.question_id + ", " + userAnswer.answer);

        if (GameSetting.IsNormalGameMode())
        {
            // Accuracy mode ends on the first wrong answer. In adaptive learning play, neither call
            // happens here.
            if (!bool_QuestionCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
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
    /// Tutorial follow-up. After 2 s of feedback, a correct answer advances the tutorial and ends
    /// tutorial play, while a wrong one shows the retry step again. Either way a new question is
    /// then built.
    /// </summary>
    private IEnumerator Question_TutorialSubmit()
    {
        if (bool_QuestionCorrect)
        {
            ShowCorrect();

            GetSoundManager().PlaySoundEffect(winningSoundClip, 1.0f);
            yield return new WaitForSeconds(2f);

            // Trace, if Anim_Start left tutorialIndex at 1: this raises it to 2,
            // GoToNextTutorialStep shows step 2 (or calls StartGame if there are only two steps),
            // then sets it to 3 while the status is still TUTORIAL, or to 0 otherwise.
            tutorialIndex++;
            GoToNextTutorialStep();
            // Cleared before the next question, so Question_SetUp then uses real data if any is
            // loaded.
            bool_Tutorial = false;
        }
        else
        {
            ShowWrong();

            GetSoundManager().PlaySoundEffect(losingSoundClip, 1.0f);
            yield return new WaitForSeconds(2f);

            // With tutorialIndex at 1 in tutorial status, this shows step 1 and moves the index to
            // 2; the decrement brings it back to 1, so each miss shows step 1 again.
            GoToNextTutorialStep();
            tutorialIndex--;
        }

        // Builds the next question directly.
        RunNextQuestionAnimation();
    }

    /// <summary>
    /// Hides every step, then shows the step at tutorialIndex, or calls StartGame once the index is
    /// past the last step. Afterwards the index moves forward by one while the status is TUTORIAL
    /// and resets to 0 otherwise.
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
        else
        {
            StartGame();
        }

        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            this.tutorialIndex++;
        }
        else
        {
            this.tutorialIndex = 0;
        }
    }
    #endregion

    #region Pattern System
    //===========PATTERN SYSTEM===========
    private void Pattern_Scatter()
    {
        // Gives each star in turn a random target inside star_Parent's bounds, retrying while it
        // lands closer than 1.2 star widths to any earlier star.
        for (int i = 0; i < star_Parent.transform.childCount; i++)
        {
            GameObject currStar = star_Parent.transform.GetChild(i).gameObject;
            TweenPosition tweenPosition = currStar.GetComponent<TweenPosition>();
            float starWidth = currStar.GetComponent<UIWidget>().width;
            float starHeight = currStar.GetComponent<UIWidget>().height;
            bool bool_IsPositionValid = false;
            // Gives up after 2000 tries and keeps the last random point even if it overlaps.
            int bufferLimit = 2000;
            int bufferCount = 0;
            while (!bool_IsPositionValid)
            {
                bufferCount++;
                bool_IsPositionValid = true;
                // Float Random.Range includes both ends, so x ranges from -maxWidth/2 to
                // maxWidth/2 + 1, and y likewise.
                tweenPosition.to = new Vector2(Random.Range(-maxWidth / 2f, (maxWidth / 2f) + 1f), Random.Range(-maxHeight / 2f, (maxHeight / 2f) + 1f));
                // Only stars before the current one are checked: the loop stops on reaching the
                // current star, since later stars have not been placed yet in this call.
                foreach (Transform star in star_Parent.transform)
                {
                    TweenPosition currStar2TweenPos = star.GetComponent<TweenPosition>();
                    if (currStar != star.gameObject)
                    {
                        // Centre distance is measured against the star's width times
                        // distMultiplier; e.g. width 60 needs at least 72 units between centres.
                        if (Vector2.Distance(tweenPosition.to, currStar2TweenPos.to) < starWidth * distMultiplier)
                        {
                            bool_IsPositionValid = false;
                            break;
                        }
                    }
                    else
                    {
                        break;
                    }
                }

                if (bufferCount >= bufferLimit)
                {
                    Debug.Log("Exceeded buffer once: Star " + i + " " + tweenPosition.to);
                    break;
                }
            }
        }
    }
    
    /// <summary>
    /// Lines the stars up: up to 8 in one row, 9 to 15 in two rows of up to 8 and 7, and from 16 on
    /// the first 15 in two rows with the rest placed randomly. With 0 or 1 star it uses
    /// Pattern_Scatter.
    /// </summary>
    private void Pattern_Line()
    {
        int lineLength = 8;

        if (star_Parent.transform.childCount > 1)
        {
            if (star_Parent.transform.childCount < 16)
            {
                for (int i = 0; i < star_Parent.transform.childCount; i++)
                {
                    TweenPosition currStarTweenPos = star_Parent.transform.GetChild(i).gameObject.GetComponent<TweenPosition>();
                    if (star_Parent.transform.childCount > lineLength)
                    {
                        if (i < lineLength)
                        {
                            // Top row at y = maxHeight/6, from the right edge leftwards in steps
                            // of maxWidth/7; e.g. maxWidth 700 gives x 350, 250, ..., -350.
                            currStarTweenPos.to = new Vector2((maxWidth / 2f) - ((maxWidth / (lineLength - 1)) * i), maxHeight / 6f);
                        }
                        else
                        {
                            // Bottom row at y = -maxHeight/6; slot 15 - i puts star 8 at the left
                            // edge, star 9 one step right, and so on.
                            currStarTweenPos.to = new Vector2((maxWidth / 2f) - ((maxWidth / (lineLength - 1)) * (7 - i + lineLength)), -maxHeight / 6f);
                        }
                    }
                    else
                    {
                        // A single row across the full width; e.g. 5 stars on maxWidth 800 sit at
                        // 400, 200, 0, -200, -400.
                        currStarTweenPos.to = new Vector2((maxWidth / 2f) - ((maxWidth / (star_Parent.transform.childCount - 1)) * i), 0f);
                    }
                }
            }
            else
            {
                // 16 or more stars: the first 15 fill both rows as above.
                for (int i = 0; i < 15; i++)
                {
                    TweenPosition currStarTweenPos = star_Parent.transform.GetChild(i).gameObject.GetComponent<TweenPosition>();
                    if (star_Parent.transform.childCount > lineLength)
                    {
                        if (i < lineLength)
                        {
                            currStarTweenPos.to = new Vector2((maxWidth / 2f) - ((maxWidth / (lineLength - 1)) * i), maxHeight / 6f);
                        }
                        else
                        {
                            currStarTweenPos.to = new Vector2((maxWidth / 2f) - ((maxWidth / (lineLength - 1)) * (7 - i + lineLength)), -maxHeight / 6f);
                        }
                    }
                    else
                    {
                        currStarTweenPos.to = new Vector2((maxWidth / 2f) - ((maxWidth / (star_Parent.transform.childCount - 1)) * i), 0f);
                    }
                }
                // Remaining stars get random targets, retrying up to 1000 times while they fall
                // inside any earlier star's rejection box.
                for (int i = 15; i < star_Parent.transform.childCount; i++)
                {
                    GameObject currStar = star_Parent.transform.GetChild(i).gameObject;
                    TweenPosition currStarTweenPos = currStar.GetComponent<TweenPosition>();
                    float starWidth = currStar.GetComponent<UIWidget>().width * 1.25f;
                    float starHeight = currStar.GetComponent<UIWidget>().height * 1.25f;
                    bool bool_IsPositionValid = false;
                    int bufferLimit = 1000;
                    int bufferCount = 0;
                    while (!bool_IsPositionValid)
                    {
                        currStarTweenPos.to = new Vector2(Random.Range(-maxWidth / 2f, (maxWidth / 2f) + 1f), Random.Range(-maxHeight / 2f, (maxHeight / 2f) + 1f));
                        for (int j = 0; j < i; j++)
                        {
                            GameObject currStar2 = star_Parent.transform.GetChild(j).gameObject;
                            bool_IsPositionValid = true;
                            // Box bounds are (other ± size) × distMultiplier, with size 1.25 times
                            // the star's widget; e.g. another star at x 100 and width 40 (50 after
                            // scaling) rejects x between 60 and 180.
                            if (currStarTweenPos.to.x < (currStar2.GetComponent<TweenPosition>().to.x + starWidth) * distMultiplier &&
                            currStarTweenPos.to.x > (currStar2.GetComponent<TweenPosition>().to.x - starWidth) * distMultiplier &&
                            currStarTweenPos.to.y < (currStar2.GetComponent<TweenPosition>().to.y + starHeight) * distMultiplier &&
                            currStarTweenPos.to.y > (currStar2.GetComponent<TweenPosition>().to.y - starHeight) * distMultiplier)
                            {
                                bool_IsPositionValid = false;
                                break;
                            }
                        }
                        bufferCount++;
                        if (bufferCount >= bufferLimit)
                        {
                            break;
                        }
                    }
                }
            }
        }
        else
        {
            Pattern_Scatter();
        }
    }
    
    /// <summary>
    /// Places up to 15 stars evenly on a circle whose radius is half the smaller bound; from 16
    /// stars on, 15 go on the circle and the rest are placed randomly with the same box check as in
    /// Pattern_Line.
    /// </summary>
    private void Pattern_Circle()
    {
        float radius;
        if (maxWidth < maxHeight)
        {
            radius = maxWidth / 2f;
        }
        else
        {
            radius = maxHeight / 2f;
        }
        
        if (star_Parent.transform.childCount < 16)
        {
            for (int i = 0; i < star_Parent.transform.childCount; i++)
            {
                GameObject currStar = star_Parent.transform.GetChild(i).gameObject;
                // The angle step is 2π / star count, starting at (radius, 0); e.g. 4 stars land at
                // 0°, 90°, 180° and 270°.
                currStar.GetComponent<TweenPosition>().to = new Vector3(radius * Mathf.Cos(((2 * Mathf.PI) / star_Parent.transform.childCount) * i), radius * Mathf.Sin(((2 * Mathf.PI) / star_Parent.transform.childCount) * i));
            }
        }
        else
        {
            // Sixteen or more stars: 15 of them at 24° steps.
            for (int i = 0; i < 15; i++)
            {
                GameObject currStar = star_Parent.transform.GetChild(i).gameObject;
                currStar.GetComponent<TweenPosition>().to = new Vector3(radius * Mathf.Cos((2 * Mathf.PI / 15f) * i), radius * Mathf.Sin((2 * Mathf.PI / 15f) * i));
            }
            for (int i = 15; i < star_Parent.transform.childCount; i++)
            {
                GameObject currStar = star_Parent.transform.GetChild(i).gameObject;
                TweenPosition currStarTweenPos = currStar.GetComponent<TweenPosition>();
                float starWidth = currStar.GetComponent<UIWidget>().width * 1.25f;
                float starHeight = currStar.GetComponent<UIWidget>().height * 1.25f;
                bool bool_IsPositionValid = false;
                int bufferLimit = 1000;
                int bufferCount = 0;
                while (!bool_IsPositionValid)
                {
                    currStarTweenPos.to = new Vector2(Random.Range(-maxWidth / 2f, (maxWidth / 2f) + 1f), Random.Range(-maxHeight / 2f, (maxHeight / 2f) + 1f));
                    for (int j = 0; j < i; j++)
                    {
                        GameObject currStar2 = star_Parent.transform.GetChild(j).gameObject;
                        bool_IsPositionValid = true;
                        if (currStarTweenPos.to.x < (currStar2.GetComponent<TweenPosition>().to.x + starWidth) * distMultiplier &&
                            currStarTweenPos.to.x > (currStar2.GetComponent<TweenPosition>().to.x - starWidth) * distMultiplier &&
                            currStarTweenPos.to.y < (currStar2.GetComponent<TweenPosition>().to.y + starHeight) * distMultiplier &&
                            currStarTweenPos.to.y > (currStar2.GetComponent<TweenPosition>().to.y - starHeight) * distMultiplier)
                        {
                            bool_IsPositionValid = false;
                            break;
                        }
                    }
                    bufferCount++;
                    if (bufferCount >= bufferLimit)
                    {
                        break;
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Two parallel rows (dir 0) or two columns (dir 1), chosen at random. It needs more than 3
    /// stars and otherwise scatters; from 13 stars on, 12 go in two lines of 6 and the rest are
    /// placed randomly.
    /// </summary>
    private void Pattern_Rectangle()
    {
        if (star_Parent.transform.childCount > 3)
        {
            if (star_Parent.transform.childCount < 13)
            {
                //Sets star per side || if there's 1 leftover space, add 1 to either top or bot row
                int starPerSide = int.Parse(question) / 2;
                // question equals the star count built by Question_SetUp. E.g. 7 gives 3 per side
                // with 1 left over, so the first row holds 4 and the second 3.
                float leftOverStars = int.Parse(question) % 2;

                //Random direction
                int dir = Random.Range(0,2);

                for (int i = 0; i < star_Parent.transform.childCount; i++)
                {
                    GameObject currStar = star_Parent.transform.GetChild(i).gameObject;
                    if (dir == 0)
                    {
                        if (i < starPerSide + leftOverStars)
                        {
                            // First row at y = 0.75 of a star's height, spaced across the width;
                            // for 7 stars on maxWidth 600 it gets x 300, 100, -100, -300.
                            currStar.GetComponent<TweenPosition>().to = new Vector2((maxWidth / 2f) - ((maxWidth / (starPerSide + leftOverStars - 1)) * i), star_Parent.transform.GetChild(0).GetComponent<UIWidget>().height / 2 * 1.5f);
                        }
                        else
                        {
                            // Second row mirrored below and indexed from its own start: in the
                            // same example x 300, 0, -300.
                            currStar.GetComponent<TweenPosition>().to = new Vector2((maxWidth / 2f) - ((maxWidth / (starPerSide - 1)) * (i - starPerSide - leftOverStars)), -star_Parent.transform.GetChild(0).GetComponent<UIWidget>().height / 2 * 1.5f);
                        }
                    }
                    else
                    {
                        // dir 1 is the same layout turned on its side, with columns at x = ±0.75
                        // of a star's width and stars spaced down maxHeight.
                        if (i < starPerSide + leftOverStars)
                        {
                            currStar.GetComponent<TweenPosition>().to = new Vector2(star_Parent.transform.GetChild(0).GetComponent<UIWidget>().width / 2 * 1.5f, (maxHeight / 2f) - ((maxHeight / (starPerSide + leftOverStars - 1)) * i));
                        }
                        else
                        {
                            currStar.GetComponent<TweenPosition>().to = new Vector2(-star_Parent.transform.GetChild(0).GetComponent<UIWidget>().width / 2 * 1.5f, (maxHeight / 2f) - ((maxHeight / (starPerSide - 1)) * (i - starPerSide - leftOverStars)));
                        }
                    }
                }
            }
            else
            {
                //Sets star per side || if there's 1 leftover space, add 1 to either top or bot row
                int starPerSide = 6;
                float leftOverStars = 0;

                //Random direction
                int dir = Random.Range(0, 2);

                // From 13 stars on, 12 fill two lines of 6, spaced by a fifth of the bound.
                for (int i = 0; i < 12; i++)
                {
                    GameObject currStar = star_Parent.transform.GetChild(i).gameObject;
                    if (dir == 0)
                    {
                        if (i < starPerSide + leftOverStars)
                        {
                            currStar.GetComponent<TweenPosition>().to = new Vector2((maxWidth / 2f) - ((maxWidth / (starPerSide + leftOverStars - 1)) * i), star_Parent.transform.GetChild(0).GetComponent<UIWidget>().height / 2 * 1.5f);
                        }
                        else
                        {
                            currStar.GetComponent<TweenPosition>().to = new Vector2((maxWidth / 2f) - ((maxWidth / (starPerSide - 1)) * (i - starPerSide - leftOverStars)), -star_Parent.transform.GetChild(0).GetComponent<UIWidget>().height / 2 * 1.5f);
                        }
                    }
                    else
                    {
                        if (i < starPerSide + leftOverStars)
                        {
                            currStar.GetComponent<TweenPosition>().to = new Vector2(star_Parent.transform.GetChild(0).GetComponent<UIWidget>().width / 2 * 1.5f, (maxHeight / 2f) - ((maxHeight / (starPerSide + leftOverStars - 1)) * i));
                        }
                        else
                        {
                            currStar.GetComponent<TweenPosition>().to = new Vector2(-star_Parent.transform.GetChild(0).GetComponent<UIWidget>().width / 2 * 1.5f, (maxHeight / 2f) - ((maxHeight / (starPerSide - 1)) * (i - starPerSide - leftOverStars)));
                        }
                    }
                }
                // Stars beyond 12 get random targets with the same box check and 1000-try limit as
                // the other overflow placements.
                for (int i = 12; i < star_Parent.transform.childCount; i++)
                {
                    GameObject currStar = star_Parent.transform.GetChild(i).gameObject;
                    TweenPosition currStarTweenPos = currStar.GetComponent<TweenPosition>();
                    float starWidth = currStar.GetComponent<UIWidget>().width * 1.25f;
                    float starHeight = currStar.GetComponent<UIWidget>().height * 1.25f;
                    bool bool_IsPositionValid = false;
                    int bufferLimit = 1000;
                    int bufferCount = 0;
                    while (!bool_IsPositionValid)
                    {
                        currStarTweenPos.to = new Vector2(Random.Range(-maxWidth / 2f, (maxWidth / 2f) + 1f), Random.Range(-maxHeight / 2f, (maxHeight / 2f) + 1f));
                        for (int j = 0; j < i; j++)
                        {
                            GameObject currStar2 = star_Parent.transform.GetChild(j).gameObject;
                            bool_IsPositionValid = true;
                            if (currStarTweenPos.to.x < (currStar2.GetComponent<TweenPosition>().to.x + starWidth) * distMultiplier &&
                            currStarTweenPos.to.x > (currStar2.GetComponent<TweenPosition>().to.x - starWidth) * distMultiplier &&
                            currStarTweenPos.to.y < (currStar2.GetComponent<TweenPosition>().to.y + starHeight) * distMultiplier &&
                            currStarTweenPos.to.y > (currStar2.GetComponent<TweenPosition>().to.y - starHeight) * distMultiplier)
                            {
                                bool_IsPositionValid = false;
                                break;
                            }
                        }
                        bufferCount++;
                        if (bufferCount >= bufferLimit)
                        {
                            break;
                        }
                    }
                }
            }
        }
        else
        {
            Pattern_Scatter();
        }


    }
    
    /// <summary>
    /// Hand-placed layouts on a 5 by 5 grid for counts 1 to 10; any other count fills the grid row
    /// by row.
    /// </summary>
    private void Pattern_Special()
    {
        int rows,collumns;
        rows = collumns = 5;
        arr_StarGridPos = new Vector2[rows,collumns];
        for (int i = 0; i < collumns; i++)
        {
            for (int j = 0; j < rows; j++)
            {
                // Both axes use maxHeight, so the grid is square: maxHeight 400 gives steps of
                // 100, [0,0] at (-200,-200), [2,2] at the centre and [3,2] at (100,0).
                arr_StarGridPos[j,i] = new Vector2((-maxHeight / 2f) + ((maxHeight / (rows - 1)) * j), (-maxHeight / 2f) + ((maxHeight / (collumns - 1)) * i));
            }
        }

        switch (int.Parse(question))
        {
            // Case 1 puts the star at the centre; case 2 uses (100,0) and (-100,0) in the example
            // grid.
            case 1:
                star_Parent.transform.GetChild(0).GetComponent<TweenPosition>().to = arr_StarGridPos[2,2];
                break;
            case 2:
                star_Parent.transform.GetChild(0).GetComponent<TweenPosition>().to = arr_StarGridPos[3,2];
                star_Parent.transform.GetChild(1).GetComponent<TweenPosition>().to = arr_StarGridPos[1,2];
                break;
            case 3:
                star_Parent.transform.GetChild(0).GetComponent<TweenPosition>().to = arr_StarGridPos[2,1];
                star_Parent.transform.GetChild(1).GetComponent<TweenPosition>().to = arr_StarGridPos[3,3];
                star_Parent.transform.GetChild(2).GetComponent<TweenPosition>().to = arr_StarGridPos[1,3];
                break;
            case 4:
                star_Parent.transform.GetChild(0).GetComponent<TweenPosition>().to = arr_StarGridPos[2,3];
                star_Parent.transform.GetChild(1).GetComponent<TweenPosition>().to = arr_StarGridPos[3,2];
                star_Parent.transform.GetChild(2).GetComponent<TweenPosition>().to = arr_StarGridPos[1,2];
                star_Parent.transform.GetChild(3).GetComponent<TweenPosition>().to = arr_StarGridPos[2,1];
                break;
            case 5:
                star_Parent.transform.GetChild(0).GetComponent<TweenPosition>().to = arr_StarGridPos[2,4];
                star_Parent.transform.GetChild(1).GetComponent<TweenPosition>().to = arr_StarGridPos[4,2];
                star_Parent.transform.GetChild(2).GetComponent<TweenPosition>().to = arr_StarGridPos[2,2];
                star_Parent.transform.GetChild(3).GetComponent<TweenPosition>().to = arr_StarGridPos[0,2];
                star_Parent.transform.GetChild(4).GetComponent<TweenPosition>().to = arr_StarGridPos[2,0];
                break;
            case 6:
                star_Parent.transform.GetChild(0).GetComponent<TweenPosition>().to = arr_StarGridPos[4,2];
                star_Parent.transform.GetChild(1).GetComponent<TweenPosition>().to = arr_StarGridPos[3,2];
                star_Parent.transform.GetChild(2).GetComponent<TweenPosition>().to = arr_StarGridPos[2,2];
                star_Parent.transform.GetChild(3).GetComponent<TweenPosition>().to = arr_StarGridPos[1,3];
                star_Parent.transform.GetChild(4).GetComponent<TweenPosition>().to = arr_StarGridPos[1,1];
                star_Parent.transform.GetChild(5).GetComponent<TweenPosition>().to = arr_StarGridPos[0,2];
                break;
            case 7:
                star_Parent.transform.GetChild(0).GetComponent<TweenPosition>().to = arr_StarGridPos[3,3];
                star_Parent.transform.GetChild(1).GetComponent<TweenPosition>().to = arr_StarGridPos[1,3];
                star_Parent.transform.GetChild(2).GetComponent<TweenPosition>().to = arr_StarGridPos[3,2];
                star_Parent.transform.GetChild(3).GetComponent<TweenPosition>().to = arr_StarGridPos[2,2];
                star_Parent.transform.GetChild(4).GetComponent<TweenPosition>().to = arr_StarGridPos[1,2];
                star_Parent.transform.GetChild(5).GetComponent<TweenPosition>().to = arr_StarGridPos[3,1];
                star_Parent.transform.GetChild(6).GetComponent<TweenPosition>().to = arr_StarGridPos[1,1];
                break;
            case 8:
                star_Parent.transform.GetChild(0).GetComponent<TweenPosition>().to = arr_StarGridPos[3,3];
                star_Parent.transform.GetChild(1).GetComponent<TweenPosition>().to = arr_StarGridPos[2,3];
                star_Parent.transform.GetChild(2).GetComponent<TweenPosition>().to = arr_StarGridPos[1,3];
                star_Parent.transform.GetChild(3).GetComponent<TweenPosition>().to = arr_StarGridPos[3,2];
                star_Parent.transform.GetChild(4).GetComponent<TweenPosition>().to = arr_StarGridPos[1,2];
                star_Parent.transform.GetChild(5).GetComponent<TweenPosition>().to = arr_StarGridPos[3,1];
                star_Parent.transform.GetChild(6).GetComponent<TweenPosition>().to = arr_StarGridPos[2,1];
                star_Parent.transform.GetChild(7).GetComponent<TweenPosition>().to = arr_StarGridPos[1,1];
                break;
            case 9:
                star_Parent.transform.GetChild(0).GetComponent<TweenPosition>().to = arr_StarGridPos[2,4];
                star_Parent.transform.GetChild(1).GetComponent<TweenPosition>().to = arr_StarGridPos[2,3];
                star_Parent.transform.GetChild(2).GetComponent<TweenPosition>().to = arr_StarGridPos[2,2];
                star_Parent.transform.GetChild(3).GetComponent<TweenPosition>().to = arr_StarGridPos[2,1];
                star_Parent.transform.GetChild(4).GetComponent<TweenPosition>().to = arr_StarGridPos[4,1];
                star_Parent.transform.GetChild(5).GetComponent<TweenPosition>().to = arr_StarGridPos[3,0];
                star_Parent.transform.GetChild(6).GetComponent<TweenPosition>().to = arr_StarGridPos[2,0];
                star_Parent.transform.GetChild(7).GetComponent<TweenPosition>().to = arr_StarGridPos[1,0];
                star_Parent.transform.GetChild(8).GetComponent<TweenPosition>().to = arr_StarGridPos[0,1];
                break;
            case 10:
                star_Parent.transform.GetChild(0).GetComponent<TweenPosition>().to = arr_StarGridPos[3,4];
                star_Parent.transform.GetChild(1).GetComponent<TweenPosition>().to = arr_StarGridPos[1,4];
                star_Parent.transform.GetChild(2).GetComponent<TweenPosition>().to = arr_StarGridPos[4,3];
                star_Parent.transform.GetChild(3).GetComponent<TweenPosition>().to = arr_StarGridPos[2,3];
                star_Parent.transform.GetChild(4).GetComponent<TweenPosition>().to = arr_StarGridPos[0,3];
                star_Parent.transform.GetChild(5).GetComponent<TweenPosition>().to = arr_StarGridPos[4,2];
                star_Parent.transform.GetChild(6).GetComponent<TweenPosition>().to = arr_StarGridPos[0,2];
                star_Parent.transform.GetChild(7).GetComponent<TweenPosition>().to = arr_StarGridPos[3,1];
                star_Parent.transform.GetChild(8).GetComponent<TweenPosition>().to = arr_StarGridPos[1,1];
                star_Parent.transform.GetChild(9).GetComponent<TweenPosition>().to = arr_StarGridPos[2,0];
                break;
            // Other counts fill from the bottom row upwards, left to right, up to 25 spots; any
            // star beyond 25 keeps the target it was given when created.
            default:
                int spot = 0;
                for (int i = 0; i < 5; i++)
                {
                    for (int j = 0; j < 5; j++)
                    {
                        if (spot < star_Parent.transform.childCount)
                        {
                            star_Parent.transform.GetChild(spot).GetComponent<TweenPosition>().to = arr_StarGridPos[j, i];
                            spot++;
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                break;
        }
    }
    #endregion

    #region Questions
    /// <summary>
    /// Builds one question: ends the game once int_QuestionInt is past 4, picks the question,
    /// resets the label and character tweens, rebuilds the stars, lays them out by a random pattern
    /// and starts Anim_Start.
    /// </summary>
    private void Question_SetUp()
    {
        if (int_QuestionInt > 4)
        {
            EndGame();
            return;
        }

        // Reset question
        if (questionData != null)
        {
            // Difficulty from the base class when data is loaded, "5" otherwise.
            difficulty = GetPlayingDifficulty();
        }
        else
        {
            difficulty = "5";
        }

        // The tutorial and the no-data case both fill dummyQuestionList, and question and answer
        // are taken from the first freshly generated dummy question.
        if (bool_Tutorial || questionData == null)
        {
            GenerateDummyQuestions();
            question = answer = dummyQuestionList[0].question;
        }
        else
        {
            // Real data: the count comes from GetCurrentQuestion for the current mode and index.
            question = answer = GetCurrentQuestion().question;
        }

        //Answer
        a_Label.text = "0";

        //Reset animations
        mathlingTweenPos.ResetToBeginning();
        mathlingTweenPos.from = new Vector2(-1000f, mathling.transform.localPosition.y);
        mathlingTweenPos.ResetToBeginning();
        // Santa crosses the whole screen at y 300, from x -1500 to 1500.
        santaTweenPos.from = new Vector2(-1500f, 300f);
        santaTweenPos.to = new Vector2(1500f, 300f);
        santaTweenPos.ResetToBeginning();
        santaTweenScale.ResetToBeginning();
        // Negates the current x scale rather than setting a fixed one, so the facing depends on
        // the sign left from before; an overshoot in Anim_Submit negates it as well.
        santa.transform.localScale = new Vector2(-santa.transform.localScale.x, santa.transform.localScale.y);

        // Set set up jar
        jar.SetActive(false);

        //Enable the needed number of stars
        NGUITools.DestroyChildren(star_Parent.transform);
        // Adds star clones until star_Parent has question-many children; each new clone's target
        // is parked at x -5000 until a pattern sets it.
        while (star_Parent.transform.childCount < int.Parse(question))
        {
            NGUITools.AddChild(star_Parent, star);
            star_Parent.transform.GetChild(star_Parent.transform.childCount - 1).GetComponent<TweenPosition>().to = new Vector2(-5000, 0);
        }
        // All stars start hidden; Anim_Start activates each one as it drops.
        foreach (Transform child in star_Parent.transform)
        {
            child.gameObject.SetActive(false);
        }

        //Chose a random pattern

        int randomPattern = Random.Range(1, 5);
        // The int Random.Range excludes 5, so the value is 1 to 4: line, circle, rectangle or
        // special.
        switch (randomPattern)
        {
            case 0:
                Pattern_Scatter();
                break;
            case 1:
                Pattern_Line();
                break;
            case 2:
                Pattern_Circle();
                break;
            case 3:
                Pattern_Rectangle();
                break;
            case 4:
                Pattern_Special();
                break;
        }

        //Enter Question
        StartCoroutine(Anim_Start());
    }
    #endregion
    #endregion
}
