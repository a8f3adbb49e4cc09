/*
 * Runs a fraction-matching round in which the player drags one of four answer cards onto a target,
 * then judges, scores and records each attempt. A question comes from a fixed tutorial question, a
 * dummy list or the parsed JSON response. InitializeQuestion lays it out: it shuffles the cards
 * into tray slots, may tilt them, and draws the question and answers as shaded pieces of divided
 * shapes or as numeral labels, depending on the player's difficulty string. Submitting starts a
 * coroutine that treats drag1 as the card carrying the correct answer, plays crowd animations,
 * stores a JsonAnswer and calls QS_NextQuestion. QS_NextQuestion opens the result panel once
 * QS_correctCounter equals QS_NumberInARowToPass, and otherwise advances QS_currentQuestionIndex
 * and lays out again. A tutorial path walks tutorialStepObjectList through tutorialIndex, and
 * rand1 to rand7 and split are scratch state overwritten by every layout block.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;

/// <summary>
/// Extends the shared game-manager base by overriding its lifecycle, submit and JSON hooks. Nearly
/// every field is a scene reference assigned in the Inspector, so an unassigned reference only
/// shows up as an error the first time InitializeQuestion or a submit coroutine touches it.
/// </summary>
public class GameManager_P209_QuestionSolver : GameManager_ZapZapMath
{   
    /// <summary>
    /// Index into the active question list, which is the JSON data or the dummy list.
    /// QS_NextQuestion advances it and wraps it to 0 when it reaches totalQuestions, so the list
    /// repeats from the start until the streak target is met.
    /// </summary>
    public int QS_currentQuestionIndex;
    /// <summary>
    /// Current streak of consecutive correct answers. The normal submit coroutine adds one after
    /// each correct answer and resets it to 0 after a wrong one, and isReachCorrectCounter compares
    /// it against QS_NumberInARowToPass.
    /// </summary>
    public int QS_correctCounter;
    /// <summary>
    /// Streak length that ends the session. OnStart replaces the Inspector value with
    /// DataStorage_QuestionSolver.howManyInARowToPass unless useLocalPassInARow is set. The check
    /// is an exact equality, so with 3 the result panel opens straight after the third correct
    /// answer in a row.
    /// </summary>
    public int QS_NumberInARowToPass;

    /// <summary>
    /// When false, OnStart overwrites QS_Difficulty with DataStorage_QuestionSolver.difficulty;
    /// when true, the Inspector value of QS_Difficulty is kept and saved instead.
    /// </summary>
    public bool useLocalDifficulty = false;
    /// <summary>
    /// When false, OnStart takes the streak target from DataStorage_QuestionSolver; when true, the
    /// Inspector value of QS_NumberInARowToPass stays in force.
    /// </summary>
    public bool useLocalPassInARow = false;

    /// <summary>
    /// Difficulty string that OnStart saves to PlayerPrefs for this planet. InitializeQuestion
    /// reads the player's difficulty through GetPlayerCurrentDifficulty and only acts on "1" to
    /// "5"; any other value skips every rendering block, leaving shapes and labels as they were.
    /// </summary>
    public string QS_Difficulty;

    /// <summary>
    /// Scene name passed to SceneManager.LoadScene by ToNextScene; it has to match a scene in the
    /// build settings or the load fails at runtime.
    /// </summary>
    public string toNextSceneName;

    /// <summary>
    /// Result panel and card that playResultPanel reveals once the streak target is reached.
    /// OnStart hides both, so a session never begins with them visible.
    /// </summary>
    public GameObject QS_ResultPanel;
    public GameObject QS_ResultCard;
    public ParticleSystem QS_ResultPanel_Particle;

    /// <summary>
    /// Percent chance, 0 to 100, that a card's starting tilt is forced to 0 degrees.
    /// InitializeQuestion draws an integer from 0 to 99 for each card and zeroes the angle when the
    /// draw is below this value, so 0 never zeroes, 100 always does, and 25 zeroes for draws 0 to
    /// 24.
    /// </summary>
    [Range(0,100)]
    public int chanceToGetZeroDegree;
    /// <summary>
    /// When true, InitializeQuestion applies the random tilt to all four cards; when false, their
    /// rotation stays as it was.
    /// </summary>
    public bool QS_RotateAnswer;
    /// <summary>
    /// Set by the normal submit coroutine, true after a wrong answer and false after a correct one.
    /// At the end of each layout InitializeQuestion checks it and, when true, starts playNotice to
    /// draw the player to the hint button.
    /// </summary>
    public bool QS_isWrong;

    /// <summary>
    /// Slide tween for the hint button. playNotice waits for its duration before showing the
    /// notice, and the correct-answer path plays it in reverse to slide the button away. The same
    /// GameObject carries the UIButton whose sprites the two sprite-swap methods change.
    /// </summary>
    public TweenPosition hintButton;
    public TweenPosition hintNotice;

    /// <summary>
    /// Light turned on whenever playNotice shows the notice, and off when the hint is opened or a
    /// correct answer resets the hint.
    /// </summary>
    public LighBulb hintLightBulb;
    public Sprite watchedHintSprite;
    public Sprite originalHintSprite;
    /// <summary>
    /// Set by clickOnHintButton and cleared on the correct-answer path after the hint button has
    /// slid away and its sprites are restored.
    /// </summary>
    public bool isWatchedHint = false;
    /// <summary>
    /// True until playNotice has slid the hint button in once. OnStart and the correct-answer path
    /// set it back to true, so the next wrong answer after a correct one slides the button in
    /// again.
    /// </summary>
    public bool isFirstTimeShowHint;

    /// <summary>
    /// Position in tutorialStepObjectList. GoToNextTutorialStep shows the step at this index and
    /// then adds one. Update advances from step 0 to step 1 on a click, and the tutorial submit
    /// coroutine jumps it to 8 after a correct try or 2 after a wrong one.
    /// </summary>
    private int tutorialIndex = 0;

    public GameObject darkenBG;

    /// <summary>
    /// Extra highlights: tutorialitem1 goes with tutorial step 0 and the four tutorialitem2 objects
    /// with step 1. They are hidden outside the tutorial and whenever an answer is submitted.
    /// </summary>
    public GameObject tutorialitem1;
    public GameObject tutorialitem2_1;
    public GameObject tutorialitem2_2;
    public GameObject tutorialitem2_3;
    public GameObject tutorialitem2_4;

    /// <summary>
    /// Question shape containers, one for each supported denominator: 2, 3, 4, 6 and 8. The
    /// renderers hide all five and enable only the one matching the denominator's first digit, so
    /// any other denominator leaves the question with no shape.
    /// </summary>
    public GameObject QuestionDivision2;
    public GameObject QuestionDivision3;
    public GameObject QuestionDivision4;
    public GameObject QuestionDivision6;
    public GameObject QuestionDivision8;

    /// <summary>
    /// Shape containers for card 1, which InitializeQuestion fills from CurrentQuestion.answer. The
    /// Two, Three and Four groups below are filled in the same way from answer_option_1,
    /// answer_option_2 and answer_option_3.
    /// </summary>
    public GameObject OneDivision2;
    public GameObject OneDivision3;
    public GameObject OneDivision4;
    public GameObject OneDivision6;
    public GameObject OneDivision8;

    public GameObject TwoDivision2;
    public GameObject TwoDivision3;
    public GameObject TwoDivision4;
    public GameObject TwoDivision6;
    public GameObject TwoDivision8;

    public GameObject ThreeDivision2;
    public GameObject ThreeDivision3;
    public GameObject ThreeDivision4;
    public GameObject ThreeDivision6;
    public GameObject ThreeDivision8;

    public GameObject FourDivision2;
    public GameObject FourDivision3;
    public GameObject FourDivision4;
    public GameObject FourDivision6;
    public GameObject FourDivision8;

    /// <summary>
    /// Fraction bars between numerator and denominator labels for the four cards and the question.
    /// Difficulty 3 turns all four card bars on, while difficulties 4 and 5 hide every bar and show
    /// one only where the value has a denominator.
    /// </summary>
    public GameObject divline1;
    public GameObject divline2;
    public GameObject divline3;
    public GameObject divline4;
    public GameObject divlinequestion;

    /// <summary>
    /// The four draggable answer cards. The submit coroutines count an answer as correct only when
    /// drag1 ends at local position (215, 0, 0). InitializeQuestion shuffles which tray slot each
    /// card takes and stores that slot in the card's defaultpos.
    /// </summary>
    public P209_BalancingDrag drag1;
    public P209_BalancingDrag drag2;
    public P209_BalancingDrag drag3;
    public P209_BalancingDrag drag4;

    /// <summary>
    /// Ordered tutorial overlays indexed by tutorialIndex. GoToNextTutorialStep shows one at a
    /// time, and once tutorialIndex reaches Count it ends the tutorial and starts the game. Both
    /// submit coroutines hide every entry.
    /// </summary>
    public List<GameObject> tutorialStepObjectList = new List<GameObject> ();

    /// <summary>
    /// Pieces of each divided shape. The list for denominator d is indexed from 0 to d-1, so it
    /// needs at least d entries. For numerator n, difficulty 1 lights the first n pieces, and
    /// difficulties 2 and 3 light n distinct pieces chosen at random.
    /// </summary>
    public List<GameObject> QuestionDivision2list = new List<GameObject>();
    public List<GameObject> QuestionDivision3list = new List<GameObject>();
    public List<GameObject> QuestionDivision4list = new List<GameObject>();
    public List<GameObject> QuestionDivision6list = new List<GameObject>();
    public List<GameObject> QuestionDivision8list = new List<GameObject>();

    public List<GameObject> OneDivision2list = new List<GameObject>();
    public List<GameObject> OneDivision3list = new List<GameObject>();
    public List<GameObject> OneDivision4list = new List<GameObject>();
    public List<GameObject> OneDivision6list = new List<GameObject>();
    public List<GameObject> OneDivision8list = new List<GameObject>();

    public List<GameObject> TwoDivision2list = new List<GameObject>();
    public List<GameObject> TwoDivision3list = new List<GameObject>();
    public List<GameObject> TwoDivision4list = new List<GameObject>();
    public List<GameObject> TwoDivision6list = new List<GameObject>();
    public List<GameObject> TwoDivision8list = new List<GameObject>();

    public List<GameObject> ThreeDivision2list = new List<GameObject>();
    public List<GameObject> ThreeDivision3list = new List<GameObject>();
    public List<GameObject> ThreeDivision4list = new List<GameObject>();
    public List<GameObject> ThreeDivision6list = new List<GameObject>();
    public List<GameObject> ThreeDivision8list = new List<GameObject>();

    public List<GameObject> FourDivision2list = new List<GameObject>();
    public List<GameObject> FourDivision3list = new List<GameObject>();
    public List<GameObject> FourDivision4list = new List<GameObject>();
    public List<GameObject> FourDivision6list = new List<GameObject>();
    public List<GameObject> FourDivision8list = new List<GameObject>();

    /// <summary>
    /// Numeral labels used at difficulties 3 to 5: card 1 shows the answer and cards 2 to 4 show
    /// options 1 to 3. Only the first character on each side of the slash is written, so each side
    /// must be a single digit.
    /// </summary>
    public UILabel answer1numer;
    public UILabel answer2numer;
    public UILabel answer3numer;
    public UILabel answer4numer;
    public UILabel questionnumer;

    public UILabel answer1denom;
    public UILabel answer2denom;
    public UILabel answer3denom;
    public UILabel answer4denom;
    public UILabel questiondenom;

    /// <summary>
    /// Animators for the walker, the spotlight and the watching crowd. InitializeQuestion returns
    /// each one to an idle or default state, and the submit coroutines play named success and
    /// failure states. Each state name must exist in the matching controller for Animator.Play to
    /// switch to it.
    /// </summary>
    public Animator tightropeanim;
    public Animator spotlightanim;
    public Animator melvinanim;
    public Animator kiantoananim;
    public Animator punkanim;
    public Animator xiaomeiemianim;
    public Animator bitchanim;
    public Animator spoilkid1anim;
    public Animator spoilkid2anim;
    public Animator workaholicanim;
    public Animator fatbullyanim;
    public Animator ringmasteranim;

    /// <summary>
    /// Scale tweens on the cards. They are enabled during layout and disabled on submit, with their
    /// scale forced back to 1. After a wrong answer, twscale1's transform is moved under
    /// ringleadertext.
    /// </summary>
    public TweenScale twscale1;
    public TweenScale twscale2;
    public TweenScale twscale3;
    public TweenScale twscale4;

    /// <summary>
    /// Blink tween restarted after a wrong answer. The drag1allfraction sprites are tinted red at
    /// that point, and the next InitializeQuestion turns them white again.
    /// </summary>
    public TweenAlpha correctanswerblink;
    public List<UI2DSprite> drag1allfraction=new List<UI2DSprite>();

    /// <summary>
    /// characterspotlight is shown on submit and hidden during layout. ringleadertext is the parent
    /// that twscale1 is moved under after a wrong answer.
    /// </summary>
    public GameObject characterspotlight;
    public GameObject ringleadertext;
    public int answer;
    /// <summary>
    /// Assigned outside this class to name the card the player picked. After a wrong answer, "2",
    /// "3" and "4" are recorded as answer_option_1, answer_option_2 and answer_option_3, and any
    /// other value is recorded unchanged.
    /// </summary>
    public string postanswer;

    /// <summary>
    /// Scratch values shared by the card shuffle and the random piece shading. The shuffle applies
    /// its slot positions before the shading blocks overwrite these fields, and each shading block
    /// uses only the values it has just drawn.
    /// </summary>
    private int rand1;
    private int rand2;
    private int rand3;
    private int rand4;
    private int rand5;
    private int rand6;
    private int rand7;

    public BoxCollider2D submitcollider;
    public BoxCollider2D resetcollider;
    /// <summary>
    /// Transition effect that is switched off and then on after each answer. Switching it off first
    /// makes its enable-time behaviour run again, even if it is still active from the previous
    /// answer.
    /// </summary>
    public GameObject transition;
    /// <summary>
    /// Success overlay shown when the tutorial ends or is passed; Update hides it on the next left
    /// mouse press.
    /// </summary>
    public GameObject tutorialsuccess;

    public bool submit = false;
    public bool input = false;
    public bool playedtutorial = false;

    private Vector3 submittextup;
    private Vector3 resettextup;
    public float timer = 0f;
    public float timelimit;

    /// <summary>
    /// Scratch result of splitting a fraction string. Difficulties 1 and 2 split on space and
    /// slash, and 3 to 5 split on slash only, so "3/4" gives ["3", "4"] in both cases and "3" gives
    /// just ["3"].
    /// </summary>
    private string[] split;

    /// <summary>
    /// Json.NET targets for the question response. The outer object carries data, data carries the
    /// questions list, and each question adds three wrong options to the base question fields.
    /// </summary>
    public class JsonResponse_P209_QuestionSolver : JsonResponse
    {
        public ResponseData_P209_QuestionSolver data { get; set; }
    }

    public class ResponseData_P209_QuestionSolver : ResponseData
    {
        public List<ResponseQuestion_P209_QuestionSolver> questions { get; set; }
    }

    /// <summary>
    /// Each option is a fraction string in the same n/d form as question and answer, such as "3/8".
    /// The renderers read only the first character before and after the slash.
    /// </summary>
    public class ResponseQuestion_P209_QuestionSolver : ResponseQuestion
    {
        public string answer_option_1;
        public string answer_option_2;
        public string answer_option_3;
    }

    /// <summary>
    /// Filled by DeserializeObjectFromJson. GetCurrentQuestion indexes questionData.data.questions
    /// whenever dummy data is off, so it has to be set before the first non-tutorial layout.
    /// </summary>
    private JsonResponse_P209_QuestionSolver questionData;
    /// <summary>
    /// Built by GenerateDummyQuestions and read in place of questionData when useDummyData is true.
    /// </summary>
    private List<ResponseQuestion_P209_QuestionSolver> dummyQuestionList;

    /// <summary>
    /// Parses the whole response into the nested types above and keeps it in questionData,
    /// replacing any earlier response.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P209_QuestionSolver>(jsonString);
    }

    /// <summary>
    /// Gives the base class the data block. It dereferences questionData, so it is only valid after
    /// DeserializeObjectFromJson has run.
    /// </summary>
    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// Returns the question to lay out or judge. Layout and submit each call it, so
    /// QS_currentQuestionIndex must stay the same between them; otherwise the recorded id and
    /// answer come from another question than the one shown.
    /// </summary>
    protected ResponseQuestion_P209_QuestionSolver GetCurrentQuestion()
    {
        // During the tutorial the same fixed question is always returned: 1/2 with correct answer
        // 2/4. The loaded data and QS_currentQuestionIndex are ignored.
        if(GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            return new ResponseQuestion_P209_QuestionSolver{
                question = "1/2",
                answer = "2/4",
                answer_option_1 = "3/8",
                answer_option_2 = "5/6",
                answer_option_3 = "2/3",
                difficulty="1"
            };
        }
        else
        {
            // Outside the tutorial the index selects from the live data or the dummy list.
            // QS_NextQuestion keeps it from reaching totalQuestions, so the chosen list needs at
            // least totalQuestions entries.
            if(!useDummyData)
            {   // final data
                return questionData.data.questions[QS_currentQuestionIndex];
            }
            else
                return dummyQuestionList[QS_currentQuestionIndex];
        }
    }

    /// <summary>
    /// Replaces the current scene with the one named in toNextSceneName.
    /// </summary>
    public void ToNextScene()
    {
        SceneManager.LoadScene(toNextSceneName);
    }

    /// <summary>
    /// Prepares the session: starts the background music, hides the result UI, resets the hint
    /// flags, and resolves difficulty and streak target from DataStorage_QuestionSolver unless the
    /// local overrides are set.
    /// </summary>
    protected override void OnStart()
    {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
        QS_ResultPanel.SetActive(false);
        QS_ResultCard.SetActive(false);

        isFirstTimeShowHint = true;

        if (useLocalDifficulty == false)
            QS_Difficulty = DataStorage_QuestionSolver.difficulty;

        // Saves the resolved difficulty in PlayerPrefs under a key built from the stored
        // "X-game-code" value, "_PlayerDiff_" and planetID. It runs after the override check, so
        // the saved value is the one this session uses.
        PlayerPrefs.SetString(PlayerPrefs.GetString("X-game-code") + "_PlayerDiff_" + planetID, QS_Difficulty);
        if (useLocalPassInARow == false)
            QS_NumberInARowToPass = DataStorage_QuestionSolver.howManyInARowToPass;
        // Clears the wrong flag so the first layout of the session does not play the hint notice.
        QS_isWrong = false;
    }

    protected override void SetUpGame()
    {
    }

    protected override void OnJsonDataDeserialized()
    {
    }

    /// <summary>
    /// Starts play as soon as the base reports the game ready, with no intro step of its own.
    /// </summary>
    protected override void OnGameReady()
    {
        StartGame();
    }

    /// <summary>
    /// Lays out the first question when play begins.
    /// </summary>
    protected override void OnGameStarted()
    {
        InitializeQuestion();
    }

    protected override void OnGameEnded()
    {
    }



    /// <summary>
    /// Builds the screen for the current question. It resets animations, cards and tints, shuffles
    /// the four cards into tray slots and may tilt them, then renders by difficulty. Difficulty 1
    /// shades the first n of d pieces everywhere, 2 shades n random pieces everywhere, 3 shades the
    /// question at random and shows the cards as numerals, and 4 or 5 show everything as numerals.
    /// Only the first character of each side of a fraction is read.
    /// </summary>
    protected override void InitializeQuestion()
    {
        ResponseQuestion_P209_QuestionSolver CurrentQuestion = GetCurrentQuestion();

        Debug.Log("CurrentQuestion: " + CurrentQuestion.question);
        Debug.Log("CurrentAnswer: " + CurrentQuestion.answer);
        Debug.Log("CurrentDiff: " + CurrentQuestion.difficulty);
        Debug.Log("Option1: " + CurrentQuestion.answer_option_1);
        Debug.Log("Option2: " + CurrentQuestion.answer_option_2);
        Debug.Log("Option3: " + CurrentQuestion.answer_option_3);
        // Returns every animator to its idle or default state, so the last round's success or
        // failure poses do not carry into the new question.
        tightropeanim.Play("MainCharacterIdle");
        spotlightanim.Play("New State");
        melvinanim.Play("New State");
        kiantoananim.Play("New State");
        xiaomeiemianim.Play("New State");
        punkanim.Play("New State");
        bitchanim.Play("New State");
        spoilkid1anim.Play("New State");
        spoilkid2anim.Play("New State");
        workaholicanim.Play("New State");
        fatbullyanim.Play("New State");
        ringmasteranim.Play("New State");

        // Moves each card back under its own default parent, so every card starts the layout under
        // the same parent whatever the last round did with it.
        drag1.transform.SetParent(drag1.defaultparent.transform);
        drag2.transform.SetParent(drag2.defaultparent.transform);
        drag3.transform.SetParent(drag3.defaultparent.transform);
        drag4.transform.SetParent(drag4.defaultparent.transform);
        drag1.gameObject.SetActive(true);
        drag1.gameObject.SetActive(false);

        // Makes all four cards draggable again for the new question.
        drag1.enableDrag();
        drag2.enableDrag();
        drag3.enableDrag();
        drag4.enableDrag();
        // Sets the drag1 sprites back to white, undoing the red tint applied after a wrong answer.
        foreach (UI2DSprite uispr in drag1allfraction)
        {
            uispr.color = new Vector4(1, 1, 1, 1);
        }
        // Draws a random order of the four cards by rejection. Each draw from 1 to 4 (the upper
        // bound is exclusive) repeats until it differs from the earlier ones. rand1 names the card
        // for the slot at x=-300, rand2 for -100, rand3 for 100 and rand4 for 300; for example
        // 3,1,4,2 puts drag3 leftmost and drag2 rightmost.
        rand1 = UnityEngine.Random.Range(1, 5);
        do {
            rand2 = UnityEngine.Random.Range(1, 5);
        } while (rand1 == rand2);
        
        do {
            rand3 = UnityEngine.Random.Range (1, 5);
        } while (rand3 == rand1 || rand3 == rand2);
        do {
            rand4 = UnityEngine.Random.Range(1, 5);
        } while (rand4 == rand1 || rand4== rand2|| rand4 == rand3);
        // Sets card scale back to 1 before the cards are shown again.
        drag1.transform.localScale = new Vector3(1,1,1);
        drag2.transform.localScale = new Vector3(1, 1, 1);
        drag3.transform.localScale = new Vector3(1, 1, 1);
        drag4.transform.localScale = new Vector3(1, 1, 1);
        drag1.gameObject.SetActive(true);
        drag2.gameObject.SetActive(true);
        drag3.gameObject.SetActive(true);
        drag4.gameObject.SetActive(true);
        // Hides the submit-time dimmer and spotlight, and turns back on the scale tweens that
        // submit switched off.
        darkenBG.SetActive(false);
        characterspotlight.SetActive(false);
        twscale1.enabled = true;
        twscale2.enabled = true;
        twscale3.enabled = true;
        twscale4.enabled = true;
        // Applies the shuffle. Each card moves to its slot on the tray row at y=-661, and the same
        // point is stored as its defaultpos. Because the four rand values are distinct, exactly
        // one card lands in each slot.
        if (rand1 == 1) {
            drag1.transform.localPosition = new Vector3(-300, -661, 0);
            drag1.defaultpos = new Vector3(-300, -661, 0);
        }
        if (rand1 == 2)
        {
            drag2.transform.localPosition = new Vector3(-300, -661, 0);
            drag2.defaultpos = new Vector3(-300, -661, 0);
        }
        if (rand1 == 3)
        {
            drag3.transform.localPosition = new Vector3(-300, -661, 0);
            drag3.defaultpos = new Vector3(-300, -661, 0);
        }
        if (rand1 == 4)
        {
            drag4.transform.localPosition = new Vector3(-300, -661, 0);
            drag4.defaultpos = new Vector3(-300, -661, 0);
        }
        if (rand2 == 1)
        {
            drag1.transform.localPosition = new Vector3(-100, -661, 0);
            drag1.defaultpos = new Vector3(-100, -661, 0);
        }
        if (rand2 == 2)
        {
            drag2.transform.localPosition = new Vector3(-100, -661, 0);
            drag2.defaultpos = new Vector3(-100, -661, 0);
        }
        if (rand2 == 3)
        {
            drag3.transform.localPosition = new Vector3(-100, -661, 0);
            drag3.defaultpos = new Vector3(-100, -661, 0);
        }
        if (rand2 == 4)
        {
            drag4.transform.localPosition = new Vector3(-100, -661, 0);
            drag4.defaultpos = new Vector3(-100, -661, 0);
        }
        if (rand3 == 1) {
            drag1.transform.localPosition = new Vector3(100, -661, 0);
            drag1.defaultpos = new Vector3(100, -661, 0);
        }
        if (rand3 == 2)
        {
            drag2.transform.localPosition = new Vector3(100, -661, 0);
            drag2.defaultpos = new Vector3(100, -661, 0);
        }
        if (rand3 == 3)
        {
            drag3.transform.localPosition = new Vector3(100, -661, 0);
            drag3.defaultpos = new Vector3(100, -661, 0);
        }
        if (rand3 == 4)
        {
            drag4.transform.localPosition = new Vector3(100, -661, 0);
            drag4.defaultpos = new Vector3(100, -661, 0);
        }
        if (rand4 == 1)
        {
            drag1.transform.localPosition = new Vector3(300, -661, 0);
            drag1.defaultpos = new Vector3(300, -661, 0);
        }
        if (rand4 == 2)
        {
            drag2.transform.localPosition = new Vector3(300, -661, 0);
            drag2.defaultpos = new Vector3(300, -661, 0);
        }
        if (rand4 == 3)
        {
            drag3.transform.localPosition = new Vector3(300, -661, 0);
            drag3.defaultpos = new Vector3(300, -661, 0);
        }
        if (rand4 == 4)
        {
            drag4.transform.localPosition = new Vector3(300, -661, 0);
            drag4.defaultpos = new Vector3(300, -661, 0);
        }
        // Starts the layout coroutine, which only waits one frame.
        StartCoroutine(RunAnimationOfInitializingQuestion());

        // Outside the tutorial all tutorial highlights are hidden; during the tutorial
        // GoToNextTutorialStep decides which ones show.
        if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
        {

            tutorialitem1.SetActive(false);
            tutorialitem2_1.SetActive(false);
            tutorialitem2_2.SetActive(false);
            tutorialitem2_3.SetActive(false);
            tutorialitem2_4.SetActive(false);
            
        }
        // Draws a random starting tilt for each card: an integer from 30 to 269 degrees, or 0 when
        // the percent draw is below chanceToGetZeroDegree. The angles are drawn even when
        // QS_RotateAnswer is false and are then unused.
        float[] anginitialize = new float[4];
        for (int i = 0; i < anginitialize.Length; i++)
        {
            anginitialize[i] = Random.Range(30, 270);
            float haveOrNot = UnityEngine.Random.Range(0, 100);
            if (haveOrNot < chanceToGetZeroDegree)
            {
                anginitialize[i] = 0;
            }
        }
        // Rotates each card around the z axis by its angle, with index 0 going to drag1 through
        // index 3 to drag4.
        if (QS_RotateAnswer)
        {
            drag1.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, anginitialize[0]));
            drag2.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, anginitialize[1]));
            drag3.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, anginitialize[2]));
            drag4.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, anginitialize[3]));
        }

        // Difficulty 1 draws the question and all four cards as shapes, shading pieces in order
        // from index 0.
        if (GetPlayerCurrentDifficulty()=="1")
            {
            // Splitting "3/4" on space and slash gives ["3", "4"]. split[1][0] chooses the shape
            // and split[0][0] the number of shaded pieces.
            split = CurrentQuestion.question.Split(' ', '/');
            QuestionDivision2.SetActive(false);
            QuestionDivision3.SetActive(false);
            QuestionDivision4.SetActive(false);
            QuestionDivision6.SetActive(false);
            QuestionDivision8.SetActive(false);
            // Halves handle only numerator 1, which lights piece 0 and hides piece 1.
            if (split[1][0].ToString() == "2")
            {
                QuestionDivision2.SetActive(true);
                if (split[0][0].ToString() == "1")
                {
                    QuestionDivision2list[0].SetActive(true);
                    QuestionDivision2list[1].SetActive(false);
                }
            }
            // Thirds: all three pieces are hidden first, then numerator 1 lights piece 0 and
            // numerator 2 lights pieces 0 and 1.
            if (split[1][0].ToString() == "3")
            {
                QuestionDivision3.SetActive(true);
                QuestionDivision3list[0].SetActive(false);
                QuestionDivision3list[1].SetActive(false);
                QuestionDivision3list[2].SetActive(false);
                if (split[0][0].ToString() == "1")
                {
                    QuestionDivision3list[0].SetActive(true);   
                    
                }
                if (split[0][0].ToString() == "2")
                {
                    QuestionDivision3list[0].SetActive(true);
                    QuestionDivision3list[1].SetActive(true);
                }
            }
            // Quarters: all four pieces are cleared, then the first n light for n from 1 to 3. For
            // 3/4, pieces 0, 1 and 2 show and piece 3 stays hidden.
            if (split[1][0].ToString() == "4")
            {
                QuestionDivision4.SetActive(true);
                QuestionDivision4list[0].SetActive(false);
                QuestionDivision4list[1].SetActive(false);
                QuestionDivision4list[2].SetActive(false);
                QuestionDivision4list[3].SetActive(false);
                if (split[0][0].ToString() == "1")
                {
                    QuestionDivision4list[0].SetActive(true);
                }
                if (split[0][0].ToString() == "2")
                {
                    QuestionDivision4list[0].SetActive(true);
                    QuestionDivision4list[1].SetActive(true);
                }
                if (split[0][0].ToString() == "3")
                {
                    QuestionDivision4list[0].SetActive(true);
                    QuestionDivision4list[1].SetActive(true);
                    QuestionDivision4list[2].SetActive(true);
                }
            }
            // Sixths follow the same pattern for numerators 1 to 5; 4/6 lights pieces 0 to 3 and
            // leaves 4 and 5 hidden.
            if (split[1][0].ToString() == "6")
            {
                QuestionDivision6.SetActive(true);
                QuestionDivision6list[0].SetActive(false);
                QuestionDivision6list[1].SetActive(false);
                QuestionDivision6list[2].SetActive(false);
                QuestionDivision6list[3].SetActive(false);
                QuestionDivision6list[4].SetActive(false);
                QuestionDivision6list[5].SetActive(false);
                if (split[0][0].ToString() == "1")
                {
                    QuestionDivision6list[0].SetActive(true);
                }
                if (split[0][0].ToString() == "2")
                {
                    QuestionDivision6list[0].SetActive(true);
                    QuestionDivision6list[1].SetActive(true);
                }
                if (split[0][0].ToString() == "3")
                {
                    QuestionDivision6list[0].SetActive(true);
                    QuestionDivision6list[1].SetActive(true);
                    QuestionDivision6list[2].SetActive(true);
                }
                if (split[0][0].ToString() == "4")
                {
                    QuestionDivision6list[0].SetActive(true);
                    QuestionDivision6list[1].SetActive(true);
                    QuestionDivision6list[2].SetActive(true);
                    QuestionDivision6list[3].SetActive(true);
                }
                if (split[0][0].ToString() == "5")
                {
                    QuestionDivision6list[0].SetActive(true);
                    QuestionDivision6list[1].SetActive(true);
                    QuestionDivision6list[2].SetActive(true);
                    QuestionDivision6list[3].SetActive(true);
                    QuestionDivision6list[4].SetActive(true);
                }
            }
            // Eighths handle numerators 1 to 7; 5/8 lights pieces 0 to 4 and leaves 5 to 7 hidden.
            if (split[1][0].ToString() == "8")
            {
                QuestionDivision8.SetActive(true);
                QuestionDivision8list[0].SetActive(false);
                QuestionDivision8list[1].SetActive(false);
                QuestionDivision8list[2].SetActive(false);
                QuestionDivision8list[3].SetActive(false);
                QuestionDivision8list[4].SetActive(false);
                QuestionDivision8list[5].SetActive(false);
                QuestionDivision8list[6].SetActive(false);
                QuestionDivision8list[7].SetActive(false);
                if (split[0][0].ToString() == "1")
                {
                    QuestionDivision8list[0].SetActive(true);
                }
                if (split[0][0].ToString() == "2")
                {
                    QuestionDivision8list[0].SetActive(true);
                    QuestionDivision8list[1].SetActive(true);
                }
                if (split[0][0].ToString() == "3")
                {
                    QuestionDivision8list[0].SetActive(true);
                    QuestionDivision8list[1].SetActive(true);
                    QuestionDivision8list[2].SetActive(true);
                }
                if (split[0][0].ToString() == "4")
                {
                    QuestionDivision8list[0].SetActive(true);
                    QuestionDivision8list[1].SetActive(true);
                    QuestionDivision8list[2].SetActive(true);
                    QuestionDivision8list[3].SetActive(true);
                }
                if (split[0][0].ToString() == "5")
                {
                    QuestionDivision8list[0].SetActive(true);
                    QuestionDivision8list[1].SetActive(true);
                    QuestionDivision8list[2].SetActive(true);
                    QuestionDivision8list[3].SetActive(true);
                    QuestionDivision8list[4].SetActive(true);
                }
                if (split[0][0].ToString() == "6")
                {
                    QuestionDivision8list[0].SetActive(true);
                    QuestionDivision8list[1].SetActive(true);
                    QuestionDivision8list[2].SetActive(true);
                    QuestionDivision8list[3].SetActive(true);
                    QuestionDivision8list[4].SetActive(true);
                    QuestionDivision8list[5].SetActive(true);
                }
                if (split[0][0].ToString() == "7")
                {
                    QuestionDivision8list[0].SetActive(true);
                    QuestionDivision8list[1].SetActive(true);
                    QuestionDivision8list[2].SetActive(true);
                    QuestionDivision8list[3].SetActive(true);
                    QuestionDivision8list[4].SetActive(true);
                    QuestionDivision8list[5].SetActive(true);
                    QuestionDivision8list[6].SetActive(true);
                }
            }
            // The correct answer is drawn into the One group, the shapes on card 1, with the same
            // rules as the question; the example answer 2/4 lights quarters 0 and 1.
            split = CurrentQuestion.answer.Split(' ', '/');
            OneDivision2.SetActive(false);
            OneDivision3.SetActive(false);
            OneDivision4.SetActive(false);
            OneDivision6.SetActive(false);
            OneDivision8.SetActive(false);
            if (split[1][0].ToString() == "2")
            {
                OneDivision2.SetActive(true);
                if (split[0][0].ToString() == "1")
                {
                    OneDivision2list[0].SetActive(true);
                    OneDivision2list[1].SetActive(false);
                }
            }
            if (split[1][0].ToString() == "3")
            {
                OneDivision3.SetActive(true);
                OneDivision3list[0].SetActive(false);
                OneDivision3list[1].SetActive(false);
                OneDivision3list[2].SetActive(false);
                if (split[0][0].ToString() == "1")
                {
                    OneDivision3list[0].SetActive(true);
                }
                if (split[0][0].ToString() == "2")
                {
                    OneDivision3list[0].SetActive(true);
                    OneDivision3list[1].SetActive(true);
                }
            }
            if (split[1][0].ToString() == "4")
            {
                OneDivision4.SetActive(true);
                OneDivision4list[0].SetActive(false);
                OneDivision4list[1].SetActive(false);
                OneDivision4list[2].SetActive(false);
                OneDivision4list[3].SetActive(false);
                if (split[0][0].ToString() == "1")
                {
                    OneDivision4list[0].SetActive(true);
                }
                if (split[0][0].ToString() == "2")
                {
                    OneDivision4list[0].SetActive(true);
                    OneDivision4list[1].SetActive(true);
                }
                if (split[0][0].ToString() == "3")
                {
                    OneDivision4list[0].SetActive(true);
                    OneDivision4list[1].SetActive(true);
                    OneDivision4list[2].SetActive(true);
                }
            }
            if (split[1][0].ToString() == "6")
            {
                OneDivision6.SetActive(true);
                OneDivision6list[0].SetActive(false);
                OneDivision6list[1].SetActive(false);
                OneDivision6list[2].SetActive(false);
                OneDivision6list[3].SetActive(false);
                OneDivision6list[4].SetActive(false);
                OneDivision6list[5].SetActive(false);
                if (split[0][0].ToString() == "1")
                {
                    OneDivision6list[0].SetActive(true);
                }
                if (split[0][0].ToString() == "2")
                {
                    OneDivision6list[0].SetActive(true);
                    OneDivision6list[1].SetActive(true);
                }
                if (split[0][0].ToString() == "3")
                {
                    OneDivision6list[0].SetActive(true);
                    OneDivision6list[1].SetActive(true);
                    OneDivision6list[2].SetActive(true);
                }
                if (split[0][0].ToString() == "4")
                {
                    OneDivision6list[0].SetActive(true);
                    OneDivision6list[1].SetActive(true);
                    OneDivision6list[2].SetActive(true);
                    OneDivision6list[3].SetActive(true);
                }
                if (split[0][0].ToString() == "5")
                {
                    OneDivision6list[0].SetActive(true);
                    OneDivision6list[1].SetActive(true);
                    OneDivision6list[2].SetActive(true);
                    OneDivision6list[3].SetActive(true);
                    OneDivision6list[4].SetActive(true);
                }
            }
            if (split[1][0].ToString() == "8")
            {
                OneDivision8.SetActive(true);
                OneDivision8list[0].SetActive(false);
                OneDivision8list[1].SetActive(false);
                OneDivision8list[2].SetActive(false);
                OneDivision8list[3].SetActive(false);
                OneDivision8list[4].SetActive(false);
                OneDivision8list[5].SetActive(false);
                OneDivision8list[6].SetActive(false);
                OneDivision8list[7].SetActive(false);
                if (split[0][0].ToString() == "1")
                {
                    OneDivision8list[0].SetActive(true);
                }
                if (split[0][0].ToString() == "2")
                {
                    OneDivision8list[0].SetActive(true);
                    OneDivision8list[1].SetActive(true);
                }
                if (split[0][0].ToString() == "3")
                {
                    OneDivision8list[0].SetActive(true);
                    OneDivision8list[1].SetActive(true);
                    OneDivision8list[2].SetActive(true);
                }
                if (split[0][0].ToString() == "4")
                {
                    OneDivision8list[0].SetActive(true);
                    OneDivision8list[1].SetActive(true);
                    OneDivision8list[2].SetActive(true);
                    OneDivision8list[3].SetActive(true);
                }
                if (split[0][0].ToString() == "5")
                {
                    OneDivision8list[0].SetActive(true);
                    OneDivision8list[1].SetActive(true);
                    OneDivision8list[2].SetActive(true);
                    OneDivision8list[3].SetActive(true);
                    OneDivision8list[4].SetActive(true);
                }
                if (split[0][0].ToString() == "6")
                {
                    OneDivision8list[0].SetActive(true);
                    OneDivision8list[1].SetActive(true);
                    OneDivision8list[2].SetActive(true);
                    OneDivision8list[3].SetActive(true);
                    OneDivision8list[4].SetActive(true);
                    OneDivision8list[5].SetActive(true);
                }
                if (split[0][0].ToString() == "7")
                {
                    OneDivision8list[0].SetActive(true);
                    OneDivision8list[1].SetActive(true);
                    OneDivision8list[2].SetActive(true);
                    OneDivision8list[3].SetActive(true);
                    OneDivision8list[4].SetActive(true);
                    OneDivision8list[5].SetActive(true);
                    OneDivision8list[6].SetActive(true);
                }
            }
            // answer_option_1 is drawn into the Two group on card 2 with the same ordered shading.
            split = CurrentQuestion.answer_option_1.Split(' ', '/');
            TwoDivision2.SetActive(false);
            TwoDivision3.SetActive(false);
            TwoDivision4.SetActive(false);
            TwoDivision6.SetActive(false);
            TwoDivision8.SetActive(false);
            if (split[1][0].ToString() == "2")
            {
                TwoDivision2.SetActive(true);
                if (split[0][0].ToString() == "1")
                {
                    TwoDivision2list[0].SetActive(true);
                    TwoDivision2list[1].SetActive(false);
                }
            }
            if (split[1][0].ToString() == "3")
            {
                TwoDivision3.SetActive(true);
                TwoDivision3list[0].SetActive(false);
                TwoDivision3list[1].SetActive(false);
                TwoDivision3list[2].SetActive(false);
                if (split[0][0].ToString() == "1")
                {
                    TwoDivision3list[0].SetActive(true);
                }
                if (split[0][0].ToString() == "2")
                {
                    TwoDivision3list[0].SetActive(true);
                    TwoDivision3list[1].SetActive(true);
                }
            }
            if (split[1][0].ToString() == "4")
            {
                TwoDivision4.SetActive(true);
                TwoDivision4list[0].SetActive(false);
                TwoDivision4list[1].SetActive(false);
                TwoDivision4list[2].SetActive(false);
                TwoDivision4list[3].SetActive(false);
                if (split[0][0].ToString() == "1")
                {
                    TwoDivision4list[0].SetActive(true);
                }
                if (split[0][0].ToString() == "2")
                {
                    TwoDivision4list[0].SetActive(true);
                    TwoDivision4list[1].SetActive(true);
                }
                if (split[0][0].ToString() == "3")
                {
                    TwoDivision4list[0].SetActive(true);
                    TwoDivision4list[1].SetActive(true);
                    TwoDivision4list[2].SetActive(true);
                }
            }
            if (split[1][0].ToString() == "6")
            {
                TwoDivision6.SetActive(true);
                TwoDivision6list[0].SetActive(false);
                TwoDivision6list[1].SetActive(false);
                TwoDivision6list[2].SetActive(false);
                TwoDivision6list[3].SetActive(false);
                TwoDivision6list[4].SetActive(false);
                TwoDivision6list[5].SetActive(false);
                if (split[0][0].ToString() == "1")
                {
                    TwoDivision6list[0].SetActive(true);
                }
                if (split[0][0].ToString() == "2")
                {
                    TwoDivision6list[0].SetActive(true);
                    TwoDivision6list[1].SetActive(true);
                }
                if (split[0][0].ToString() == "3")
                {
                    TwoDivision6list[0].SetActive(true);
                    TwoDivision6list[1].SetActive(true);
                    TwoDivision6list[2].SetActive(true);
                }
                if (split[0][0].ToString() == "4")
                {
                    TwoDivision6list[0].SetActive(true);
                    TwoDivision6list[1].SetActive(true);
                    TwoDivision6list[2].SetActive(true);
                    TwoDivision6list[3].SetActive(true);
                }
                if (split[0][0].ToString() == "5")
                {
                    TwoDivision6list[0].SetActive(true);
                    TwoDivision6list[1].SetActive(true);
                    TwoDivision6list[2].SetActive(true);
                    TwoDivision6list[3].SetActive(true);
                    TwoDivision6list[4].SetActive(true);
                }
            }
            if (split[1][0].ToString() == "8")
            {
                TwoDivision8.SetActive(true);
                TwoDivision8list[0].SetActive(false);
                TwoDivision8list[1].SetActive(false);
                TwoDivision8list[2].SetActive(false);
                TwoDivision8list[3].SetActive(false);
                TwoDivision8list[4].SetActive(false);
                TwoDivision8list[5].SetActive(false);
                TwoDivision8list[6].SetActive(false);
                TwoDivision8list[7].SetActive(false);
                if (split[0][0].ToString() == "1")
                {
                    TwoDivision8list[0].SetActive(true);
                }
                if (split[0][0].ToString() == "2")
                {
                    TwoDivision8list[0].SetActive(true);
                    TwoDivision8list[1].SetActive(true);
                }
                if (split[0][0].ToString() == "3")
                {
                    TwoDivision8list[0].SetActive(true);
                    TwoDivision8list[1].SetActive(true);
                    TwoDivision8list[2].SetActive(true);
                }
                if (split[0][0].ToString() == "4")
                {
                    TwoDivision8list[0].SetActive(true);
                    TwoDivision8list[1].SetActive(true);
                    TwoDivision8list[2].SetActive(true);
                    TwoDivision8list[3].SetActive(true);
                }
                if (split[0][0].ToString() == "5")
                {
                    TwoDivision8list[0].SetActive(true);
                    TwoDivision8list[1].SetActive(true);
                    TwoDivision8list[2].SetActive(true);
                    TwoDivision8list[3].SetActive(true);
                    TwoDivision8list[4].SetActive(true);
                }
                if (split[0][0].ToString() == "6")
                {
                    TwoDivision8list[0].SetActive(true);
                    TwoDivision8list[1].SetActive(true);
                    TwoDivision8list[2].SetActive(true);
                    TwoDivision8list[3].SetActive(true);
                    TwoDivision8list[4].SetActive(true);
                    TwoDivision8list[5].SetActive(true);
                }
                if (split[0][0].ToString() == "7")
                {
                    TwoDivision8list[0].SetActive(true);
                    TwoDivision8list[1].SetActive(true);
                    TwoDivision8list[2].SetActive(true);
                    TwoDivision8list[3].SetActive(true);
                    TwoDivision8list[4].SetActive(true);
                    TwoDivision8list[5].SetActive(true);
                    TwoDivision8list[6].SetActive(true);
                }
            }
            // answer_option_2 is drawn into the Three group on card 3 with the same ordered
            // shading.
            split = CurrentQuestion.answer_option_2.Split(' ', '/');
            ThreeDivision2.SetActive(false);
            ThreeDivision3.SetActive(false);
            ThreeDivision4.SetActive(false);
            ThreeDivision6.SetActive(false);
            ThreeDivision8.SetActive(false);
            if (split[1][0].ToString() == "2")
            {
                ThreeDivision2.SetActive(true);
                if (split[0][0].ToString() == "1")
                {
                    ThreeDivision2list[0].SetActive(true);
                    ThreeDivision2list[1].SetActive(false);
                }
            }
            if (split[1][0].ToString() == "3")
            {
                ThreeDivision3.SetActive(true);
                ThreeDivision3list[0].SetActive(false);
                ThreeDivision3list[1].SetActive(false);
                ThreeDivision3list[2].SetActive(false);
                if (split[0][0].ToString() == "1")
                {
                    ThreeDivision3list[0].SetActive(true);
                }
                if (split[0][0].ToString() == "2")
                {
                    ThreeDivision3list[0].SetActive(true);
                    ThreeDivision3list[1].SetActive(true);
                }
            }
            if (split[1][0].ToString() == "4")
            {
                ThreeDivision4.SetActive(true);
                ThreeDivision4list[0].SetActive(false);
                ThreeDivision4list[1].SetActive(false);
                ThreeDivision4list[2].SetActive(false);
                ThreeDivision4list[3].SetActive(false);
                if (split[0][0].ToString() == "1")
                {
                    ThreeDivision4list[0].SetActive(true);
                }
                if (split[0][0].ToString() == "2")
                {
                    ThreeDivision4list[0].SetActive(true);
                    ThreeDivision4list[1].SetActive(true);
                }
                if (split[0][0].ToString() == "3")
                {
                    ThreeDivision4list[0].SetActive(true);
                    ThreeDivision4list[1].SetActive(true);
                    ThreeDivision4list[2].SetActive(true);
                }
            }
            if (split[1][0].ToString() == "6")
            {
                ThreeDivision6.SetActive(true);
                ThreeDivision6list[0].SetActive(false);
                ThreeDivision6list[1].SetActive(false);
                ThreeDivision6list[2].SetActive(false);
                ThreeDivision6list[3].SetActive(false);
                ThreeDivision6list[4].SetActive(false);
                ThreeDivision6list[5].SetActive(false);
                if (split[0][0].ToString() == "1")
                {
                    ThreeDivision6list[0].SetActive(true);
                }
                if (split[0][0].ToString() == "2")
                {
                    ThreeDivision6list[0].SetActive(true);
                    ThreeDivision6list[1].SetActive(true);
                }
                if (split[0][0].ToString() == "3")
                {
                    ThreeDivision6list[0].SetActive(true);
                    ThreeDivision6list[1].SetActive(true);
                    ThreeDivision6list[2].SetActive(true);
                }
                if (split[0][0].ToString() == "4")
                {
                    ThreeDivision6list[0].SetActive(true);
                    ThreeDivision6list[1].SetActive(true);
                    ThreeDivision6list[2].SetActive(true);
                    ThreeDivision6list[3].SetActive(true);
                }
                if (split[0][0].ToString() == "5")
                {
                    ThreeDivision6list[0].SetActive(true);
                    ThreeDivision6list[1].SetActive(true);
                    ThreeDivision6list[2].SetActive(true);
                    ThreeDivision6list[3].SetActive(true);
                    ThreeDivision6list[4].SetActive(true);
                }
            }
            if (split[1][0].ToString() == "8")
            {
                ThreeDivision8.SetActive(true);
                ThreeDivision8list[0].SetActive(false);
                ThreeDivision8list[1].SetActive(false);
                ThreeDivision8list[2].SetActive(false);
                ThreeDivision8list[3].SetActive(false);
                ThreeDivision8list[4].SetActive(false);
                ThreeDivision8list[5].SetActive(false);
                ThreeDivision8list[6].SetActive(false);
                ThreeDivision8list[7].SetActive(false);
                if (split[0][0].ToString() == "1")
                {
                    ThreeDivision8list[0].SetActive(true);
                }
                if (split[0][0].ToString() == "2")
                {
                    ThreeDivision8list[0].SetActive(true);
                    ThreeDivision8list[1].SetActive(true);
                }
                if (split[0][0].ToString() == "3")
                {
                    ThreeDivision8list[0].SetActive(true);
                    ThreeDivision8list[1].SetActive(true);
                    ThreeDivision8list[2].SetActive(true);
                }
                if (split[0][0].ToString() == "4")
                {
                    ThreeDivision8list[0].SetActive(true);
                    ThreeDivision8list[1].SetActive(true);
                    ThreeDivision8list[2].SetActive(true);
                    ThreeDivision8list[3].SetActive(true);
                }
                if (split[0][0].ToString() == "5")
                {
                    ThreeDivision8list[0].SetActive(true);
                    ThreeDivision8list[1].SetActive(true);
                    ThreeDivision8list[2].SetActive(true);
                    ThreeDivision8list[3].SetActive(true);
                    ThreeDivision8list[4].SetActive(true);
                }
                if (split[0][0].ToString() == "6")
                {
                    ThreeDivision8list[0].SetActive(true);
                    ThreeDivision8list[1].SetActive(true);
                    ThreeDivision8list[2].SetActive(true);
                    ThreeDivision8list[3].SetActive(true);
                    ThreeDivision8list[4].SetActive(true);
                    ThreeDivision8list[5].SetActive(true);
                }
                if (split[0][0].ToString() == "7")
                {
                    ThreeDivision8list[0].SetActive(true);
                    ThreeDivision8list[1].SetActive(true);
                    ThreeDivision8list[2].SetActive(true);
                    ThreeDivision8list[3].SetActive(true);
                    ThreeDivision8list[4].SetActive(true);
                    ThreeDivision8list[5].SetActive(true);
                    ThreeDivision8list[6].SetActive(true);
                }
            }
            // answer_option_3 is drawn into the Four group on card 4 with the same ordered
            // shading.
            split = CurrentQuestion.answer_option_3.Split(' ', '/');
            FourDivision2.SetActive(false);
            FourDivision3.SetActive(false);
            FourDivision4.SetActive(false);
            FourDivision6.SetActive(false);
            FourDivision8.SetActive(false);
            if (split[1][0].ToString() == "2")
            {
                FourDivision2.SetActive(true);
                if (split[0][0].ToString() == "1")
                {
                    FourDivision2list[0].SetActive(true);
                    FourDivision2list[1].SetActive(false);
                }
            }
            if (split[1][0].ToString() == "3")
            {
                FourDivision3.SetActive(true);
                FourDivision3list[0].SetActive(false);
                FourDivision3list[1].SetActive(false);
                FourDivision3list[2].SetActive(false);
                if (split[0][0].ToString() == "1")
                {
                    FourDivision3list[0].SetActive(true);
                }
                if (split[0][0].ToString() == "2")
                {
                    FourDivision3list[0].SetActive(true);
                    FourDivision3list[1].SetActive(true);
                }
            }
            if (split[1][0].ToString() == "4")
            {
                FourDivision4.SetActive(true);
                FourDivision4list[0].SetActive(false);
                FourDivision4list[1].SetActive(false);
                FourDivision4list[2].SetActive(false);
                FourDivision4list[3].SetActive(false);
                if (split[0][0].ToString() == "1")
                {
                    FourDivision4list[0].SetActive(true);
                }
                if (split[0][0].ToString() == "2")
                {
                    FourDivision4list[0].SetActive(true);
                    FourDivision4list[1].SetActive(true);
                }
                if (split[0][0].ToString() == "3")
                {
                    FourDivision4list[0].SetActive(true);
                    FourDivision4list[1].SetActive(true);
                    FourDivision4list[2].SetActive(true);
                }
            }
            if (split[1][0].ToString() == "6")
            {
                FourDivision6.SetActive(true);
                FourDivision6list[0].SetActive(false);
                FourDivision6list[1].SetActive(false);
                FourDivision6list[2].SetActive(false);
                FourDivision6list[3].SetActive(false);
                FourDivision6list[4].SetActive(false);
                FourDivision6list[5].SetActive(false);
                if (split[0][0].ToString() == "1")
                {
                    FourDivision6list[0].SetActive(true);
                }
                if (split[0][0].ToString() == "2")
                {
                    FourDivision6list[0].SetActive(true);
                    FourDivision6list[1].SetActive(true);
                }
                if (split[0][0].ToString() == "3")
                {
                    FourDivision6list[0].SetActive(true);
                    FourDivision6list[1].SetActive(true);
                    FourDivision6list[2].SetActive(true);
                }
                if (split[0][0].ToString() == "4")
                {
                    FourDivision6list[0].SetActive(true);
                    FourDivision6list[1].SetActive(true);
                    FourDivision6list[2].SetActive(true);
                    FourDivision6list[3].SetActive(true);
                }
                if (split[0][0].ToString() == "5")
                {
                    FourDivision6list[0].SetActive(true);
                    FourDivision6list[1].SetActive(true);
                    FourDivision6list[2].SetActive(true);
                    FourDivision6list[3].SetActive(true);
                    FourDivision6list[4].SetActive(true);
                }
            }
            if (split[1][0].ToString() == "8")
            {
                FourDivision8.SetActive(true);
                FourDivision8list[0].SetActive(false);
                FourDivision8list[1].SetActive(false);
                FourDivision8list[2].SetActive(false);
                FourDivision8list[3].SetActive(false);
                FourDivision8list[4].SetActive(false);
                FourDivision8list[5].SetActive(false);
                FourDivision8list[6].SetActive(false);
                FourDivision8list[7].SetActive(false);
                if (split[0][0].ToString() == "1")
                {
                    FourDivision8list[0].SetActive(true);
                }
                if (split[0][0].ToString() == "2")
                {
                    FourDivision8list[0].SetActive(true);
                    FourDivision8list[1].SetActive(true);
                }
                if (split[0][0].ToString() == "3")
                {
                    FourDivision8list[0].SetActive(true);
                    FourDivision8list[1].SetActive(true);
                    FourDivision8list[2].SetActive(true);
                }
                if (split[0][0].ToString() == "4")
                {
                    FourDivision8list[0].SetActive(true);
                    FourDivision8list[1].SetActive(true);
                    FourDivision8list[2].SetActive(true);
                    FourDivision8list[3].SetActive(true);
                }
                if (split[0][0].ToString() == "5")
                {
                    FourDivision8list[0].SetActive(true);
                    FourDivision8list[1].SetActive(true);
                    FourDivision8list[2].SetActive(true);
                    FourDivision8list[3].SetActive(true);
                    FourDivision8list[4].SetActive(true);
                }
                if (split[0][0].ToString() == "6")
                {
                    FourDivision8list[0].SetActive(true);
                    FourDivision8list[1].SetActive(true);
                    FourDivision8list[2].SetActive(true);
                    FourDivision8list[3].SetActive(true);
                    FourDivision8list[4].SetActive(true);
                    FourDivision8list[5].SetActive(true);
                }
                if (split[0][0].ToString() == "7")
                {
                    FourDivision8list[0].SetActive(true);
                    FourDivision8list[1].SetActive(true);
                    FourDivision8list[2].SetActive(true);
                    FourDivision8list[3].SetActive(true);
                    FourDivision8list[4].SetActive(true);
                    FourDivision8list[5].SetActive(true);
                    FourDivision8list[6].SetActive(true);
                }
            }
        }
        // Difficulties 2 and 3 share the randomly shaded question drawn after this inner block.
        // Only difficulty 2 also redraws the four card shapes.
        if (GetPlayerCurrentDifficulty() == "2" || GetPlayerCurrentDifficulty() == "3")
        {
            // At difficulty 3 the card shape groups are not touched here; the cards are shown as
            // numeral labels further down.
            if (GetPlayerCurrentDifficulty() == "2")
            {
                // Card 1 at difficulty 2 uses the same shape groups as difficulty 1, but the lit
                // pieces are chosen at random instead of from index 0.
                split = CurrentQuestion.answer.Split(' ', '/');
                OneDivision2.SetActive(false);
                OneDivision3.SetActive(false);
                OneDivision4.SetActive(false);
                OneDivision6.SetActive(false);
                OneDivision8.SetActive(false);
                // For halves, rand1 and rand2 become 0 and 1 in some order, so numerator 1 lights
                // either piece with equal chance.
                if (split[1][0].ToString() == "2")
                {   
                    rand1 = UnityEngine.Random.Range(0, 2);
                    do
                    {
                        rand2 = UnityEngine.Random.Range(0, 2);
                    } while (rand1 == rand2);
                    OneDivision2.SetActive(true);
                    OneDivision2list[0].SetActive(false);
                    OneDivision2list[1].SetActive(false);
                    if (split[0][0].ToString() == "1")
                    {
                        OneDivision2list[rand1].SetActive(true);
                    }
                }
                // For thirds, rand1 to rand3 form a random order of 0, 1 and 2, and numerator n
                // lights the first n of them. For example 2/3 with order 2,0,1 lights pieces 2 and
                // 0.
                if (split[1][0].ToString() == "3")
                {
                    rand1 = UnityEngine.Random.Range(0, 3);
                    do
                    {
                        rand2 = UnityEngine.Random.Range(0, 3);
                    } while (rand1 == rand2);
                    do
                    {
                        rand3 = UnityEngine.Random.Range(0, 3);
                    } while (rand3 == rand1 || rand3 == rand2);
                    OneDivision3.SetActive(true);
                    OneDivision3list[0].SetActive(false);
                    OneDivision3list[1].SetActive(false);
                    OneDivision3list[2].SetActive(false);
                    if (split[0][0].ToString() == "1")
                    {
                        OneDivision3list[rand1].SetActive(true);
                    }
                    if (split[0][0].ToString() == "2")
                    {
                        OneDivision3list[rand1].SetActive(true);
                        OneDivision3list[rand2].SetActive(true);
                    }
                }
                // Quarters draw a random order of 0 to 3 in the same way; numerators 1 to 3 light
                // that many of the drawn indices.
                if (split[1][0].ToString() == "4")
                {
                    rand1 = UnityEngine.Random.Range(0, 4);
                    do
                    {
                        rand2 = UnityEngine.Random.Range(0, 4);
                    } while (rand1 == rand2);
                    do
                    {
                        rand3 = UnityEngine.Random.Range(0, 4);
                    } while (rand3 == rand1 || rand3 == rand2);
                    do
                    {
                        rand4 = UnityEngine.Random.Range(0, 4);
                    } while (rand4 == rand1 || rand4 == rand2 || rand4 == rand3);
                    OneDivision4.SetActive(true);
                    OneDivision4list[0].SetActive(false);
                    OneDivision4list[1].SetActive(false);
                    OneDivision4list[2].SetActive(false);
                    OneDivision4list[3].SetActive(false);
                    if (split[0][0].ToString() == "1")
                    {
                        OneDivision4list[rand1].SetActive(true);
                    }
                    if (split[0][0].ToString() == "2")
                    {
                        OneDivision4list[rand1].SetActive(true);
                        OneDivision4list[rand2].SetActive(true);
                    }
                    if (split[0][0].ToString() == "3")
                    {
                        OneDivision4list[rand1].SetActive(true);
                        OneDivision4list[rand2].SetActive(true);
                        OneDivision4list[rand3].SetActive(true);
                    }
                }
                // Sixths draw six distinct indices by rejection. Each later draw retries until it
                // misses every earlier one, so the last draw can take several tries. Numerators 1
                // to 5 light that many of the indices.
                if (split[1][0].ToString() == "6")
                {
                    rand1 = UnityEngine.Random.Range(0, 6);
                    do
                    {
                        rand2 = UnityEngine.Random.Range(0, 6);
                    } while (rand1 == rand2);
                    do
                    {
                        rand3 = UnityEngine.Random.Range(0, 6);
                    } while (rand3 == rand1 || rand3 == rand2);
                    do
                    {
                        rand4 = UnityEngine.Random.Range(0, 6);
                    } while (rand4 == rand1 || rand4 == rand2 || rand4 == rand3);
                    do
                    {
                        rand5 = UnityEngine.Random.Range(0, 6);
                    } while (rand5 == rand1 || rand5 == rand2 || rand5 == rand3 || rand5 == rand4);
                    do
                    {
                        rand6 = UnityEngine.Random.Range(0, 6);
                    } while (rand6 == rand1 || rand6 == rand2 || rand6 == rand3 || rand6 == rand4 || rand6 == rand5);
                    OneDivision6.SetActive(true);
                    OneDivision6list[0].SetActive(false);
                    OneDivision6list[1].SetActive(false);
                    OneDivision6list[2].SetActive(false);
                    OneDivision6list[3].SetActive(false);
                    OneDivision6list[4].SetActive(false);
                    OneDivision6list[5].SetActive(false);
                    if (split[0][0].ToString() == "1")
                    {
                        OneDivision6list[rand1].SetActive(true);
                    }
                    if (split[0][0].ToString() == "2")
                    {
                        OneDivision6list[rand1].SetActive(true);
                        OneDivision6list[rand2].SetActive(true);
                    }
                    if (split[0][0].ToString() == "3")
                    {
                        OneDivision6list[rand1].SetActive(true);
                        OneDivision6list[rand2].SetActive(true);
                        OneDivision6list[rand3].SetActive(true);
                    }
                    if (split[0][0].ToString() == "4")
                    {
                        OneDivision6list[rand1].SetActive(true);
                        OneDivision6list[rand2].SetActive(true);
                        OneDivision6list[rand3].SetActive(true);
                        OneDivision6list[rand4].SetActive(true);
                    }
                    if (split[0][0].ToString() == "5")
                    {
                        OneDivision6list[rand1].SetActive(true);
                        OneDivision6list[rand2].SetActive(true);
                        OneDivision6list[rand3].SetActive(true);
                        OneDivision6list[rand4].SetActive(true);
                        OneDivision6list[rand5].SetActive(true);
                    }
                }
                // Eighths draw seven distinct indices from 0 to 7, enough for numerators up to 7.
                // With 3/8 and a draw starting 6, 1, 4, pieces 6, 1 and 4 are lit.
                if (split[1][0].ToString() == "8")
                {
                    rand1 = UnityEngine.Random.Range(0, 8);
                    do
                    {
                        rand2 = UnityEngine.Random.Range(0, 8);
                    } while (rand1 == rand2);
                    do
                    {
                        rand3 = UnityEngine.Random.Range(0, 8);
                    } while (rand3 == rand1 || rand3 == rand2);
                    do
                    {
                        rand4 = UnityEngine.Random.Range(0, 8);
                    } while (rand4 == rand1 || rand4 == rand2 || rand4 == rand3);
                    do
                    {
                        rand5 = UnityEngine.Random.Range(0, 8);
                    } while (rand5 == rand1 || rand5 == rand2 || rand5 == rand3 || rand5 == rand4);
                    do
                    {
                        rand6 = UnityEngine.Random.Range(0, 8);
                    } while (rand6 == rand1 || rand6 == rand2 || rand6 == rand3 || rand6 == rand4 || rand6 == rand5);
                    do
                    {
                        rand7 = UnityEngine.Random.Range(0, 8);
                    } while (rand7 == rand1 || rand7 == rand2 || rand7 == rand3 || rand7 == rand4 || rand7 == rand5 || rand7 == rand6);
                    OneDivision8.SetActive(true);
                    OneDivision8list[0].SetActive(false);
                    OneDivision8list[1].SetActive(false);
                    OneDivision8list[2].SetActive(false);
                    OneDivision8list[3].SetActive(false);
                    OneDivision8list[4].SetActive(false);
                    OneDivision8list[5].SetActive(false);
                    OneDivision8list[6].SetActive(false);
                    OneDivision8list[7].SetActive(false);
                    if (split[0][0].ToString() == "1")
                    {
                        OneDivision8list[rand1].SetActive(true);
                    }
                    if (split[0][0].ToString() == "2")
                    {
                        OneDivision8list[rand1].SetActive(true);
                        OneDivision8list[rand2].SetActive(true);
                    }
                    if (split[0][0].ToString() == "3")
                    {
                        OneDivision8list[rand1].SetActive(true);
                        OneDivision8list[rand2].SetActive(true);
                        OneDivision8list[rand3].SetActive(true);
                    }
                    if (split[0][0].ToString() == "4")
                    {
                        OneDivision8list[rand1].SetActive(true);
                        OneDivision8list[rand2].SetActive(true);
                        OneDivision8list[rand3].SetActive(true);
                        OneDivision8list[rand4].SetActive(true);
                    }
                    if (split[0][0].ToString() == "5")
                    {
                        OneDivision8list[rand1].SetActive(true);
                        OneDivision8list[rand2].SetActive(true);
                        OneDivision8list[rand3].SetActive(true);
                        OneDivision8list[rand4].SetActive(true);
                        OneDivision8list[rand5].SetActive(true);
                    }
                    if (split[0][0].ToString() == "6")
                    {
                        OneDivision8list[rand1].SetActive(true);
                        OneDivision8list[rand2].SetActive(true);
                        OneDivision8list[rand3].SetActive(true);
                        OneDivision8list[rand4].SetActive(true);
                        OneDivision8list[rand5].SetActive(true);
                        OneDivision8list[rand6].SetActive(true);
                    }
                    if (split[0][0].ToString() == "7")
                    {
                        OneDivision8list[rand1].SetActive(true);
                        OneDivision8list[rand2].SetActive(true);
                        OneDivision8list[rand3].SetActive(true);
                        OneDivision8list[rand4].SetActive(true);
                        OneDivision8list[rand5].SetActive(true);
                        OneDivision8list[rand6].SetActive(true);
                        OneDivision8list[rand7].SetActive(true);
                    }
                }
                // Card 2 takes answer_option_1 with the same random shading. The rand fields are
                // redrawn for every card, so the patterns differ from card to card.
                split = CurrentQuestion.answer_option_1.Split(' ', '/');
                TwoDivision2.SetActive(false);
                TwoDivision3.SetActive(false);
                TwoDivision4.SetActive(false);
                TwoDivision6.SetActive(false);
                TwoDivision8.SetActive(false);
                if (split[1][0].ToString() == "2")
                {
                    rand1 = UnityEngine.Random.Range(0, 2);
                    do
                    {
                        rand2 = UnityEngine.Random.Range(0, 2);
                    } while (rand1 == rand2);
                    TwoDivision2.SetActive(true);
                    TwoDivision2list[0].SetActive(false);
                    TwoDivision2list[1].SetActive(false);
                    if (split[0][0].ToString() == "1")
                    {
                        TwoDivision2list[rand1].SetActive(true);
                    }
                }
                if (split[1][0].ToString() == "3")
                {
                    rand1 = UnityEngine.Random.Range(0, 3);
                    do
                    {
                        rand2 = UnityEngine.Random.Range(0, 3);
                    } while (rand1 == rand2);
                    do
                    {
                        rand3 = UnityEngine.Random.Range(0, 3);
                    } while (rand3 == rand1 || rand3 == rand2);
                    TwoDivision3.SetActive(true);
                    TwoDivision3list[0].SetActive(false);
                    TwoDivision3list[1].SetActive(false);
                    TwoDivision3list[2].SetActive(false);
                    if (split[0][0].ToString() == "1")
                    {
                        TwoDivision3list[rand1].SetActive(true);
                    }
                    if (split[0][0].ToString() == "2")
                    {
                        TwoDivision3list[rand1].SetActive(true);
                        TwoDivision3list[rand2].SetActive(true);
                    }
                }
                if (split[1][0].ToString() == "4")
                {
                    rand1 = UnityEngine.Random.Range(0, 4);
                    do
                    {
                        rand2 = UnityEngine.Random.Range(0, 4);
                    } while (rand1 == rand2);
                    do
                    {
                        rand3 = UnityEngine.Random.Range(0, 4);
                    } while (rand3 == rand1 || rand3 == rand2);
                    do
                    {
                        rand4 = UnityEngine.Random.Range(0, 4);
                    } while (rand4 == rand1 || rand4 == rand2 || rand4 == rand3);
                    TwoDivision4.SetActive(true);
                    TwoDivision4list[0].SetActive(false);
                    TwoDivision4list[1].SetActive(false);
                    TwoDivision4list[2].SetActive(false);
                    TwoDivision4list[3].SetActive(false);
                    if (split[0][0].ToString() == "1")
                    {
                        TwoDivision4list[rand1].SetActive(true);
                    }
                    if (split[0][0].ToString() == "2")
                    {
                        TwoDivision4list[rand1].SetActive(true);
                        TwoDivision4list[rand2].SetActive(true);
                    }
                    if (split[0][0].ToString() == "3")
                    {
                        TwoDivision4list[rand1].SetActive(true);
                        TwoDivision4list[rand2].SetActive(true);
                        TwoDivision4list[rand3].SetActive(true);
                    }
                }
                if (split[1][0].ToString() == "6")
                {
                    rand1 = UnityEngine.Random.Range(0, 6);
                    do
                    {
                        rand2 = UnityEngine.Random.Range(0, 6);
                    } while (rand1 == rand2);
                    do
                    {
                        rand3 = UnityEngine.Random.Range(0, 6);
                    } while (rand3 == rand1 || rand3 == rand2);
                    do
                    {
                        rand4 = UnityEngine.Random.Range(0, 6);
                    } while (rand4 == rand1 || rand4 == rand2 || rand4 == rand3);
                    do
                    {
                        rand5 = UnityEngine.Random.Range(0, 6);
                    } while (rand5 == rand1 || rand5 == rand2 || rand5 == rand3 || rand5 == rand4);
                    do
                    {
                        rand6 = UnityEngine.Random.Range(0, 6);
                    } while (rand6 == rand1 || rand6 == rand2 || rand6 == rand3 || rand6 == rand4 || rand6 == rand5);
                    TwoDivision6.SetActive(true);
                    TwoDivision6list[0].SetActive(false);
                    TwoDivision6list[1].SetActive(false);
                    TwoDivision6list[2].SetActive(false);
                    TwoDivision6list[3].SetActive(false);
                    TwoDivision6list[4].SetActive(false);
                    TwoDivision6list[5].SetActive(false);
                    if (split[0][0].ToString() == "1")
                    {
                        TwoDivision6list[rand1].SetActive(true);
                    }
                    if (split[0][0].ToString() == "2")
                    {
                        TwoDivision6list[rand1].SetActive(true);
                        TwoDivision6list[rand2].SetActive(true);
                    }
                    if (split[0][0].ToString() == "3")
                    {
                        TwoDivision6list[rand1].SetActive(true);
                        TwoDivision6list[rand2].SetActive(true);
                        TwoDivision6list[rand3].SetActive(true);
                    }
                    if (split[0][0].ToString() == "4")
                    {
                        TwoDivision6list[rand1].SetActive(true);
                        TwoDivision6list[rand2].SetActive(true);
                        TwoDivision6list[rand3].SetActive(true);
                        TwoDivision6list[rand4].SetActive(true);
                    }
                    if (split[0][0].ToString() == "5")
                    {
                        TwoDivision6list[rand1].SetActive(true);
                        TwoDivision6list[rand2].SetActive(true);
                        TwoDivision6list[rand3].SetActive(true);
                        TwoDivision6list[rand4].SetActive(true);
                        TwoDivision6list[rand5].SetActive(true);
                    }
                }
                if (split[1][0].ToString() == "8")
                {
                    rand1 = UnityEngine.Random.Range(0, 8);
                    do
                    {
                        rand2 = UnityEngine.Random.Range(0, 8);
                    } while (rand1 == rand2);
                    do
                    {
                        rand3 = UnityEngine.Random.Range(0, 8);
                    } while (rand3 == rand1 || rand3 == rand2);
                    do
                    {
                        rand4 = UnityEngine.Random.Range(0, 8);
                    } while (rand4 == rand1 || rand4 == rand2 || rand4 == rand3);
                    do
                    {
                        rand5 = UnityEngine.Random.Range(0, 8);
                    } while (rand5 == rand1 || rand5 == rand2 || rand5 == rand3 || rand5 == rand4);
                    do
                    {
                        rand6 = UnityEngine.Random.Range(0, 8);
                    } while (rand6 == rand1 || rand6 == rand2 || rand6 == rand3 || rand6 == rand4 || rand6 == rand5);
                    do
                    {
                        rand7 = UnityEngine.Random.Range(0, 8);
                    } while (rand7 == rand1 || rand7 == rand2 || rand7 == rand3 || rand7 == rand4 || rand7 == rand5 || rand7 == rand6);
                    TwoDivision8.SetActive(true);
                    TwoDivision8list[0].SetActive(false);
                    TwoDivision8list[1].SetActive(false);
                    TwoDivision8list[2].SetActive(false);
                    TwoDivision8list[3].SetActive(false);
                    TwoDivision8list[4].SetActive(false);
                    TwoDivision8list[5].SetActive(false);
                    TwoDivision8list[6].SetActive(false);
                    TwoDivision8list[7].SetActive(false);
                    if (split[0][0].ToString() == "1")
                    {
                        TwoDivision8list[rand1].SetActive(true);
                    }
                    if (split[0][0].ToString() == "2")
                    {
                        TwoDivision8list[rand1].SetActive(true);
                        TwoDivision8list[rand2].SetActive(true);
                    }
                    if (split[0][0].ToString() == "3")
                    {
                        TwoDivision8list[rand1].SetActive(true);
                        TwoDivision8list[rand2].SetActive(true);
                        TwoDivision8list[rand3].SetActive(true);
                    }
                    if (split[0][0].ToString() == "4")
                    {
                        TwoDivision8list[rand1].SetActive(true);
                        TwoDivision8list[rand2].SetActive(true);
                        TwoDivision8list[rand3].SetActive(true);
                        TwoDivision8list[rand4].SetActive(true);
                    }
                    if (split[0][0].ToString() == "5")
                    {
                        TwoDivision8list[rand1].SetActive(true);
                        TwoDivision8list[rand2].SetActive(true);
                        TwoDivision8list[rand3].SetActive(true);
                        TwoDivision8list[rand4].SetActive(true);
                        TwoDivision8list[rand5].SetActive(true);
                    }
                    if (split[0][0].ToString() == "6")
                    {
                        TwoDivision8list[rand1].SetActive(true);
                        TwoDivision8list[rand2].SetActive(true);
                        TwoDivision8list[rand3].SetActive(true);
                        TwoDivision8list[rand4].SetActive(true);
                        TwoDivision8list[rand5].SetActive(true);
                        TwoDivision8list[rand6].SetActive(true);
                    }
                    if (split[0][0].ToString() == "7")
                    {
                        TwoDivision8list[rand1].SetActive(true);
                        TwoDivision8list[rand2].SetActive(true);
                        TwoDivision8list[rand3].SetActive(true);
                        TwoDivision8list[rand4].SetActive(true);
                        TwoDivision8list[rand5].SetActive(true);
                        TwoDivision8list[rand6].SetActive(true);
                        TwoDivision8list[rand7].SetActive(true);
                    }
                }
                // Card 3 takes answer_option_2, shaded at random in the same way.
                split = CurrentQuestion.answer_option_2.Split(' ', '/');
                ThreeDivision2.SetActive(false);
                ThreeDivision3.SetActive(false);
                ThreeDivision4.SetActive(false);
                ThreeDivision6.SetActive(false);
                ThreeDivision8.SetActive(false);
                if (split[1][0].ToString() == "2")
                {
                    rand1 = UnityEngine.Random.Range(0, 2);
                    do
                    {
                        rand2 = UnityEngine.Random.Range(0, 2);
                    } while (rand1 == rand2);
                    ThreeDivision2.SetActive(true);
                    ThreeDivision2list[0].SetActive(false);
                    ThreeDivision2list[1].SetActive(false);
                    if (split[0][0].ToString() == "1")
                    {
                        ThreeDivision2list[rand1].SetActive(true);
                    }
                }
                if (split[1][0].ToString() == "3")
                {
                    rand1 = UnityEngine.Random.Range(0, 3);
                    do
                    {
                        rand2 = UnityEngine.Random.Range(0, 3);
                    } while (rand1 == rand2);
                    do
                    {
                        rand3 = UnityEngine.Random.Range(0, 3);
                    } while (rand3 == rand1 || rand3 == rand2);
                    ThreeDivision3.SetActive(true);
                    ThreeDivision3list[0].SetActive(false);
                    ThreeDivision3list[1].SetActive(false);
                    ThreeDivision3list[2].SetActive(false);
                    if (split[0][0].ToString() == "1")
                    {
                        ThreeDivision3list[rand1].SetActive(true);
                    }
                    if (split[0][0].ToString() == "2")
                    {
                        ThreeDivision3list[rand1].SetActive(true);
                        ThreeDivision3list[rand2].SetActive(true);
                    }
                }
                if (split[1][0].ToString() == "4")
                {
                    rand1 = UnityEngine.Random.Range(0, 4);
                    do
                    {
                        rand2 = UnityEngine.Random.Range(0, 4);
                    } while (rand1 == rand2);
                    do
                    {
                        rand3 = UnityEngine.Random.Range(0, 4);
                    } while (rand3 == rand1 || rand3 == rand2);
                    do
                    {
                        rand4 = UnityEngine.Random.Range(0, 4);
                    } while (rand4 == rand1 || rand4 == rand2 || rand4 == rand3);
                    ThreeDivision4.SetActive(true);
                    ThreeDivision4list[0].SetActive(false);
                    ThreeDivision4list[1].SetActive(false);
                    ThreeDivision4list[2].SetActive(false);
                    ThreeDivision4list[3].SetActive(false);
                    if (split[0][0].ToString() == "1")
                    {
                        ThreeDivision4list[rand1].SetActive(true);
                    }
                    if (split[0][0].ToString() == "2")
                    {
                        ThreeDivision4list[rand1].SetActive(true);
                        ThreeDivision4list[rand2].SetActive(true);
                    }
                    if (split[0][0].ToString() == "3")
                    {
                        ThreeDivision4list[rand1].SetActive(true);
                        ThreeDivision4list[rand2].SetActive(true);
                        ThreeDivision4list[rand3].SetActive(true);
                    }
                }
                if (split[1][0].ToString() == "6")
                {
                    rand1 = UnityEngine.Random.Range(0, 6);
                    do
                    {
                        rand2 = UnityEngine.Random.Range(0, 6);
                    } while (rand1 == rand2);
                    do
                    {
                        rand3 = UnityEngine.Random.Range(0, 6);
                    } while (rand3 == rand1 || rand3 == rand2);
                    do
                    {
                        rand4 = UnityEngine.Random.Range(0, 6);
                    } while (rand4 == rand1 || rand4 == rand2 || rand4 == rand3);
                    do
                    {
                        rand5 = UnityEngine.Random.Range(0, 6);
                    } while (rand5 == rand1 || rand5 == rand2 || rand5 == rand3 || rand5 == rand4);
                    do
                    {
                        rand6 = UnityEngine.Random.Range(0, 6);
                    } while (rand6 == rand1 || rand6 == rand2 || rand6 == rand3 || rand6 == rand4 || rand6 == rand5);
                    ThreeDivision6.SetActive(true);
                    ThreeDivision6list[0].SetActive(false);
                    ThreeDivision6list[1].SetActive(false);
                    ThreeDivision6list[2].SetActive(false);
                    ThreeDivision6list[3].SetActive(false);
                    ThreeDivision6list[4].SetActive(false);
                    ThreeDivision6list[5].SetActive(false);
                    if (split[0][0].ToString() == "1")
                    {
                        ThreeDivision6list[rand1].SetActive(true);
                    }
                    if (split[0][0].ToString() == "2")
                    {
                        ThreeDivision6list[rand1].SetActive(true);
                        ThreeDivision6list[rand2].SetActive(true);
                    }
                    if (split[0][0].ToString() == "3")
                    {
                        ThreeDivision6list[rand1].SetActive(true);
                        ThreeDivision6list[rand2].SetActive(true);
                        ThreeDivision6list[rand3].SetActive(true);
                    }
                    if (split[0][0].ToString() == "4")
                    {
                        ThreeDivision6list[rand1].SetActive(true);
                        ThreeDivision6list[rand2].SetActive(true);
                        ThreeDivision6list[rand3].SetActive(true);
                        ThreeDivision6list[rand4].SetActive(true);
                    }
                    if (split[0][0].ToString() == "5")
                    {
                        ThreeDivision6list[rand1].SetActive(true);
                        ThreeDivision6list[rand2].SetActive(true);
                        ThreeDivision6list[rand3].SetActive(true);
                        ThreeDivision6list[rand4].SetActive(true);
                        ThreeDivision6list[rand5].SetActive(true);
                    }
                }
                if (split[1][0].ToString() == "8")
                {
                    rand1 = UnityEngine.Random.Range(0, 8);
                    do
                    {
                        rand2 = UnityEngine.Random.Range(0, 8);
                    } while (rand1 == rand2);
                    do
                    {
                        rand3 = UnityEngine.Random.Range(0, 8);
                    } while (rand3 == rand1 || rand3 == rand2);
                    do
                    {
                        rand4 = UnityEngine.Random.Range(0, 8);
                    } while (rand4 == rand1 || rand4 == rand2 || rand4 == rand3);
                    do
                    {
                        rand5 = UnityEngine.Random.Range(0, 8);
                    } while (rand5 == rand1 || rand5 == rand2 || rand5 == rand3 || rand5 == rand4);
                    do
                    {
                        rand6 = UnityEngine.Random.Range(0, 8);
                    } while (rand6 == rand1 || rand6 == rand2 || rand6 == rand3 || rand6 == rand4 || rand6 == rand5);
                    do
                    {
                        rand7 = UnityEngine.Random.Range(0, 8);
                    } while (rand7 == rand1 || rand7 == rand2 || rand7 == rand3 || rand7 == rand4 || rand7 == rand5 || rand7 == rand6);
                    ThreeDivision8.SetActive(true);
                    ThreeDivision8list[0].SetActive(false);
                    ThreeDivision8list[1].SetActive(false);
                    ThreeDivision8list[2].SetActive(false);
                    ThreeDivision8list[3].SetActive(false);
                    ThreeDivision8list[4].SetActive(false);
                    ThreeDivision8list[5].SetActive(false);
                    ThreeDivision8list[6].SetActive(false);
                    ThreeDivision8list[7].SetActive(false);
                    if (split[0][0].ToString() == "1")
                    {
                        ThreeDivision8list[rand1].SetActive(true);
                    }
                    if (split[0][0].ToString() == "2")
                    {
                        ThreeDivision8list[rand1].SetActive(true);
                        ThreeDivision8list[rand2].SetActive(true);
                    }
                    if (split[0][0].ToString() == "3")
                    {
                        ThreeDivision8list[rand1].SetActive(true);
                        ThreeDivision8list[rand2].SetActive(true);
                        ThreeDivision8list[rand3].SetActive(true);
                    }
                    if (split[0][0].ToString() == "4")
                    {
                        ThreeDivision8list[rand1].SetActive(true);
                        ThreeDivision8list[rand2].SetActive(true);
                        ThreeDivision8list[rand3].SetActive(true);
                        ThreeDivision8list[rand4].SetActive(true);
                    }
                    if (split[0][0].ToString() == "5")
                    {
                        ThreeDivision8list[rand1].SetActive(true);
                        ThreeDivision8list[rand2].SetActive(true);
                        ThreeDivision8list[rand3].SetActive(true);
                        ThreeDivision8list[rand4].SetActive(true);
                        ThreeDivision8list[rand5].SetActive(true);
                    }
                    if (split[0][0].ToString() == "6")
                    {
                        ThreeDivision8list[rand1].SetActive(true);
                        ThreeDivision8list[rand2].SetActive(true);
                        ThreeDivision8list[rand3].SetActive(true);
                        ThreeDivision8list[rand4].SetActive(true);
                        ThreeDivision8list[rand5].SetActive(true);
                        ThreeDivision8list[rand6].SetActive(true);
                    }
                    if (split[0][0].ToString() == "7")
                    {
                        ThreeDivision8list[rand1].SetActive(true);
                        ThreeDivision8list[rand2].SetActive(true);
                        ThreeDivision8list[rand3].SetActive(true);
                        ThreeDivision8list[rand4].SetActive(true);
                        ThreeDivision8list[rand5].SetActive(true);
                        ThreeDivision8list[rand6].SetActive(true);
                        ThreeDivision8list[rand7].SetActive(true);
                    }
                }
                // Card 4 takes answer_option_3, shaded at random in the same way.
                split = CurrentQuestion.answer_option_3.Split(' ', '/');
                FourDivision2.SetActive(false);
                FourDivision3.SetActive(false);
                FourDivision4.SetActive(false);
                FourDivision6.SetActive(false);
                FourDivision8.SetActive(false);
                if (split[1][0].ToString() == "2")
                {
                    rand1 = UnityEngine.Random.Range(0, 2);
                    do
                    {
                        rand2 = UnityEngine.Random.Range(0, 2);
                    } while (rand1 == rand2);
                    FourDivision2.SetActive(true);
                    FourDivision2list[0].SetActive(false);
                    FourDivision2list[1].SetActive(false);
                    if (split[0][0].ToString() == "1")
                    {
                        FourDivision2list[rand1].SetActive(true);
                    }
                }
                if (split[1][0].ToString() == "3")
                {
                    rand1 = UnityEngine.Random.Range(0, 3);
                    do
                    {
                        rand2 = UnityEngine.Random.Range(0, 3);
                    } while (rand1 == rand2);
                    do
                    {
                        rand3 = UnityEngine.Random.Range(0, 3);
                    } while (rand3 == rand1 || rand3 == rand2);
                    FourDivision3.SetActive(true);
                    FourDivision3list[0].SetActive(false);
                    FourDivision3list[1].SetActive(false);
                    FourDivision3list[2].SetActive(false);
                    if (split[0][0].ToString() == "1")
                    {
                        FourDivision3list[rand1].SetActive(true);
                    }
                    if (split[0][0].ToString() == "2")
                    {
                        FourDivision3list[rand1].SetActive(true);
                        FourDivision3list[rand2].SetActive(true);
                    }
                }
                if (split[1][0].ToString() == "4")
                {
                    rand1 = UnityEngine.Random.Range(0, 4);
                    do
                    {
                        rand2 = UnityEngine.Random.Range(0, 4);
                    } while (rand1 == rand2);
                    do
                    {
                        rand3 = UnityEngine.Random.Range(0, 4);
                    } while (rand3 == rand1 || rand3 == rand2);
                    do
                    {
                        rand4 = UnityEngine.Random.Range(0, 4);
                    } while (rand4 == rand1 || rand4 == rand2 || rand4 == rand3);
                    FourDivision4.SetActive(true);
                    FourDivision4list[0].SetActive(false);
                    FourDivision4list[1].SetActive(false);
                    FourDivision4list[2].SetActive(false);
                    FourDivision4list[3].SetActive(false);
                    if (split[0][0].ToString() == "1")
                    {
                        FourDivision4list[rand1].SetActive(true);
                    }
                    if (split[0][0].ToString() == "2")
                    {
                        FourDivision4list[rand1].SetActive(true);
                        FourDivision4list[rand2].SetActive(true);
                    }
                    if (split[0][0].ToString() == "3")
                    {
                        FourDivision4list[rand1].SetActive(true);
                        FourDivision4list[rand2].SetActive(true);
                        FourDivision4list[rand3].SetActive(true);
                    }
                }
                if (split[1][0].ToString() == "6")
                {
                    rand1 = UnityEngine.Random.Range(0, 6);
                    do
                    {
                        rand2 = UnityEngine.Random.Range(0, 6);
                    } while (rand1 == rand2);
                    do
                    {
                        rand3 = UnityEngine.Random.Range(0, 6);
                    } while (rand3 == rand1 || rand3 == rand2);
                    do
                    {
                        rand4 = UnityEngine.Random.Range(0, 6);
                    } while (rand4 == rand1 || rand4 == rand2 || rand4 == rand3);
                    do
                    {
                        rand5 = UnityEngine.Random.Range(0, 6);
                    } while (rand5 == rand1 || rand5 == rand2 || rand5 == rand3 || rand5 == rand4);
                    do
                    {
                        rand6 = UnityEngine.Random.Range(0, 6);
                    } while (rand6 == rand1 || rand6 == rand2 || rand6 == rand3 || rand6 == rand4 || rand6 == rand5);
                    FourDivision6.SetActive(true);
                    FourDivision6list[0].SetActive(false);
                    FourDivision6list[1].SetActive(false);
                    FourDivision6list[2].SetActive(false);
                    FourDivision6list[3].SetActive(false);
                    FourDivision6list[4].SetActive(false);
                    FourDivision6list[5].SetActive(false);
                    if (split[0][0].ToString() == "1")
                    {
                        FourDivision6list[rand1].SetActive(true);
                    }
                    if (split[0][0].ToString() == "2")
                    {
                        FourDivision6list[rand1].SetActive(true);
                        FourDivision6list[rand2].SetActive(true);
                    }
                    if (split[0][0].ToString() == "3")
                    {
                        FourDivision6list[rand1].SetActive(true);
                        FourDivision6list[rand2].SetActive(true);
                        FourDivision6list[rand3].SetActive(true);
                    }
                    if (split[0][0].ToString() == "4")
                    {
                        FourDivision6list[rand1].SetActive(true);
                        FourDivision6list[rand2].SetActive(true);
                        FourDivision6list[rand3].SetActive(true);
                        FourDivision6list[rand4].SetActive(true);
                    }
                    if (split[0][0].ToString() == "5")
                    {
                        FourDivision6list[rand1].SetActive(true);
                        FourDivision6list[rand2].SetActive(true);
                        FourDivision6list[rand3].SetActive(true);
                        FourDivision6list[rand4].SetActive(true);
                        FourDivision6list[rand5].SetActive(true);
                    }
                }
                if (split[1][0].ToString() == "8")
                {
                    rand1 = UnityEngine.Random.Range(0, 8);
                    do
                    {
                        rand2 = UnityEngine.Random.Range(0, 8);
                    } while (rand1 == rand2);
                    do
                    {
                        rand3 = UnityEngine.Random.Range(0, 8);
                    } while (rand3 == rand1 || rand3 == rand2);
                    do
                    {
                        rand4 = UnityEngine.Random.Range(0, 8);
                    } while (rand4 == rand1 || rand4 == rand2 || rand4 == rand3);
                    do
                    {
                        rand5 = UnityEngine.Random.Range(0, 8);
                    } while (rand5 == rand1 || rand5 == rand2 || rand5 == rand3 || rand5 == rand4);
                    do
                    {
                        rand6 = UnityEngine.Random.Range(0, 8);
                    } while (rand6 == rand1 || rand6 == rand2 || rand6 == rand3 || rand6 == rand4 || rand6 == rand5);
                    do
                    {
                        rand7 = UnityEngine.Random.Range(0, 8);
                    } while (rand7 == rand1 || rand7 == rand2 || rand7 == rand3 || rand7 == rand4 || rand7 == rand5 || rand7 == rand6);
                    FourDivision8.SetActive(true);
                    FourDivision8list[0].SetActive(false);
                    FourDivision8list[1].SetActive(false);
                    FourDivision8list[2].SetActive(false);
                    FourDivision8list[3].SetActive(false);
                    FourDivision8list[4].SetActive(false);
                    FourDivision8list[5].SetActive(false);
                    FourDivision8list[6].SetActive(false);
                    FourDivision8list[7].SetActive(false);
                    if (split[0][0].ToString() == "1")
                    {
                        FourDivision8list[rand1].SetActive(true);
                    }
                    if (split[0][0].ToString() == "2")
                    {
                        FourDivision8list[rand1].SetActive(true);
                        FourDivision8list[rand2].SetActive(true);
                    }
                    if (split[0][0].ToString() == "3")
                    {
                        FourDivision8list[rand1].SetActive(true);
                        FourDivision8list[rand2].SetActive(true);
                        FourDivision8list[rand3].SetActive(true);
                    }
                    if (split[0][0].ToString() == "4")
                    {
                        FourDivision8list[rand1].SetActive(true);
                        FourDivision8list[rand2].SetActive(true);
                        FourDivision8list[rand3].SetActive(true);
                        FourDivision8list[rand4].SetActive(true);
                    }
                    if (split[0][0].ToString() == "5")
                    {
                        FourDivision8list[rand1].SetActive(true);
                        FourDivision8list[rand2].SetActive(true);
                        FourDivision8list[rand3].SetActive(true);
                        FourDivision8list[rand4].SetActive(true);
                        FourDivision8list[rand5].SetActive(true);
                    }
                    if (split[0][0].ToString() == "6")
                    {
                        FourDivision8list[rand1].SetActive(true);
                        FourDivision8list[rand2].SetActive(true);
                        FourDivision8list[rand3].SetActive(true);
                        FourDivision8list[rand4].SetActive(true);
                        FourDivision8list[rand5].SetActive(true);
                        FourDivision8list[rand6].SetActive(true);
                    }
                    if (split[0][0].ToString() == "7")
                    {
                        FourDivision8list[rand1].SetActive(true);
                        FourDivision8list[rand2].SetActive(true);
                        FourDivision8list[rand3].SetActive(true);
                        FourDivision8list[rand4].SetActive(true);
                        FourDivision8list[rand5].SetActive(true);
                        FourDivision8list[rand6].SetActive(true);
                        FourDivision8list[rand7].SetActive(true);
                    }
                }
            }
            // The question shape for both difficulties 2 and 3, shaded at random. For example 2/4
            // with order 1,3,0,2 lights pieces 1 and 3.
            split = CurrentQuestion.question.Split(' ', '/');
            QuestionDivision2.SetActive(false);
            QuestionDivision3.SetActive(false);
            QuestionDivision4.SetActive(false);
            QuestionDivision6.SetActive(false);
            QuestionDivision8.SetActive(false);
            if (split[1][0].ToString() == "2")
            {
                rand1 = UnityEngine.Random.Range(0,2);
                do
                {
                    rand2 = UnityEngine.Random.Range(0, 2);
                } while(rand1 == rand2);
                QuestionDivision2.SetActive(true);
                QuestionDivision2list[0].SetActive(false);
                QuestionDivision2list[1].SetActive(false);
                if (split[0][0].ToString() == "1")
                {
                    QuestionDivision2list[rand1].SetActive(true);
                }
            }
            if (split[1][0].ToString() == "3")
            {
                rand1 = UnityEngine.Random.Range(0, 3);
                do
                {
                    rand2 = UnityEngine.Random.Range(0, 3);
                } while (rand1 == rand2);
                do
                {
                    rand3 = UnityEngine.Random.Range(0, 3);
                } while (rand3 == rand1 || rand3 == rand2);
                QuestionDivision3.SetActive(true);
                QuestionDivision3list[0].SetActive(false);
                QuestionDivision3list[1].SetActive(false);
                QuestionDivision3list[2].SetActive(false);
                if (split[0][0].ToString() == "1")
                {
                    QuestionDivision3list[rand1].SetActive(true);
                }
                if (split[0][0].ToString() == "2")
                {
                    QuestionDivision3list[rand1].SetActive(true);
                    QuestionDivision3list[rand2].SetActive(true);
                }
            }
            if (split[1][0].ToString() == "4")
            {
                rand1 = UnityEngine.Random.Range(0, 4);
                do
                {
                    rand2 = UnityEngine.Random.Range(0, 4);
                } while (rand1 == rand2);
                do
                {
                    rand3 = UnityEngine.Random.Range(0, 4);
                } while (rand3 == rand1 || rand3 == rand2);
                do
                {
                    rand4 = UnityEngine.Random.Range(0, 4);
                } while (rand4 == rand1 || rand4 == rand2 || rand4 == rand3);
                QuestionDivision4.SetActive(true);
                QuestionDivision4list[0].SetActive(false);
                QuestionDivision4list[1].SetActive(false);
                QuestionDivision4list[2].SetActive(false);
                QuestionDivision4list[3].SetActive(false);
                if (split[0][0].ToString() == "1")
                {
                    QuestionDivision4list[rand1].SetActive(true);
                }
                if (split[0][0].ToString() == "2")
                {
                    QuestionDivision4list[rand1].SetActive(true);
                    QuestionDivision4list[rand2].SetActive(true);
                }
                if (split[0][0].ToString() == "3")
                {
                    QuestionDivision4list[rand1].SetActive(true);
                    QuestionDivision4list[rand2].SetActive(true);
                    QuestionDivision4list[rand3].SetActive(true);
                }
            }
            if (split[1][0].ToString() == "6")
            {
                rand1 = UnityEngine.Random.Range(0, 6);
                do
                {
                    rand2 = UnityEngine.Random.Range(0, 6);
                } while (rand1 == rand2);
                do
                {
                    rand3 = UnityEngine.Random.Range(0, 6);
                } while (rand3 == rand1 || rand3 == rand2);
                do
                {
                    rand4 = UnityEngine.Random.Range(0, 6);
                } while (rand4 == rand1 || rand4 == rand2 || rand4 == rand3);
                do
                {
                    rand5 = UnityEngine.Random.Range(0, 6);
                } while (rand5 == rand1 || rand5 == rand2 || rand5 == rand3 || rand5 == rand4);
                do
                {
                    rand6 = UnityEngine.Random.Range(0, 6);
                } while (rand6 == rand1 || rand6 == rand2 || rand6 == rand3 || rand6 == rand4 || rand6 == rand5);
                QuestionDivision6.SetActive(true);
                QuestionDivision6list[0].SetActive(false);
                QuestionDivision6list[1].SetActive(false);
                QuestionDivision6list[2].SetActive(false);
                QuestionDivision6list[3].SetActive(false);
                QuestionDivision6list[4].SetActive(false);
                QuestionDivision6list[5].SetActive(false);
                if (split[0][0].ToString() == "1")
                {
                    QuestionDivision6list[rand1].SetActive(true);
                }
                if (split[0][0].ToString() == "2")
                {
                    QuestionDivision6list[rand1].SetActive(true);
                    QuestionDivision6list[rand2].SetActive(true);
                }
                if (split[0][0].ToString() == "3")
                {
                    QuestionDivision6list[rand1].SetActive(true);
                    QuestionDivision6list[rand2].SetActive(true);
                    QuestionDivision6list[rand3].SetActive(true);
                }
                if (split[0][0].ToString() == "4")
                {
                    QuestionDivision6list[rand1].SetActive(true);
                    QuestionDivision6list[rand2].SetActive(true);
                    QuestionDivision6list[rand3].SetActive(true);
                    QuestionDivision6list[rand4].SetActive(true);
                }
                if (split[0][0].ToString() == "5")
                {
                    QuestionDivision6list[rand1].SetActive(true);
                    QuestionDivision6list[rand2].SetActive(true);
                    QuestionDivision6list[rand3].SetActive(true);
                    QuestionDivision6list[rand4].SetActive(true);
                    QuestionDivision6list[rand5].SetActive(true);
                }
            }
            // Eighths again draw seven distinct indices, and numerator n lights the first n of
            // them.
            if (split[1][0].ToString() == "8")
            {
                rand1 = UnityEngine.Random.Range(0, 8);
                do
                {
                    rand2 = UnityEngine.Random.Range(0, 8);
                } while (rand1 == rand2);
                do
                {
                    rand3 = UnityEngine.Random.Range(0, 8);
                } while (rand3 == rand1 || rand3 == rand2);
                do
                {
                    rand4 = UnityEngine.Random.Range(0, 8);
                } while (rand4 == rand1 || rand4 == rand2 || rand4 == rand3);
                do
                {
                    rand5 = UnityEngine.Random.Range(0, 8);
                } while (rand5 == rand1 || rand5 == rand2 || rand5 == rand3 || rand5 == rand4);
                do
                {
                    rand6 = UnityEngine.Random.Range(0, 8);
                } while (rand6 == rand1 || rand6 == rand2 || rand6 == rand3 || rand6 == rand4 || rand6 == rand5);
                do
                {
                    rand7 = UnityEngine.Random.Range(0, 8);
                } while (rand7 == rand1 || rand7 == rand2 || rand7 == rand3 || rand7 == rand4 || rand7 == rand5 || rand7 == rand6);
                QuestionDivision8.SetActive(true);
                QuestionDivision8list[0].SetActive(false);
                QuestionDivision8list[1].SetActive(false);
                QuestionDivision8list[2].SetActive(false);
                QuestionDivision8list[3].SetActive(false);
                QuestionDivision8list[4].SetActive(false);
                QuestionDivision8list[5].SetActive(false);
                QuestionDivision8list[6].SetActive(false);
                QuestionDivision8list[7].SetActive(false);
                if (split[0][0].ToString() == "1")
                {
                    QuestionDivision8list[rand1].SetActive(true);
                }
                if (split[0][0].ToString() == "2")
                {
                    QuestionDivision8list[rand1].SetActive(true);
                    QuestionDivision8list[rand2].SetActive(true);
                }
                if (split[0][0].ToString() == "3")
                {
                    QuestionDivision8list[rand1].SetActive(true);
                    QuestionDivision8list[rand2].SetActive(true);
                    QuestionDivision8list[rand3].SetActive(true);
                }
                if (split[0][0].ToString() == "4")
                {
                    QuestionDivision8list[rand1].SetActive(true);
                    QuestionDivision8list[rand2].SetActive(true);
                    QuestionDivision8list[rand3].SetActive(true);
                    QuestionDivision8list[rand4].SetActive(true);
                }
                if (split[0][0].ToString() == "5")
                {
                    QuestionDivision8list[rand1].SetActive(true);
                    QuestionDivision8list[rand2].SetActive(true);
                    QuestionDivision8list[rand3].SetActive(true);
                    QuestionDivision8list[rand4].SetActive(true);
                    QuestionDivision8list[rand5].SetActive(true);
                }
                if (split[0][0].ToString() == "6")
                {
                    QuestionDivision8list[rand1].SetActive(true);
                    QuestionDivision8list[rand2].SetActive(true);
                    QuestionDivision8list[rand3].SetActive(true);
                    QuestionDivision8list[rand4].SetActive(true);
                    QuestionDivision8list[rand5].SetActive(true);
                    QuestionDivision8list[rand6].SetActive(true);
                }
                if (split[0][0].ToString() == "7")
                {
                    QuestionDivision8list[rand1].SetActive(true);
                    QuestionDivision8list[rand2].SetActive(true);
                    QuestionDivision8list[rand3].SetActive(true);
                    QuestionDivision8list[rand4].SetActive(true);
                    QuestionDivision8list[rand5].SetActive(true);
                    QuestionDivision8list[rand6].SetActive(true);
                    QuestionDivision8list[rand7].SetActive(true);
                }
            }
            // Difficulty 3 shows the cards as numerals. Each value is split on '/' and the first
            // character of each side is written, so "5/6" shows 5 over 6.
            if (GetPlayerCurrentDifficulty() == "3")
            {
                split = CurrentQuestion.answer.Split('/');
                answer1numer.text = split[0][0].ToString();
                answer1denom.text = split[1][0].ToString();
                split = CurrentQuestion.answer_option_1.Split('/');
                answer2numer.text = split[0][0].ToString();
                answer2denom.text = split[1][0].ToString();
                split = CurrentQuestion.answer_option_2.Split('/');
                answer3numer.text = split[0][0].ToString();
                answer3denom.text = split[1][0].ToString();
                split = CurrentQuestion.answer_option_3.Split('/');
                answer4numer.text = split[0][0].ToString();
                answer4denom.text = split[1][0].ToString();
                // Turns the four card bars on; the question bar is not changed here.
                divline1.SetActive(true);
                divline2.SetActive(true);
                divline3.SetActive(true);
                divline4.SetActive(true);
            }
                
        }
        // Difficulties 4 and 5 show the question and all cards only as numerals. Every bar is
        // hidden first, and each value gets its bar and denominator back only when its string is
        // longer than one character.
        if (GetPlayerCurrentDifficulty() == "4" || GetPlayerCurrentDifficulty() == "5")
        {
            divline1.SetActive(false);
            divline2.SetActive(false);
            divline3.SetActive(false);
            divline4.SetActive(false);
            divlinequestion.SetActive(false);
            // A whole number such as "3" splits into one part and has length 1, so only the
            // numerator is written and it is moved down to y=-7. "3/4" has length 3, so 4 is
            // written below and the numerator moves up to y=24.
            split = CurrentQuestion.question.Split('/');
            questionnumer.text = split[0][0].ToString();
            questiondenom.text = string.Empty;
            questionnumer.transform.localPosition = new Vector3(questionnumer.transform.localPosition.x, -7f,0);
            if (CurrentQuestion.question.Length > 1){
                questiondenom.text = split[1][0].ToString();
                questionnumer.transform.localPosition = new Vector3(questionnumer.transform.localPosition.x, 24f,0);
                divlinequestion.SetActive(true);
            }
            // The four cards follow the same rule, with card 1 taking the answer and cards 2 to 4
            // the three options. Each card numerator takes its x from the question numerator's
            // position.
            split = CurrentQuestion.answer.Split('/');
            answer1numer.text = split[0][0].ToString();
            answer1denom.text = string.Empty;
            answer1numer.transform.localPosition = new Vector3(questionnumer.transform.localPosition.x, -7f,0);
            if (CurrentQuestion.answer.Length > 1)
            {
                answer1denom.text = split[1][0].ToString();
                answer1numer.transform.localPosition = new Vector3(questionnumer.transform.localPosition.x, 24f,0);
                divline1.SetActive(true);
            }
            split = CurrentQuestion.answer_option_1.Split('/');
            answer2numer.text = split[0][0].ToString();
            answer2denom.text = string.Empty;
            answer2numer.transform.localPosition = new Vector3(questionnumer.transform.localPosition.x, -7f,0);
            if (CurrentQuestion.answer_option_1.Length > 1)
            {
                answer2denom.text = split[1][0].ToString();
                answer2numer.transform.localPosition = new Vector3(questionnumer.transform.localPosition.x, 24f,0);
                divline2.SetActive(true);
            }
            split = CurrentQuestion.answer_option_2.Split('/');
            answer3numer.text = split[0][0].ToString();
            answer3denom.text = string.Empty;
            answer3numer.transform.localPosition = new Vector3(questionnumer.transform.localPosition.x, -7f,0);
            if (CurrentQuestion.answer_option_2.Length > 1)
            {
                answer3denom.text = split[1][0].ToString();
                answer3numer.transform.localPosition = new Vector3(questionnumer.transform.localPosition.x, 24f,0);
                divline3.SetActive(true);
            }
            split = CurrentQuestion.answer_option_3.Split('/');
            answer4numer.text = split[0][0].ToString();
            answer4denom.text = string.Empty;
            answer4numer.transform.localPosition = new Vector3(questionnumer.transform.localPosition.x, -7f,0);
            if (CurrentQuestion.answer_option_3.Length > 1)
            {
                answer4denom.text = split[1][0].ToString();
                answer4numer.transform.localPosition = new Vector3(questionnumer.transform.localPosition.x, 24f,0);
                divline4.SetActive(true);
            }
        }
        // After a wrong answer, the hint notice plays once the new question is laid out.
        if (QS_isWrong)
        {
            StartCoroutine(playNotice());
        }
    }
    /// <summary>
    /// Shows the hint notice for 1.8 seconds. The first time in a streak it slides the hint button
    /// in and waits for that tween before showing the notice. Later times it only resets the button
    /// to its unwatched look before showing the notice and lighting the bulb.
    /// </summary>
    private IEnumerator playNotice()
    {
        if (isFirstTimeShowHint)
        {
            hintButton.PlayForward();

            yield return new WaitForSeconds(hintButton.duration);
            hintNotice.PlayForward();
            hintLightBulb.turnOnLight();

            yield return new WaitForSeconds(1.8f);
            hintNotice.PlayReverse();
            // From here on, wrong answers skip the slide-in until the correct-answer path sets
            // this back to true.
            isFirstTimeShowHint = false;
        }
        else
        {
            changeHintButtonToOriginal();
            hintNotice.PlayForward();
            hintLightBulb.turnOnLight();

            yield return new WaitForSeconds(1.8f);
            hintNotice.PlayReverse();
        }
    }
    /// <summary>
    /// Starts the tutorial by laying out the fixed tutorial question and showing step 0.
    /// tutorialIndex is reset before the call because GoToNextTutorialStep shows the step at the
    /// current index and then adds one.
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
    /// Runs the check, scoring and recording as a coroutine, spread across the animation waits.
    /// </summary>
    protected override void RunSubmittingAnswer()
    {
        StartCoroutine(RunAnimationOfSubmittingAnswer());
    }

    /// <summary>
    /// Runs the tutorial version of the check as a coroutine; it records nothing and moves the
    /// tutorial on instead.
    /// </summary>
    protected override void RunSubmittingAnswerForTutorial()
    {
        StartCoroutine(RunAnimationOfSubmittingAnswerDuringTutorial());
    }

    /// <summary>
    /// Moving to the next question is an immediate relayout, with no separate animation.
    /// </summary>
    protected override void RunNextQuestionAnimation()
    {
        InitializeQuestion();
    }

    /// <summary>
    /// Builds five fixed questions, one for each difficulty from 1 to 5, for use when useDummyData
    /// is set. Each uses the n/d form the renderers expect, with single digits and denominators
    /// from 2, 3, 4, 6 and 8. The per-question difficulty field is not what InitializeQuestion
    /// reads; it uses the player's difficulty.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P209_QuestionSolver>();
        ResponseQuestion_P209_QuestionSolver dummyQues1 = new ResponseQuestion_P209_QuestionSolver();
        dummyQues1.id = "1";
        dummyQues1.question = "1/2";
        dummyQues1.answer = "2/4";
        dummyQues1.answer_option_1 = "3/8";
        dummyQues1.answer_option_2 = "5/6";
        dummyQues1.answer_option_3 = "2/3";
        dummyQues1.difficulty= "1";
        dummyQuestionList.Add(dummyQues1);

        ResponseQuestion_P209_QuestionSolver dummyQues2 = new ResponseQuestion_P209_QuestionSolver();
        dummyQues2.id = "2";
        dummyQues2.question = "4/8";
        dummyQues2.answer = "2/4";
        dummyQues2.answer_option_1 = "1/4";
        dummyQues2.answer_option_2 = "2/8";
        dummyQues2.answer_option_3 = "2/3";
        dummyQues2.difficulty = "2";
        dummyQuestionList.Add(dummyQues2);

        ResponseQuestion_P209_QuestionSolver dummyQues3 = new ResponseQuestion_P209_QuestionSolver();
        dummyQues3.id = "3";
        dummyQues3.question = "3/6";
        dummyQues3.answer = "1/2";
        dummyQues3.answer_option_1 = "2/3";
        dummyQues3.answer_option_2 = "5/6";
        dummyQues3.answer_option_3 = "2/3";
        dummyQues3.difficulty = "3";
        dummyQuestionList.Add(dummyQues3);

        ResponseQuestion_P209_QuestionSolver dummyQues4 = new ResponseQuestion_P209_QuestionSolver();
        dummyQues4.id = "4";
        dummyQues4.question = "3/4";
        dummyQues4.answer = "6/8";
        dummyQues4.answer_option_1 = "1/2";
        dummyQues4.answer_option_2 = "3/6";
        dummyQues4.answer_option_3 = "2/3";
        dummyQues4.difficulty = "4";
        dummyQuestionList.Add(dummyQues4);

        ResponseQuestion_P209_QuestionSolver dummyQues5 = new ResponseQuestion_P209_QuestionSolver();
        dummyQues5.id = "5";
        dummyQues5.question = "1/2";
        dummyQues5.answer = "2/4";
        dummyQues5.answer_option_1 = "3/4";
        dummyQues5.answer_option_2 = "6/8";
        dummyQues5.answer_option_3 = "1/3";
        dummyQues5.difficulty = "5";
        dummyQuestionList.Add(dummyQues5);
    }

    /// <summary>
    /// Handles the two click-driven tutorial events each frame.
    /// </summary>
    void Update()
    {
        // Any left mouse press hides the success overlay if it is showing.
        if (Input.GetMouseButtonDown(0) && tutorialsuccess.activeInHierarchy)
        {
            tutorialsuccess.SetActive(false);
        }
        // tutorialIndex is 1 while step 0 is showing, because each step adds one to the index
        // after showing. A left press then shows step 1. After that the index is 2, so this branch
        // fires only once per pass through the tutorial.
        if (Input.GetMouseButtonDown(0) && tutorialIndex == 1)
        {
            tutorialIndex = 1;
            GoToNextTutorialStep();
        }

    }


    /// <summary>
    /// Waits a single frame and does nothing else.
    /// </summary>
    private IEnumerator RunAnimationOfInitializingQuestion()
    {
        yield return null;
    }

    /// <summary>
    /// Judges a normal submission and plays it out. Cards left on the tray are hidden, and the
    /// answer is correct only if drag1 sits exactly at (215, 0, 0). Each branch plays its
    /// animations, updates QS_correctCounter and QS_isWrong, records a JsonAnswer and calls
    /// QS_NextQuestion about five seconds later: 4.8 seconds plus the hint slide after a correct
    /// answer, 5.55 seconds after a wrong one.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswer()
    {
        bool isAnswerCorrect = false;
        JsonAnswer userAnswer = new JsonAnswer();
        Debug.Log("Current" + QS_correctCounter);
        // Dims the background and hides every tutorial overlay before the result plays.
        darkenBG.SetActive(true);
        foreach (GameObject obj in tutorialStepObjectList)
        {
            obj.SetActive(false);
        }
        ResponseQuestion_P209_QuestionSolver _currentQuestion = GetCurrentQuestion();
        // A card at or below y=-600 is still on the tray row at y=-661 and so was not moved.
        // Hiding those cards leaves only the one the player dragged in view.
        if(drag1.transform.localPosition.y <=-600)
        {
            drag1.gameObject.SetActive(false);
        }
        if (drag2.transform.localPosition.y <= -600)
        {
            drag2.gameObject.SetActive(false);
        }
        if(drag3.transform.localPosition.y <= -600)
        {
            drag3.gameObject.SetActive(false); 
        }
        if(drag4.transform.localPosition.y <= -600)
        {
            drag4.gameObject.SetActive(false);
        }
        tutorialitem2_1.SetActive(false);
        tutorialitem2_2.SetActive(false);
        tutorialitem2_3.SetActive(false);
        tutorialitem2_4.SetActive(false);
        // Shows the spotlight and stops the scale tweens, forcing each tweened object back to
        // scale 1 so a pulse in progress does not freeze at its current size.
        characterspotlight.SetActive(true);
        twscale1.enabled = false;
        twscale2.enabled = false;
        twscale3.enabled = false;
        twscale4.enabled = false;
        twscale1.transform.localScale = new Vector3(1, 1, 1);
        twscale2.transform.localScale = new Vector3(1, 1, 1);
        twscale3.transform.localScale = new Vector3(1, 1, 1);
        twscale4.transform.localScale = new Vector3(1, 1, 1);
        submit = true;
        // Unity's Vector3 equality allows only a tiny tolerance, so drag1 must sit on (215, 0, 0)
        // itself. Any other card at that spot, or drag1 anywhere else, counts as wrong.
        if (drag1.transform.localPosition == new Vector3(215, 0, 0))
        {
            isAnswerCorrect = true;
        }

        if (isAnswerCorrect)
            {
                GetSoundManager().PlaySoundEffect(winningSoundClip);
                IncreaseUserCorrectCount();
                // The score is the base's correct count times 1000, for example "4000" after the
                // fourth correct answer.
                SetUserScore((GetUserCorrectCount() * 1000).ToString());
                spotlightanim.Play("SpotlightSuccess");
                tightropeanim.Play("MainCharacterWalkSuccess");
                melvinanim.Play("MelvinWatch");
                kiantoananim.Play("KianToanWatch");
                xiaomeiemianim.Play("XiaoMeiMeiWatch");
                punkanim.Play("PunkWatch");
                // The crowd watches for 2 seconds while the walker crosses, then everyone switches
                // to a happy state.
                yield return new WaitForSeconds(2.0f);
                tightropeanim.Play("MainCharacterHappy");
                melvinanim.Play("MelvinHappy");
                kiantoananim.Play("KianToanHappy");
                xiaomeiemianim.Play("XiaoMeiMeiHappy");
                punkanim.Play("PunkHappy");
                bitchanim.Play("BitchHappy");
                spoilkid1anim.Play("SpoilKid01Happy");
                spoilkid2anim.Play("SpoilKid02Happy");
                workaholicanim.Play("WorkaholicHappy");
                fatbullyanim.Play("FatBully");
                ShowCorrect();
                yield return new WaitForSeconds(2.0f);
                QS_isWrong = false;
                // The progress bar receives the streak value before the increment, so the first
                // correct answer of a streak reports 0 and the third reports 2.
                ProgressionBar_RevisionModule.Instance.UpdateProgressionBar(QS_correctCounter, true);
				QS_correctCounter++;
				
                // Records a correct attempt with the question's id and its correct answer string.
                userAnswer.correct = "1";
                userAnswer.question_id = _currentQuestion.id;
                userAnswer.answer = _currentQuestion.answer;
                AddUserAnswerIntoList(userAnswer);
                transition.SetActive(false);
                transition.SetActive(true);
                yield return new WaitForSeconds(0.5f);
                // Resets the hint for the next wrong answer. The first-time flag goes back to
                // true, the bulb turns off and the button slides out; after the slide, the
                // button's sprites and watched flag are restored.
                if(!QS_isWrong)
                {
                isFirstTimeShowHint = true;
                    hintLightBulb.turnOffLight();
                    hintButton.PlayReverse();
                yield return new WaitForSeconds(hintButton.duration);
                changeHintButtonToOriginal();
                isWatchedHint = false;
                }
                yield return new WaitForSeconds(0.3f);
                // Hands over to QS_NextQuestion, which opens the result panel if the streak target
                // is now reached and otherwise lays out the next question.
                QS_NextQuestion();

            }
            else
            {
                // Wrong branch: the failure sound and sad animations play for 2.75 seconds, then
                // the ring leader appears.
                GetSoundManager().PlaySoundEffect(losingSoundClip);
                spotlightanim.Play("SpotlightFail");
                tightropeanim.Play("MainCharacterFail1");
                melvinanim.Play("MelvinSad");
                kiantoananim.Play("KianToanSad");
                xiaomeiemianim.Play("XiaoMeiMeiSad");
                punkanim.Play("PunkSad");
                yield return new WaitForSeconds(2.75f);
                ringmasteranim.Play("LeaderAppear");
                // Moves twscale1's transform under ringleadertext and places it at (219, 138) at
                // 0.833 scale.
                twscale1.transform.SetParent(ringleadertext.transform); 
                twscale1.transform.localPosition = new Vector3(219, 138, 0);
                twscale1.transform.localScale = new Vector3(0.833f,0.833f,0.833f);
                ShowWrong();
                // Shows drag1 again even if it was hidden as unmoved, tints its sprites red and
                // restarts the blink tween from the beginning to point out the correct card.
                drag1.gameObject.SetActive(true);
                foreach (UI2DSprite uispr in drag1allfraction)
                {
                    uispr.color = new Vector4(1, 0, 0, 1);
                }
                correctanswerblink.ResetToBeginning();
            correctanswerblink.enabled = true;
                yield return new WaitForSeconds(2.0f);
                // Marks the streak as broken. The progress bar gets the streak length that just
                // ended, QS_correctCounter drops to 0, and the next InitializeQuestion plays the
                // hint notice.
                QS_isWrong = true;
                ProgressionBar_RevisionModule.Instance.UpdateProgressionBar(QS_correctCounter, false);
                QS_correctCounter = 0;
            userAnswer.correct = "0";
                userAnswer.question_id = _currentQuestion.id;
                // Maps the chosen card to the text it showed: card 2 carries answer_option_1, card
                // 3 answer_option_2 and card 4 answer_option_3.
                if (postanswer == "2")
                {
                    userAnswer.answer = _currentQuestion.answer_option_1;
                }
                else if (postanswer == "3")
                {
                    userAnswer.answer = _currentQuestion.answer_option_2;
                }
                else if (postanswer == "4")
                {
                    userAnswer.answer = _currentQuestion.answer_option_3;
                }
                else
                    userAnswer.answer = postanswer;
                AddUserAnswerIntoList(userAnswer);
                // Replays the transition, then two waits totalling 0.8 seconds let it run before
                // the next layout.
                transition.SetActive(false);
                transition.SetActive(true);
                yield return new WaitForSeconds(0.5f);
                yield return new WaitForSeconds(0.3f);
                QS_NextQuestion();
            }

    }

    /// <summary>
    /// Tutorial version of the submit. The check and animations are the same, but no answer is
    /// recorded, the streak is untouched, and the outcome moves the tutorial on rather than the
    /// question index.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        bool isAnswerCorrect = false;
        // Waits one frame before judging.
        yield return null;
        foreach (GameObject obj in tutorialStepObjectList)
        {
            obj.SetActive(false);
        }

        if (drag1.transform.localPosition.y <= -600)
        {
            drag1.gameObject.SetActive(false);
        }
        if (drag2.transform.localPosition.y <= -600)
        {
            drag2.gameObject.SetActive(false);
        }
        if (drag3.transform.localPosition.y <= -600)
        {
            drag3.gameObject.SetActive(false);
        }
        if (drag4.transform.localPosition.y <= -600)
        {
            drag4.gameObject.SetActive(false);
        }
        tutorialitem2_1.SetActive(false);
        tutorialitem2_2.SetActive(false);
        tutorialitem2_3.SetActive(false);
        tutorialitem2_4.SetActive(false);
        characterspotlight.SetActive(true);
        twscale1.enabled = false;
        twscale2.enabled = false;
        twscale3.enabled = false;
        twscale4.enabled = false;
        twscale1.transform.localScale = new Vector3(1, 1, 1);
        twscale2.transform.localScale = new Vector3(1, 1, 1);
        twscale3.transform.localScale = new Vector3(1, 1, 1);
        twscale4.transform.localScale = new Vector3(1, 1, 1);
        submit = true;
        if (drag1.transform.localPosition == new Vector3(215, 0, 0))
        {
            isAnswerCorrect = true;
        }
        if (isAnswerCorrect)
        {
            GetSoundManager().PlaySoundEffect(winningSoundClip);
			IncreaseUserCorrectCount();
            SetUserScore((GetUserCorrectCount() * 1000).ToString());
            spotlightanim.Play("SpotlightSuccess");
            tightropeanim.Play("MainCharacterWalkSuccess");
            melvinanim.Play("MelvinWatch");
            kiantoananim.Play("KianToanWatch");
            xiaomeiemianim.Play("XiaoMeiMeiWatch");
            punkanim.Play("PunkWatch");
            yield return new WaitForSeconds(2.0f);
            tightropeanim.Play("MainCharacterHappy");
            melvinanim.Play("MelvinHappy");
            kiantoananim.Play("KianToanHappy");
            xiaomeiemianim.Play("XiaoMeiMeiHappy");
            punkanim.Play("PunkHappy");
            bitchanim.Play("BitchHappy");
            spoilkid1anim.Play("SpoilKid01Happy");
            spoilkid2anim.Play("SpoilKid02Happy");
            workaholicanim.Play("WorkaholicHappy");
            fatbullyanim.Play("FatBully");
            ShowCorrect();
            yield return new WaitForSeconds(2.5f);
            transition.SetActive(false);
            transition.SetActive(true);
            yield return new WaitForSeconds(0.3f);
            // QS_NextQuestion returns without action while the status is TUTORIAL, so the tutorial
            // ending below decides what follows.
            QS_NextQuestion();
            // Jumps to step 8. If the step list has more than 8 entries, that step shows;
            // otherwise GoToNextTutorialStep ends the tutorial, starts the game and lays out the
            // first real question.
            tutorialIndex = 8;
            tutorialsuccess.SetActive(true);
            GoToNextTutorialStep();
        }
        else
        {
            GetSoundManager().PlaySoundEffect(losingSoundClip);
            spotlightanim.Play("SpotlightFail");
            tightropeanim.Play("MainCharacterFail1");
            melvinanim.Play("MelvinSad");
            kiantoananim.Play("KianToanSad");
            xiaomeiemianim.Play("XiaoMeiMeiSad");
            punkanim.Play("PunkSad");
            yield return new WaitForSeconds(2.75f);
            ringmasteranim.Play("LeaderAppear");
            twscale1.transform.SetParent(ringleadertext.transform);
			twscale1.transform.localPosition = new Vector3 (219, 138, 0);
			twscale1.transform.localScale = new Vector3(0.833f,0.833f,0.833f);
            ShowWrong();
            drag1.gameObject.SetActive(true);
            foreach (UI2DSprite uispr in drag1allfraction)
                {
                uispr.color = new Vector4(1,0,0,1);
                }
            correctanswerblink.ResetToBeginning();
            correctanswerblink.enabled = true;
            yield return new WaitForSeconds(3.0f);
            transition.SetActive(false);
            transition.SetActive(true);
            yield return new WaitForSeconds(0.2f);
            // After a wrong try the tutorial goes back to step 2 and the fixed question is laid
            // out again for another attempt.
            tutorialIndex = 2;
            GoToNextTutorialStep();
            // playedtutorial is set only on this wrong-answer path.
            playedtutorial = true;
            RunNextQuestionAnimation();
        }
    }

    private IEnumerator RunAnimationOfShowingNextQuestion()
    {
        yield return null;
        
     }

    /// <summary>
    /// Shows the tutorial step at tutorialIndex and then adds one, or ends the tutorial once the
    /// index has passed the last step. It does nothing when the status is not TUTORIAL.
    /// </summary>
    public void GoToNextTutorialStep()
    {
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            // Hides every step and the extra highlights. The highlights are hidden inside the
            // loop, so this happens only when the list has at least one entry.
            foreach (GameObject obj in tutorialStepObjectList)
            {
                obj.SetActive(false);
                tutorialitem1.SetActive(false);
                tutorialitem2_1.SetActive(false);
                tutorialitem2_2.SetActive(false);
                tutorialitem2_3.SetActive(false);
                tutorialitem2_4.SetActive(false);
            }
            // Steps 0 and 1 also get their extra highlights. For example, the click handled in
            // Update at index 1 shows step 1 together with the four tutorialitem2 objects.
            if (tutorialIndex < tutorialStepObjectList.Count)
            {
                tutorialStepObjectList[tutorialIndex].SetActive(true);
                if(tutorialIndex == 0)
                {
                    tutorialitem1.SetActive(true);
                }
                if(tutorialIndex == 1)
                {
                    tutorialitem2_1.SetActive(true);
                    tutorialitem2_2.SetActive(true);
                    tutorialitem2_4.SetActive(true);
                    tutorialitem2_3.SetActive(true);
                }
            }

            else
            {
                // Past the last step: shows the success overlay, starts the game and lays out the
                // first real question. With an empty step list, the first call lands here
                // directly.
                Debug.Log(tutorialIndex.ToString() + "gg");
                tutorialsuccess.SetActive(true);
                StartGame();
                InitializeQuestion();
            }
            // Added after either branch, so after step k is shown the index is k+1.
            tutorialIndex++;
        }
    }

    /// <summary>
    /// Exact equality against the target. The submit path raises the counter one at a time, so it
    /// meets the target on the answer that completes the streak.
    /// </summary>
    private bool isReachCorrectCounter()
    {
        return QS_correctCounter == QS_NumberInARowToPass;
    }
    /// <summary>
    /// Decides what follows a scored answer outside the tutorial: the result panel once the streak
    /// target is met, otherwise the next question.
    /// </summary>
    private void QS_NextQuestion()
    {
        if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
        {
            if (isReachCorrectCounter())
                StartCoroutine(playResultPanel());
            else
            {
                // Advances the index and wraps it. With totalQuestions at 5, index 4 becomes 5 and
                // then 0, so question 0 follows the last one. Both branches lay out the next
                // question.
                if (QS_currentQuestionIndex < totalQuestions)
                {
                    QS_currentQuestionIndex++;
                }
                
                if (QS_currentQuestionIndex >= totalQuestions)
                {
                    QS_currentQuestionIndex = 0;
                    RunNextQuestionAnimation();
                }
                else
                    RunNextQuestionAnimation();
            }
        }
    }

	/// <summary>
	/// Opens the result panel and starts its particles after 0.5 seconds, then reveals the result
	/// card 1.2 seconds later.
	/// </summary>
	private IEnumerator playResultPanel()
    {
        yield return new WaitForSeconds(0.5f); 
        QS_ResultPanel.SetActive (true);
        QS_ResultPanel_Particle.Play ();
        yield return new WaitForSeconds(1.2f);
        QS_ResultCard.SetActive (true);
	}

	/// <summary>
	/// Restores normal time flow before reloading, because Time.timeScale carries across scene
	/// loads, then reloads the active scene by name.
	/// </summary>
	public void reloadLevel(){
        Time.timeScale = 1;
        SceneManager.LoadScene (SceneManager.GetActiveScene ().name);
	}

    /// <summary>
    /// Hint button handler: marks the hint as watched, switches the button to its grey watched look
    /// and turns the bulb off.
    /// </summary>
    public void clickOnHintButton()
    {
        isWatchedHint = true;
        changeHintButttonToAfterWatch();
        hintLightBulb.turnOffLight();
    }

    /// <summary>
    /// Restores the white tint and the original sprite for the normal, hover and pressed states of
    /// the hint UIButton.
    /// </summary>
    public void changeHintButtonToOriginal()
    {
        hintButton.GetComponent<UIButton>().defaultColor = Color.white;
        hintButton.GetComponent<UIButton>().normalSprite2D = originalHintSprite;
        hintButton.GetComponent<UIButton>().hoverSprite2D = originalHintSprite;
        hintButton.GetComponent<UIButton>().pressedSprite2D = originalHintSprite;
    }
    /// <summary>
    /// Sets all three button states to the watched sprite with a grey tint;
    /// changeHintButtonToOriginal undoes this.
    /// </summary>
    public void changeHintButttonToAfterWatch()
    {
        hintButton.GetComponent<UIButton>().defaultColor = Color.grey;
        hintButton.GetComponent<UIButton>().normalSprite2D = watchedHintSprite;
        hintButton.GetComponent<UIButton>().hoverSprite2D = watchedHintSprite;
        hintButton.GetComponent<UIButton>().pressedSprite2D = watchedHintSprite;
    }


}
