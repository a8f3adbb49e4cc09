/*
 * Runs a six-orb puzzle round: each question supplies six colour codes and six numbers, two of the
 * six main orbs are hidden, and their values are copied into two random choice orbs among random
 * decoys. InitializeQuestion fills the label, colour and answer lists from GetCurrentQuestion,
 * which draws from the normal question list, the adaptive-learning difficulty buckets, the dummy
 * list or a built-in tutorial question. Update watches answerstring, enables the submit button
 * only while all six entries are non-empty, and times the hint hand. On submit, a coroutine copies
 * the two placed orbs into their main slots, compares answerstring and answercolor with the
 * question, plays feedback, then records the answer and advances or moves the tutorial on through
 * GoToNextTutorialStep. In adaptive mode new questions arrive through the InitializeQuestion
 * callbacks set in SetUpGame, since the submit coroutine calls NextQuestion only in normal mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Fills the override hooks of GameManager_ZapZapMath for this puzzle; the base class decides when
/// each hook runs, and this class keeps the per-round orb state in the parallel lists below.
/// </summary>
public class GameManager_P110_AL : GameManager_ZapZapMath
{
    #region Json Getter and Setter
    /// <summary>
    /// Top-level JSON shape; data holds this game's question payload and is handed to the
    /// adaptive-learning manager and to GetQuestionResponseData.
    /// </summary>
    public class JsonResponse_P110 : JsonResponse
    {
        public ResponseData_P110 data { get; set; }
    }

    /// <summary>
    /// questions is read by position in normal mode, while all_questions groups questions into
    /// difficulty buckets for adaptive mode.
    /// </summary>
    public class ResponseData_P110 : ResponseData
    {
        public List<ResponseQuestion_P110> questions { get; set; }

        public List<ResponseQuestion_P110_Question> all_questions { get; set; }
    }

    /// <summary>
    /// difficulty is integer text: DeserializeObjectFromJson parses it with int.Parse, but
    /// GetQuestions matches it as exact text, so "05" would parse to key 5 yet never match the
    /// lookup string "5".
    /// </summary>
    public class ResponseQuestion_P110_Question
    {
        public string difficulty { get; set; }

        public List<ResponseQuestion_P110> questions { get; set; }
    }

    /// <summary>
    /// Holds six slots, each a colour code and a number as text; slot n lands in list index n-1 of
    /// the main orb lists, and the colour codes read here are B, Y, G, P, O and R.
    /// </summary>
    public class ResponseQuestion_P110 : ResponseQuestion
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

        public string color_6;
        public string number_6;
    }


    #endregion

    /// <summary>
    /// Null until DeserializeObjectFromJson runs; GetCurrentQuestion, GetQuestions and
    /// GetQuestionResponseData all dereference it, so they depend on deserialization having
    /// happened first.
    /// </summary>
    private JsonResponse_P110 questionData;
    /// <summary>
    /// Built by GenerateDummyQuestions and read by GetCurrentQuestion only when useDummyData is
    /// set.
    /// </summary>
    private List<ResponseQuestion_P110> dummyQuestionList;


    /// <summary>
    /// Index of the next tutorial step to show; GoToNextTutorialStep shows the step at this index
    /// and then increments it.
    /// </summary>
    private int tutorialIndex = 0;

    public List<GameObject> tutorialStepObjectList = new List<GameObject>();

    public AudioClip correctsound;
    public AudioClip wrongsound;

    public Animator feedbackballanim;
    public UI2DSprite submitbutton;

    public GameObject pedestal1, pedestal5;
    /// <summary>
    /// Choice-orb slots that receive the two hidden main values; both fall in 0..4 and differ from
    /// each other.
    /// </summary>
    private int rand1, rand2;
    /// <summary>
    /// Main-orb slots hidden this round; r1 falls in 0..2 and r2 is always greater than r1 and at
    /// most 4.
    /// </summary>
    private int r1, r2;

    /// <summary>
    /// Palettes indexed by colour code: B=0, Y=1, G=2, P=3, O=4, R=5, so each of the three lists
    /// needs at least six entries.
    /// </summary>
    public List<Color> maincolor = new List<Color>();
    public List<Color> glowcolor = new List<Color>();
    public List<Color> touchglowcolor = new List<Color>();

    /// <summary>
    /// The player's current six numbers: starts as the question's numbers with slots r1 and r2
    /// blanked, and Update keeps submit disabled while any entry is empty.
    /// </summary>
    public List<string> answerstring = new List<string>();
    /// <summary>
    /// Colour codes matching answerstring slot for slot, blanked at r1 and r2 the same way;
    /// compared against the question on submit and used to build the recorded answer text.
    /// </summary>
    public List<string> answercolor = new List<string>();
    /// <summary>
    /// A full copy of the question's colour codes that is never blanked, so the wrong-answer reveal
    /// can still paint every slot.
    /// </summary>
    public List<string> orbcolorcode = new List<string>();

    /// <summary>
    /// The main-orb lists are parallel and indexed by slot 0..5; each needs six entries because
    /// InitializeQuestion addresses indices up to 5.
    /// </summary>
    public List<UI2DSprite> mainorb = new List<UI2DSprite>();
    public List<UI2DSprite> mainorbglow = new List<UI2DSprite>();
    public List<UI2DSprite> mainorbtouchglow = new List<UI2DSprite>();
    public List<GameObject> mainorbshadow = new List<GameObject>();
    /// <summary>
    /// Choice-orb lists are indexed by choice position; OrbDrag_110_AL.ball is used as an index
    /// into them when a placed orb is copied to a main slot.
    /// </summary>
    public List<UI2DSprite> choiceorb = new List<UI2DSprite>();
    public List<UI2DSprite> choiceorbglow = new List<UI2DSprite>();
    public List<UI2DSprite> choiceorbtouchglow = new List<UI2DSprite>();
    public List<GameObject> choiceorbshadow = new List<GameObject>();

    public List<UILabel> mainorblabel = new List<UILabel>();
    public List<UILabel> choiceorblabel = new List<UILabel>();

    /// <summary>
    /// orblist[i] is paired with choice position i: InitializeQuestion writes the number and colour
    /// shown on choice i into orblist[i].ballnumber and ballcolor.
    /// </summary>
    public List<OrbDrag_110_AL> orblist = new List<OrbDrag_110_AL>();
    /// <summary>
    /// Submission reads chosenorb[0] and chosenorb[1], so it needs at least two entries;
    /// InitializeQuestion reactivates whatever is listed and then clears it.
    /// </summary>
    public List<OrbDrag_110_AL> chosenorb = new List<OrbDrag_110_AL>();

    /// <summary>
    /// A display copy of the puzzle, painted with the same colours as the main orbs and with slots
    /// r1 and r2 hidden.
    /// </summary>
    public List<UI2DSprite> showquestionorb = new List<UI2DSprite>();
    public List<UI2DSprite> showquestionglow = new List<UI2DSprite>();
    public List<UI2DSprite> showquestiontouchglow = new List<UI2DSprite>();
    public List<UILabel> showquestionlabel = new List<UILabel>();

    /// <summary>
    /// Painted only after a wrong answer, with every slot's true colour and number from the
    /// question.
    /// </summary>
    public List<UI2DSprite> showanswerorb = new List<UI2DSprite>();
    public List<UI2DSprite> showanswerglow = new List<UI2DSprite>();
    public List<UI2DSprite> showanswertouchglow = new List<UI2DSprite>();
    public List<UILabel> showanswerlabel = new List<UILabel>();

    public List<ParticleSystem> particle = new List<ParticleSystem>();

    /// <summary>
    /// Set once the submit sprite has been switched to its normal sprite, so Update swaps the
    /// sprite only once each time the button becomes enabled.
    /// </summary>
    private bool buttonup;
    public BoxCollider2D submitcollider, resetcollider;
    public GameObject transition, tutorialsuccess;

    /// <summary>
    /// submit stays true from a submission until the next InitializeQuestion, which stops Update
    /// from re-enabling the button mid-animation.
    /// </summary>
    public bool submit, input;
    /// <summary>
    /// Set after a failed tutorial attempt, before the replay question is laid out.
    /// </summary>
    public bool playedtutorial;

    private Vector3 submittextup;
    private Vector3 resettextup;

    /// <summary>
    /// Panel that slides the correct answer in and out after a wrong answer in the non-tutorial
    /// flow.
    /// </summary>
    public CorrectAnswerDisplay correctAnsDisplay;

    public float timer;
    public float timelimit;
    private string[] split;

    /// <summary>
    /// Stores the parsed response, then in adaptive mode hands it to the manager (online only) and
    /// reports how many questions each difficulty bucket holds.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P110>(jsonString);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            // The online setup receives the whole data block plus this game's total time; offline
            // play skips it but still reports bucket sizes below.
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, this.totalGameTime);
            }
            
            Dictionary<int, int> totalQuestionCountForDifficulties = new Dictionary<int, int>();
            for (int i = 0, max = questionData.data.all_questions.Count; i < max; i++)
            {
                // Keys come from int.Parse on the difficulty text, so a non-integer throws, and
                // Dictionary.Add throws on a repeated difficulty; for buckets "1" with 10
                // questions and "2" with 8 the result is {1:10, 2:8}.
                totalQuestionCountForDifficulties.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
            }
            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionCountForDifficulties);
        }
    }


    /// <summary>
    /// Linear scan returning the first bucket whose difficulty text equals the argument exactly;
    /// returns null when no bucket matches.
    /// </summary>
    private List<ResponseQuestion_P110> GetQuestions(string difficulty)
    {
        for (int i = 0, max = questionData.data.all_questions.Count; i < max; i++)
        {
            if (questionData.data.all_questions[i].difficulty == difficulty)
            {
                return questionData.data.all_questions[i].questions;
            }
        }

        return null;
    }


    /// <summary>
    /// Lets the base class read the shared ResponseData fields of the parsed payload.
    /// </summary>
    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// Picks the question source: outside the tutorial, dummy data wins, otherwise normal mode
    /// indexes the flat list and adaptive mode indexes a difficulty bucket; every other case falls
    /// through to the built-in question.
    /// </summary>
    protected ResponseQuestion_P110 GetCurrentQuestion()
    {
        if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
        {
            if (!useDummyData)
            {
                if (GameSetting.IsNormalGameMode())
                {
                    // The base class's current index must be within questions.Count or the indexer
                    // throws.
                    return questionData.data.questions[GetCurrentQuestionIndex()];
                }
                else if (GameSetting.IsAdaptiveLearningMode())
                {
                    int currentDifficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    // The manager's integer level is turned back into text to find the bucket, so
                    // the level must equal some bucket's difficulty text or the lookup returns
                    // null and the indexing below fails.
                    var listOfQuestionsInGivenDifficulty = GetQuestions(currentDifficulty.ToString());

                    int currentQuestionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    // The manager's per-bucket index selects the question; it must stay below the
                    // count reported in DeserializeObjectFromJson.
                    var q = listOfQuestionsInGivenDifficulty[currentQuestionIndex];
                    return q;
                }
            }
            else
            {
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
        }

        // Built-in question used for the tutorial, and also when useDummyData is off and neither
        // game-mode flag is set; its numbers include 7, 3, 75 and 48, so the equation check in
        // submission yields "+" because 73 is not greater than 348.
        return new ResponseQuestion_P110
        {
            question = "3,1+2",
            answer = "=",
            color_1 = "Y", number_1 = "7",
            color_2 = "Y", number_2 = "3",
            color_3 = "R", number_3 = "2",
            color_4 = "R", number_4 = "75",
            color_5 = "O", number_5 = "3",
            color_6 = "O", number_6 = "48",
            difficulty = "5",
        };
    }

    /// <summary>
    /// Starts background music, keeps the hint hand hidden until InitializeQuestion re-arms its
    /// timer, and initializes the scene's voice-over manager.
    /// </summary>
    protected override void OnStart()
    {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
        handbool=false;
        hand.SetActive(false);
        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
    }

    /// <summary>
    /// In adaptive mode both the manager's new-question and replay callbacks lay out a board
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
    /// Disables each orb's position tween so it cannot move the orbs, makes every orb visible, then
    /// lays out the first board.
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
    /// <summary>
    /// handtimer counts seconds in Update while handbool is true; InitializeQuestion resets and
    /// arms it, and submission disarms it.
    /// </summary>
    public float handtimer;
    public bool handbool;

    /// <summary>
    /// Lays out one board; order matters: the lists are filled from the question before two slots
    /// are blanked, and main orbs are painted before their colours are copied onto the choice orbs
    /// that carry the hidden values.
    /// </summary>
    protected override void InitializeQuestion()
    {
        var q = GetCurrentQuestion();

        StartCoroutine(RunAnimationOfInitializingQuestion());


        //reset spriteactive

        showquestionorb[0].gameObject.SetActive(true);
        // Re-shows every question and answer display orb, undoing the hiding done for the previous
        // board.
        showquestionorb[1].gameObject.SetActive(true);
        showquestionorb[2].gameObject.SetActive(true);
        showquestionorb[3].gameObject.SetActive(true);
        showquestionorb[4].gameObject.SetActive(true);
        showquestionorb[5].gameObject.SetActive(true);

        showanswerorb[0].gameObject.SetActive(true);
        showanswerorb[1].gameObject.SetActive(true);
        showanswerorb[2].gameObject.SetActive(true);
        showanswerorb[3].gameObject.SetActive(true);
        showanswerorb[4].gameObject.SetActive(true);
        showanswerorb[5].gameObject.SetActive(true);


        #region mainorb


        // Labels show all six numbers here; the two hidden slots are turned off further down
        // rather than cleared.
        mainorblabel[0].text = q.number_1;
        mainorblabel[1].text = q.number_2;
        mainorblabel[2].text = q.number_3;
        mainorblabel[3].text = q.number_4;
        mainorblabel[4].text = q.number_5;
        mainorblabel[5].text = q.number_6;

        // orbcolorcode, answerstring and answercolor all start as full copies; only answerstring
        // and answercolor are blanked later.
        orbcolorcode[0] = q.color_1;
        orbcolorcode[1] = q.color_2;
        orbcolorcode[2] = q.color_3;
        orbcolorcode[3] = q.color_4;
        orbcolorcode[4] = q.color_5;
        orbcolorcode[5] = q.color_6;

        answerstring[0] = q.number_1;
        answerstring[1] = q.number_2;
        answerstring[2] = q.number_3;
        answerstring[3] = q.number_4;
        answerstring[4] = q.number_5;
        answerstring[5] = q.number_6;

        answercolor[0] = q.color_1;
        answercolor[1] = q.color_2;
        answercolor[2] = q.color_3;
        answercolor[3] = q.color_4;
        answercolor[4] = q.color_5;
        answercolor[5] = q.color_6;

        mainorb[0].gameObject.SetActive(true);
        mainorb[1].gameObject.SetActive(true);
        mainorb[2].gameObject.SetActive(true);
        mainorb[3].gameObject.SetActive(true);
        mainorb[4].gameObject.SetActive(true);
        mainorb[5].gameObject.SetActive(true);
        #endregion

        #region Setting Orb Pos
		
        // Returns each draggable orb to its default parent and position, since dragging may have
        // moved or reparented it.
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

        // answerpos -1 means not placed; submission compares answerpos with 0..5, so -1 leaves
        // every main slot unchanged.
        orblist[0].answerpos = -1;
        orblist[1].answerpos = -1;
        orblist[2].answerpos = -1;
        orblist[3].answerpos = -1;
        orblist[4].answerpos = -1;
        orblist[5].answerpos = -1;

        // Orbs used last round were hidden by the submit coroutine, so they are reactivated before
        // the list is cleared.
        foreach (var orb in chosenorb)
        {
            orb.gameObject.SetActive(true);
        }
        #endregion
        foreach (var orb in orblist)
        {
            orb.answerpos = -1;
        }
        foreach (var shadow in mainorbshadow)
        {
            shadow.SetActive(false);
        }

        feedbackballanim.enabled = false;
        // Cleared after the loop above, which needs last round's entries.
        chosenorb.Clear();

        #region randomizingAnd switching colors
        // Maps each colour code to its palette index; a code not in B, Y, G, P, O, R leaves that
        // slot's colours from the previous board.
        for (int i = 0; i <= 5; i++)
        {
            if (orbcolorcode[i] == "B")
            {
                mainorb[i].color = maincolor[0];
                mainorbglow[i].color = glowcolor[0];
                mainorbtouchglow[i].color = touchglowcolor[0];

                showquestionorb[i].color = maincolor[0];
                showquestionglow[i].color = glowcolor[0];
                showquestiontouchglow[i].color = touchglowcolor[0];
            }
            else if (orbcolorcode[i] == "Y")
            {
                mainorb[i].color = maincolor[1];
                mainorbglow[i].color = glowcolor[1];
                mainorbtouchglow[i].color = touchglowcolor[1];

                showquestionorb[i].color = maincolor[1];
                showquestionglow[i].color = glowcolor[1];
                showquestiontouchglow[i].color = touchglowcolor[1];
            }
            else if (orbcolorcode[i] == "G")
            {
                mainorb[i].color = maincolor[2];
                mainorbglow[i].color = glowcolor[2];
                mainorbtouchglow[i].color = touchglowcolor[2];
                showquestionorb[i].color = maincolor[2];
                showquestionglow[i].color = glowcolor[2];
                showquestiontouchglow[i].color = touchglowcolor[2];
            }
            else if (orbcolorcode[i] == "P")
            {
                mainorb[i].color = maincolor[3];
                mainorbglow[i].color = glowcolor[3];
                mainorbtouchglow[i].color = touchglowcolor[3];
                showquestionorb[i].color = maincolor[3];
                showquestionglow[i].color = glowcolor[3];
                showquestiontouchglow[i].color = touchglowcolor[3];
            }
            else if (orbcolorcode[i] == "O")
            {
                mainorb[i].color = maincolor[4];
                mainorbglow[i].color = glowcolor[4];
                mainorbtouchglow[i].color = touchglowcolor[4];
                showquestionorb[i].color = maincolor[4];
                showquestionglow[i].color = glowcolor[4];
                showquestiontouchglow[i].color = touchglowcolor[4];
            }
            else if (orbcolorcode[i] == "R")
            {
                mainorb[i].color = maincolor[5];
                mainorbglow[i].color = glowcolor[5];
                mainorbtouchglow[i].color = touchglowcolor[5];
                showquestionorb[i].color = maincolor[5];
                showquestionglow[i].color = glowcolor[5];
                showquestiontouchglow[i].color = touchglowcolor[5];
            }
        }

        //For Ball Colors
        for (int i = 0; i <= 5; i++)
        {
            // Integer Random.Range excludes its upper bound, so rand runs 0..4 and the number runs
            // 1..20.
            int rand = UnityEngine.Random.Range(0, 5);
            choiceorblabel[i].text = UnityEngine.Random.Range(1, 21).ToString();
            choiceorbglow[i].color = glowcolor[rand];
            choiceorb[i].color = maincolor[rand];

            // The drag orb carries the same number as the label on choice i, so the data checked
            // on submit matches what the player sees.
            orblist[i].ballnumber = choiceorblabel[i].text;
            if (rand == 0)
            {
                orblist[i].ballcolor = "B";
                choiceorbtouchglow[i].color = touchglowcolor[0];
                // Each touch glow starts fully transparent.
                choiceorbtouchglow[i].alpha = 0;
            }
            if (rand == 1)
            {
                orblist[i].ballcolor = "Y";
                choiceorbtouchglow[i].color = touchglowcolor[1];
                choiceorbtouchglow[i].alpha = 0;
            }
            if (rand == 2)
            {
                orblist[i].ballcolor = "G";
                choiceorbtouchglow[i].color = touchglowcolor[2];
                choiceorbtouchglow[i].alpha = 0;
            }
            if (rand == 3)
            {
                orblist[i].ballcolor = "P";
                choiceorbtouchglow[i].color = touchglowcolor[3];
                choiceorbtouchglow[i].alpha = 0;
            }
            if (rand == 4)
            {
                orblist[i].ballcolor = "O";
                choiceorbtouchglow[i].color = touchglowcolor[4];
                choiceorbtouchglow[i].alpha = 0;
            }
            if (rand == 5)
            {
                orblist[i].ballcolor = "R";
                choiceorbtouchglow[i].color = touchglowcolor[5];
                choiceorbtouchglow[i].alpha = 0;
            }

        }
        #endregion
        #region SettingAndShowingRandomMain
        //hide 1 and 2 randomly
        rand1 = UnityEngine.Random.Range(0, 5);
        // Redraws until rand2 differs from rand1, so the two hidden values sit on different choice
        // orbs; both lie in 0..4, so choice slot 5 always shows a random decoy.
        do
        {
            rand2 = UnityEngine.Random.Range(0, 5);
        }
        while (rand1 == rand2);

        //for 1
        r1 = UnityEngine.Random.Range(0, 3);
        // If r1 is 2, r2 comes from 3..4, otherwise from 2..4; for example r1=0 gives r2 in
        // {2,3,4} and r1=2 gives r2 in {3,4}, so the two hidden slots never coincide.
        if (r1 == 2)
        {
            r2 = UnityEngine.Random.Range(3, 5);
        }
        else
        {
            r2 = UnityEngine.Random.Range(2, 5);
        }

        // Copies the colour already painted on main slot r1, which is why the colour loop above
        // must run first.
        choiceorb[rand1].color = mainorb[r1].color;
        choiceorbglow[rand1].color = mainorbglow[r1].color;
        choiceorblabel[rand1].text = mainorblabel[r1].text;

        //for 2

        choiceorb[rand2].color = mainorb[r2].color;
        choiceorbglow[rand2].color = mainorbglow[r2].color;
        choiceorblabel[rand2].text = mainorblabel[r2].text;

        // Blanking these entries is what keeps Update's submit check false until both hidden slots
        // hold values again.
        answerstring[r1] = string.Empty;
        answerstring[r2] = string.Empty;

        // The drag orbs get the hidden numbers from the labels, which still show them because only
        // answerstring was blanked.
        orblist[rand1].ballnumber = mainorblabel[r1].text;
        orblist[rand2].ballnumber = mainorblabel[r2].text;

        // ballcolor is read from answercolor before the next lines blank it; swapping these steps
        // would give the drag orbs empty colours.
        orblist[rand1].ballcolor = answercolor[r1];
        orblist[rand2].ballcolor = answercolor[r2];

        answercolor[r1]= string.Empty;
        answercolor[r2] = string.Empty;

        // Touch glows follow the hidden slots' colours and start transparent like the decoys.
        choiceorbtouchglow[rand1].color = mainorbtouchglow[r1].color;
        choiceorbtouchglow[rand2].color = mainorbtouchglow[r2].color;
        choiceorbtouchglow[rand1].alpha = 0;
        choiceorbtouchglow[rand2].alpha = 0;


        //for main orb
        mainorb[r1].gameObject.SetActive(false);
        mainorb[r2].gameObject.SetActive(false);

        mainorbshadow[r1].SetActive(false);
        mainorbshadow[r2].SetActive(false);
        //showanswer
        showquestionorb[r1].gameObject.SetActive(false);
        showquestionorb[r2].gameObject.SetActive(false);
        #endregion
        // Tells the adaptive manager the board is ready only after the whole layout is done.
        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }
        
		// Resets the feedback animator to its idle state; clearing submit lets Update re-enable
		// the button, and the hint timer restarts from zero.
		feedbackballanim.Play("New State");
        submit = false;
        handtimer=0;
        handbool=true;
    }

    /// <summary>
    /// Lays out the tutorial board, then shows step 0; GoToNextTutorialStep leaves tutorialIndex at
    /// 1.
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
    /// Submission in play mode runs as a coroutine because it waits on animations and, in adaptive
    /// mode, on the feedback controller.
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
    /// The next board is laid out at once, with no transition animation.
    /// </summary>
    protected override void RunNextQuestionAnimation()
    {
        InitializeQuestion();
    }

    /// <summary>
    /// Five placeholder questions with ids and difficulties 1 through 5; GetCurrentQuestion indexes
    /// this list with GetCurrentQuestionIndex when useDummyData is set.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P110>();

        ResponseQuestion_P110 question_1 = new ResponseQuestion_P110() { id = "1", question = "3", difficulty = "1" };

        dummyQuestionList.Add(question_1);

        ResponseQuestion_P110 question_2 = new ResponseQuestion_P110() { id = "2", question = "6", difficulty = "2" };

        dummyQuestionList.Add(question_2);

        ResponseQuestion_P110 question_3 = new ResponseQuestion_P110() { id = "3", question = "2", difficulty = "3" };
        dummyQuestionList.Add(question_3);

        ResponseQuestion_P110 question_4 = new ResponseQuestion_P110() { id = "4", question = "7", difficulty = "4" };

        dummyQuestionList.Add(question_4);

        ResponseQuestion_P110 question_5 = new ResponseQuestion_P110() { id = "5", question = "5", difficulty = "5" };


        dummyQuestionList.Add(question_5);

    }

    /// <summary>
    /// Runs every frame: first sets the submit button's enabled look from answerstring, then
    /// advances the hint-hand timer.
    /// </summary>
    private void Update()
    {
        // Submit is offered only when all six answer entries are non-empty, which after
        // InitializeQuestion means both blanked slots have values again.
        if(answerstring[0]!=string.Empty&&answerstring[1]!=string.Empty&&answerstring[2] != string.Empty 
            && answerstring[3]!=string.Empty&&answerstring[4]!=string.Empty&&answerstring[5]!=string.Empty )
        {
                // While a submission is running the button stays as it is, even though
                // answerstring is still full.
                if (submit == false)
                { 
                submitcollider.enabled = true;
                submitbutton.color = new Vector4(1f, 1f, 1f,1f);
                    // buttonup makes the sprite swap happen once per enable rather than every
                    // frame.
                    if (buttonup == false)
                    {
                        submitbutton.sprite2D = submitbutton.GetComponent<UIButton>().normalSprite2D;
                        buttonup = true;
                    }
                }
            
        }
        else
        {
            // Any empty entry disables the collider and greys the button to 0.682 on each channel
            // with full alpha, showing the pressed sprite.
            submitcollider.enabled = false;
            submitbutton.color = new Vector4(0.682f, 0.682f, 0.682f, 1f);
            submitbutton.sprite2D = submitbutton.GetComponent<UIButton>().pressedSprite2D;
            buttonup = false;
        }

		// The hint timer is armed by InitializeQuestion and disarmed on submit.
		if(handbool==true)
		{
		handtimer+=Time.deltaTime;
			// At adaptive level 1 the hand appears after 5 seconds, otherwise after 10; the timer
			// resets each time, so the hand is shown again every interval, for example at 5, 10
			// and 15 seconds on level 1.
			if(handtimer>=5&&AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel()==1)
			{
				handtimer=0;
				hand.SetActive(true);
			}
			else if(handtimer>=10)
			{
				handtimer=0;
				hand.SetActive(true);
			}
		}
        }
	public GameObject hand;
    #region Animation
    private IEnumerator RunAnimationOfInitializingQuestion()
    {
        yield return null;
    }

    /// <summary>
    /// Play-mode submission: fills the two target slots from the placed orbs, grades the board,
    /// plays win or fail feedback, records the answer, then waits and advances according to game
    /// mode.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswer()
    {
        var isAnswerCorrect = false;


        JsonAnswer userAnswer = new JsonAnswer();

        var _currentQuestion = GetCurrentQuestion();
        // Locks out further submits and disarms the hint before any waiting starts.
        submit = true;
        submitcollider.enabled = false;
        feedbackballanim.enabled = true;
		handbool=false;
		hand.SetActive(false);
		
        // Each placed orb writes into the main slot named by its answerpos; ball indexes the
        // choice lists for the colours, and an orb left at -1 writes nowhere.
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
        if (chosenorb[0].answerpos == 5)
        {
            mainorb[5].color = choiceorb[chosenorb[0].ball].color;
            mainorbglow[5].color = choiceorbglow[chosenorb[0].ball].color;
            mainorbtouchglow[5].color = choiceorbtouchglow[chosenorb[0].ball].color;
            mainorblabel[5].text = chosenorb[0].ballnumber;
            mainorb[5].gameObject.SetActive(true);
        }


        // The second placed orb is applied after the first, so if both name the same slot the
        // second one's colours and number remain.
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
        if (chosenorb[1].answerpos == 5)
        {
            mainorb[5].color = choiceorb[chosenorb[1].ball].color;
            mainorbglow[5].color = choiceorbglow[chosenorb[1].ball].color;
            mainorbtouchglow[5].color = choiceorbtouchglow[chosenorb[1].ball].color;
            mainorblabel[5].text = chosenorb[1].ballnumber;
            mainorb[5].gameObject.SetActive(true);
        }

        // Correct only when all six numbers and all six colour codes equal the question's, so the
        // refilled slots must hold the hidden values in the right positions.
        if (answerstring[0] == _currentQuestion.number_1
            && answerstring[1] == _currentQuestion.number_2
            && answerstring[2] == _currentQuestion.number_3
            && answerstring[3] == _currentQuestion.number_4
            && answerstring[4] == _currentQuestion.number_5
            && answerstring[5] == _currentQuestion.number_6
            && answercolor[0] == _currentQuestion.color_1
            && answercolor[1] == _currentQuestion.color_2
            && answercolor[2] == _currentQuestion.color_3
            && answercolor[3] == _currentQuestion.color_4
            && answercolor[4] == _currentQuestion.color_5
            && answercolor[5] == _currentQuestion.color_6)
        {
            isAnswerCorrect = true;
        }


        var equation = "";
        // Builds two numbers by joining text rather than adding: numbers "7","3" and "3","48" give
        // 73 against 348, so "+" is used; int.Parse throws if the joined text is empty,
        // non-numeric or beyond int range.
        if (int.Parse(_currentQuestion.number_1 + _currentQuestion.number_2) > int.Parse(_currentQuestion.number_5 + _currentQuestion.number_6))
        {
            equation = "-";
        }
        else
        {
            equation = "+";
        }



        if (isAnswerCorrect)
        {
            GetSoundManager().PlaySoundEffect(winningSoundClip);
            IncreaseUserCorrectCount();
            // The score is the correct count times 1000, so the third correct answer sets "3000".
            SetUserScore((GetUserCorrectCount() * 1000).ToString());

            // Plays the win clip on layer 0 from its start, even if the animator was already in
            // that state.
            feedbackballanim.Play("6ballwin", 0, 0f);

            // Hides the dragged orbs; InitializeQuestion reactivates them for the next board.
            foreach (var orb in chosenorb)
            {
                orb.gameObject.SetActive(false);
            }

            // After half a second all six main orbs are hidden, then a three-second pause precedes
            // the correct sound and ShowCorrect.
            yield return new WaitForSeconds(0.5f);

            mainorb[0].gameObject.SetActive(false);
            mainorb[1].gameObject.SetActive(false);
            mainorb[2].gameObject.SetActive(false);
            mainorb[3].gameObject.SetActive(false);
            mainorb[4].gameObject.SetActive(false);
            mainorb[5].gameObject.SetActive(false);

            yield return new WaitForSeconds(3f);
            GetSoundManager().PlaySoundEffect(correctsound);

            ShowCorrect();
            userAnswer.correct = "1";

            userAnswer.question_id = _currentQuestion.id;

            // Builds text such as "Yellow 7,Yellow 3+Red 2,Red 75=Orange 3,Orange 48": a comma
            // after slots 0, 2 and 4, the equation sign after slot 1 and "=" after slot 3.
            userAnswer.answer = string.Empty;
            for (int i = 0; i <= 5; i++)
            {
                if (answercolor[i] == "R")
                {
                    userAnswer.answer += "Red " + answerstring[i];
                }
                if (answercolor[i] == "B")
                {
                    userAnswer.answer += "Blue " + answerstring[i];
                }
                if (answercolor[i] == "P")
                {
                    userAnswer.answer += "Purple " + answerstring[i];
                }
                if (answercolor[i] == "O")
                {
                    userAnswer.answer += "Orange " + answerstring[i];
                }
                if (answercolor[i] == "Y")
                {
                    userAnswer.answer += "Yellow " + answerstring[i];
                }
                if (answercolor[i] == "G")
                {
                    userAnswer.answer += "Green " + answerstring[i];
                }
                if (i == 0 || i == 2 || i == 4)
                    userAnswer.answer += ",";
                if (i == 1)
                    userAnswer.answer += equation;
                if (i == 3)
                    userAnswer.answer += "=";
            }
            // The recorded answer carries the question id and the "1" flag set above.
            AddUserAnswerIntoList(userAnswer);
        }
        else
        {
            // Wrong path: fail feedback and sound, the answer recorded with flag "0", then the
            // full solution revealed.
            GetSoundManager().PlaySoundEffect(losingSoundClip);

            feedbackballanim.Play("6ballfail", 0, 0f);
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
            // The extra 1.5 seconds let ShowWrong play before the answer is recorded and the
            // reveal starts.
            yield return new WaitForSeconds(1.5f);

            userAnswer.correct = "0";

            userAnswer.question_id = _currentQuestion.id;

            userAnswer.answer = string.Empty;
            for (int i = 0; i <= 5; i++)
            {
                if (answercolor[i] == "R")
                {
                    userAnswer.answer += "Red " + answerstring[i];
                }
                if (answercolor[i] == "B")
                {
                    userAnswer.answer += "Blue " + answerstring[i];
                }
                if (answercolor[i] == "P")
                {
                    userAnswer.answer += "Purple " + answerstring[i];
                }
                if (answercolor[i] == "O")
                {
                    userAnswer.answer += "Orange " + answerstring[i];
                }
                if (answercolor[i] == "Y")
                {
                    userAnswer.answer += "Yellow " + answerstring[i];
                }
                if (answercolor[i] == "G")
                {
                    userAnswer.answer += "Green " + answerstring[i];
                }
                if (i == 0 || i == 2 || i == 4)
                    userAnswer.answer += ",";
                if (i == 1)
                    userAnswer.answer += equation;
                if (i == 3)
                    userAnswer.answer += "=";
            }
            AddUserAnswerIntoList(userAnswer);

            //showanswer
			
            for (int i = 0; i <= 5; i++)
            {
                // The reveal is painted from orbcolorcode, which still holds every slot's code,
                // not from answercolor.
                if (orbcolorcode[i] == "B")
                {
                    showanswerorb[i].color = maincolor[0];
                    showanswerglow[i].color = glowcolor[0];
                    showanswertouchglow[i].color = touchglowcolor[0];
                }
                else if (orbcolorcode[i] == "Y")
                {
                    showanswerorb[i].color = maincolor[1];
                    showanswerglow[i].color = glowcolor[1];
                    showanswertouchglow[i].color = touchglowcolor[1];
                }
                else if (orbcolorcode[i] == "G")
                {
                    showanswerorb[i].color = maincolor[2];
                    showanswerglow[i].color = glowcolor[2];
                    showanswertouchglow[i].color = touchglowcolor[2];
                }
                else if (orbcolorcode[i] == "P")
                {
                    showanswerorb[i].color = maincolor[3];
                    showanswerglow[i].color = glowcolor[3];
                    showanswertouchglow[i].color = touchglowcolor[3];
                }
                else if (orbcolorcode[i] == "O")
                {
                    showanswerorb[i].color = maincolor[4];
                    showanswerglow[i].color = glowcolor[4];
                    showanswertouchglow[i].color = touchglowcolor[4];
                }
                else if (orbcolorcode[i] == "R")
                {
                    showanswerorb[i].color = maincolor[5];
                    showanswerglow[i].color = glowcolor[5];
                    showanswertouchglow[i].color = touchglowcolor[5];
                }
                   
            }
            // Reveal labels come straight from the question, not from the player's entries.
            showanswerlabel[0].text = _currentQuestion.number_1;
            showanswerlabel[1].text = _currentQuestion.number_2;
            showanswerlabel[2].text = _currentQuestion.number_3;
            showanswerlabel[3].text = _currentQuestion.number_4;
            showanswerlabel[4].text = _currentQuestion.number_5;
            showanswerlabel[5].text = _currentQuestion.number_6;



            #region Updated Logic (Showing Answer)




            // Waits before sliding the panel so the reveal can show first.
            yield return new WaitForSeconds(1.45f);

            // The panel slides in from x=2000 to the centre; ResetToBeginning makes PlayForward
            // start from the new from value.
            correctAnsDisplay.panel.gameObject.SetActive(true);
            correctAnsDisplay.corrAnsUi_TweenPos().from = new Vector2(2000, 0);
            correctAnsDisplay.corrAnsUi_TweenPos().to = Vector2.zero;

            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();

            // Holds for the tween's duration plus 0.25 seconds, then two more seconds with the
            // panel centred.
            yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration + 0.25f);

            yield return new WaitForSeconds(2.0f);

            // Reuses the same tween to slide out to x=-2000, then hides the panel once the tween's
            // duration has passed.
            correctAnsDisplay.corrAnsUi_TweenPos().from = Vector2.zero;
            correctAnsDisplay.corrAnsUi_TweenPos().to = new Vector2(-2000, 0);

            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();



            yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration);

            correctAnsDisplay.panel.gameObject.SetActive(false);

            #endregion
        }

        // Shared tail for both outcomes: a fixed pause in normal mode, or in adaptive mode a wait
        // until the feedback controller stops animating.
        yield return new WaitForSeconds(0.5f);

        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(1.5f);
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            // The do-while yields at least one frame even if no feedback animation is playing.
            do
            {
                yield return null;
            }
            while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }

        // The progress bar gets the result with the same question id and answer text that were
        // recorded.
        UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);

        // Only normal mode moves on from here. A miss in accuracy mode
        // resets the streak and ends the game.
        if (GameSetting.IsNormalGameMode())
        {
            // Waits for the score update coroutine to finish before deciding whether to end or
            // continue.
            yield return StartCoroutine(UpdateUserScore());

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

    /// <summary>
    /// Tutorial submission: same slot filling and grading, but nothing is scored or recorded;
    /// success leaves the tutorial, failure replays it on a new random board.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        var isAnswerCorrect = false;

        // Waits a frame and then 0.1 seconds before locking the button and applying the placed
        // orbs.
        yield return null;

        var _currentQuestion = GetCurrentQuestion();
        yield return new WaitForSeconds(0.1f);

        submit = true;
        submitcollider.enabled = false;
        feedbackballanim.enabled = true;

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
        if (chosenorb[0].answerpos == 5)
        {
            mainorb[5].color = choiceorb[chosenorb[0].ball].color;
            mainorbglow[5].color = choiceorbglow[chosenorb[0].ball].color;
            mainorbtouchglow[5].color = choiceorbtouchglow[chosenorb[0].ball].color;
            mainorblabel[5].text = chosenorb[0].ballnumber;
            mainorb[5].gameObject.SetActive(true);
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
        if (chosenorb[1].answerpos == 5)
        {
            mainorb[5].color = choiceorb[chosenorb[1].ball].color;
            mainorbglow[5].color = choiceorbglow[chosenorb[1].ball].color;
            mainorbtouchglow[5].color = choiceorbtouchglow[chosenorb[1].ball].color;
            mainorblabel[5].text = chosenorb[1].ballnumber;
            mainorb[5].gameObject.SetActive(true);
        }

        if (answerstring[0] == _currentQuestion.number_1
            && answerstring[1] == _currentQuestion.number_2
            && answerstring[2] == _currentQuestion.number_3
            && answerstring[3] == _currentQuestion.number_4
            && answerstring[4] == _currentQuestion.number_5
            && answercolor[0] == _currentQuestion.color_1
            && answercolor[1] == _currentQuestion.color_2
            && answercolor[2] == _currentQuestion.color_3
            && answercolor[3] == _currentQuestion.color_4
            && answercolor[4] == _currentQuestion.color_5)
        {
            isAnswerCorrect = true;
        }

        // The outcome decides between leaving the tutorial and replaying it on a fresh board.
        if (isAnswerCorrect)
        {
            GetSoundManager().PlaySoundEffect(winningSoundClip);
            // Same win feedback as play mode, followed by a longer 2.5 second pause after
            // ShowCorrect.
            feedbackballanim.Play("6ballwin", 0, 0f);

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
            mainorb[5].gameObject.SetActive(false);

            yield return new WaitForSeconds(3f);

            ShowCorrect();

            yield return new WaitForSeconds(2.5f);

            Debug.Log("tutorialcomplete");
            // Switching the transition object off and then on re-runs its enable handling, so its
            // effect restarts even if it was already active.
            transition.SetActive(false);
            transition.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            // Advances the base question counter before the tutorial is closed.
            NextQuestion();
            // Jumping to index 8 makes GoToNextTutorialStep either show step 8 or, if the list has
            // eight or fewer steps, start the game.
            tutorialIndex = 8;
            tutorialsuccess.SetActive(true);

            GoToNextTutorialStep();
        }
        else
        {
            GetSoundManager().PlaySoundEffect(losingSoundClip);

            // Plays the fail state without a layer or start time, unlike the play-mode path.
            feedbackballanim.Play("6ballfail");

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

            ShowWrong();
            yield return new WaitForSeconds(2.5f);

            transition.SetActive(false);
            transition.SetActive(true);
            yield return new WaitForSeconds(0.5f);

            // Index 1 makes GoToNextTutorialStep show step 1 and leave tutorialIndex at 2, so the
            // tutorial resumes after its first step.
            tutorialIndex = 1;
            GoToNextTutorialStep();
            playedtutorial = true;
            // Lays out a new random board for the retry; submit is cleared there, so the button
            // can be used again.
            RunNextQuestionAnimation();
        }
    }


    private IEnumerator RunAnimationOfShowingNextQuestion()
    {
        yield return null;
    }

    #endregion

    /// <summary>
    /// Acts only during the tutorial: hides every step object, shows the one at tutorialIndex or,
    /// past the last step, starts the game, then increments the index.
    /// </summary>
    public void GoToNextTutorialStep()
    {
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            foreach (var go in tutorialStepObjectList)
            {
                go.SetActive(false);
            }

            // An index at or beyond the step count means the tutorial is done.
            if (tutorialIndex < tutorialStepObjectList.Count)
            {
                tutorialStepObjectList[tutorialIndex].SetActive(true);
            }
            else
            {
                Debug.Log(tutorialIndex + "gg");
                tutorialsuccess.SetActive(true);
                // StartGame runs before InitializeQuestion, so the board laid out here is drawn
                // from whatever GetCurrentQuestion returns once the game has started.
                StartGame();

                InitializeQuestion();
            }

            // Incremented even after the game starts.
            tutorialIndex++;
        }
    }
}
