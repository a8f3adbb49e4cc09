/*
 * Runs a comparison round in which two quantities are shown and the player taps to shoot whichever
 * of three moving alien signs, standing for "=", ">" and "<", is inside its firing zone at that
 * moment. Question data arrives as JSON, as a flat list for normal mode or grouped by difficulty
 * for adaptive mode, and GetCurrentQuestion picks the active entry from that data, from a built-in
 * dummy list or from a fixed tutorial entry. InitializeQuestion resets the scene and lays out the
 * operands in one of three styles chosen by the adaptive difficulty level: plain text, mixed
 * fractions, or ones/tenths/hundredths counts. Update turns a tap into chosenanswer and calls the
 * base SubmitAnswer, and the submit coroutines compare chosenanswer with the expected answer, play
 * the win or lose sequence, record the result and move on. The fields input, submit, chosenanswer,
 * correctans and tutorialIndex carry state between these steps, so after a hit, taps stay blocked
 * until InitializeQuestion runs again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// Fills in the base game manager's protected hooks (deserialization, setup, question display,
/// submit animations, dummy data) for this comparison game.
/// </summary>
public class GameManager_P265_AL : GameManager_ZapZapMath
{
    /// <summary>
    /// Top-level JSON shape; Newtonsoft maps the "data" object into the typed ResponseData_P265 so
    /// the question lists below are strongly typed.
    /// </summary>
    public class JsonResponse_P265 : GameManager_ZapZapMath.JsonResponse
    {
        public ResponseData_P265 data { get; set; }
    }

    /// <summary>
    /// Holds both question sources: questions is read in normal mode and for the tutorial,
    /// all_questions is read in adaptive mode.
    /// </summary>
    public class ResponseData_P265 : GameManager_ZapZapMath.ResponseData
    {
        /// <summary>
        /// Flat list indexed by the base class's current question index in normal mode; index 6 of
        /// this list is also the tutorial question.
        /// </summary>
        public List<ResponseQuestion_P265> questions { get; set; }

        /// <summary>
        /// One entry per difficulty group; DeserializeObjectFromJson counts these per difficulty
        /// and GetQuestions searches them by difficulty string.
        /// </summary>
        public List<ResponseQuestion_P265_Question> all_questions { get; set; }
    }

    /// <summary>
    /// One difficulty group in adaptive mode, pairing a difficulty string with the questions at
    /// that level.
    /// </summary>
    public class ResponseQuestion_P265_Question
    {
        /// <summary>
        /// Kept as a string but must hold a plain integer: DeserializeObjectFromJson parses it with
        /// int.Parse, and GetQuestions matches it against the level's ToString(), so "1" matches
        /// level 1 but "01" does not.
        /// </summary>
        public string difficulty { get; set; }
        public List<ResponseQuestion_P265> questions { get; set; }
    }

    /// <summary>
    /// One comparison question; the base class supplies id, answer and difficulty, and answer must
    /// be one of "=", "&gt;" or "&lt;" to match a shot sign.
    /// </summary>
    public class ResponseQuestion_P265 : GameManager_ZapZapMath.ResponseQuestion
    {
        /// <summary>
        /// At levels 4 and 5 the three left fields are the ones, tenths and hundredths counts of
        /// the left quantity; at levels 1 to 3 only left_question_3 is read, as the whole left
        /// operand.
        /// </summary>
        public string left_question_1 { get; set; }
        public string left_question_2 { get; set; }
        
        public string left_question_3 { get; set; }

        /// <summary>
        /// At levels 1 to 3 right_question_1 is the whole right operand; at levels 4 and 5 the
        /// three right fields are its ones, tenths and hundredths counts.
        /// </summary>
        public string right_question_1 { get; set; }
        public string right_question_2 { get; set; }
        public string right_question_3 { get; set; }
    }

    /// <summary>
    /// Set only by DeserializeObjectFromJson; every real-question lookup reads through it, so it
    /// must be filled before any question is initialized.
    /// </summary>
    private JsonResponse_P265 questionData = null;
    /// <summary>
    /// Built by GenerateDummyQuestions and indexed by the base question index whenever useDummyData
    /// is set.
    /// </summary>
    private List<ResponseQuestion_P265> dummyQuestionList = null;
    /// <summary>
    /// Index of the next tutorial step GoToNextTutorialStep will show; the tutorial submit
    /// coroutine overwrites it to jump to a chosen step.
    /// </summary>
    private int tutorialIndex;

    /// <summary>
    /// Deserializes the response and, in adaptive mode, hands the data to the adaptive manager and
    /// tells it how many questions exist at each difficulty.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        this.questionData = JsonConvert.DeserializeObject<JsonResponse_P265>(jsonString);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            // Online setup is passed the whole response data and the total game time; offline mode
            // skips it but still registers the per-difficulty counts below.
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                AdaptiveLearningManager.Instance.SetUpForOnline(this, this.questionData.data, totalGameTime);
            }

            // Maps difficulty level to question count, for example groups "1" with 10 questions
            // and "2" with 8 give {1: 10, 2: 8}.
            Dictionary<int, int> difficultyTotalQuestionDictionary = new Dictionary<int, int>();

            for (int i = 0, count = this.questionData.data.all_questions.Count; i < count; i++)
            {
                // int.Parse throws on a difficulty that is not an integer, and Dictionary.Add
                // throws if two groups share the same difficulty, so each group needs a distinct
                // integer difficulty.
                difficultyTotalQuestionDictionary.Add(
                    int.Parse(this.questionData.data.all_questions[i].difficulty), 
                    this.questionData.data.all_questions[i].questions.Count);
            }

            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(difficultyTotalQuestionDictionary);
        }
    }

    /// <summary>
    /// Linear search for the first group whose difficulty string equals the argument exactly; with
    /// duplicate difficulties the earlier group wins.
    /// </summary>
    private List<ResponseQuestion_P265> GetQuestions(string difficulty)
    {
        for (int i = 0, count = this.questionData.data.all_questions.Count; i < count; i++)
        {
            if (this.questionData.data.all_questions[i].difficulty == difficulty)
            {
                return this.questionData.data.all_questions[i].questions;
            }
        }

        // Null when no group matches; GetCurrentQuestion indexes the result directly, so the
        // current adaptive level must have a group.
        return null;
    }

    /// <summary>
    /// Exposes the parsed data to the base class as its base type.
    /// </summary>
    protected override GameManager_ZapZapMath.ResponseData GetQuestionResponseData()
    {
        return this.questionData.data;
    }

    /// <summary>
    /// Chooses the question for the current state: outside the tutorial it reads the normal list,
    /// the adaptive group or the dummy list; in the tutorial, and when neither game mode applies,
    /// it returns entry 6 of the normal list.
    /// </summary>
    protected ResponseQuestion_P265 GetCurrentQuestion()
    {
        if (this.GetCurrentGameStatus() != GameManager_ZapZapMath.GameStatus.TUTORIAL)
        {
            if (!this.useDummyData)
            {
                if (GameSetting.IsNormalGameMode())
                {
                    // Normal mode reads the flat list at the base class's running index, which
                    // must stay below the list's count.
                    return this.questionData.data.questions[base.GetCurrentQuestionIndex()];
                }
                else if (GameSetting.IsAdaptiveLearningMode())
                {
                    // Adaptive mode asks the manager for both the level and the index within that
                    // level, so the group for the level must hold at least questionIndex + 1
                    // questions.
                    var difficultyLevel = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    var questions = GetQuestions(difficultyLevel.ToString());

                    var questionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    return questions[questionIndex];
                }
            }
            else
            {
                // Dummy data ignores the game mode and follows the base index, so that index must
                // stay below the five dummy entries.
                return this.dummyQuestionList[base.GetCurrentQuestionIndex()];
            }
        }

        // Fixed tutorial entry, so the normal list must contain at least seven questions whenever
        // the tutorial or this fallback runs.
        return this.questionData.data.questions[6];
    }

    /// <summary>
    /// Starts background music, hides the hint hand until the idle countdown in Update shows it,
    /// and initializes the voice-over bundle manager.
    /// </summary>
    protected override void OnStart()
    {
        this.GetSoundManager().PlayBackgroundMusic(this.backgroundMusicClip);
        hand.SetActive(false);
        VoiceOverAssetBundleManager.Instance.Initialize();
    }

    /// <summary>
    /// In adaptive mode, both a new question and a replayed question from the manager re-run
    /// InitializeQuestion; each call adds the handlers once more and nothing here removes them.
    /// </summary>
    protected override void SetUpGame()
    {
        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.onQuestionInitialized += InitializeQuestion;
            AdaptiveLearningManager.Instance.onQuestionReplayed += InitializeQuestion;
        }
    }

    protected override void OnJsonDataDeserialized()
    {

    }

    /// <summary>
    /// Gives the player one shot and lays out the first question.
    /// </summary>
    protected override void OnGameStarted()
    {
        AmmoCount=1;
        this.InitializeQuestion();
    }

    protected override void OnGameEnded()
    {

    }
    /// <summary>
    /// Plain-text operand labels used at levels 1 to 3 and as the fallback at levels 4 and 5.
    /// </summary>
    public UILabel q1basic;
    public UILabel q2basic;
    /// <summary>
    /// Shows "?" until a sign is hit, then the chosen symbol.
    /// </summary>
    public UILabel questionmark;
    public UILabel myscore;
    /// <summary>
    /// Place-value labels for levels 4 and 5: each *Num label shows a count and its partner shows
    /// the unit word, switched to the singular when the count is "1".
    /// </summary>
    public UILabel q1OnesNum;
    public UILabel q1Ones;
    public UILabel q1TenthsNum;
    public UILabel q1tenths;
    public UILabel q1HundredthsNum;
    public UILabel q1Hundredths;
    public UILabel q2OnesNum;
    public UILabel q2Ones;
    public UILabel q2TenthsNum;
    public UILabel q2tenths;
    public UILabel q2HundredthsNum;
    public UILabel q2Hundredths;
    /// <summary>
    /// Mixed-fraction labels for level 3: a whole part, a numerator and a denominator, with
    /// divideline and divideline2 as the fraction bars.
    /// </summary>
    public UILabel q1fracbasic;
    public UILabel q1fractop;
    public UILabel q1fracbot;
    public UILabel q2fracbasic;
    public UILabel q2fractop;
    public UILabel q2fracbot;
    public GameObject divideline;
    public GameObject divideline2;
    /// <summary>
    /// Plays the "AlienFloat" animation; disabling it on a hit stops that animation at the moment
    /// of the shot.
    /// </summary>
    public Animator alienmove;
    public Animator dropgun;
    /// <summary>
    /// Update maps a hit on sign1 to "=", on sign2 to "&gt;" and on sign3 to "&lt;", and every
    /// animation in the submit coroutines uses the same pairing.
    /// </summary>
    public GameObject sign1;
    public GameObject sign2;
    public GameObject sign3; //less than
    public GameObject sign1eyelid;
    public GameObject sign3eyelid;
    public GameObject sign1sweat;
    public GameObject sign2sweat;
    public GameObject sign3sweat;
    public GameObject deadeye1;
    public GameObject deadeye2;
    public GameObject deadeye3; // less than
    /// <summary>
    /// Eye sprites swap between normal and hit looks; InitializeQuestion resets them to normaleye
    /// at 30 by 54.
    /// </summary>
    public UI2DSprite sign1eye;
    public UI2DSprite sign2eye;
    public UI2DSprite sign3eye;
    public Sprite normaleye;
    public Sprite hiteye;
    public Camera cam;
    public AudioSource sfxaudiosource;
    public AudioClip shootaudio;
    public AudioClip alienattack;
    public AudioClip alienflee;
    public AudioClip fighting;
    Vector3 vec;
    public string chosenanswer;
    /// <summary>
    /// Enabled on each shot so that OnCollisionStay2D can report the sign it touches.
    /// </summary>
    public BoxCollider2D shootcollider;
    public UI2DSprite mathling;
    public GameObject mathlingsweat;
    public GameObject smokes;
    public GameObject stars;
    public Sprite mathlingshoot;
    public Sprite mathlingnormal;
    public Sprite mathlingpanic;
    /// <summary>
    /// Restarted on every shot together with the shooting sprite swap.
    /// </summary>
    public TweenPosition mathlingjump;
    public TweenScale shoottweenscale;
    public TweenScale eye1scale;
    public TweenScale eye2scale;
    public TweenScale eye3scale;
    public TweenAlpha shoottweenalpha;
    public GameObject bullet1;
    public GameObject bullet2;
    public GameObject bullet3;
    public GameObject bullet4;
    public GameObject bullet5;
    public GameObject transition;
    public GameObject tutorialsucess;
    /// <summary>
    /// Tutorial steps shown one at a time by GoToNextTutorialStep, which hides all of them first.
    /// </summary>
    public List<GameObject> tutorialStepObjectList = new List<GameObject>(); //for tutorial in sprite
    public GameObject pausemenu;
    public GameObject hintwindow;
    public Animator crate1;
    public Animator crate2;
    public GameObject hand;
    /// <summary>
    /// Seconds of idle time since the question became answerable; Update shows the hand when it
    /// reaches the threshold for the level.
    /// </summary>
    public float handtimer = 0;
    public bool handbool;

    /// <summary>
    /// Shot count; every path resets it to 1, and the submit coroutines only take the empty-answer
    /// retry branch while it is above 0.
    /// </summary>
    public int AmmoCount = 0;

    /// <summary>
    /// Set once a sign is hit, so the 0.2 second reload in Update does not reopen input;
    /// InitializeQuestion clears it.
    /// </summary>
    private bool submit;
    /// <summary>
    /// Taps are read only while true; cleared by each shot, reopened after 0.2 seconds on a miss,
    /// and after a hit only by InitializeQuestion.
    /// </summary>
    private bool input;
    /// <summary>
    /// Runs the short shooting pose timer in Update.
    /// </summary>
    private bool runtimer;
    /// <summary>
    /// Accumulates seconds while runtimer is set; at 0.2 it restores the idle pose and is reset to
    /// 0.
    /// </summary>
    public float timer;
    public float closemidtime;
    public float closeRtime;
    public float closeLtime;
    /// <summary>
    /// Seconds since each crate last played its animation; the matching pooftime holds the randomly
    /// chosen next interval.
    /// </summary>
    private float cratetimer1;
    private float cratetimer2;
    /// <summary>
    /// Starts at 0, so each crate plays on the first Update, and then waits a random 1 to 5
    /// seconds.
    /// </summary>
    private float crate1pooftime;
    private float crate2pooftime;

    /// <summary>
    /// Expected answer copied from the question during layout; only the tutorial submit coroutine
    /// compares against it.
    /// </summary>
    private string correctans;
    /// <summary>
    /// Scratch array reused by each parse in InitializeQuestion; every use reassigns it before
    /// reading.
    /// </summary>
    private string[]split;
    /// <summary>
    /// Slide-in panel that shows the correct answer after a wrong shot in play mode.
    /// </summary>
    public CorrectAnswerDisplay correctAnsDisplay;
    public GameObject showcorrectpanel;
    /// <summary>
    /// Holds the current copy of showcorrectpanel; each wrong answer destroys the previous copy
    /// before making a new one.
    /// </summary>
    public GameObject showcorrectpanelcopy;
    public GameObject showcorrectparent;
    public UI2DSprite showcorrectalien;
    public Sprite morealien;
    public Sprite lessalien;
    public Sprite equalalien;
    
    /// <summary>
    /// Reads taps, runs the 0.2 second shooting pose, fires the two crate animations at random
    /// intervals and shows the hint hand after idle time.
    /// </summary>
    private void Update()
    {
        // A tap counts only while input is open, which gives one shot per 0.2 second window and
        // none after a hit.
        if (Input.GetMouseButtonDown(0) && input==true)
        {
            Debug.Log(Input.mousePosition.y);
            // Input.mousePosition has its origin at the bottom left of the screen, so only taps in
            // the lower 530 pixels fire.
            if (Input.mousePosition.y <= 530f)
            {
                // A pause menu scaled below 1 on x and an inactive hint window are both required;
                // otherwise the tap is ignored.
                if (pausemenu.transform.localScale.x < 1f && hintwindow.activeInHierarchy == false)
                {
                    // Closing input first makes the rest of this frame and the next 0.2 seconds
                    // ignore further taps.
                    input = false;
                    shoottweenscale.ResetToBeginning();
                    shoottweenscale.PlayForward();
                    shoottweenalpha.ResetToBeginning();
                    shoottweenalpha.PlayForward();
                    // The collider and runtimer are enabled even on a miss; the timer block below
                    // then reopens input because submit stays false.
                    shootcollider.enabled = true;
                    runtimer = true;
                    this.GetSoundManager().PlaySoundEffect(shootaudio, 1);
                    // Shooting pose size; the block at 0.2 seconds restores 300 by 316.
                    mathling.sprite2D = mathlingshoot;
                    mathling.width = 236;
                    mathling.height = 400;
                    mathlingjump.ResetToBeginning();
                    mathlingjump.PlayForward();
                    // Zones are tested in order sign1, sign2, sign3 and the first match wins; for
                    // example sign1 at x = 300 lies in 164 to 469 and gives "=", and a sign in
                    // none of the zones is a miss.
                    if (sign1.transform.localPosition.x <= 469f && sign1.transform.localPosition.x >= 164f)

                    {
                        Debug.Log(sign1.transform.localPosition.x);

                        eye1scale.enabled = false;
                        eye1scale.transform.localScale = new Vector3(1f, 1f, 1f);
                        questionmark.text = "=";
                        chosenanswer = "=";
                        input = false;
                        submit = true;
                        this.SubmitAnswer();
                        // Stops the float animation at the moment of the shot after SubmitAnswer
                        // has been called.
                        alienmove.enabled = false;

                    }
                    else if (sign2.transform.localPosition.x <= 153f && sign2.transform.localPosition.x >= -158f)
                    {
                        Debug.Log(sign2.transform.localPosition.x);
                        eye2scale.enabled = false;
                        eye2scale.transform.localScale = new Vector3(1f, 1f, 1f);
                        chosenanswer = ">";
                        questionmark.text = ">";
                        input = false;
                        submit = true;
                        this.SubmitAnswer();
                        alienmove.enabled = false;

                    }
                    else if (sign3.transform.localPosition.x <= -166f && sign3.transform.localPosition.x >= -481f)
                    {
                        Debug.Log(sign3.transform.localPosition.x);
                        eye3scale.enabled = false;
                        eye3scale.transform.localScale = new Vector3(1f, 1f, 1f);
                        chosenanswer = "<";
                        questionmark.text = "<";
                        input = false;
                        submit = true;
                        this.SubmitAnswer();
                        alienmove.enabled = false;

                    }
                }
            }




        }
        // Frame time is summed only while the shooting pose is active.
        if (runtimer)
        {
            timer = timer + Time.deltaTime;
        }
        // About 12 frames at 60 fps; runs on hits and misses alike, restoring the idle sprite
        // size.
        if (timer >= 0.2f)
        {
            runtimer = false;
            timer = 0;

            // Only a miss reopens input here; after a hit, input stays closed until
            // InitializeQuestion.
            if (submit == false)
            {
                input = true;
            }
            mathling.sprite2D = mathlingnormal;
            mathling.width = 300;
            mathling.height = 316;
        }

        // Each crate replays its own animation from the start, then draws a new random 1 to 5
        // second interval.
        cratetimer1 = cratetimer1 + Time.deltaTime;
        cratetimer2 = cratetimer2 + Time.deltaTime;
        // Play with normalized time 0 restarts the state even if it is already running.
        if (cratetimer1 >= crate1pooftime)
        {
            crate1.Play("Crate01", 0, 0f);
            crate1pooftime = Random.Range(1f, 5f);
            cratetimer1 = 0;

        }
        if (cratetimer2 >= crate2pooftime)
        {
            crate2.Play("Crate02", 0, 0f);
            crate2pooftime = Random.Range(1f, 5f);
            cratetimer2 = 0;
        }
        // handbool is set by InitializeQuestion and cleared when an answer is submitted, so the
        // hand countdown runs only while a question is open.
        if (handbool == true)
        {
            handtimer = handtimer + Time.deltaTime;
            // Level 1 shows the hand after 5 seconds and other levels after 10; the timer resets
            // after each show, so the hand is shown again every interval until the answer is
            // submitted.
            if (handtimer >= 5f && AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 1)
            {
                handtimer = 0;
                hand.SetActive(true);
            }
            else if (handtimer >= 10 )
            {
                handtimer = 0;
                hand.SetActive(true);
            }
        }
    }

    /// <summary>
    /// While the shot collider touches a sign, chosenanswer is set by the sign's object name, using
    /// the same pairing as the position zones in Update.
    /// </summary>
    private void OnCollisionStay2D(Collision2D coll)
    {
        Debug.Log("hit");
        if (coll.gameObject.name == "Sign1")
        {
            chosenanswer = "=";
        }
        if (coll.gameObject.name == "Sign2")
        {
            chosenanswer = ">";
        }
        if (coll.gameObject.name == "Sign3")
        {
            chosenanswer = "<";
        }
    }

    /// <summary>
    /// Resets every sign, eye, sweat and mathling visual, lays out the two operands for the current
    /// adaptive level, then opens input and starts the hint countdown.
    /// </summary>
    protected override void InitializeQuestion()
    {
        var question = this.GetCurrentQuestion();

        // In the tutorial the expected answer is always stored, whatever layout branch runs below.
        if (this.GetCurrentGameStatus() == GameManager_ZapZapMath.GameStatus.TUTORIAL)
        {
            correctans = question.answer;
        }
        // Undoes the wrong-answer fight cloud, which hides the mathling and signs.
        smokes.SetActive(false);
        stars.SetActive(false);
        mathling.gameObject.SetActive(true);
        sign1.SetActive(true);
        sign2.SetActive(true);
        sign3.SetActive(true);
        mathling.sprite2D = mathlingnormal;
        // Same mathling position and size as the idle pose in Update; the lose sequence moves it
        // to x = -14.
        mathling.transform.localPosition = new Vector3(4, -756, 0f);
        mathling.width = 300;
        mathling.height = 316;
        dropgun.gameObject.SetActive(false);
        sign1sweat.SetActive(false);
        sign2sweat.SetActive(false);
        sign3sweat.SetActive(false);
        mathlingsweat.SetActive(false);
        // Restarting the float animation resumes the sign movement that a shot stopped.
        alienmove.enabled = true;
        alienmove.Play("AlienFloat");
        questionmark.text = "?";
        // Opens input for a fresh shot; clearing submit lets the 0.2 second timer reopen input
        // after misses.
        input = true;
        submit = false;
        sign1eyelid.SetActive(true);
        sign3eyelid.SetActive(true);
        sign1eye.gameObject.SetActive(true);
        sign2eye.gameObject.SetActive(true);
        sign3eye.gameObject.SetActive(true);
        deadeye1.SetActive(false);
        deadeye2.SetActive(false);
        deadeye3.SetActive(false);
        sign1eye.sprite2D = normaleye;
        sign2eye.sprite2D = normaleye;
        sign3eye.sprite2D = normaleye;
        sign1eye.width = 30;
        sign1eye.height = 54;
        sign2eye.width = 30;
        sign2eye.height = 54;
        sign3eye.width = 30;
        sign3eye.height = 54;
        eye1scale.enabled = true;
        eye2scale.enabled = true;
        eye3scale.enabled = true;
        // Every layout branch below reassigns split before reading it, and left_question_3 is
        // split here at every level.
        split = question.left_question_3.Split('/', 'x');
        // Fraction labels start hidden at every level; only level 3 with a long enough operand
        // shows them again.
        this.q1fracbasic.gameObject.SetActive(false);
        this.q1fractop.gameObject.SetActive(false);
        this.q1fracbot.gameObject.SetActive(false);
        this.q2fracbasic.gameObject.SetActive(false);
        this.q2fractop.gameObject.SetActive(false);
        this.q2fracbot.gameObject.SetActive(false);
        // Levels 1 and 2 hide all place-value and fraction pieces and show each operand as plain
        // text.
        if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 1
           || AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 2)
        {
            this.divideline.gameObject.SetActive(false);
            this.divideline2.gameObject.SetActive(false);
            this.q1Ones.gameObject.SetActive(false);
            this.q1OnesNum.gameObject.SetActive(false);
            this.q1tenths.gameObject.SetActive(false);
            this.q1TenthsNum.gameObject.SetActive(false);
            this.q1Hundredths.gameObject.SetActive(false);
            this.q1HundredthsNum.gameObject.SetActive(false);

            this.q2Ones.gameObject.SetActive(false);
            this.q2OnesNum.gameObject.SetActive(false);
            this.q2tenths.gameObject.SetActive(false);
            this.q2TenthsNum.gameObject.SetActive(false);
            this.q2Hundredths.gameObject.SetActive(false);
            this.q2HundredthsNum.gameObject.SetActive(false);
            this.divideline.gameObject.SetActive(false);
            this.q1basic.gameObject.SetActive(true);
            this.q2basic.gameObject.SetActive(true);
            this.q1basic.text = question.left_question_3;
            this.q2basic.text = question.right_question_1;
            // Sets the expected answer read by the tutorial submit coroutine.
            correctans = question.answer;
        }
        // Level 3 shows each operand as a mixed fraction when its text is at least five
        // characters, and as plain text otherwise.
        if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 3)
        {
            this.divideline.gameObject.SetActive(false);
            this.divideline2.gameObject.SetActive(false);
            this.q1Ones.gameObject.SetActive(false);
            this.q1OnesNum.gameObject.SetActive(false);
            this.q1tenths.gameObject.SetActive(false);
            this.q1TenthsNum.gameObject.SetActive(false);
            this.q1Hundredths.gameObject.SetActive(false);
            this.q1HundredthsNum.gameObject.SetActive(false);

            this.q2Ones.gameObject.SetActive(false);
            this.q2OnesNum.gameObject.SetActive(false);
            this.q2tenths.gameObject.SetActive(false);
            this.q2TenthsNum.gameObject.SetActive(false);
            this.q2Hundredths.gameObject.SetActive(false);
            this.q2HundredthsNum.gameObject.SetActive(false);
            this.q1basic.gameObject.SetActive(false);
            this.q2basic.gameObject.SetActive(false);
            // Five characters is the shortest mixed form the split below can read, such as
            // "1&2/3".
            if (question.left_question_3.Length >= 5)
            {
                this.q1fracbot.gameObject.SetActive(true);
                this.q1fracbasic.gameObject.SetActive(true);
                this.q1fractop.gameObject.SetActive(true);
                this.divideline.gameObject.SetActive(true);
                // Splitting on '/', 'x' and '&' turns "1&2/3" into ["1", "2", "3"]; split[0] is
                // the whole part, split[1] the numerator and split[2] the denominator, and fewer
                // than three parts would throw.
                split = question.left_question_3.Split('/', 'x','&');
                // Only the first character of the whole part is shown, so a whole part of "12"
                // displays as "1".
                this.q1fracbasic.text = split[0][0].ToString();
                Debug.Log(split[1].Length);
                Debug.Log(split[2].Length);
                // Numerators of one or two characters are shown; a longer one leaves the label's
                // previous text in place.
                if(split[1].Length == 1)
                {
                    this.q1fractop.text = split[1][0].ToString();
                }
                else if (split[1].Length == 2)
                {
                    this.q1fractop.text = split[1][0].ToString() + split[1][1].ToString();
                }
                // Denominators of one to three characters are shown; a longer one leaves the
                // label's previous text in place.
                if (split[2].Length == 1)
                {
                    this.q1fracbot.text = split[2][0].ToString();
                }
                else if (split[2].Length == 2)
                {
                    this.q1fracbot.text = split[2][0].ToString() + split[2][1].ToString();
                }
                else if (split[2].Length == 3)
                {
                    this.q1fracbot.text = split[2][0].ToString() + split[2][1].ToString() + split[2][2].ToString();
                }
                correctans = question.answer;

            }
            else
            {
                // Short operands use the plain label and hide the left fraction bar.
                this.divideline.gameObject.SetActive(false);
                this.q1basic.gameObject.SetActive(true);
                this.q1basic.text = question.left_question_3;
            }
            // The right operand follows the same rule, using its own labels and divideline2.
            if (question.right_question_1.Length >= 5)
            {
                this.q2fracbot.gameObject.SetActive(true);
                this.q2fracbasic.gameObject.SetActive(true);
                this.q2fractop.gameObject.SetActive(true);
                this.divideline2.gameObject.SetActive(true);
                split = question.right_question_1.Split('/', 'x', '&');
                this.q2fracbasic.text = split[0][0].ToString();
                Debug.Log(split[1].Length);
                Debug.Log(split[2].Length);
                if (split[1].Length == 1)
                {
                    this.q2fractop.text = split[1][0].ToString();
                }
                else if (split[1].Length == 2)
                {
                    this.q2fractop.text = split[1][0].ToString() + split[1][1].ToString();
                }
                if (split[2].Length == 1)
                {
                    this.q2fracbot.text = split[2][0].ToString();
                }
                else if (split[2].Length == 2)
                {
                    this.q2fracbot.text = split[2][0].ToString() + split[2][1].ToString();
                }
                else if (split[2].Length == 3)
                {
                    this.q2fracbot.text = split[2][0].ToString() + split[2][1].ToString() + split[2][2].ToString();
                }
                correctans = question.answer;

            }
            else
            {
                this.divideline2.gameObject.SetActive(false);
                this.q2basic.gameObject.SetActive(true);
                this.q2basic.text = question.right_question_1;
            }
        }
        // Levels 4 and 5 show each side as counts of ones, tenths and hundredths, or as plain text
        // when the place-value fields are too short.
        if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 4
           || AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 5)
        {
            this.divideline.gameObject.SetActive(false);
            this.divideline2.gameObject.SetActive(false);
            // The left side uses plain text from left_question_3 when both left_question_1 and
            // left_question_2 are at most one character long.
            if (question.left_question_1.Length <= 1 && question.left_question_2.Length <= 1)
            {
                Debug.Log("vv");
                this.q1Ones.gameObject.SetActive(false);
                this.q1OnesNum.gameObject.SetActive(false);
                this.q1tenths.gameObject.SetActive(false);
                this.q1TenthsNum.gameObject.SetActive(false);
                this.q1Hundredths.gameObject.SetActive(false);
                this.q1HundredthsNum.gameObject.SetActive(false);
                this.q1basic.gameObject.SetActive(true);
                this.q1basic.text = question.left_question_3;
            }
            else
            {
                this.q1basic.gameObject.SetActive(false);
                // An empty field hides its count and unit pair, so a side can show any subset of
                // the three places.
                if (question.left_question_1.Length >= 1)
                {
                    // Only the first token before '/', 'x' or a space is read, and a count of one
                    // or two characters is shown; for example "3 x" shows "3".
                    split = question.left_question_1.Split('/', 'x', ' ');
                    this.q1Ones.gameObject.SetActive(true);
                    this.q1OnesNum.gameObject.SetActive(true);
                    if (split[0].Length == 1)
                    {
                        this.q1OnesNum.text = split[0][0].ToString();

                    }
                    else if (split[0].Length == 2)
                    {
                        this.q1OnesNum.text = split[0][0].ToString() + split[0][1].ToString();
                    }
                    // A count of exactly "1" switches the unit label to the localized singular;
                    // other counts keep whatever text the label already has.
                    if (this.q1OnesNum.text == "1")
                    {
                        this.q1Ones.text = GameSetting.GetLocalizedString("One");
                    }
                }
                else
                {
                    this.q1Ones.gameObject.SetActive(false);
                    this.q1OnesNum.gameObject.SetActive(false);
                }

                // Tenths follow the same pattern with the "Tenth" singular.
                if (question.left_question_2.Length >= 1)
                {
                    split = question.left_question_2.Split('/', 'x', ' ');
                    this.q1tenths.gameObject.SetActive(true);
                    this.q1TenthsNum.gameObject.SetActive(true);
                    if (split[0].Length == 1)
                    {
                        this.q1TenthsNum.text = split[0][0].ToString();

                    }
                    else if (split[0].Length == 2)
                    {
                        this.q1TenthsNum.text = split[0][0].ToString() + split[0][1].ToString();
                    }
                    if (this.q1TenthsNum.text == "1")
                    {
                        this.q1tenths.text = GameSetting.GetLocalizedString("Tenth");
                    }
                }
                else
                {
                    this.q1tenths.gameObject.SetActive(false);
                    this.q1TenthsNum.gameObject.SetActive(false);
                }
                // Hundredths follow the same pattern with the "Hundredth" singular.
                if (question.left_question_3.Length >= 1)
                {
                    this.q1Hundredths.gameObject.SetActive(true);
                    this.q1HundredthsNum.gameObject.SetActive(true);
                    split = question.left_question_3.Split('/', 'x', ' ');
                    if (split[0].Length == 1)
                    {
                        this.q1HundredthsNum.text = split[0][0].ToString();

                    }
                    else if (split[0].Length == 2)
                    {
                        this.q1HundredthsNum.text = split[0][0].ToString() + split[0][1].ToString();
                    }
                    if (this.q1HundredthsNum.text == "1")
                    {
                        this.q1Hundredths.text = GameSetting.GetLocalizedString("Hundredth");
                    }
                }
                else
                {
                    this.q1Hundredths.gameObject.SetActive(false);
                    this.q1HundredthsNum.gameObject.SetActive(false);
                }
            }

            // The right side checks right_question_2 and right_question_3 for its plain-text case
            // and then shows right_question_1, so its test uses different fields from the left
            // side's.
            if (question.right_question_2.Length <= 1 && question.right_question_3.Length <= 1)
            {
                Debug.Log("bb");
                this.q2Ones.gameObject.SetActive(false);
                this.q2OnesNum.gameObject.SetActive(false);
                this.q2tenths.gameObject.SetActive(false);
                this.q2TenthsNum.gameObject.SetActive(false);
                this.q2Hundredths.gameObject.SetActive(false);
                this.q2HundredthsNum.gameObject.SetActive(false);
                this.q2basic.gameObject.SetActive(true);
                this.q2basic.text = question.right_question_1;
            }
            else
            {
                this.q2basic.gameObject.SetActive(false);
                // Right-side places repeat the left-side parsing with the q2 labels.
                if (question.right_question_1.Length >= 1)
                {
                    split = question.right_question_1.Split('/', 'x', ' ');
                    this.q2Ones.gameObject.SetActive(true);
                    this.q2OnesNum.gameObject.SetActive(true);
                    if (split[0].Length == 1)
                    {
                        this.q2OnesNum.text = split[0][0].ToString();

                    }
                    else if (split[0].Length == 2)
                    {
                        this.q2OnesNum.text = split[0][0].ToString() + split[0][1].ToString();
                    }
                    if (this.q2OnesNum.text == "1")
                    {
                        this.q2Ones.text = GameSetting.GetLocalizedString("One");
                    }
                }
                else
                {
                    this.q2Ones.gameObject.SetActive(false);
                    this.q2OnesNum.gameObject.SetActive(false);
                }

                if (question.right_question_2.Length >= 1)
                {
                    split = question.right_question_2.Split('/', 'x', ' ');
                    this.q2tenths.gameObject.SetActive(true);
                    this.q2TenthsNum.gameObject.SetActive(true);
                    if (split[0].Length == 1)
                    {
                        this.q2TenthsNum.text = split[0][0].ToString();

                    }
                    else if (split[0].Length == 2)
                    {
                        this.q2TenthsNum.text = split[0][0].ToString() + split[0][1].ToString();
                    }
                    if (this.q2TenthsNum.text == "1")
                    {
                        this.q2tenths.text = GameSetting.GetLocalizedString("Tenth");
                    }
                }
                else
                {
                    this.q2tenths.gameObject.SetActive(false);
                    this.q2TenthsNum.gameObject.SetActive(false);
                }
                if (question.right_question_3.Length >= 1)
                {
                    this.q2Hundredths.gameObject.SetActive(true);
                    this.q2HundredthsNum.gameObject.SetActive(true);
                    split = question.right_question_3.Split('/', 'x', ' ');
                    if (split[0].Length == 1)
                    {
                        this.q2HundredthsNum.text = split[0][0].ToString();

                    }
                    else if (split[0].Length == 2)
                    {
                        this.q2HundredthsNum.text = split[0][0].ToString() + split[0][1].ToString();
                    }
                    if (this.q2HundredthsNum.text == "1")
                    {
                        this.q2Hundredths.text = GameSetting.GetLocalizedString("Hundredth");
                    }
                }
                else
                {
                    this.q2Hundredths.gameObject.SetActive(false);
                    this.q2HundredthsNum.gameObject.SetActive(false);
                }
            }
            // Final reassignment of the shared scratch array at this level; the left fraction bar
            // stays hidden.
            split = question.left_question_1.Split('/', 'x');
            this.divideline.gameObject.SetActive(false);

        }
        // Starts the idle countdown that Update uses to show the hint hand.
        handtimer = 0;
        handbool = true;

        // Tells the adaptive manager the question is on screen and input is open.
        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }

        // Placeholder coroutine that waits one frame.
        StartCoroutine(this.RunAnimationOfInitializingQuestion());
    }

    /// <summary>
    /// Lays out the tutorial question first so that correctans is set, then shows the first
    /// tutorial step, tutorialIndex 0 at the start.
    /// </summary>
    protected override void ProceedToGameTutorial()
    {
        this.InitializeQuestion();

        this.GoToNextTutorialStep();
        AmmoCount = 1;
    }

    /// <summary>
    /// The question is laid out before the base class starts the game.
    /// </summary>
    protected override void ProceedToPlayingGame()
    {
        this.InitializeQuestion();


        base.StartGame();
    }

    protected override void OnAnswerSubmitted()
    {

    }

    /// <summary>
    /// Starts the play-mode submit sequence as a coroutine so its waits do not block the frame.
    /// </summary>
    protected override void RunSubmittingAnswer()
    {
        StartCoroutine(this.RunAnimationOfSubmittingAnswer());
    }

    /// <summary>
    /// Starts the tutorial submit sequence, which compares against correctans rather than the
    /// question's answer.
    /// </summary>
    protected override void RunSubmittingAnswerForTutorial()
    {
        StartCoroutine(this.RunAnimationOfSubmittingAnswerDuringTutorial());
    }

    /// <summary>
    /// Moving to the next question only re-runs the layout; there is no separate transition
    /// animation.
    /// </summary>
    protected override void RunNextQuestionAnimation()
    {
        this.InitializeQuestion();
    }

    /// <summary>
    /// Builds five fixed level-5 questions, for use when the base class's useDummyData flag is set.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        this.dummyQuestionList = new List<ResponseQuestion_P265>();

        ResponseQuestion_P265 question1 = new ResponseQuestion_P265();
        question1.id = "1";
        question1.left_question_2 = string.Empty;
        // Only left_question_3 and right_question_1 are set on each entry; the layout branch is
        // still chosen by the adaptive manager's level, not by the difficulty field here.
        question1.left_question_3 = "1/3x2";
        question1.right_question_1 = "4x2/3";
        question1.difficulty = "5";
        question1.answer = "<";

        this.dummyQuestionList.Add(question1);

        ResponseQuestion_P265 question2 = new ResponseQuestion_P265();
        question2.id = "2";
        question2.left_question_3 = "2/3x3";
        question2.right_question_1 = "4x2/4";
        question2.answer = "=";
        question2.difficulty = "5";
        this.dummyQuestionList.Add(question2);

        ResponseQuestion_P265 question3 = new ResponseQuestion_P265();
        question3.id = "3";
        question3.left_question_3 = "5/9x9";
        question3.right_question_1 = "7x1/7";
        question3.difficulty = "5";
        question3.answer = ">";
        this.dummyQuestionList.Add(question3);

        ResponseQuestion_P265 question4 = new ResponseQuestion_P265();
        question4.id = "4";
        question4.left_question_3 = "6/7x7";
        question4.right_question_1 = "8x3/9";
        question4.difficulty = "5";
        question4.answer = ">";
        this.dummyQuestionList.Add(question4);
        
        ResponseQuestion_P265 question5 = new ResponseQuestion_P265();
        question5.id = "5";
        question5.left_question_3 = "1/9x9";
        question5.right_question_1 = "4x1/2";
        question5.difficulty = "5";
        question5.answer = "<";
        this.dummyQuestionList.Add(question5);


    }

    /// <summary>
    /// Waits one frame and does nothing else.
    /// </summary>
    private IEnumerator RunAnimationOfInitializingQuestion()
    {
        yield return null;
    }

    /// <summary>
    /// Play-mode result sequence: judges the shot, animates a win or a loss, records the answer,
    /// then waits and advances according to the game mode.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswer()
    {
        var isAnswerCorrect = false;
        var userAnswer = new JsonAnswer();

        // Waiting one frame first lets OnCollisionStay2D and the rest of this frame settle
        // chosenanswer before it is judged.
        yield return null;
        var _currentQuestion = this.GetCurrentQuestion();
        // Answering ends the hint hand countdown and hides the hand.
        handbool = false;
        handtimer = 0;
        hand.SetActive(false);
        // An exact string match against the question's answer; anything other than "=", ">" or "<"
        // counts as wrong.
        if (this.chosenanswer == _currentQuestion.answer)
        {
            isAnswerCorrect = true;
        }
        else
        {
            isAnswerCorrect = false;
        }
        if (isAnswerCorrect == true)
        {
            closemidtime = 0;
            this.GetSoundManager().PlaySoundEffect(this.winningSoundClip, 1.0f);
            // Correct answers raise the base class's correct count before the animation plays.
            base.IncreaseUserCorrectCount();
            input = false;
            alienmove.enabled = false;
            userAnswer.correct = "1";
            // Each correct branch knocks the hit sign upward, makes the other two sweat and then
            // flee off the top.
            if (chosenanswer == "<")
            {
                sign3eye.gameObject.SetActive(false);
                deadeye3.SetActive(true);
                sign3eyelid.SetActive(false);
                sign3eye.width = 62;
                sign3eye.height = 42;
                sign1sweat.SetActive(true);
                sign2sweat.SetActive(true);
                // The hit sign flies to a fixed spot in 0.15 seconds while squashed to 0.8 by 1.3,
                // then scales back to 1 after 0.2 seconds.
                TweenPosition.Begin(sign3, 0.15f, new Vector3(-318f, 675f, 0f));
                sign3.transform.localScale = new Vector3(0.8f, 1.3f, 0f);
                yield return new WaitForSeconds(0.2f);
                TweenScale.Begin(sign3, 0.1f, new Vector3(1f, 1f, 0f));
                yield return new WaitForSeconds(0.8f);
                this.GetSoundManager().PlaySoundEffect(this.alienflee, 1);
                // The other two signs keep their x and rise to y = 2000 over 2 seconds.
                TweenPosition.Begin(sign2, 2f, new Vector3(sign2.transform.localPosition.x, 2000, 0f));
                TweenPosition.Begin(sign1, 2f, new Vector3(sign1.transform.localPosition.x, 2000, 0f));

            }
            else if (chosenanswer == "=")
            {
                sign1eye.gameObject.SetActive(false);
                deadeye1.SetActive(true);
                sign1eyelid.SetActive(false);
                sign1eye.width = 62;
                sign1eye.height = 42;
                sign3sweat.SetActive(true);
                sign2sweat.SetActive(true);
                TweenPosition.Begin(sign1, 0.15f, new Vector3(320f, 696f, 0f));
                sign1.transform.localScale = new Vector3(0.8f, 1.3f, 0f);
                yield return new WaitForSeconds(0.2f);
                TweenScale.Begin(sign1, 0.1f, new Vector3(1f, 1f, 0f));
                yield return new WaitForSeconds(0.8f);
                this.GetSoundManager().PlaySoundEffect(this.alienflee, 1);
                TweenPosition.Begin(sign2, 2f, new Vector3(sign2.transform.localPosition.x, 2000, 0f));
                TweenPosition.Begin(sign3, 2f, new Vector3(sign3.transform.localPosition.x, 2000, 0f));

            }
            else if (chosenanswer == ">")
            {
                sign2eye.gameObject.SetActive(false);
                deadeye2.SetActive(true);
                sign2eye.width = 62;
                sign2eye.height = 42;
                sign1sweat.SetActive(true);
                sign3sweat.SetActive(true);
                TweenPosition.Begin(sign2, 0.15f, new Vector3(0f, 941f, 0f));
                sign2.transform.localScale = new Vector3(0.8f, 1.3f, 0f);
                yield return new WaitForSeconds(0.2f);
                TweenScale.Begin(sign2, 0.1f, new Vector3(1f, 1f, 0f));
                yield return new WaitForSeconds(0.8f);
                this.GetSoundManager().PlaySoundEffect(this.alienflee, 1);
                TweenPosition.Begin(sign1, 2f, new Vector3(sign1.transform.localPosition.x, 2000, 0f));
                TweenPosition.Begin(sign3, 2f, new Vector3(sign3.transform.localPosition.x, 2000, 0f));

            }
            // A correct answer waits 0.2 + 0.8 + 1.5 = 2.5 seconds from the shot before
            // ShowCorrect.
            yield return new WaitForSeconds(1.5f);
            base.ShowCorrect();
            // The record holds the question id, the chosen symbol and correct = "1".
            userAnswer.question_id = _currentQuestion.id;
            userAnswer.answer = this.chosenanswer;
            base.AddUserAnswerIntoList(userAnswer);
            // One shot is restored for the next question.
            AmmoCount = 1;


        }
        else if (AmmoCount > 0 && chosenanswer == string.Empty)
        {
            // A tap that left chosenanswer empty re-lays out the same question instead of counting
            // as an answer; no answer is recorded in this branch.
            InitializeQuestion();
        }
        else
        {
            // Wrong answer: the hit sign is knocked up as in a win, but the other two signs rush
            // the mathling and a fight cloud follows.
            input = false;
            timer = 0;
            if (chosenanswer == "<")
            {
                sign3eye.gameObject.SetActive(false);
                deadeye3.SetActive(true);
                sign3eyelid.SetActive(false);
                sign3eye.width = 62;
                sign3eye.height = 42;
                TweenPosition.Begin(sign3, 0.15f, new Vector3(-318f, 675f, 0f));
                sign3.transform.localScale = new Vector3(0.8f, 1.3f, 0f);
                yield return new WaitForSeconds(0.2f);
                TweenScale.Begin(sign3, 0.1f, new Vector3(1f, 1f, 0f));
                yield return new WaitForSeconds(0.8f);
                this.GetSoundManager().PlaySoundEffect(this.alienattack, 1);
                // Each remaining sign moves over 1 second to fixed spots, sign1 at (365, -336),
                // sign2 at (-106, -80) and sign3 at (-313, -352).
                TweenPosition.Begin(sign2, 1f, new Vector3(-106f, -80f, 0f));
                TweenPosition.Begin(sign1, 1f, new Vector3(365f, -336f, 0f));

            }
            else if (chosenanswer == "=")
            {
                sign1eye.gameObject.SetActive(false);
                deadeye1.SetActive(true);
                sign1eyelid.SetActive(false);
                sign1eye.width = 62;
                sign1eye.height = 42;
                TweenPosition.Begin(sign1, 0.15f, new Vector3(320f, 696f, 0f));
                sign1.transform.localScale = new Vector3(0.8f, 1.3f, 0f);
                yield return new WaitForSeconds(0.2f);
                TweenScale.Begin(sign1, 0.1f, new Vector3(1f, 1f, 0f));
                yield return new WaitForSeconds(0.8f);
                this.GetSoundManager().PlaySoundEffect(this.alienattack, 1);
                TweenPosition.Begin(sign2, 1f, new Vector3(-106f, -80f, 0f));
                TweenPosition.Begin(sign3, 1f, new Vector3(-313f, -352f, 0f));

            }
            else if (chosenanswer == ">")
            {
                sign2eye.gameObject.SetActive(false);
                deadeye2.SetActive(true);
                sign2eye.width = 62;
                sign2eye.height = 42;
                TweenPosition.Begin(sign2, 0.15f, new Vector3(0f, 941f, 0f));
                sign2.transform.localScale = new Vector3(0.8f, 1.3f, 0f);
                yield return new WaitForSeconds(0.2f);
                TweenScale.Begin(sign2, 0.1f, new Vector3(1f, 1f, 0f));
                yield return new WaitForSeconds(0.8f);
                this.GetSoundManager().PlaySoundEffect(this.alienattack, 1);
                TweenPosition.Begin(sign1, 1f, new Vector3(365f, -336f, 0f));
                TweenPosition.Begin(sign3, 1f, new Vector3(-313f, -352f, 0f));
            }
            // The mathling switches to the panic pose, drops its gun and moves slightly left at
            // 257 by 316.
            this.GetSoundManager().PlaySoundEffect(this.losingSoundClip, 1.0f);
            mathling.sprite2D = mathlingpanic;
            dropgun.gameObject.SetActive(true);
            mathling.transform.localPosition = new Vector3(-14, -756, 0f);
            mathling.width = 257;
            mathling.height = 316;
            mathlingsweat.SetActive(true);
            userAnswer.correct = "0";
            // After 0.7 seconds the fight cloud replaces the mathling and all signs.
            yield return new WaitForSeconds(0.7f);
            this.GetSoundManager().PlaySoundEffect(this.fighting, 1);
            smokes.SetActive(true);
            stars.SetActive(true);
            mathling.gameObject.SetActive(false);
            sign1.SetActive(false);
            sign2.SetActive(false);
            sign3.SetActive(false);
            // Only the sign that was shot stays visible beside the cloud.
            if (chosenanswer == "<")
            {
                sign3.SetActive(true);
            }
            if (chosenanswer == "=")
            {
                sign1.SetActive(true);
            }
            if (chosenanswer == ">")
            {
                sign2.SetActive(true);
            }
            yield return new WaitForSeconds(1f);
            // Timeline from the shot: 0.2 + 0.8 + 0.7 + 1 = 2.7 seconds before ShowWrong.
            base.ShowWrong();
            // The record holds the question id, the wrong symbol and correct = "0".
            userAnswer.question_id = _currentQuestion.id;
            userAnswer.answer = this.chosenanswer;
            base.AddUserAnswerIntoList(userAnswer);
            // The alien sprite for the expected answer is chosen; an answer outside the three
            // symbols leaves the previous sprite.
            if (_currentQuestion.answer == ">")
            {
                showcorrectalien.sprite2D = morealien;
            }
            else if (_currentQuestion.answer == "=")
            {
                showcorrectalien.sprite2D = equalalien;
            }
            else if (_currentQuestion.answer == "<")
            {
                showcorrectalien.sprite2D = lessalien;
            }
            // The old copy is destroyed and a new one made from showcorrectpanel, so at most one
            // copy from this code exists at a time.
            Destroy(showcorrectpanelcopy);
            showcorrectpanelcopy = Instantiate(showcorrectpanel);
            // The copy's own TweenPosition is disabled so it stays at (0, -144) at 0.75 scale
            // under showcorrectparent.
            showcorrectpanelcopy.GetComponent<TweenPosition>().enabled = false;
            showcorrectpanelcopy.transform.SetParent(showcorrectparent.transform);
            showcorrectpanelcopy.transform.localPosition = new Vector3(0f, -144f,0f);
            showcorrectpanelcopy.transform.localScale = new Vector3(0.75f, 0.75f, 0f);

            yield return new WaitForSeconds(1.45f);
            correctAnsDisplay.panel.gameObject.SetActive(true);
            // The correct-answer panel slides in from x = 2000 to 0 on its tween.
            correctAnsDisplay.corrAnsUi_TweenPos().from = new Vector2(2000f, 0f);
            correctAnsDisplay.corrAnsUi_TweenPos().to = new Vector2(0f, 0f);
            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();
            // The panel stays on screen for its tween duration plus 0.25 seconds, then 2 seconds
            // more.
            yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration + 0.25f);
            yield return new WaitForSeconds(2f);
            
            // It then slides out to x = -2000 and is hidden once that tween's duration has passed.
            correctAnsDisplay.corrAnsUi_TweenPos().from = new Vector2(0f, 0f);
            correctAnsDisplay.corrAnsUi_TweenPos().to = new Vector2(-2000f, 0f);
            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();
            yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration);
            correctAnsDisplay.panel.gameObject.SetActive(false);
            // One shot is restored after the wrong-answer sequence.
            AmmoCount = 1;

        }
        // Every branch reaches this tail, including the empty-answer retry.
        yield return new WaitForSeconds(0.5f);



        // Normal mode pauses 0.5 + 1.5 = 2 seconds in total before updating the progress bar.
        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(1.5f);
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            // Wait for the animations to finish before moving on to the next question
            do
            {
                yield return null; // Wait
            }
            while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }


        // Passes the result and the recorded id and symbol; in the empty-answer branch these
        // fields were never set.
        base.UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);


        if (GameSetting.IsNormalGameMode())
        {
            // yield return on the started coroutine waits until the score update finishes before
            // deciding to end or continue.
            yield return this.StartCoroutine(this.UpdateUserScore());
            // In accuracy mode a single wrong answer resets the correct count and ends the game. Any
            // other result moves to the next question. Adaptive mode does not advance here; its
            // next question arrives through onQuestionInitialized.
            if (isAnswerCorrect == false && gameTypeID == GameSetting.GameTypeID.ACCURACY)
            {
                base.ResetUserCorrectCount();

                base.EndGame();
            }
            else
            {
                base.NextQuestion();
            }
        }
    }

    /// <summary>
    /// Tutorial result sequence: the same win and lose animations as play mode, but judged against
    /// correctans, with no answer recorded, and ending by jumping to a tutorial step.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        var isAnswerCorrect = false;
        yield return null;
        // correctans was set by InitializeQuestion from the fixed tutorial question.
        if (this.chosenanswer == this.correctans)
        {
            isAnswerCorrect = true;
        }
        if (isAnswerCorrect == true)
        {
            closemidtime = 0;
            this.GetSoundManager().PlaySoundEffect(this.winningSoundClip, 1.0f);
            base.IncreaseUserCorrectCount();
            input = false;
            alienmove.enabled = false;
            if (chosenanswer == "<")
            {
                sign3eye.gameObject.SetActive(false);
                deadeye3.SetActive(true);
                sign3eyelid.SetActive(false);
                sign3eye.width = 62;
                sign3eye.height = 42;
                sign1sweat.SetActive(true);
                sign2sweat.SetActive(true);
                TweenPosition.Begin(sign3, 0.15f, new Vector3(-318f, 675f, 0f));
                sign3.transform.localScale = new Vector3(0.8f, 1.3f, 0f);
                yield return new WaitForSeconds(0.2f);
                TweenScale.Begin(sign3, 0.1f, new Vector3(1f, 1f, 0f));
                yield return new WaitForSeconds(0.8f);
                this.GetSoundManager().PlaySoundEffect(this.alienflee, 1);
                TweenPosition.Begin(sign2, 2f, new Vector3(sign2.transform.localPosition.x, 2000, 0f));
                TweenPosition.Begin(sign1, 2f, new Vector3(sign1.transform.localPosition.x, 2000, 0f));

            }
            else if (chosenanswer == "=")
            {
                sign1eye.gameObject.SetActive(false);
                deadeye1.SetActive(true);
                sign1eyelid.SetActive(false);
                sign1eye.width = 62;
                sign1eye.height = 42;
                sign3sweat.SetActive(true);
                sign2sweat.SetActive(true);
                TweenPosition.Begin(sign1, 0.15f, new Vector3(320f, 696f, 0f));
                sign1.transform.localScale = new Vector3(0.8f, 1.3f, 0f);
                yield return new WaitForSeconds(0.2f);
                TweenScale.Begin(sign1, 0.1f, new Vector3(1f, 1f, 0f));
                yield return new WaitForSeconds(0.8f);
                this.GetSoundManager().PlaySoundEffect(this.alienflee, 1);
                TweenPosition.Begin(sign2, 2f, new Vector3(sign2.transform.localPosition.x, 2000, 0f));
                TweenPosition.Begin(sign3, 2f, new Vector3(sign3.transform.localPosition.x, 2000, 0f));

            }
            else if (chosenanswer == ">")
            {
                sign2eye.gameObject.SetActive(false);
                deadeye2.SetActive(true);
                sign2eye.width = 62;
                sign2eye.height = 42;
                sign1sweat.SetActive(true);
                sign3sweat.SetActive(true);
                TweenPosition.Begin(sign2, 0.15f, new Vector3(0f, 941f, 0f));
                sign2.transform.localScale = new Vector3(0.8f, 1.3f, 0f);
                yield return new WaitForSeconds(0.2f);
                TweenScale.Begin(sign2, 0.1f, new Vector3(1f, 1f, 0f));
                yield return new WaitForSeconds(0.8f);
                this.GetSoundManager().PlaySoundEffect(this.alienflee, 1);
                TweenPosition.Begin(sign1, 2f, new Vector3(sign1.transform.localPosition.x, 2000, 0f));
                TweenPosition.Begin(sign3, 2f, new Vector3(sign3.transform.localPosition.x, 2000, 0f));

            }

            // A win shows ShowCorrect after 2.5 seconds, then waits 3 more seconds before the
            // transition.
            yield return new WaitForSeconds(1.5f);
            base.ShowCorrect();
            yield return new WaitForSeconds(2.5f);


            yield return new WaitForSeconds(0.5f);
            AmmoCount = 1;
            // Deactivating and then reactivating the transition object restarts it.
            transition.SetActive(false);
            transition.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            // Jumps to step 5; GoToNextTutorialStep shows that step if the list has more than five
            // entries, and otherwise starts the game.
            tutorialIndex = 5;
            GoToNextTutorialStep();
        }
        else if (AmmoCount>0 && chosenanswer == string.Empty)
        {
            // An empty answer re-lays out the same tutorial question, as in play mode.
            InitializeQuestion();
        }
        else 
        {
            // The loss animation matches play mode, without the correct-answer panel or a recorded
            // answer.
            input = false;
            timer = 0;
            if (chosenanswer == "<")
            {
                sign3eye.gameObject.SetActive(false);
                deadeye3.SetActive(true);
                sign3eyelid.SetActive(false);
                sign3eye.width = 62;
                sign3eye.height = 42;
                TweenPosition.Begin(sign3, 0.15f, new Vector3(-318f, 675f, 0f));
                sign3.transform.localScale = new Vector3(0.8f, 1.3f, 0f);
                yield return new WaitForSeconds(0.2f);
                TweenScale.Begin(sign3, 0.1f, new Vector3(1f, 1f, 0f));
                yield return new WaitForSeconds(0.8f);
                this.GetSoundManager().PlaySoundEffect(this.alienattack, 1);
                TweenPosition.Begin(sign2, 1f, new Vector3(-106f, -80f, 0f));
                TweenPosition.Begin(sign1, 1f, new Vector3(365f, -336f, 0f));

            }
            else if (chosenanswer == "=")
            {
                sign1eye.gameObject.SetActive(false);
                deadeye1.SetActive(true);
                sign1eyelid.SetActive(false);
                sign1eye.width = 62;
                sign1eye.height = 42;
                TweenPosition.Begin(sign1, 0.15f, new Vector3(320f, 696f, 0f));
                sign1.transform.localScale = new Vector3(0.8f, 1.3f, 0f);
                yield return new WaitForSeconds(0.2f);
                TweenScale.Begin(sign1, 0.1f, new Vector3(1f, 1f, 0f));
                yield return new WaitForSeconds(0.8f);
                this.GetSoundManager().PlaySoundEffect(this.alienattack, 1);
                TweenPosition.Begin(sign2, 1f, new Vector3(-106f, -80f, 0f));
                TweenPosition.Begin(sign3, 1f, new Vector3(-313f, -352f, 0f));

            }
            else if (chosenanswer == ">")
            {
                sign2eye.gameObject.SetActive(false);
                deadeye2.SetActive(true);
                sign2eye.width = 62;
                sign2eye.height = 42;
                TweenPosition.Begin(sign2, 0.15f, new Vector3(0f, 941f, 0f));
                sign2.transform.localScale = new Vector3(0.8f, 1.3f, 0f);
                yield return new WaitForSeconds(0.2f);
                TweenScale.Begin(sign2, 0.1f, new Vector3(1f, 1f, 0f));
                yield return new WaitForSeconds(0.8f);
                this.GetSoundManager().PlaySoundEffect(this.alienattack, 1);
                TweenPosition.Begin(sign1, 1f, new Vector3(365f, -336f, 0f));
                TweenPosition.Begin(sign3, 1f, new Vector3(-313f, -352f, 0f));
            }
            this.GetSoundManager().PlaySoundEffect(this.losingSoundClip, 1.0f);
            mathlingsweat.SetActive(true);
            mathling.sprite2D = mathlingpanic;
            dropgun.gameObject.SetActive(true);
            mathling.transform.localPosition = new Vector3(-14, -756, 0f);
            mathling.width = 257;
            mathling.height = 316;
            yield return new WaitForSeconds(0.7f);
            this.GetSoundManager().PlaySoundEffect(this.fighting, 1);
            smokes.SetActive(true);
            stars.SetActive(true);
            mathling.gameObject.SetActive(false);
            sign1.SetActive(false);
            sign2.SetActive(false);
            sign3.SetActive(false);
            if (chosenanswer == "<")
            {
                sign3.SetActive(true);
            }
            if (chosenanswer == "=")
            {
                sign1.SetActive(true);
            }
            if (chosenanswer == ">")
            {
                sign2.SetActive(true);
            }
            yield return new WaitForSeconds(1f);
            base.ShowWrong();
            yield return new WaitForSeconds(1.5f);
            yield return new WaitForSeconds(0.05f);
            AmmoCount = 1;
            // The transition restarts before the scene is restored, so the reset happens behind
            // it.
            transition.SetActive(false);
            transition.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            // Restores the mathling and all three signs that the fight cloud hid.
            smokes.SetActive(false);
            stars.SetActive(false);
            mathling.gameObject.SetActive(true);
            sign1.SetActive(true);
            sign2.SetActive(true);
            sign3.SetActive(true);
            AmmoCount = 1;

            // Returns the tutorial to step 1 before laying out the question again.
            tutorialIndex = 1;
            GoToNextTutorialStep();

            // Re-lays out the tutorial question so the player can try again.
            RunNextQuestionAnimation();
                
        }
    }

    /// <summary>
    /// Waits one frame and does nothing else.
    /// </summary>
    private IEnumerator RunAnimationOfShowingNextQuestion()
    {
        yield return null;
    }

    /// <summary>
    /// Shows the step at tutorialIndex, or starts the game once the index passes the end of the
    /// list, then advances the index; for example, with four steps and index 3 it shows step 3 and
    /// sets the index to 4, and the next call starts the game.
    /// </summary>
    public void GoToNextTutorialStep()
    {
        // All steps are hidden first, so at most one is visible after the call.
        foreach (GameObject step in tutorialStepObjectList)
        {
            step.SetActive(false);

        }
        // An index at or past the step count starts the game, shows the success object and lays
        // out the first real question.
        if (this.tutorialIndex < this.tutorialStepObjectList.Count)
        {
            this.tutorialStepObjectList[this.tutorialIndex].SetActive(true);
        }
        else
        {
            this.StartGame();
            tutorialsucess.SetActive(true);
            this.InitializeQuestion();
        }

        // The index advances only while the status is still TUTORIAL; otherwise it returns to 0.
        if (this.GetCurrentGameStatus() == GameManager_ZapZapMath.GameStatus.TUTORIAL)
        {
            this.tutorialIndex++;
        }
        else
        {
            this.tutorialIndex = 0;
        }
    }
    /// <summary>
    /// Restarts the given scale tween after a random 1 to 5 second delay.
    /// </summary>
    public void randomdelay(TweenScale scale)
    {
        scale.delay = Random.Range(1.0f, 5.0f);
        scale.ResetToBeginning();
        scale.enabled = true;
    }

}
