/*
 * Drives a Unity orb-equation round: one or two orbs are removed from a coloured number sequence,
 * and the player drags matching orbs back from six choices. Questions come from the parsed JSON in
 * questionData, a set of dummy questions, or a fixed tutorial question, and GetCurrentQuestion
 * chooses among them by game status and mode. InitializeQuestion lays the question onto the main,
 * preview and answer orbs, blanks the chosen slots in answerstring and answercolor, and hides the
 * removed orbs among randomly coloured decoys. Update offers submit only when every slot entry is
 * filled again. The submit coroutines then compare the slots with the question, record a text
 * answer, play feedback and move on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class GameManager_P121_AL : GameManager_ZapZapMath
{


    /// <summary>
    /// Parsed server response. DeserializeObjectFromJson fills it, and GetQuestions,
    /// GetQuestionResponseData and GetCurrentQuestion read it, so none of those may run with real
    /// data before parsing.
    /// </summary>
    private JsonResponse_P121 questionData;
    /// <summary>
    /// Built by GenerateDummyQuestions and indexed by GetCurrentQuestionIndex only when
    /// useDummyData is set. It holds five entries, so that index must stay within 0 to 4.
    /// </summary>
    private List<ResponseQuestion_P121> dummyQuestionList;
    /// <summary>
    /// Index of the next overlay GoToNextTutorialStep will show. The method increments it after
    /// each call, so while a step is on screen it points one past that step.
    /// </summary>
    private int tutorialIndex;
    /// <summary>
    /// Played together with ShowCorrect or ShowWrong after the feedback clip. winningSoundClip and
    /// losingSoundClip sound the moment the answer is judged.
    /// </summary>
    public AudioClip correctsound;
    public AudioClip wrongsound;
    /// <summary>
    /// Face sprites for shape mode, chosen by an orb's label text: "1" maps to side0, and "2" to
    /// "6" map to side2 to side6.
    /// </summary>
    public Sprite side0;
    public Sprite side2;
    public Sprite side3;
    public Sprite side4;
    public Sprite side5;
    public Sprite side6;
    /// <summary>
    /// Animator for the win and fail sequences. InitializeQuestion resets it to "New State" and
    /// disables it, and the submit coroutines re-enable it before playing "3ballwin", "5ballwin",
    /// "3ballfail" or "5ballfail".
    /// </summary>
    public Animator feedbackballanim;
    public UI2DSprite submitbutton;
    /// <summary>
    /// Bases of the outer slots 0 and 4. They are hidden in the three-slot layout (levels 1 to 3
    /// and the tutorial) and shown for levels 4 and 5.
    /// </summary>
    public GameObject pedestal1;
    public GameObject pedestal5;
    /// <summary>
    /// When true, orbs show die-face sprites instead of number labels and glows, and decoy numbers
    /// are drawn from 1 to 6 instead of 1 to 20.
    /// </summary>
    public bool shape;
    /// <summary>
    /// rand1 and rand2 pick which of the six choice orbs receive the removed answers, and r1 and r2
    /// pick which main slots are emptied. In the five-slot layout rand1 differs from rand2 and r2
    /// is always greater than r1.
    /// </summary>
    private int rand1;
    private int rand2;
    private int r1;
    private int r2;
    /// <summary>
    /// Records whether the submit sprite has already been switched to its normal look. Update
    /// therefore swaps the sprite only once each time the button goes from disabled to enabled.
    /// </summary>
    private bool buttonup;
    public BoxCollider2D submitcollider;
    public BoxCollider2D resetcollider;
    public GameObject transition;
    public GameObject tutorialsuccess;
    /// <summary>
    /// Set when an answer is submitted and cleared at the end of InitializeQuestion. While it is
    /// set, Update will not re-enable the submit collider even though all slots are filled.
    /// </summary>
    public bool submit;
    public bool input;
    public bool playedtutorial;
    /// <summary>
    /// Tutorial overlays in display order. GoToNextTutorialStep activates exactly one of them by
    /// tutorialIndex and starts the game once the index runs past the end of the list.
    /// </summary>
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();


    private Vector3 submittextup;
    private Vector3 resettextup;

    /// <summary>
    /// Panel that the wrong-answer path slides in from the right and back out to the left before
    /// moving on.
    /// </summary>
    public CorrectAnswerDisplay correctAnsDisplay;

    /// <summary>
    /// Parallel palettes indexed by colour code in the order B, Y, G, P, O, R (0 to 5). Both the
    /// slot painter and the decoy generator need each list to hold at least six entries.
    /// </summary>
    public List<Color> maincolor = new List<Color>();
    public List<Color> glowcolor = new List<Color>();
    public List<Color> touchglowcolor = new List<Color>();

    /// <summary>
    /// Expected number and colour code for each of the five main slots. An empty string marks a
    /// slot the player must fill, and "0" is the placeholder for the unused outer slots in the
    /// three-slot layout. Update enables submit only when none of the five entries is empty.
    /// </summary>
    public List<string> answerstring = new List<string>();
    public List<string> answercolor = new List<string>();


    /// <summary>
    /// Colour code per main slot, used only to paint the main, preview and answer orbs. Unlike
    /// answercolor, it is never blanked for emptied slots.
    /// </summary>
    public List<string> orbcolorcode = new List<string>();

    /// <summary>
    /// Five main slots, indexes 0 to 4. The glow, touch-glow, shadow and label lists beside it must
    /// share the same index order.
    /// </summary>
    public List<UI2DSprite> mainorb = new List<UI2DSprite>();
    public List<UI2DSprite> mainorbglow = new List<UI2DSprite>();
    public List<UI2DSprite> mainorbtouchglow = new List<UI2DSprite>();
    public List<GameObject> mainorbshadow = new List<GameObject>();
    /// <summary>
    /// Six choice visuals, indexes 0 to 5. Each index matches orblist, so choiceorb[i] is the look
    /// of the draggable orblist[i].
    /// </summary>
    public List<UI2DSprite> choiceorb = new List<UI2DSprite>();
    public List<UI2DSprite> choiceorbglow = new List<UI2DSprite>();
    public List<UI2DSprite> choiceorbtouchglow = new List<UI2DSprite>();
    public List<GameObject> choiceorbshadow = new List<GameObject>();
    public GameObject showquestionpedastel1;
    public GameObject showquestionpedastel5;
    public List<UILabel> mainorblabel = new List<UILabel>();
    public List<UILabel> choiceorblabel = new List<UILabel>();
    /// <summary>
    /// Draggable orbs. Each carries ballnumber and ballcolor for its face, answerpos for the main
    /// slot it sits in (-1 when unplaced), and ball as its choiceorb index, which the submit
    /// coroutine reads.
    /// </summary>
    public List<OrbDrag_121_AL> orblist = new List<OrbDrag_121_AL>();
    /// <summary>
    /// Orbs the player has placed. The submit coroutine reads entry 0 in the three-slot layout and
    /// entries 0 and 1 in the five-slot layout, so the list must hold that many by the time submit
    /// is pressed.
    /// </summary>
    public List<OrbDrag_121_AL> chosenorb = new List<OrbDrag_121_AL>();

    /// <summary>
    /// Preview row mirroring the main slots. The slots emptied for the player are hidden in it.
    /// </summary>
    public List<UI2DSprite> showquestionorb = new List<UI2DSprite>();
    public List<UI2DSprite> showquestionglow = new List<UI2DSprite>();
    public List<UI2DSprite> showquestiontouchglow = new List<UI2DSprite>();
    public List<UILabel> showquestionlabel = new List<UILabel>();

    /// <summary>
    /// Answer row that shows every question value, including those the player must supply. Its
    /// outer orbs 0 and 4 are hidden in the three-slot layout.
    /// </summary>
    public List<UI2DSprite> showanswerorb = new List<UI2DSprite>();
    public List<UI2DSprite> showanswerglow = new List<UI2DSprite>();
    public List<UI2DSprite> showanswertouchglow = new List<UI2DSprite>();
    public List<UILabel> showanswerlabel = new List<UILabel>();

    public List<ParticleSystem> particle = new List<ParticleSystem>();
    /// <summary>
    /// Hint hand that Update shows after idle time while handbool is set. handtimer accumulates
    /// seconds and resets to zero each time the hand appears.
    /// </summary>
    public GameObject hand;
    public float handtimer;
    public bool handbool;
    public float timer;
    public float timelimit;
    private string[] split;


    //for online//
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        // Keeps the whole response. Normal mode later reads data.questions by index, while
        // adaptive mode reads data.all_questions grouped by difficulty.
        questionData = JsonConvert.DeserializeObject<JsonResponse_P121>(jsonString);
        if (GameSetting.IsAdaptiveLearningMode())
        {
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                // Online sessions hand the parsed data and totalGameTime to the adaptive manager
                // before the per-difficulty counts are registered.
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            }
            // Maps each difficulty level to the size of its pool; for example, groups "1" with 10
            // questions and "2" with 8 give {1: 10, 2: 8}. int.Parse throws on a non-numeric
            // difficulty and Dictionary.Add throws when two groups share one, so the response
            // needs unique numeric levels.
            Dictionary<int, int> totalQuestions = new Dictionary<int, int>();
            int length = questionData.data.all_questions.Count;
            for (int i = 0; i < length; i++)
            {
                totalQuestions.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
            }
            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestions);
        }
    }
    /// <summary>
    /// Linear search of all_questions for the first group whose difficulty string equals the
    /// argument exactly, so "1" matches but "01" does not. Returns that group's list, or null when
    /// no group matches.
    /// </summary>
    private List<ResponseQuestion_P121> GetQuestions(string difficulty)
    {
        int length = questionData.data.all_questions.Count;
        for (int i = 0; i < length; i++)
        {
            if (questionData.data.all_questions[i].difficulty == difficulty)
            {
                return questionData.data.all_questions[i].questions;
            }
        }
        return null;
    }

    /* 
     * This function returns the question data from the Json string.
     * It is used by the DDR library through the GameManager.
     */
    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// Returns the fixed tutorial question during the tutorial and a dummy question when
    /// useDummyData is set. Otherwise it returns data.questions at the current index in normal
    /// mode, or the adaptive manager's current index within the pool for its current level. Outside
    /// the tutorial, with real data and neither mode active, control falls through and the tutorial
    /// question is returned as well.
    /// </summary>
    protected ResponseQuestion_P121 GetCurrentQuestion()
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
                    // The level is turned back into a string to match the JSON difficulty keys.
                    // The returned pool is indexed directly, so every level the adaptive manager
                    // reports needs a matching group.
                    List<ResponseQuestion_P121> questions = GetQuestions(difficultyLevel.ToString());
                    int questionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    return questions[questionIndex];
                }
            }
            else
            {
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
        }

        // Fixed tutorial question. In the three-slot layout its middle slots show 2, 1, 3 coloured
        // B, R, P, and the tutorial check compares only those three slots.
        return new ResponseQuestion_P121
        {
            question = "3,1+2",
            answer = "=",
            color_1 = "B",
            number_1 = "2",
            color_2 = "R",
            number_2 = "1",
            color_3 = "P",
            number_3 = "3",
            color_4 = "B",
            number_4 = "2",
            color_5 = "R",
            number_5 = "1",
            difficulty = "5",
        };
    }

    // Start is called before the first frame update, only calls at once
    protected override void OnStart()
    {
        // Hides the hint hand and clears handbool, so Update counts no idle time until
        // InitializeQuestion sets handbool again.
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
        handbool = false;
        hand.SetActive(false);
        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
    }

    /// <summary>
    /// In adaptive mode, registers InitializeQuestion for both new and replayed questions. Question
    /// changes in that mode therefore come from the adaptive manager, not from the submit
    /// coroutine.
    /// </summary>
    protected override void SetUpGame()
    {
        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.onQuestionInitialized = InitializeQuestion;
            AdaptiveLearningManager.Instance.onQuestionReplayed = InitializeQuestion;
        }
    }

    /*
     * This function is executed after the JSON response from the server is deserialized.
     * Any code initializing game data based on the server's response goes here.
     * See also: DeserializeObjectFromJson()
     */
    protected override void OnJsonDataDeserialized()
    {
    }

    /// <summary>
    /// Disables any position tween on the draggable orbs and reactivates them before the first
    /// layout, so a running tween cannot move them away from the default positions
    /// InitializeQuestion assigns.
    /// </summary>
    protected override void OnGameStarted()
    {
        foreach (var orb in orblist)
        {
            orb.GetComponent<TweenPosition>().enabled = false;
            orb.gameObject.SetActive(true);
        }
        InitializeQuestion();
    }

    protected override void OnGameEnded()
    {

    }

    /*
     * This function initializes the current question with its respective assets.
     * 
     * See Also: OnStart(), SetUpGame()
     * Script Execution Order: Awake -> Start -> OnEnable -> SetUpGame -> OnStart
     */
    protected override void InitializeQuestion()
    {
        // Fetched once and used for every read in this method. The layout needs all five number_
        // and color_ fields; the dummy questions leave them null.
        var currentQuestion = GetCurrentQuestion();

        // RunAnimationOfInitializingQuestion only yields a single frame, so the layout below takes
        // effect immediately.
        StartCoroutine(RunAnimationOfInitializingQuestion());


        // All preview and answer orbs are reactivated first, because the previous question may
        // have hidden emptied slots and the outer answer orbs.
        showquestionorb[0].gameObject.SetActive(true);
        showquestionorb[1].gameObject.SetActive(true);
        showquestionorb[2].gameObject.SetActive(true);
        showquestionorb[3].gameObject.SetActive(true);
        showquestionorb[4].gameObject.SetActive(true);

        showanswerorb[0].gameObject.SetActive(true);
        showanswerorb[1].gameObject.SetActive(true);
        showanswerorb[2].gameObject.SetActive(true);
        showanswerorb[3].gameObject.SetActive(true);
        showanswerorb[4].gameObject.SetActive(true);

        // Every slot is first filled for the five-slot layout. The three-slot branch further down
        // overwrites slots 1 to 3 and rebuilds the answer lists.
        showanswerlabel[0].text = currentQuestion.number_1;
        showanswerlabel[1].text = currentQuestion.number_2;
        showanswerlabel[2].text = currentQuestion.number_3;
        showanswerlabel[3].text = currentQuestion.number_4;
        showanswerlabel[4].text = currentQuestion.number_5;

        mainorblabel[0].text = currentQuestion.number_1;
        mainorblabel[1].text = currentQuestion.number_2;
        mainorblabel[2].text = currentQuestion.number_3;
        mainorblabel[3].text = currentQuestion.number_4;
        mainorblabel[4].text = currentQuestion.number_5;

        orbcolorcode[0] = currentQuestion.color_1;
        orbcolorcode[1] = currentQuestion.color_2;
        orbcolorcode[2] = currentQuestion.color_3;
        orbcolorcode[3] = currentQuestion.color_4;
        orbcolorcode[4] = currentQuestion.color_5;

        // answerstring and answercolor are written by index, so both lists must already hold at
        // least five entries. The three-slot branch rebuilds them with exactly five, and the
        // submit shift keeps that count.
        answerstring[0] = currentQuestion.number_1;
        answerstring[1] = currentQuestion.number_2;
        answerstring[2] = currentQuestion.number_3;
        answerstring[3] = currentQuestion.number_4;
        answerstring[4] = currentQuestion.number_5;

        answercolor[0] = currentQuestion.color_1;
        answercolor[1] = currentQuestion.color_2;
        answercolor[2] = currentQuestion.color_3;
        answercolor[3] = currentQuestion.color_4;
        answercolor[4] = currentQuestion.color_5;

        mainorb[0].gameObject.SetActive(true);
        mainorb[1].gameObject.SetActive(true);
        mainorb[2].gameObject.SetActive(true);
        mainorb[3].gameObject.SetActive(true);
        mainorb[4].gameObject.SetActive(true);

        // Returns all six draggable orbs to their home parents and positions, undoing any
        // placement from the previous question.
        orblist[0].transform.SetParent(orblist[0].defaultparent.transform);
        orblist[1].transform.SetParent(orblist[1].defaultparent.transform);
        orblist[2].transform.SetParent(orblist[2].defaultparent.transform);
        orblist[3].transform.SetParent(orblist[3].defaultparent.transform);
        orblist[4].transform.SetParent(orblist[4].defaultparent.transform);
        orblist[5].transform.SetParent(orblist[5].defaultparent.transform);

        orblist[0].transform.localPosition = orblist[0].defaultpos;
        orblist[1].transform.localPosition = orblist[1].defaultpos;
        orblist[2].transform.localPosition = orblist[2].defaultpos;
        orblist[3].transform.localPosition = orblist[3].defaultpos;
        orblist[4].transform.localPosition = orblist[4].defaultpos;
        orblist[5].transform.localPosition = orblist[5].defaultpos;

        orblist[0].answerpos = -1;
        orblist[1].answerpos = -1;
        orblist[2].answerpos = -1;
        orblist[3].answerpos = -1;
        orblist[4].answerpos = -1;

        // Orbs placed last time were hidden during submission. They are reactivated before
        // chosenorb is cleared; clearing first would lose the references and leave them hidden.
        foreach (var orb in chosenorb)
        {

            orb.gameObject.SetActive(true);
        }

        // Marks every draggable orb as unplaced and replays its scale tween from the start. The
        // main orbs get the same replay just below.
        foreach (var orb in orblist)
        {
            orb.answerpos = -1;
            TweenScale tweenscale = orb.GetComponent<TweenScale>();
            tweenscale.ResetToBeginning();
            tweenscale.PlayForward();
        }

        foreach (var orb in mainorb)
        {
            TweenScale tweenscale = orb.GetComponent<TweenScale>();
            tweenscale.ResetToBeginning();
            tweenscale.PlayForward();
        }

        foreach (GameObject shadow in mainorbshadow)
        {
            shadow.SetActive(false);
        }
        chosenorb.Clear();
        // Returns the feedback animator to its idle state and freezes it, so a win or fail clip
        // plays only after a submit coroutine re-enables it.
        feedbackballanim.Play("New State");
        feedbackballanim.enabled = false;

        // Paints each slot's main, preview and answer orbs from its colour code, with B, Y, G, P,
        // O, R mapping to palette index 0 to 5. A code outside these six leaves the orb's previous
        // colours in place.
        for (int i = 0; i <= 4; i++)
        {
            if (orbcolorcode[i] == "B")
            {
                mainorb[i].color = maincolor[0];
                mainorbglow[i].color = glowcolor[0];
                mainorbtouchglow[i].color = touchglowcolor[0];
                showquestionorb[i].color = maincolor[0];
                showquestionglow[i].color = glowcolor[0];
                showquestiontouchglow[i].color = touchglowcolor[0];
                showanswerorb[i].color = maincolor[0];
                showanswerglow[i].color = glowcolor[0];
                showanswertouchglow[i].color = touchglowcolor[0];


            }
            else if (orbcolorcode[i] == "Y")
            {
                mainorb[i].color = maincolor[1];
                mainorbglow[i].color = glowcolor[1];
                mainorbtouchglow[i].color = touchglowcolor[1];
                showquestionorb[i].color = maincolor[1];
                showquestionglow[i].color = glowcolor[1];
                showquestiontouchglow[i].color = touchglowcolor[1];
                showanswerorb[i].color = maincolor[1];
                showanswerglow[i].color = glowcolor[1];
                showanswertouchglow[i].color = touchglowcolor[1];
            }
            else if (orbcolorcode[i] == "G")
            {
                mainorb[i].color = maincolor[2];
                mainorbglow[i].color = glowcolor[2];
                mainorbtouchglow[i].color = touchglowcolor[2];
                showquestionorb[i].color = maincolor[2];
                showquestionglow[i].color = glowcolor[2];
                showquestiontouchglow[i].color = touchglowcolor[2];
                showanswerorb[i].color = maincolor[2];
                showanswerglow[i].color = glowcolor[2];
                showanswertouchglow[i].color = touchglowcolor[2];
            }
            else if (orbcolorcode[i] == "P")
            {
                mainorb[i].color = maincolor[3];
                mainorbglow[i].color = glowcolor[3];
                mainorbtouchglow[i].color = touchglowcolor[3];
                showquestionorb[i].color = maincolor[3];
                showquestionglow[i].color = glowcolor[3];
                showquestiontouchglow[i].color = touchglowcolor[3];
                showanswerorb[i].color = maincolor[3];
                showanswerglow[i].color = glowcolor[3];
                showanswertouchglow[i].color = touchglowcolor[3];
            }
            else if (orbcolorcode[i] == "O")
            {
                mainorb[i].color = maincolor[4];
                mainorbglow[i].color = glowcolor[4];
                mainorbtouchglow[i].color = touchglowcolor[4];
                showquestionorb[i].color = maincolor[4];
                showquestionglow[i].color = glowcolor[4];
                showquestiontouchglow[i].color = touchglowcolor[4];
                showanswerorb[i].color = maincolor[4];
                showanswerglow[i].color = glowcolor[4];
                showanswertouchglow[i].color = touchglowcolor[4];
            }
            else if (orbcolorcode[i] == "R")
            {
                mainorb[i].color = maincolor[5];
                mainorbglow[i].color = glowcolor[5];
                mainorbtouchglow[i].color = touchglowcolor[5];
                showquestionorb[i].color = maincolor[5];
                showquestionglow[i].color = glowcolor[5];
                showquestiontouchglow[i].color = touchglowcolor[5];
                showanswerorb[i].color = maincolor[5];
                showanswerglow[i].color = glowcolor[5];
                showanswertouchglow[i].color = touchglowcolor[5];
            }

        }

        // Builds six decoys, each with a random palette index and a random number: 1 to 20, or 1
        // to 6 in shape mode, since the int overload of Random.Range excludes its upper bound.
        // Each touch glow gets the matching colour at alpha 0. The removed answers overwrite one
        // or two of these decoys below.
        for (int i = 0; i <= 5; i++)
        {
            int randomcolor = UnityEngine.Random.Range(0, 6);
            choiceorblabel[i].text = UnityEngine.Random.Range(1, 21).ToString();
            // In shape mode the 1-to-20 draw is replaced, which keeps decoy numbers inside the six
            // die faces.
            if (shape)
            {
                choiceorblabel[i].text = UnityEngine.Random.Range(1, 7).ToString();
            }
            choiceorbglow[i].color = glowcolor[randomcolor];
            choiceorb[i].color = maincolor[randomcolor];
            // Each draggable orb carries the same number and colour code as its visual, so the two
            // always agree.
            orblist[i].ballnumber = choiceorblabel[i].text;
            if (randomcolor == 0)
            {
                orblist[i].ballcolor = "B";
                choiceorbtouchglow[i].color = touchglowcolor[0];
                choiceorbtouchglow[i].alpha = 0;
            }
            if (randomcolor == 1)
            {
                orblist[i].ballcolor = "Y";
                choiceorbtouchglow[i].color = touchglowcolor[1];
                choiceorbtouchglow[i].alpha = 0;
            }
            if (randomcolor == 2)
            {
                orblist[i].ballcolor = "G";
                choiceorbtouchglow[i].color = touchglowcolor[2];
                choiceorbtouchglow[i].alpha = 0;
            }
            if (randomcolor == 3)
            {
                orblist[i].ballcolor = "P";
                choiceorbtouchglow[i].color = touchglowcolor[3];
                choiceorbtouchglow[i].alpha = 0;
            }
            if (randomcolor == 4)
            {
                orblist[i].ballcolor = "O";
                choiceorbtouchglow[i].color = touchglowcolor[4];
                choiceorbtouchglow[i].alpha = 0;
            }
            if (randomcolor == 5)
            {
                orblist[i].ballcolor = "R";
                choiceorbtouchglow[i].color = touchglowcolor[5];
                choiceorbtouchglow[i].alpha = 0;
            }
        }

        // Levels 1 to 3 and the tutorial use the three-slot layout. The condition reads the
        // adaptive manager's level in every mode, not only in adaptive mode.
        if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 1 || AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 2 || AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 3 || GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            pedestal1.SetActive(false);
            pedestal5.SetActive(false);


            // The question's first three values move into the middle slots 1 to 3; for example,
            // the tutorial question gives slots 1, 2 and 3 the numbers 2, 1 and 3.
            mainorblabel[1].text = currentQuestion.number_1;
            mainorblabel[2].text = currentQuestion.number_2;
            mainorblabel[3].text = currentQuestion.number_3;
            showanswerlabel[1].text = currentQuestion.number_1;
            showanswerlabel[2].text = currentQuestion.number_2;
            showanswerlabel[3].text = currentQuestion.number_3;


            orbcolorcode[1] = currentQuestion.color_1;
            orbcolorcode[2] = currentQuestion.color_2;
            orbcolorcode[3] = currentQuestion.color_3;

            // Rebuilt as "0", n1, n2, n3, "0". The outer "0" placeholders are non-empty, so they
            // never block submit, and the middle three line up with the main slots.
            answerstring.Clear();
            answerstring.Add("0");
            answerstring.Add(currentQuestion.number_1);
            answerstring.Add(currentQuestion.number_2);
            answerstring.Add(currentQuestion.number_3);
            answerstring.Add("0");

            answercolor.Clear();
            answercolor.Add("0");
            answercolor.Add(currentQuestion.color_1);
            answercolor.Add(currentQuestion.color_2);
            answercolor.Add(currentQuestion.color_3);
            answercolor.Add("0");


            // Repaints all five slots because orbcolorcode 1 to 3 now hold color_1 to color_3.
            // Slots 0 and 4 keep color_1 and color_5 from the first pass.
            for (int i = 0; i <= 4; i++)
            {
                if (orbcolorcode[i] == "B")
                {
                    mainorb[i].color = maincolor[0];
                    mainorbglow[i].color = glowcolor[0];
                    mainorbtouchglow[i].color = touchglowcolor[0];
                    showquestionorb[i].color = maincolor[0];
                    showquestionglow[i].color = glowcolor[0];
                    showquestiontouchglow[i].color = touchglowcolor[0];
                    showanswerorb[i].color = maincolor[0];
                    showanswerglow[i].color = glowcolor[0];
                    showanswertouchglow[i].color = touchglowcolor[0];


                }
                else if (orbcolorcode[i] == "Y")
                {
                    mainorb[i].color = maincolor[1];
                    mainorbglow[i].color = glowcolor[1];
                    mainorbtouchglow[i].color = touchglowcolor[1];
                    showquestionorb[i].color = maincolor[1];
                    showquestionglow[i].color = glowcolor[1];
                    showquestiontouchglow[i].color = touchglowcolor[1];
                    showanswerorb[i].color = maincolor[1];
                    showanswerglow[i].color = glowcolor[1];
                    showanswertouchglow[i].color = touchglowcolor[1];
                }
                else if (orbcolorcode[i] == "G")
                {
                    mainorb[i].color = maincolor[2];
                    mainorbglow[i].color = glowcolor[2];
                    mainorbtouchglow[i].color = touchglowcolor[2];
                    showquestionorb[i].color = maincolor[2];
                    showquestionglow[i].color = glowcolor[2];
                    showquestiontouchglow[i].color = touchglowcolor[2];
                    showanswerorb[i].color = maincolor[2];
                    showanswerglow[i].color = glowcolor[2];
                    showanswertouchglow[i].color = touchglowcolor[2];
                }
                else if (orbcolorcode[i] == "P")
                {
                    mainorb[i].color = maincolor[3];
                    mainorbglow[i].color = glowcolor[3];
                    mainorbtouchglow[i].color = touchglowcolor[3];
                    showquestionorb[i].color = maincolor[3];
                    showquestionglow[i].color = glowcolor[3];
                    showquestiontouchglow[i].color = touchglowcolor[3];
                    showanswerorb[i].color = maincolor[3];
                    showanswerglow[i].color = glowcolor[3];
                    showanswertouchglow[i].color = touchglowcolor[3];
                }
                else if (orbcolorcode[i] == "O")
                {
                    mainorb[i].color = maincolor[4];
                    mainorbglow[i].color = glowcolor[4];
                    mainorbtouchglow[i].color = touchglowcolor[4];
                    showquestionorb[i].color = maincolor[4];
                    showquestionglow[i].color = glowcolor[4];
                    showquestiontouchglow[i].color = touchglowcolor[4];
                    showanswerorb[i].color = maincolor[4];
                    showanswerglow[i].color = glowcolor[4];
                    showanswertouchglow[i].color = touchglowcolor[4];
                }
                else if (orbcolorcode[i] == "R")
                {
                    mainorb[i].color = maincolor[5];
                    mainorbglow[i].color = glowcolor[5];
                    mainorbtouchglow[i].color = touchglowcolor[5];
                    showquestionorb[i].color = maincolor[5];
                    showquestionglow[i].color = glowcolor[5];
                    showquestiontouchglow[i].color = touchglowcolor[5];
                    showanswerorb[i].color = maincolor[5];
                    showanswerglow[i].color = glowcolor[5];
                    showanswertouchglow[i].color = touchglowcolor[5];
                }

            }

            // Removes one answer. r1 is 1 or 2, so slot 3 is never emptied, and rand1 can be any
            // of the six choices; that choice orb takes the removed slot's colours and label.
            rand1 = UnityEngine.Random.Range(0, 6);
            r1 = UnityEngine.Random.Range(1, 3);
            choiceorb[rand1].color = mainorb[r1].color;
            choiceorbglow[rand1].color = mainorbglow[r1].color;
            choiceorblabel[rand1].text = mainorblabel[r1].text;


            // Emptying answerstring[r1] keeps submit disabled until that slot is filled again.
            answerstring[r1] = string.Empty;
            orblist[rand1].ballnumber = mainorblabel[r1].text;
            // ballcolor is read from answercolor[r1] before that entry is blanked on the next
            // line. Reversing the two lines would give the orb an empty colour code.
            orblist[rand1].ballcolor = answercolor[r1];
            answercolor[r1] = string.Empty;

            choiceorbtouchglow[rand1].color = mainorbtouchglow[r1].color;
            choiceorbtouchglow[rand1].alpha = 0;

            // The emptied slot's orb, shadow and preview orb are hidden, and the outer answer orbs
            // are hidden for the three-slot layout.
            mainorb[r1].gameObject.SetActive(false);
            mainorbshadow[r1].SetActive(false);

            showquestionorb[r1].gameObject.SetActive(false);
            showanswerorb[0].gameObject.SetActive(false);
            showanswerorb[4].gameObject.SetActive(false);
            Debug.Log(r1);
        }
        else
        {
            // Five-slot layout for levels 4 and 5: two slots are emptied, and two distinct choice
            // orbs, rand1 and rand2, receive their values.
            pedestal1.SetActive(true);
            pedestal5.SetActive(true);
            rand1 = UnityEngine.Random.Range(0, 6);
            do
            {
                rand2 = UnityEngine.Random.Range(0, 6);
            }
            while (rand1 == rand2);
            // r1 is 0 to 2. r2 is 3 or 4 when r1 is 2, and 2 to 4 otherwise, so r2 is always above
            // r1 and the slots never coincide. For example, r1 = 2 gives r2 in {3, 4}, and r1 = 0
            // gives r2 in {2, 3, 4}.
            r1 = UnityEngine.Random.Range(0, 3);
            if (r1 == 2)
            {
                r2 = UnityEngine.Random.Range(3, 5);
            }
            else
            {
                r2 = UnityEngine.Random.Range(2, 5);
            }

            choiceorb[rand1].color = mainorb[r1].color;
            choiceorbglow[rand1].color = mainorbglow[r1].color;
            choiceorblabel[rand1].text = mainorblabel[r1].text;
            choiceorb[rand2].color = mainorb[r2].color;
            choiceorbglow[rand2].color = mainorbglow[r2].color;
            choiceorblabel[rand2].text = mainorblabel[r2].text;

            // Both slots are blanked so submit stays off until both are refilled. As in the
            // three-slot case, each ballcolor is copied before its answercolor entry is cleared.
            answerstring[r1] = string.Empty;
            answerstring[r2] = string.Empty;
            orblist[rand1].ballnumber = mainorblabel[r1].text;
            orblist[rand2].ballnumber = mainorblabel[r2].text;
            orblist[rand1].ballcolor = answercolor[r1];
            orblist[rand2].ballcolor = answercolor[r2];
            answercolor[r1] = string.Empty;
            answercolor[r2] = string.Empty;


            choiceorbtouchglow[rand1].color = mainorbtouchglow[r1].color;
            choiceorbtouchglow[rand2].color = mainorbtouchglow[r2].color;
            choiceorbtouchglow[rand1].alpha = 0;
            choiceorbtouchglow[rand2].alpha = 0;

            mainorb[r1].gameObject.SetActive(false);
            mainorb[r2].gameObject.SetActive(false);
            mainorbshadow[r1].SetActive(false);
            mainorbshadow[r2].SetActive(false);
            showquestionorb[r1].gameObject.SetActive(false);
            showquestionorb[r2].gameObject.SetActive(false);

            // The outer answer orbs may have been hidden by a three-slot question, so they are
            // shown again here.
            showanswerorb[0].gameObject.SetActive(true);
            showanswerorb[4].gameObject.SetActive(true);
            Debug.Log(r1);
            Debug.Log(r2);
        }

        // Shape mode swaps numbers for die-face sprites. Labels and glows are hidden, and each
        // orb's sprite is chosen from its label text: "1" gives side0, and "2" to "6" give side2
        // to side6. Label text outside 1 to 6 leaves the previous sprite.
        if (shape)
        {
            foreach (UILabel label in mainorblabel)
            {
                label.enabled = false;
            }
            foreach (UILabel choicelabel in choiceorblabel)
            {
                choicelabel.enabled = false;
            }
            foreach (UI2DSprite glow in mainorbglow)
            {
                glow.gameObject.SetActive(false);
            }
            foreach (UI2DSprite glow in choiceorbglow)
            {
                glow.gameObject.SetActive(false);
            }


            // Main and preview sprites follow mainorblabel, and answer sprites follow
            // showanswerlabel. The three-slot branch shifted both label sets alike, so the rows
            // agree.
            for (int i = 0; i <= 4; i++)
            {
                if (mainorblabel[i].text == "1")
                {
                    mainorb[i].sprite2D = side0;
                    mainorbglow[i].sprite2D = side0;
                    showquestionorb[i].sprite2D = side0;
                    showquestionglow[i].sprite2D = side0;

                }
                else if (mainorblabel[i].text == "2")
                {
                    mainorb[i].sprite2D = side2;
                    mainorbglow[i].sprite2D = side2;
                    showquestionorb[i].sprite2D = side2;
                    showquestionglow[i].sprite2D = side2;
                }
                else if (mainorblabel[i].text == "3")
                {
                    mainorb[i].sprite2D = side3;
                    mainorbglow[i].sprite2D = side3;
                    showquestionorb[i].sprite2D = side3;
                    showquestionglow[i].sprite2D = side3;
                }
                else if (mainorblabel[i].text == "4")
                {
                    mainorb[i].sprite2D = side4;
                    mainorbglow[i].sprite2D = side4;
                    showquestionorb[i].sprite2D = side4;
                    showquestionglow[i].sprite2D = side4;
                }
                else if (mainorblabel[i].text == "5")
                {
                    mainorb[i].sprite2D = side5;
                    mainorbglow[i].sprite2D = side5;
                    showquestionorb[i].sprite2D = side5;
                    showquestionglow[i].sprite2D = side5;
                }
                else if (mainorblabel[i].text == "6")
                {
                    mainorb[i].sprite2D = side6;
                    mainorbglow[i].sprite2D = side6;
                    showquestionorb[i].sprite2D = side6;
                    showquestionglow[i].sprite2D = side6;
                }

                if (showanswerlabel[i].text == "1")
                {
                    showanswerorb[i].sprite2D = side0;
                    showanswerglow[i].sprite2D = side0;

                }
                else if (showanswerlabel[i].text == "2")
                {
                    showanswerorb[i].sprite2D = side2;
                    showanswerglow[i].sprite2D = side2;
                }
                else if (showanswerlabel[i].text == "3")
                {
                    showanswerorb[i].sprite2D = side3;
                    showanswerglow[i].sprite2D = side3;
                }
                else if (showanswerlabel[i].text == "4")
                {
                    showanswerorb[i].sprite2D = side4;
                    showanswerglow[i].sprite2D = side4;
                }
                else if (showanswerlabel[i].text == "5")
                {
                    showanswerorb[i].sprite2D = side5;
                    showanswerglow[i].sprite2D = side5;
                }
                else if (showanswerlabel[i].text == "6")
                {
                    showanswerorb[i].sprite2D = side6;
                    showanswerglow[i].sprite2D = side6;
                }

            }

            // Choice faces are read after the removed answers were copied onto rand1 (and rand2),
            // so those orbs show the correct die.
            for (int i = 0; i <= 5; i++)
            {
                if (choiceorblabel[i].text == "1")
                {
                    choiceorb[i].sprite2D = side0;
                    choiceorbglow[i].sprite2D = side0;

                }
                else if (choiceorblabel[i].text == "2")
                {
                    choiceorb[i].sprite2D = side2;
                    choiceorbglow[i].sprite2D = side2;
                }
                else if (choiceorblabel[i].text == "3")
                {
                    choiceorb[i].sprite2D = side3;
                    choiceorbglow[i].sprite2D = side3;
                }
                else if (choiceorblabel[i].text == "4")
                {
                    choiceorb[i].sprite2D = side4;
                    choiceorbglow[i].sprite2D = side4;
                }
                else if (choiceorblabel[i].text == "5")
                {
                    choiceorb[i].sprite2D = side5;
                    choiceorbglow[i].sprite2D = side5;
                }
                else if (choiceorblabel[i].text == "6")
                {
                    choiceorb[i].sprite2D = side6;
                    choiceorbglow[i].sprite2D = side6;
                }
            }
        }

        // The adaptive manager is told the question is ready only after the whole layout,
        // including the blanked slots, is complete.
        if (GameSetting.IsAdaptiveLearningMode())
        {

            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();

        }

        // Restarts hint timing and reopens submission for the new question.
        handbool = true;
        submit = false;
    }

    /// <summary>
    /// Lays out the tutorial question, which GetCurrentQuestion returns during TUTORIAL status,
    /// then shows overlay 0. GoToNextTutorialStep leaves tutorialIndex at 1.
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

    /* 
 * This function executes during the submission answer process when the user is submitting an answer.
 * It can be used to play some animation such as flashing red/green colour or moving the image to indicate correctness.
 * 
 * See Also: OnSubmitButtonClicked(), SubmitAnswer()
 */
    protected override void RunSubmittingAnswer()
    {
        StartCoroutine(RunAnimationOfSubmittingAnswer());
    }

    /// <summary>
    /// Tutorial submissions use a separate coroutine. It checks only the three middle slots and
    /// routes back into the tutorial overlays.
    /// </summary>
    protected override void RunSubmittingAnswerForTutorial()
    {
        StartCoroutine(RunAnimationOfSubmittingAnswerDuringTutorial());
    }
    /*
     * This function is executed when the question changes.
     * It can be used to play some animtaion of a new question reveal.
     */
    protected override void RunNextQuestionAnimation()
    {
        // A new question is laid out without a reveal animation. The wrong-answer tutorial path
        // also calls this to reset the board.
        InitializeQuestion();
    }

    /* 
     * This function is used to generate data for a mock example question.
     * The current DDR algorithm uses this function to generate a tutorial question example.
     * 
     * Script Execution Order: Awake -> Start -> OnEnable -> SetUpGame -> OnStart -> Dummy Data
     * See Also: GetCurrentQuestion()
     */
    protected override void GenerateDummyQuestions()
    {

        // Five placeholder questions with difficulties "1" to "5". Only id, question and
        // difficulty are set, so their number_ and color_ fields stay null.
        dummyQuestionList = new List<ResponseQuestion_P121>();

        ResponseQuestion_P121 temp = new ResponseQuestion_P121();
        temp.id = "1";
        temp.question = "3";
        temp.difficulty = "1";
        dummyQuestionList.Add(temp);

        ResponseQuestion_P121 temp1 = new ResponseQuestion_P121();
        temp1.id = "2";
        temp1.question = "6";
        temp1.difficulty = "2";
        dummyQuestionList.Add(temp1);


        ResponseQuestion_P121 temp2 = new ResponseQuestion_P121();
        temp2.id = "3";
        temp2.question = "2";
        temp2.difficulty = "3";
        dummyQuestionList.Add(temp2);


        ResponseQuestion_P121 temp3 = new ResponseQuestion_P121();
        temp3.id = "4";
        temp3.question = "7";
        temp3.difficulty = "4";
        dummyQuestionList.Add(temp3);


        ResponseQuestion_P121 temp4 = new ResponseQuestion_P121();
        temp4.id = "5";
        temp4.question = "5";
        temp4.difficulty = "5";
        dummyQuestionList.Add(temp4);

    }


    // Update is called once per frame
    void Update()
    {
        // Submit is offered only when every slot entry is non-empty and no submission is in
        // progress. For example, with the tutorial numbers and r1 = 1, answerstring is ["0", "",
        // "1", "3", "0"], and the button stays grey until entry 1 is set again.
        if (answerstring[0] != string.Empty && answerstring[1] != string.Empty && answerstring[2] != string.Empty && answerstring[3] != string.Empty && answerstring[4] != string.Empty)
        {
            if (!submit)
            {
                submitcollider.enabled = true;
                submitbutton.color = new Vector4(1f, 1f, 1f, 1f);
                // Without this flag, the normal sprite would be reassigned every frame while the
                // button is enabled.
                if (!buttonup)
                {
                    submitbutton.sprite2D = submitbutton.GetComponent<UIButton>().normalSprite2D;
                    buttonup = true;
                }
            }
        }
        else
        {
            // Any empty slot dims the button to about 68% grey with the pressed sprite and
            // disables its collider. buttonup is cleared so the normal sprite is restored once on
            // the next enable.
            submitcollider.enabled = false;
            submitbutton.color = new Vector4(0.682f, 0.682f, 0.682f, 1f);
            submitbutton.sprite2D = submitbutton.GetComponent<UIButton>().pressedSprite2D;
            buttonup = false;
        }
        // Idle hint: at level 1 the hand appears after 5 s, at other levels after 10 s, and the
        // timer resets each time. At level 1 the 5 s branch always fires first, so the 10 s branch
        // never applies there.
        if (handbool is true)
        {
            handtimer += Time.deltaTime;
            if (handtimer >= 5f && AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 1)
            {
                handtimer = 0;
                hand.SetActive(true);

            }
            else if (handtimer >= 10f)
            {
                handtimer = 0;
                hand.SetActive(true);
            }
        }
    }



    private IEnumerator RunAnimationOfInitializingQuestion()
    {
        yield return null;
    }

    /// <summary>
    /// Judges a normal or adaptive submission. It locks input, copies the placed orbs onto their
    /// slots, and compares all five slots with the question. It then plays feedback, records a
    /// readable answer string, and waits for the feedback to finish. After that it updates the
    /// progress bar and, in normal mode, the score and the next step.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswer()
    {

        bool isAnswerCorrect = false;
        // The answer text starts empty, so the colour and number terms below can be appended to
        // it.
        var userAnswer = new JsonAnswer();
        userAnswer.answer = string.Empty;
        var _currentQuestion = GetCurrentQuestion();
        // Locking comes first, so Update cannot re-enable submit and no hint appears while the
        // coroutine runs.
        submit = true;
        submitcollider.enabled = false;
        handbool = false;
        hand.SetActive(false);
        feedbackballanim.enabled = true;



        // In the three-slot layout, removing the leading "0" and appending another shifts slots 1
        // to 3 down to entries 0 to 2, lining them up with number_1 to number_3. Entries 3 and 4
        // are then both "0". The five-field check below passes only if the question's number_4,
        // number_5, color_4 and color_5 are also "0".
        if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 1 || AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 2 || AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 3)
        {
            showquestionpedastel1.SetActive(false);
            showquestionpedastel5.SetActive(false);
            answerstring.RemoveAt(0);
            answerstring.Add("0");
            answercolor.RemoveAt(0);
            answercolor.Add("0");
            // Only chosenorb[0] is drawn back onto the board. Its answerpos names the main slot it
            // was dropped on, and its ball index picks the choice orb whose colours are copied. A
            // placement on slot 0 or 4 is not redrawn in this branch.
            if (chosenorb[0].answerpos == 1)
            {
                mainorb[1].color = choiceorb[chosenorb[0].ball].color;
                mainorbglow[1].color = choiceorbglow[chosenorb[0].ball].color;
                mainorbtouchglow[1].color = choiceorbtouchglow[chosenorb[0].ball].color;
                mainorblabel[1].text = chosenorb[0].ballnumber;
                mainorb[1].gameObject.SetActive(true);
            }
            if (chosenorb[0].answerpos == 2)
            {
                mainorb[2].color = choiceorb[chosenorb[0].ball].color;
                mainorbglow[2].color = choiceorbglow[chosenorb[0].ball].color;
                mainorbtouchglow[2].color = choiceorbtouchglow[chosenorb[0].ball].color;
                mainorblabel[2].text = chosenorb[0].ballnumber;
                mainorb[2].gameObject.SetActive(true);
            }
            if (chosenorb[0].answerpos == 3)
            {
                mainorb[3].color = choiceorb[chosenorb[0].ball].color;
                mainorbglow[3].color = choiceorbglow[chosenorb[0].ball].color;
                mainorbtouchglow[3].color = choiceorbtouchglow[chosenorb[0].ball].color;
                mainorblabel[3].text = chosenorb[0].ballnumber;
                mainorb[3].gameObject.SetActive(true);
            }
            // The dragged orb is hidden once its look has been copied onto the main slot.
            chosenorb[0].gameObject.SetActive(false);
        }
        else
        {
            showquestionpedastel1.SetActive(true);
            showquestionpedastel5.SetActive(true);
            // In the five-slot layout both chosen orbs are redrawn on the slots given by their
            // answerpos, so chosenorb must hold at least two entries here.
            if (chosenorb[0].answerpos == 0)
            {
                mainorb[0].color = choiceorb[chosenorb[0].ball].color;
                mainorbglow[0].color = choiceorbglow[chosenorb[0].ball].color;
                mainorbtouchglow[0].color = choiceorbtouchglow[chosenorb[0].ball].color;
                mainorblabel[0].text = chosenorb[0].ballnumber;
                mainorb[0].gameObject.SetActive(true);
            }
            if (chosenorb[0].answerpos == 1)
            {
                mainorb[1].color = choiceorb[chosenorb[0].ball].color;
                mainorbglow[1].color = choiceorbglow[chosenorb[0].ball].color;
                mainorbtouchglow[1].color = choiceorbtouchglow[chosenorb[0].ball].color;
                mainorblabel[1].text = chosenorb[0].ballnumber;
                mainorb[1].gameObject.SetActive(true);
            }
            if (chosenorb[0].answerpos == 2)
            {
                mainorb[2].color = choiceorb[chosenorb[0].ball].color;
                mainorbglow[2].color = choiceorbglow[chosenorb[0].ball].color;
                mainorbtouchglow[2].color = choiceorbtouchglow[chosenorb[0].ball].color;
                mainorblabel[2].text = chosenorb[0].ballnumber;
                mainorb[2].gameObject.SetActive(true);
            }
            if (chosenorb[0].answerpos == 3)
            {
                mainorb[3].color = choiceorb[chosenorb[0].ball].color;
                mainorbglow[3].color = choiceorbglow[chosenorb[0].ball].color;
                mainorbtouchglow[3].color = choiceorbtouchglow[chosenorb[0].ball].color;
                mainorblabel[3].text = chosenorb[0].ballnumber;
                mainorb[3].gameObject.SetActive(true);
            }
            if (chosenorb[0].answerpos == 4)
            {
                mainorb[4].color = choiceorb[chosenorb[0].ball].color;
                mainorbglow[4].color = choiceorbglow[chosenorb[0].ball].color;
                mainorbtouchglow[4].color = choiceorbtouchglow[chosenorb[0].ball].color;
                mainorblabel[4].text = chosenorb[0].ballnumber;
                mainorb[4].gameObject.SetActive(true);
            }
            if (chosenorb[1].answerpos == 0)
            {
                mainorb[0].color = choiceorb[chosenorb[1].ball].color;
                mainorbglow[0].color = choiceorbglow[chosenorb[1].ball].color;
                mainorbtouchglow[0].color = choiceorbtouchglow[chosenorb[1].ball].color;
                mainorblabel[0].text = chosenorb[1].ballnumber;
                mainorb[0].gameObject.SetActive(true);
            }
            if (chosenorb[1].answerpos == 1)
            {
                mainorb[1].color = choiceorb[chosenorb[1].ball].color;
                mainorbglow[1].color = choiceorbglow[chosenorb[1].ball].color;
                mainorbtouchglow[1].color = choiceorbtouchglow[chosenorb[1].ball].color;
                mainorblabel[1].text = chosenorb[1].ballnumber;
                mainorb[1].gameObject.SetActive(true);
            }
            if (chosenorb[1].answerpos == 2)
            {
                mainorb[2].color = choiceorb[chosenorb[1].ball].color;
                mainorbglow[2].color = choiceorbglow[chosenorb[1].ball].color;
                mainorbtouchglow[2].color = choiceorbtouchglow[chosenorb[1].ball].color;
                mainorblabel[2].text = chosenorb[1].ballnumber;
                mainorb[2].gameObject.SetActive(true);
            }
            if (chosenorb[1].answerpos == 3)
            {
                mainorb[3].color = choiceorb[chosenorb[1].ball].color;
                mainorbglow[3].color = choiceorbglow[chosenorb[1].ball].color;
                mainorbtouchglow[3].color = choiceorbtouchglow[chosenorb[1].ball].color;
                mainorblabel[3].text = chosenorb[1].ballnumber;
                mainorb[3].gameObject.SetActive(true);
            }
            if (chosenorb[1].answerpos == 4)
            {
                mainorb[4].color = choiceorb[chosenorb[1].ball].color;
                mainorbglow[4].color = choiceorbglow[chosenorb[1].ball].color;
                mainorbtouchglow[4].color = choiceorbtouchglow[chosenorb[1].ball].color;
                mainorblabel[4].text = chosenorb[1].ballnumber;
                mainorb[4].gameObject.SetActive(true);
            }
        }

        //check whether the user has submit correct answer
        if (answerstring[0] == _currentQuestion.number_1 && answerstring[1] == _currentQuestion.number_2 && answerstring[2] == _currentQuestion.number_3 && answerstring[3] == _currentQuestion.number_4 && answerstring[4] == _currentQuestion.number_5 && answercolor[0] == _currentQuestion.color_1 && answercolor[1] == _currentQuestion.color_2 && answercolor[2] == _currentQuestion.color_3 && answercolor[3] == _currentQuestion.color_4 && answercolor[4] == _currentQuestion.color_5)
        {
            // An answer is correct only when every slot's number and colour code equal the
            // question's, compared as strings. A decoy that happens to share the removed orb's
            // number and colour therefore also counts as correct.
            isAnswerCorrect = true;
        }
        if (isAnswerCorrect)
        {
            // The win sound and score increment happen immediately. The 3-ball or 5-ball clip
            // follows the same level split as the layout.
            GetSoundManager().PlaySoundEffect(winningSoundClip);
            IncreaseUserCorrectCount();

            if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 1 || AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 2 || AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 3)
            {
                feedbackballanim.Play("3ballwin", 0, 0f);
            }
            else
            {
                feedbackballanim.Play("5ballwin", 0, 0f);
            }

            foreach (var orb in chosenorb)
            {

                orb.gameObject.SetActive(false);
            }

            // Timing: 0.5 s after the clip starts the slot orbs are hidden, and 3 s later the
            // correct sound and ShowCorrect follow.
            yield return new WaitForSeconds(0.5f);

            mainorb[0].gameObject.SetActive(false);
            mainorb[1].gameObject.SetActive(false);
            mainorb[2].gameObject.SetActive(false);
            mainorb[3].gameObject.SetActive(false);
            mainorb[4].gameObject.SetActive(false);

            yield return new WaitForSeconds(3f);
            GetSoundManager().PlaySoundEffect(correctsound);
            ShowCorrect();

            userAnswer.correct = "1";
            userAnswer.question_id = _currentQuestion.id;



            // The recorded answer lists each slot as a colour name and number. Levels 1 and 2
            // write "a ± b = c", with + when a < c and - otherwise; for example, slots 2 (B), 1
            // (R), 3 (P) give "Blue 2 + Red 1 = Purple 3". int.Parse throws if a compared entry is
            // not numeric.
            if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 1 || AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 2)
            {
                for (int i = 0; i <= 2; i++)
                {
                    if (answercolor[i] == "R")
                    {
                        userAnswer.answer += "Red ";
                    }
                    if (answercolor[i] == "B")
                    {
                        userAnswer.answer += "Blue ";
                    }
                    if (answercolor[i] == "P")
                    {
                        userAnswer.answer += "Purple ";
                    }
                    if (answercolor[i] == "O")
                    {
                        userAnswer.answer += "Orange ";
                    }
                    if (answercolor[i] == "Y")
                    {
                        userAnswer.answer += "Yellow ";
                    }
                    if (answercolor[i] == "G")
                    {
                        userAnswer.answer += "Green ";
                    }
                    if (i == 0)
                    {
                        if (int.Parse(answerstring[0]) < int.Parse(answerstring[2]))
                        {
                            userAnswer.answer += answerstring[i] + " + ";
                        }
                        else
                        {
                            userAnswer.answer += answerstring[i] + " - ";
                        }
                    }
                    else if (i == 1)
                    {
                        userAnswer.answer += answerstring[i] + " = ";
                    }
                    else
                    {
                        userAnswer.answer += answerstring[i];
                    }
                }
            }
            // Level 3 writes "a = b ± c", using - when a < b and + otherwise. For example, 5, 3, 2
            // gives "5 = 3 + 2" and 3, 5, 2 gives "3 = 5 - 2" (colour names omitted).
            if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 3)
            {
                for (int i = 0; i <= 2; i++)
                {
                    if (answercolor[i] == "R")
                    {
                        userAnswer.answer += "Red ";
                    }
                    if (answercolor[i] == "B")
                    {
                        userAnswer.answer += "Blue ";
                    }
                    if (answercolor[i] == "P")
                    {
                        userAnswer.answer += "Purple ";
                    }
                    if (answercolor[i] == "O")
                    {
                        userAnswer.answer += "Orange ";
                    }
                    if (answercolor[i] == "Y")
                    {
                        userAnswer.answer += "Yellow ";
                    }
                    if (answercolor[i] == "G")
                    {
                        userAnswer.answer += "Green ";
                    }
                    if (i == 0)
                    {
                        userAnswer.answer += answerstring[i] + " = ";
                    }
                    else if (i == 1)
                    {
                        if (int.Parse(answerstring[0]) < int.Parse(answerstring[1]))
                        {
                            userAnswer.answer += answerstring[i] + " - ";
                        }
                        else
                        {
                            userAnswer.answer += answerstring[i] + " + ";
                        }
                    }
                    else
                    {
                        userAnswer.answer += answerstring[i];
                    }
                }
            }
            // Levels 4 and 5 record two equations joined by " , ". The first covers slots 0 to 2
            // as at levels 1 and 2. The second covers slots 2 to 4, with + when slot 2 < slot 4,
            // so slot 2 appears in both. For example, 2, 1, 3, 2, 1 gives "2 + 1 = 3 , 3 - 2 = 1"
            // (colour names omitted).
            if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 4 || AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 5)
            {

                for (int i = 0; i <= 2; i++)
                {
                    if (answercolor[i] == "R")
                    {
                        userAnswer.answer += "Red ";
                    }
                    if (answercolor[i] == "B")
                    {
                        userAnswer.answer += "Blue ";
                    }
                    if (answercolor[i] == "P")
                    {
                        userAnswer.answer += "Purple ";
                    }
                    if (answercolor[i] == "O")
                    {
                        userAnswer.answer += "Orange ";
                    }
                    if (answercolor[i] == "Y")
                    {
                        userAnswer.answer += "Yellow ";
                    }
                    if (answercolor[i] == "G")
                    {
                        userAnswer.answer += "Green ";
                    }
                    if (i == 0)
                    {
                        if (int.Parse(answerstring[0]) < int.Parse(answerstring[2]))
                        {
                            userAnswer.answer += answerstring[i] + " + ";
                        }
                        else
                        {
                            userAnswer.answer += answerstring[i] + " - ";
                        }
                    }
                    else if (i == 1)
                    {
                        userAnswer.answer += answerstring[i] + " = ";
                    }
                    else
                    {
                        userAnswer.answer += answerstring[i];
                    }
                }
                userAnswer.answer += " , ";
                for (int i = 2; i <= 4; i++)
                {
                    if (answercolor[i] == "R")
                    {
                        userAnswer.answer += "Red ";
                    }
                    if (answercolor[i] == "B")
                    {
                        userAnswer.answer += "Blue ";
                    }
                    if (answercolor[i] == "P")
                    {
                        userAnswer.answer += "Purple ";
                    }
                    if (answercolor[i] == "O")
                    {
                        userAnswer.answer += "Orange ";
                    }
                    if (answercolor[i] == "Y")
                    {
                        userAnswer.answer += "Yellow ";
                    }
                    if (answercolor[i] == "G")
                    {
                        userAnswer.answer += "Green ";
                    }
                    if (i == 2)
                    {
                        if (int.Parse(answerstring[2]) < int.Parse(answerstring[4]))
                        {
                            userAnswer.answer += answerstring[i] + " + ";
                        }
                        else
                        {
                            userAnswer.answer += answerstring[i] + " - ";
                        }
                    }
                    else if (i == 3)
                    {
                        userAnswer.answer += answerstring[i] + " = ";
                    }
                    else
                    {
                        userAnswer.answer += answerstring[i];
                    }
                }
            }

            // Stores the correct flag, question id and answer text built above.
            AddUserAnswerIntoList(userAnswer);

        }
        else
        {
            // Wrong answers follow the same hide-and-wait timing, then ShowWrong, and a further
            // 2.5 s pass before the answer is recorded.
            GetSoundManager().PlaySoundEffect(losingSoundClip);

            if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 1 || AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 2 || AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 3)
            {
                feedbackballanim.Play("3ballfail", 0, 0f);
            }
            else
            {
                feedbackballanim.Play("5ballfail", 0, 0f);
            }
            foreach (var orb in chosenorb)
            {

                orb.gameObject.SetActive(false);
            }

            yield return new WaitForSeconds(0.5f);
            mainorb[0].gameObject.SetActive(false);
            mainorb[1].gameObject.SetActive(false);
            mainorb[2].gameObject.SetActive(false);
            mainorb[3].gameObject.SetActive(false);
            mainorb[4].gameObject.SetActive(false);

            yield return new WaitForSeconds(3f);
            GetSoundManager().PlaySoundEffect(wrongsound);
            ShowWrong();
            yield return new WaitForSeconds(2.5f);
            userAnswer.correct = "0";
            userAnswer.question_id = _currentQuestion.id;

            // For wrong answers the operators are fixed rather than compared. Levels 1 and 2 write
            // "a + b = c", level 3 writes "a = b + c", and levels 4 and 5 write "a + b = c , c + d
            // = e". No int.Parse is done, so non-numeric entries cannot throw here.
            if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 1 || AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 2)
            {
                for (int i = 0; i <= 2; i++)
                {
                    if (answercolor[i] == "R")
                    {
                        userAnswer.answer += "Red ";
                    }
                    if (answercolor[i] == "B")
                    {
                        userAnswer.answer += "Blue ";
                    }
                    if (answercolor[i] == "P")
                    {
                        userAnswer.answer += "Purple ";
                    }
                    if (answercolor[i] == "O")
                    {
                        userAnswer.answer += "Orange ";
                    }
                    if (answercolor[i] == "Y")
                    {
                        userAnswer.answer += "Yellow ";
                    }
                    if (answercolor[i] == "G")
                    {
                        userAnswer.answer += "Green ";
                    }
                    if (i == 0)
                    {
                        userAnswer.answer += answerstring[i] + " + ";
                    }
                    else if (i == 1)
                    {
                        userAnswer.answer += answerstring[i] + " = ";
                    }
                    else
                    {
                        userAnswer.answer += answerstring[i];
                    }
                }
            }
            if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 3)
            {
                for (int i = 0; i <= 2; i++)
                {
                    if (answercolor[i] == "R")
                    {
                        userAnswer.answer += "Red ";
                    }
                    if (answercolor[i] == "B")
                    {
                        userAnswer.answer += "Blue ";
                    }
                    if (answercolor[i] == "P")
                    {
                        userAnswer.answer += "Purple ";
                    }
                    if (answercolor[i] == "O")
                    {
                        userAnswer.answer += "Orange ";
                    }
                    if (answercolor[i] == "Y")
                    {
                        userAnswer.answer += "Yellow ";
                    }
                    if (answercolor[i] == "G")
                    {
                        userAnswer.answer += "Green ";
                    }
                    if (i == 0)
                    {
                        userAnswer.answer += answerstring[i] + " = ";
                    }
                    else if (i == 1)
                    {
                        userAnswer.answer += answerstring[i] + " + ";
                    }
                    else
                    {
                        userAnswer.answer += answerstring[i];
                    }
                }
            }
            if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 4 || AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 5)
            {

                for (int i = 0; i <= 2; i++)
                {
                    if (answercolor[i] == "R")
                    {
                        userAnswer.answer += "Red ";
                    }
                    if (answercolor[i] == "B")
                    {
                        userAnswer.answer += "Blue ";
                    }
                    if (answercolor[i] == "P")
                    {
                        userAnswer.answer += "Purple ";
                    }
                    if (answercolor[i] == "O")
                    {
                        userAnswer.answer += "Orange ";
                    }
                    if (answercolor[i] == "Y")
                    {
                        userAnswer.answer += "Yellow ";
                    }
                    if (answercolor[i] == "G")
                    {
                        userAnswer.answer += "Green ";
                    }
                    if (i == 0)
                    {
                        userAnswer.answer += answerstring[i] + " + ";
                    }
                    else if (i == 1)
                    {
                        userAnswer.answer += answerstring[i] + " = ";
                    }
                    else
                    {
                        userAnswer.answer += answerstring[i];
                    }
                }
                userAnswer.answer += " , ";
                for (int i = 2; i <= 4; i++)
                {
                    if (answercolor[i] == "R")
                    {
                        userAnswer.answer += "Red ";
                    }
                    if (answercolor[i] == "B")
                    {
                        userAnswer.answer += "Blue ";
                    }
                    if (answercolor[i] == "P")
                    {
                        userAnswer.answer += "Purple ";
                    }
                    if (answercolor[i] == "O")
                    {
                        userAnswer.answer += "Orange ";
                    }
                    if (answercolor[i] == "Y")
                    {
                        userAnswer.answer += "Yellow ";
                    }
                    if (answercolor[i] == "G")
                    {
                        userAnswer.answer += "Green ";
                    }
                    if (i == 2)
                    {
                        userAnswer.answer += answerstring[i] + " + ";
                    }
                    else if (i == 3)
                    {
                        userAnswer.answer += answerstring[i] + " = ";
                    }
                    else
                    {
                        userAnswer.answer += answerstring[i];
                    }
                }
            }
            AddUserAnswerIntoList(userAnswer);

            // After 1.45 s the panel slides in from x = 2000 to 0. It stays for its tween duration
            // plus 0.25 s and a further 2 s, then slides to x = -2000 and is hidden once that
            // tween finishes.
            yield return new WaitForSeconds(1.45f);

            correctAnsDisplay.panel.gameObject.SetActive(true);
            correctAnsDisplay.corrAnsUi_TweenPos().from = new Vector2(2000, 0);
            correctAnsDisplay.corrAnsUi_TweenPos().to = Vector2.zero;
            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();
            yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration + 0.25f);

            yield return new WaitForSeconds(2);
            correctAnsDisplay.corrAnsUi_TweenPos().from = Vector2.zero;
            correctAnsDisplay.corrAnsUi_TweenPos().to = new Vector2(-2000, 0);
            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();
            yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration);

            correctAnsDisplay.panel.gameObject.SetActive(false);

        }



        // Shared tail for both outcomes. Normal mode waits a fixed 1.5 s more, while adaptive mode
        // polls each frame until the feedback controller stops animating; the do-while yields at
        // least one frame even when nothing is playing.
        yield return new WaitForSeconds(0.5f);

        if (GameSetting.IsNormalGameMode())
        {
            // this one is for being able to see the feedback ball animation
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
        // response update
        UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);

        // Only normal mode advances from here. The score update finishes first; then an accuracy
        // game resets the correct count and ends on a wrong answer, and any other case goes on to
        // the next question. Adaptive mode advances through the callbacks registered in SetUpGame.
        if (GameSetting.IsNormalGameMode())
        {
            yield return StartCoroutine(UpdateUserScore());

            ////////////////////////if its wrong end game mode
            if (!isAnswerCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
            {
                ResetUserCorrectCount();
                EndGame();
            }
            else
            {
                ////////////////////the next question
                NextQuestion();
            }
        }
    }

    /// <summary>
    /// Judges the tutorial question. After one frame it shifts the slot lists as in the three-slot
    /// layout and compares only entries 0 to 2 with number_1 to number_3 and color_1 to color_3. A
    /// correct answer plays the win sequence and jumps to the success overlay; a wrong one shows
    /// ShowWrong, returns to overlay 1 and rebuilds the board.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        bool isAnswerCorrect = false;
        submit = true;
        submitcollider.enabled = false;

        yield return null;

        var _currentQuestion = GetCurrentQuestion();

        // Unlike the main coroutine, this shift does not redraw the placed orb on its slot first.
        answerstring.RemoveAt(0);
        answerstring.Add("0");
        answercolor.RemoveAt(0);
        answercolor.Add("0");
        feedbackballanim.enabled = true;

        //check whether the user has submit correct answer
        if (answerstring[0] == _currentQuestion.number_1 && answerstring[1] == _currentQuestion.number_2 && answerstring[2] == _currentQuestion.number_3 && answercolor[0] == _currentQuestion.color_1 && answercolor[1] == _currentQuestion.color_2 && answercolor[2] == _currentQuestion.color_3)
        {
            isAnswerCorrect = true;
        }


        if (isAnswerCorrect)
        {
            GetSoundManager().PlaySoundEffect(winningSoundClip);
            // The 3-ball clip is used unconditionally because the tutorial always uses the
            // three-slot layout.
            feedbackballanim.Play("3ballwin");
            foreach (var orb in chosenorb)
            {
                orb.gameObject.SetActive(false);
            }

            yield return new WaitForSeconds(0.5f);

            mainorb[0].gameObject.SetActive(false);
            mainorb[1].gameObject.SetActive(false);
            mainorb[2].gameObject.SetActive(false);
            mainorb[3].gameObject.SetActive(false);
            mainorb[4].gameObject.SetActive(false);

            yield return new WaitForSeconds(3f);
            ShowCorrect();
            yield return new WaitForSeconds(2.5f);

            //make page flick back to initial state, 0.5s delay
            transition.SetActive(false);
            transition.SetActive(true);
            yield return new WaitForSeconds(.5f);

            NextQuestion();

            //goes to tutorialsucess
            tutorialIndex = 8;
            // With tutorialIndex at 8, GoToNextTutorialStep shows overlay 8 if the list holds more
            // than eight entries. Otherwise it ends the tutorial and starts the game. It acts only
            // while the status is TUTORIAL.
            tutorialsuccess.SetActive(true);
            GoToNextTutorialStep();
        }
        else
        {
            GetSoundManager().PlaySoundEffect(losingSoundClip);

            ShowWrong();
            yield return new WaitForSeconds(2.5f);

            //make page flick back to initial state, 0.5s delay
            transition.SetActive(false);
            transition.SetActive(true);
            yield return new WaitForSeconds(.5f);

            //goes back to the first tutorial step
            tutorialIndex = 1;
            // With tutorialIndex at 1, this shows overlay 1 and advances the index to 2.
            GoToNextTutorialStep();

            // InitializeQuestion restores the slot lists altered by the shift above and blanks a
            // random middle slot again, giving the player another attempt.
            playedtutorial = true;
            RunNextQuestionAnimation();

        }
    }

    private IEnumerator RunAnimationOfShowingNextQuestion()
    {
        yield return null;
    }

    /// <summary>
    /// Hides every overlay, shows the one at tutorialIndex, then increments the index. When the
    /// index is past the end of the list, it shows the success object, starts the game and lays out
    /// a question. Nothing happens outside TUTORIAL status.
    /// </summary>
    public void GoToNextTutorialStep()
    {
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            foreach (GameObject tutorialStepObject in tutorialStepObjectList)
            {
                tutorialStepObject.SetActive(false);
            }

            if (this.tutorialIndex < tutorialStepObjectList.Count)
            {
                tutorialStepObjectList[this.tutorialIndex].SetActive(true);
            }
            else
            {
                Debug.Log(this.tutorialIndex.ToString() + "gg");
                tutorialsuccess.SetActive(true);
                //end of tutorial
                //continue to game
                StartGame();
                InitializeQuestion();
            }
            ++this.tutorialIndex;
        }
    }

    /// <summary>
    /// Top-level JSON envelope; its data member holds the question lists.
    /// </summary>
    public class JsonResponse_P121 : JsonResponse
    {
        public ResponseData_P121 data { get; set; }
    }

    /// <summary>
    /// questions is the flat list indexed in normal mode, and all_questions groups questions by
    /// difficulty string for adaptive mode.
    /// </summary>
    public class ResponseData_P121 : ResponseData
    {
        public List<ResponseQuestion_P121> questions { get; set; }
        public List<ResponseQuestion_P121_Question> all_questions { get; set; }
    }

    /// <summary>
    /// One difficulty group. DeserializeObjectFromJson needs its difficulty to parse as an int and
    /// to be unique across groups.
    /// </summary>
    public class ResponseQuestion_P121_Question
    {
        public string difficulty { get; set; }
        public List<ResponseQuestion_P121> questions { get; set; }
    }

    /// <summary>
    /// The five slot values as parallel colour-code and number strings. Colour codes are matched
    /// against B, Y, G, P, O and R, and in shape mode the numbers "1" to "6" select die faces.
    /// </summary>
    public class ResponseQuestion_P121 : ResponseQuestion
    {
        public string color_1;
        public string number_1;
        public string color_2;
        public string number_2;
        public string color_3;
        public string number_3;
        public string color_4;
        public string number_4;
        public string color_5;
        public string number_5;


    }


}
