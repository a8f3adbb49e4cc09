/*
 * Runs a mixed-number fraction addition round: questions such as "0+3/4+0+2/4" come from JSON, and
 * InitializeQuestion splits them into whole, numerator and denominator labels, derives the
 * expected answer and resets every card, battery, animator and tween. The player then places
 * cards, which BatteryAppear turns into battery charges, moves charge until checktransfer accepts,
 * and dials a mixed number with lastincrease and lastdecrease. The submit coroutines compare whole
 * times denom plus numerator with finalneed. Fields such as denom, finalneed, wholeneeded and
 * numerneeded carry state between these steps, so InitializeQuestion must run first; tutorialIndex
 * and handtimer drive the tutorial steps and the hint hand.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using Random = UnityEngine.Random;

// Game Name: Junkrecyler
// Game ID:	  p298

#region JSON Response Class Declaration

public class GameManager_P298_AL : GameManager_ZapZapMath
{
    /// <summary>
    /// Typed wrapper whose data property lets JsonConvert fill the game-specific ResponseData_P298
    /// instead of the base ResponseData.
    /// </summary>
    public class JsonResponse_P298 : JsonResponse
    {
        public ResponseData_P298 data { get; set; }
    }

    /// <summary>
    /// questions is indexed by the running question index in normal mode, while all_questions
    /// groups questions by difficulty for adaptive mode, where GetQuestions looks a group up and
    /// DeserializeObjectFromJson counts each group.
    /// </summary>
    public class ResponseData_P298 : ResponseData
    {
        public List<ResponseQuestion_P298> questions { get; set; }
        public List<ResponseQuestion_P298_Question> all_questions { get; set; }
    }

    /// <summary>
    /// difficulty stays a string: DeserializeObjectFromJson parses it with int.Parse, so it must
    /// hold a plain integer, and GetQuestions matches it by exact string comparison against the
    /// level number's ToString, so "01" would not match level 1.
    /// </summary>
    public class ResponseQuestion_P298_Question
    {
        public string difficulty { get; set; }
        public List<ResponseQuestion_P298> questions { get; set; }
    }

    /// <summary>
    /// question holds two mixed numbers as whole+numerator/denominator+whole+numerator/denominator,
    /// for example "0+3/4+0+2/4", and answer holds one improper fraction such as "5/4"; within this
    /// class the two params are only set, in GenerateDummyQuestions.
    /// </summary>
    public class ResponseQuestion_P298 : ResponseQuestion
    {
        public string question_param_1;
        public string question_param_2;
    }

    /// <summary>
    /// Filled by DeserializeObjectFromJson and read by every question lookup and by
    /// GetQuestionResponseData; it stays null until the JSON has been parsed.
    /// </summary>
    private JsonResponse_P298 questionData;
    /// <summary>
    /// Built by GenerateDummyQuestions and indexed with GetCurrentQuestionIndex whenever
    /// useDummyData is set outside the tutorial.
    /// </summary>
    private List<ResponseQuestion_P298> dummyQuestionList;
    #endregion

    /// <summary>
    /// Index of the next tutorial step object to show; callers set it, and GoToNextTutorialStep
    /// shows that entry and then increments it, so after a call it sits one past the step on
    /// screen.
    /// </summary>
    public int tutorialIndex;

    /// <summary>
    /// One object per tutorial step; all are hidden before the one at tutorialIndex is shown, and
    /// the intro coroutine and tutorial submit hide them all as well.
    /// </summary>
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();

    #region GameObject Reference
    [Header("Sounds")]
    public AudioClip clicksound;
    public AudioClip transfersound;
    public AudioClip cardin;
    public AudioClip openboxsound;
    public AudioClip machineappearsound;

    [Header("BatteryRef")]
    public UI2DSprite bat1;

    public UI2DSprite bat2;
    public UI2DSprite bat3;
    public UI2DSprite bat4;
    public UI2DSprite bat5;
    public UI2DSprite bat6;

    /// <summary>
    /// Camera move that checktransfer resets and plays forward once the battery transfer is
    /// accepted.
    /// </summary>
    [Header("Tween")]
    public TweenPosition cameratween;

    public TweenPosition battery1;
    public TweenPosition battery2;
    public TweenPosition battery3;
    public TweenPosition battery4;
    public TweenPosition battery5;
    public TweenPosition battery6;
    /// <summary>
    /// Fill sprites of the six batteries; the y scale is the charge as a share of one whole: 0 at
    /// setup, 1 for a full whole battery, and numerator over denom for the two fraction batteries,
    /// so 3 with denom 4 gives 0.75.
    /// </summary>
    public UI2DSprite batteryfill1;
    public UI2DSprite batteryfill2;
    public UI2DSprite batteryfill3;
    public UI2DSprite batteryfill4;
    public UI2DSprite batteryfill5;
    public UI2DSprite batteryfill6;
    [Header("GameObject")]
    public GameObject FirstBreak;
    public GameObject Card1;
    public GameObject Card2;
    public GameObject Card3;
    public GameObject Card4;

    /// <summary>
    /// Fraction bars and plus signs of the sum the player builds; InitializeQuestion hides them,
    /// RunAnimationOfInitializingQuestion places them per level, and BatteryAppear shows them once
    /// every card counts as placed.
    /// </summary>
    public GameObject divide1_1;
    public GameObject divide2_1;
    public GameObject add1_1;
    public GameObject add2_1;
    public GameObject add3_1;
    public GameObject LastInputPanel;
    /// <summary>
    /// Duplicate cards; all four are put back on the same spot each question and some are hidden
    /// depending on the level.
    /// </summary>
    public GameObject carddup1;
    public GameObject carddup2;
    public GameObject carddup3;
    public GameObject carddup4;
    public GameObject boxturnknob;

    [Header("Label Ref")]
    public UILabel whole1_0;

    public UILabel up1_0;
    public UILabel bot1_0;
    public UILabel whole2_0;
    public UILabel up2_0;
    public UILabel bot2_0;

    /// <summary>
    /// Parsed question digits; the numeric source for numfraction1, numfraction2, numwholetotal,
    /// questionwhole and the fractions shown after a wrong answer.
    /// </summary>
    public UILabel whole1;
    public UILabel up1;
    public UILabel bot1;
    public UILabel whole2;
    public UILabel up2;
    public UILabel bot2;

    /// <summary>
    /// Another copy of the parsed question, refreshed near the end of InitializeQuestion after the
    /// level-specific parsing has finished.
    /// </summary>
    public UILabel whole1dup;
    public UILabel up1dup;
    public UILabel bot1dup;
    public UILabel whole2dup;
    public UILabel up2dup;
    public UILabel bot2dup;

    /// <summary>
    /// Labels the player fills by placing cards; cleared to empty at each question, and
    /// BatteryAppear reads a numerator label only when it is not empty.
    /// </summary>
    public UILabel whole1_1;
    public UILabel up1_1;
    public UILabel bot1_1;
    public UILabel whole2_1;
    public UILabel up2_1;
    public UILabel bot2_1;
    /// <summary>
    /// The player's answer as a mixed number; it starts at 0 whole and 1 over denom and changes
    /// only through lastincrease and lastdecrease, which roll the numerator over before it reaches
    /// finaldenom.
    /// </summary>
    public UILabel finalwhole;
    public UILabel finalnumer;
    public UILabel finaldenom;
    /// <summary>
    /// Answer taken from the question data and split into whole part and remainder, so "5/4" fills
    /// 1, 4 and 1.
    /// </summary>
    public UILabel correctwhole;
    public UILabel correctdenom;
    public UILabel correctnumer;
    /// <summary>
    /// Filled after a wrong answer with the two question fractions and the expected mixed number
    /// worked out from finalneed.
    /// </summary>
    public UILabel showcorrectfrac1top;
    public UILabel showcorrectfrac1bot;
    public UILabel showcorrectfrac2top;
    public UILabel showcorrectfrac2bot;
    public UILabel showcorrectfrac1whole;
    public UILabel showcorrectfrac2whole;
    public UILabel showcorrectwhole;
    public UILabel showcorrecttop;
    public UILabel showcorrectbot;

    [Header("Bool")]
    public bool chargebattery;

    public bool batterytransfer;
    public bool batteryboxopen;
    /// <summary>
    /// numfraction1 and numfraction2 are the two question numerators and numwholetotal the count of
    /// whole batteries to fill; InitializeQuestion sets all three, and BatteryAppear replaces
    /// numwholetotal on levels 2 and 4.
    /// </summary>
    public int numfraction1;
    public int numfraction2;
    public int numwholetotal;
    public int batterywholenum;
    /// <summary>
    /// Common denominator, read from the first character of the first fraction's denominator; kept
    /// as a float so integer numerators divided by it give fractional results, such as 5 / denom =
    /// 1.25.
    /// </summary>
    public float denom;

    [Header("Social Distancing")]
    public BatteryChargeAndTransfer_AL batteryfraction1;

    public BatteryChargeAndTransfer_AL batteryfraction2;
    public BatteryChargeAndTransfer_AL transfertarget1;
    public BatteryChargeAndTransfer_AL transfertarget2;
    public BatteryChargeAndTransfer_AL batterywhole1;
    public BatteryChargeAndTransfer_AL batterywhole2;
    public BatteryChargeAndTransfer_AL batterywhole3;
    public BatteryChargeAndTransfer_AL batterywhole4;
    /// <summary>
    /// Scale tweens on the six batteries; InitializeQuestion enables and rewinds them each
    /// question, and checktransfer disables them once the transfer is accepted.
    /// </summary>
    public TweenScale batteryscale1;
    public TweenScale batteryscale2;
    public TweenScale batteryscale3;
    public TweenScale batteryscale4;
    public TweenScale batteryscale5;
    public TweenScale batteryscale6;

    [Header("Animator")]
    public Animator Step1anim;

    public Animator step2anim;
    public Animator step3anim;
    public Animator batteryin;
    public Animator robotanim;
    public Animator finalinputanim;
    public Animator cableanim;
    public Animator profanim;
    /// <summary>
    /// Its play flag is set at the end of InitializeQuestion.
    /// </summary>
    public MaximumChargeHolding_AL holding;

    [Header("etc")]
    public GameObject feedback;
    public GameObject box;
    public GameObject boxcover;
    public GameObject cardinarrow;

    public GameObject cable;

    public GameObject highlight1;
    public GameObject cardhighlight1;
    public GameObject cardhighlight2;
    public GameObject cardhighlight3;
    public GameObject cardhighlight4;

    public GameObject batteryhighlight1;
    public GameObject batteryhighlight2;
    public GameObject batteryhighlight3;
    public GameObject batteryhighlight4;
    public GameObject batteryhighlight5;
    public GameObject batteryhighlight6;

    public GameObject answerhighlight1;
    public GameObject answerhighlight2;

    public GameObject addsymbol;
    public GameObject divideline1;
    public GameObject divideline2;

    public GameObject textbubble;

    /// <summary>
    /// Box halves that InitializeQuestion puts back at y 47 and y -71 each question.
    /// </summary>
    public TweenPosition batteryboxtop;
    public TweenPosition batteryboxbot;

    public AnswerKnob_JunkRecycler swipeanswer;

    public UILabel text1;
    public UILabel text2;

    /// <summary>
    /// Whole part and remainder of the improper numerator on levels 2 and 4, kept as strings; for 7
    /// over 4 they are "1" and "3".
    /// </summary>
    public String simplify1;
    public String simplify2;

    public BoxCollider2D submitcollider;
    public BoxCollider2D resetcollider;
    /// <summary>
    /// Switched off and on again by the tutorial submit coroutine around each step change.
    /// </summary>
    public GameObject transition;
    public GameObject tutorialsuccess;
    public bool submit;
    public bool input;
    public bool playedtutorial;
    private Vector3 submittextup;
    private Vector3 resettextup;
    private int score;

    public CorrectAnswerDisplay correctAnsDisplay;

    #endregion
    /// <summary>
    /// Hint hand animator with the bools step1 to step4; each game phase sets exactly one of them
    /// true and plays the matching state.
    /// </summary>
    public Animator hand;

    /// <summary>
    /// Panel showing the hint hand; Update enables it after idle time, and player actions disable
    /// it again and clear handtimer.
    /// </summary>
    public UIPanel handpanel;
    /// <summary>
    /// The answer's improper numerator, which a submitted whole times denom plus numerator must
    /// equal; for "5/4" it is 5.
    /// </summary>
    private int finalneed;
    /// <summary>
    /// Sum of the two question whole parts, assigned on the level 3, 4 and 5 paths of
    /// InitializeQuestion; it chooses how many whole batteries are shown and adds to the level 4
    /// battery count.
    /// </summary>
    private int questionwhole;
    /// <summary>
    /// wholeneeded and numerneeded split finalneed into full batteries and remainder for
    /// checktransfer: 5 over 4 gives 1 and 1.
    /// </summary>
    private float wholeneeded;
    private float numerneeded;
    /// <summary>
    /// Count of full batteries, rebuilt from zero by each checktransfer call.
    /// </summary>
    private float totalwhole;
    public float timer;
    public float handtimer;
    public bool handbool;
    public float timelimit;
    /// <summary>
    /// Scratch arrays reused by several parses; their contents only mean something right after the
    /// Split that filled them.
    /// </summary>
    public string[] split;
    public string[] split1;

    #region Division
    /// <summary>
    /// Only the list whose number equals denom is shown for a question; a denom outside 3 to 6
    /// leaves all four lists hidden.
    /// </summary>
    public List<GameObject> division3 = new List<GameObject>();
    public List<GameObject> division4 = new List<GameObject>();
    public List<GameObject> division5 = new List<GameObject>();
    public List<GameObject> division6 = new List<GameObject>();
    #endregion
    #region Core

    /// <summary>
    /// Parses the response into questionData; in adaptive mode it also hands the data to the
    /// adaptive manager when online and, online or not, reports how many questions each difficulty
    /// holds.
    /// </summary>
    protected override void DeserializeObjectFromJson(String jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P298>(jsonString);
        if (GameSetting.IsAdaptiveLearningMode())
        {
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            }

            var questionsPerDifficulty = new Dictionary<int, int>();
            // Builds a difficulty-to-count table: Dictionary.Add throws if two groups share a
            // difficulty, and int.Parse throws on a difficulty that is not an integer.
            int allQuestionsListCount = questionData.data.all_questions.Count;
            for (int i = 0; i < allQuestionsListCount; i++)
            {
                questionsPerDifficulty.Add(int.Parse(questionData.data.all_questions[i].difficulty),
                    questionData.data.all_questions[i].questions.Count);
            }

            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(questionsPerDifficulty);
        }
    }

    /// <summary>
    /// Linear search of all_questions by exact difficulty string; returns the first matching
    /// group's list, or null when no group matches, so the caller indexing it needs that level to
    /// exist.
    /// </summary>
    private List<ResponseQuestion_P298> GetQuestions(string difficulty)
    {
        int allQuestionsListCount = questionData.data.all_questions.Count;
        for (int i = 0; i < allQuestionsListCount; i++)
        {
            if (questionData.data.all_questions[i].difficulty == difficulty)
            {
                return questionData.data.all_questions[i].questions;
            }
        }

        return null;
    }
    /// <summary>
    /// Gives the base class the parsed data block so it can read the shared question fields.
    /// </summary>
    protected override GameManager_ZapZapMath.ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// Chooses the question source: the dummy list, the normal list by running index, or the
    /// adaptive group picked by the manager's level and index within that level.
    /// </summary>
    protected ResponseQuestion_P298 GetCurrentQuestion()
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
                    // The level number is turned into a string to find its group, and the
                    // manager's question index is then taken within that group only.
                    int difficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    var questions = GetQuestions(difficulty.ToString());
                    int questionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    return questions[questionIndex];
                }
            }
            else
            {
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
        }

        // Reached during the tutorial and in any mode that is neither normal nor adaptive; this
        // fixed question 3/4 + 2/4 = 5/4 gives denom 4, finalneed 5, wholeneeded 1 and numerneeded
        // 1.
        ResponseQuestion_P298 questionObject = new ResponseQuestion_P298()
        {
            id = "1",
            question = "0+3/4+0+2/4",
            answer = "5/4",
            difficulty = "1",
        };

        return questionObject;
    }


    /// <summary>
    /// Starts the background music, hides the hint hand panel and initialises the voice-over bundle
    /// manager before any question exists.
    /// </summary>
    protected override void OnStart()
    {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
        handpanel.enabled = false;
        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
    }

    /// <summary>
    /// Registers InitializeQuestion as both the new-question and the replay callback of the
    /// adaptive manager, so a replayed question rebuilds the whole scene the same way as a new one.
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
    /// Starting the game builds the first question; the intro animation is started separately
    /// through firstanim.
    /// </summary>
    protected override void OnGameStarted()
    {
        InitializeQuestion();
    }

    protected override void OnGameEnded()
    {
    }

    /// <summary>
    /// Builds the scene for the current question: parses the question and answer strings per
    /// difficulty level, derives denom, finalneed and the battery targets, resets every object to
    /// its start state, and finally tells the adaptive manager the question is ready.
    /// </summary>
    protected override void InitializeQuestion()
    {

        ResponseQuestion_P298 _currentQuestion = GetCurrentQuestion();

        finalinputanim.gameObject.SetActive(true);
        addsymbol.SetActive(true);
        divideline1.SetActive(true);
        divideline2.SetActive(true);

        // Every part is taken as one digit: "0+3/4+0+2/4" splits on plus, comma and slash into 0,
        // 3, 4, 0, 2, 4, and each label takes the first character of its piece.
        if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 1 ||
            GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            split = _currentQuestion.question.Split('+', ',', '/');
            whole1.text = split[0][0].ToString();
            up1.text = split[1][0].ToString();
            bot1.text = split[2][0].ToString();
            whole2.text = split[3][0].ToString();
            up2.text = split[4][0].ToString();
            bot2.text = split[5][0].ToString();

            whole1_1.text = string.Empty;
            up1_1.text = string.Empty;
            bot1_1.text = string.Empty;
            whole2_1.text = string.Empty;
            up2_1.text = string.Empty;
            bot2_1.text = string.Empty;

            whole1_0.text = whole1.text;
            up1_0.text = up1.text;
            bot1_0.text = bot1.text;
            whole2_0.text = whole2.text;
            up2_0.text = up2.text;
            bot2_0.text = bot2.text;

            // Only the first fraction's denominator becomes denom; the second one is displayed but
            // takes no part in any arithmetic.
            denom = int.Parse(split[2][0].ToString());
            finalwhole.text = "0";
            finalnumer.text = "1";
            finaldenom.text = denom.ToString();
        }

        if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 2)
        {
            // A length of 11 means all six parts are single digits; a length of 12 means one part
            // has two digits, which on this level is taken to be the first numerator, as in
            // "0+10/4+0+2/4".
            if (_currentQuestion.question.Length == 11)
            {
                split = _currentQuestion.question.Split('+', ',', '/');
                whole1.text = split[0][0].ToString();
                up1.text = split[1][0].ToString();
                bot1.text = split[2][0].ToString();
                whole2.text = split[3][0].ToString();
                up2.text = split[4][0].ToString();
                bot2.text = split[5][0].ToString();
                denom = int.Parse(split[2][0].ToString());
                // frac is printed and split so only the first character of its integer part is
                // kept: 7 / 4 = 1.75 gives "1", and a comma decimal form "1,75" splits into "1"
                // and "75" with the same result, so simplify1 is the whole part while the quotient
                // is below 10.
                float frac = float.Parse(up1.text) / denom;
                split1 = frac.ToString().Split('+', ',', '/');
                simplify1 = split1[0][0].ToString();
                // Remainder after taking out the whole part: 7 - 1 * 4 = 3.
                simplify2 = (float.Parse(up1.text) - float.Parse(simplify1) * denom).ToString();
                whole1_1.text = string.Empty;
                up1_1.text = string.Empty;
                bot1_1.text = string.Empty;
                whole2_1.text = string.Empty;
                up2_1.text = string.Empty;
                bot2_1.text = string.Empty;

                finalwhole.text = "0";
                finalnumer.text = "1";
                finaldenom.text = denom.ToString();
            }

            // Same steps with a two-character first numerator: 10 over 4 gives 2.5, so simplify1
            // is "2" and simplify2 is 10 - 2 * 4 = 2.
            if (_currentQuestion.question.Length == 12)
            {
                split = _currentQuestion.question.Split('+', ',', '/');
                whole1.text = split[0][0].ToString();
                up1.text = split[1][0].ToString() + split[1][1];
                bot1.text = split[2][0].ToString();
                whole2.text = split[3][0].ToString();
                up2.text = split[4][0].ToString();
                bot2.text = split[5][0].ToString();
                denom = int.Parse(split[2][0].ToString());
                float frac = float.Parse(up1.text) / denom;
                split1 = frac.ToString().Split('+', ',', '/');
                simplify1 = split1[0][0].ToString();
                simplify2 = (float.Parse(up1.text) - float.Parse(simplify1) * denom).ToString();
                whole1_1.text = string.Empty;
                up1_1.text = string.Empty;
                bot1_1.text = string.Empty;
                whole2_1.text = string.Empty;
                up2_1.text = string.Empty;
                bot2_1.text = string.Empty;

                finalwhole.text = "0";
                finalnumer.text = "1";
                finaldenom.text = denom.ToString();
            }
        }

        if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 3)
        {
            split = _currentQuestion.question.Split('+', ',', '/');
            whole1.text = split[0][0].ToString();
            up1.text = split[1][0].ToString();
            bot1.text = split[2][0].ToString();
            whole2.text = split[3][0].ToString();
            up2.text = split[4][0].ToString();
            bot2.text = split[5][0].ToString();

            whole1_1.text = string.Empty;
            up1_1.text = string.Empty;
            bot1_1.text = string.Empty;
            whole2_1.text = string.Empty;
            up2_1.text = string.Empty;
            bot2_1.text = string.Empty;

            denom = int.Parse(split[2][0].ToString());
            finalwhole.text = "0";
            finalnumer.text = "1";
            finaldenom.text = denom.ToString();

            questionwhole = int.Parse(whole1.text) + int.Parse(whole2.text);
        }

        // Level 4 mirrors level 2 but applies the whole-part split to the second numerator, which
        // is the two-character one when the question has 12 characters.
        if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 4)
        {
            if (_currentQuestion.question.Length == 11)
            {
                split = _currentQuestion.question.Split('+', ',', '/');
                whole1.text = split[0][0].ToString();
                up1.text = split[1][0].ToString();
                bot1.text = split[2][0].ToString();
                whole2.text = split[3][0].ToString();
                up2.text = split[4][0].ToString();
                bot2.text = split[5][0].ToString();
                denom = int.Parse(split[2][0].ToString());
                float frac = float.Parse(up2.text) / denom;
                split1 = frac.ToString().Split('+', ',', '/');
                simplify1 = split1[0][0].ToString();
                simplify2 = (float.Parse(up2.text) - float.Parse(simplify1) * denom).ToString();
                whole1_1.text = string.Empty;
                up1_1.text = string.Empty;
                bot1_1.text = string.Empty;
                whole2_1.text = string.Empty;
                up2_1.text = string.Empty;
                bot2_1.text = string.Empty;

                denom = int.Parse(split[2][0].ToString());
                finalwhole.text = "0";
                finalnumer.text = "1";
                finaldenom.text = denom.ToString();
                questionwhole = int.Parse(whole1.text) + int.Parse(whole2.text);
            }

            if (_currentQuestion.question.Length == 12)
            {
                split = _currentQuestion.question.Split('+', ',', '/');
                whole1.text = split[0][0].ToString();
                up1.text = split[1][0].ToString();
                bot1.text = split[2][0].ToString();
                whole2.text = split[3][0].ToString();
                up2.text = split[4][0].ToString() + split[4][1].ToString();
                bot2.text = split[5][0].ToString();
                denom = int.Parse(split[2][0].ToString());
                float frac = float.Parse(up2.text) / denom;
                split1 = frac.ToString().Split('+', ',', '/');
                simplify1 = split1[0][0].ToString();
                simplify2 = (float.Parse(up2.text) - float.Parse(simplify1) * denom).ToString();
                whole1_1.text = string.Empty;
                up1_1.text = string.Empty;
                bot1_1.text = string.Empty;
                whole2_1.text = string.Empty;
                up2_1.text = string.Empty;
                bot2_1.text = string.Empty;

                finalwhole.text = "0";
                finalnumer.text = "1";
                finaldenom.text = denom.ToString();
                questionwhole = int.Parse(whole1.text) + int.Parse(whole2.text);
            }
        }

        if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 5)
        {
            split = _currentQuestion.question.Split('+', ',', '/');
            whole1.text = split[0][0].ToString();
            up1.text = split[1][0].ToString();
            bot1.text = split[2][0].ToString();
            whole2.text = split[3][0].ToString();
            up2.text = split[4][0].ToString();
            bot2.text = split[5][0].ToString();

            whole1_1.text = string.Empty;
            up1_1.text = string.Empty;
            bot1_1.text = string.Empty;
            whole2_1.text = string.Empty;
            up2_1.text = string.Empty;
            bot2_1.text = string.Empty;

            denom = int.Parse(split[2][0].ToString());

            finalwhole.text = "0";
            finalnumer.text = "1";
            finaldenom.text = denom.ToString();

            questionwhole = int.Parse(whole1.text) + int.Parse(whole2.text);
        }

        // The display copies are made for every level after the level blocks; a whole part of "0"
        // is blanked so only the fraction shows.
        whole1_0.text = whole1.text;
        up1_0.text = up1.text;
        bot1_0.text = bot1.text;
        whole2_0.text = whole2.text;
        up2_0.text = up2.text;
        bot2_0.text = bot2.text;

        if (whole1_0.text == "0")
        {
            whole1_0.text = string.Empty;
        }

        if (whole2_0.text == "0")
        {
            whole2_0.text = string.Empty;
        }

        // All four division sets are hidden first, so a set shown for the previous question's
        // denominator does not stay on screen.
        foreach (GameObject obj in division3)
        {
            obj.SetActive(false);
        }

        foreach (GameObject obj in division4)
        {
            obj.SetActive(false);
        }

        foreach (GameObject obj in division5)
        {
            obj.SetActive(false);
        }

        foreach (GameObject obj in division6)
        {
            obj.SetActive(false);
        }

        Debug.Log(denom);

        if (denom == 3)
        {
            foreach (GameObject obj in division3)
            {
                obj.SetActive(true);
            }
        }

        if (denom == 4)
        {
            foreach (GameObject obj in division4)
            {
                obj.SetActive(true);
            }
        }

        if (denom == 5)
        {
            foreach (GameObject obj in division5)
            {
                obj.SetActive(true);
            }
        }

        if (denom == 6)
        {
            foreach (GameObject obj in division6)
            {
                obj.SetActive(true);
            }
        }

        // From here the scene goes back to its start layout: positions, animator states, battery
        // charges and fills, and tween starts, so a new or replayed question never keeps the
        // previous one's state.
        transform.localPosition = new Vector3(0, 0, 0);
        totalwhole = 0;
        // These parses read the labels, so the labels must hold integers by now; for the sample
        // question they give 3, 2 and 0.
        numfraction1 = int.Parse(up1.text);
        numfraction2 = int.Parse(up2.text);
        numwholetotal = int.Parse(whole1.text) + int.Parse(whole2.text);

        // batteryin goes back under step3anim at its normal scale because the wrong-answer
        // tutorial path moves it under textbubble at 0.4 scale.
        batteryin.transform.SetParent(step3anim.transform);
        batteryin.transform.localPosition = new Vector3(0, 0, 0);
        batteryin.transform.localScale = new Vector3(1, 1, 1);
        LastInputPanel.transform.localPosition = new Vector3(0, -1665, 0);
        feedback.transform.localPosition = new Vector3(-1455, 302, 0);
        Step1anim.transform.localPosition = new Vector3(0, 0, 0);
        box.transform.localPosition = new Vector3(0, -793, 0);
        boxcover.transform.localPosition = new Vector3(0, -462, 0);
        carddup1.transform.localPosition = new Vector3(1, -565, 0);
        carddup2.transform.localPosition = new Vector3(1, -565, 0);
        carddup3.transform.localPosition = new Vector3(1, -565, 0);
        carddup4.transform.localPosition = new Vector3(1, -565, 0);

        batteryboxtop.transform.localPosition = new Vector3(0, 47, 0);
        batteryboxbot.transform.localPosition = new Vector3(0, -71, 0);

        boxturnknob.transform.localRotation = Quaternion.Euler(0, 0, 0);
        Step1anim.gameObject.SetActive(true);
        Step1anim.Play("New State");
        profanim.Play("New State");

        divide1_1.SetActive(false);
        divide2_1.SetActive(false);
        add1_1.SetActive(false);
        add2_1.SetActive(false);
        add3_1.SetActive(false);

        Step1anim.enabled = true;
        step2anim.enabled = true;
        step3anim.enabled = true;
        step2anim.gameObject.SetActive(false);
        step3anim.gameObject.SetActive(false);

        batterywhole1.gameObject.SetActive(true);
        batterywhole2.gameObject.SetActive(true);
        batterywhole3.gameObject.SetActive(true);
        batterywhole4.gameObject.SetActive(true);
        batteryfraction1.gameObject.SetActive(true);
        batteryfraction2.gameObject.SetActive(true);
        batterywhole1.transform.localPosition = new Vector3(-350, -735, 0);
        batterywhole2.transform.localPosition = new Vector3(-210, -735, 0);
        batterywhole3.transform.localPosition = new Vector3(-70, -735, 0);
        batterywhole4.transform.localPosition = new Vector3(70, -735, 0);
        batteryfraction1.transform.localPosition = new Vector3(210, -735, 0);
        batteryfraction2.transform.localPosition = new Vector3(350, -735, 0);
        batteryfill1.transform.localScale = new Vector3(1, 0, 1);
        batteryfill2.transform.localScale = new Vector3(1, 0, 1);
        batteryfill3.transform.localScale = new Vector3(1, 0, 1);
        batteryfill4.transform.localScale = new Vector3(1, 0, 1);
        batteryfill5.transform.localScale = new Vector3(1, 0, 1);
        batteryfill6.transform.localScale = new Vector3(1, 0, 1);
        // Every battery starts empty; BatteryAppear charges them later from the card labels.
        batteryfraction1.selfnum = 0;
        batteryfraction2.selfnum = 0;
        batterywhole1.selfnum = 0;
        batterywhole2.selfnum = 0;
        batterywhole3.selfnum = 0;
        batterywhole4.selfnum = 0;

        // Each battery is given x and y scale 1 with z scale 0 before its scale tween is enabled
        // and rewound.
        batterywhole1.transform.localScale = new Vector3(1, 1, 0);
        batterywhole2.transform.localScale = new Vector3(1, 1, 0);
        batterywhole3.transform.localScale = new Vector3(1, 1, 0);
        batterywhole4.transform.localScale = new Vector3(1, 1, 0);
        batteryfraction1.transform.localScale = new Vector3(1, 1, 0);
        batteryfraction2.transform.localScale = new Vector3(1, 1, 0);
        batteryscale1.enabled = true;
        batteryscale2.enabled = true;
        batteryscale3.enabled = true;
        batteryscale4.enabled = true;
        batteryscale5.enabled = true;
        batteryscale6.enabled = true;
        batteryscale1.ResetToBeginning();
        batteryscale2.ResetToBeginning();
        batteryscale3.ResetToBeginning();
        batteryscale4.ResetToBeginning();
        batteryscale5.ResetToBeginning();
        batteryscale6.ResetToBeginning();

        batteryboxopen = false;

        // The answer numerator is split into full wholes and remainder with the same
        // print-and-split step as the question: "5/4" gives finalneed 5, 5 / 4 = 1.25 so
        // wholeneeded 1, and numerneeded 5 - 4 = 1. A length of 4 means a two-digit numerator, so
        // "11/4" gives 11, 2 and 3.
        split1 = _currentQuestion.answer.Split('+', ',', '/');

        if (_currentQuestion.answer.Length == 4)
        {
            string frac = split1[0][0].ToString() + split1[0][1].ToString();
            finalneed = int.Parse(frac);
            float totaldivide = int.Parse(frac) / denom;
            split1 = totaldivide.ToString().Split('+', ',', '/');
            wholeneeded = int.Parse(split1[0][0].ToString());
            numerneeded = int.Parse(frac) - (wholeneeded * denom);
            Debug.Log(wholeneeded);
            Debug.Log(numerneeded);
        }

        if (_currentQuestion.answer.Length == 3)
        {
            string frac = split1[0][0].ToString();
            finalneed = int.Parse(frac);
            float totaldivide = int.Parse(frac) / denom;
            split1 = totaldivide.ToString().Split('+', ',', '/');
            wholeneeded = int.Parse(split1[0][0].ToString());
            numerneeded = int.Parse(frac) - (wholeneeded * denom);
            Debug.Log(wholeneeded);
            Debug.Log(numerneeded);
        }

        // Shows one whole battery per whole part in the question, from one to four; with zero
        // wholes all four stay active from the reset above.
        if (questionwhole == 1)
        {
            batterywhole1.gameObject.SetActive(true);
            batterywhole2.gameObject.SetActive(false);
            batterywhole3.gameObject.SetActive(false);
            batterywhole4.gameObject.SetActive(false);
        }

        if (questionwhole == 2)
        {
            batterywhole1.gameObject.SetActive(true);
            batterywhole2.gameObject.SetActive(true);
            batterywhole3.gameObject.SetActive(false);
            batterywhole4.gameObject.SetActive(false);
        }

        if (questionwhole == 3)
        {
            batterywhole1.gameObject.SetActive(true);
            batterywhole2.gameObject.SetActive(true);
            batterywhole3.gameObject.SetActive(true);
            batterywhole4.gameObject.SetActive(false);
        }

        if (questionwhole == 4)
        {
            batterywhole1.gameObject.SetActive(true);
            batterywhole2.gameObject.SetActive(true);
            batterywhole3.gameObject.SetActive(true);
            batterywhole4.gameObject.SetActive(true);
        }

        // A question whose whole parts add up to 5 is submitted at once through SubmitAnswer,
        // without any player input.
        if (questionwhole == 5)
        {
            SubmitAnswer();
        }


        // Duplicate cards 1 and 3 are hidden for levels 1 and 2 and the tutorial, and card 3 for
        // levels 3 and 4, matching the real cards that RunAnimationOfInitializingQuestion later
        // parks at x 1500.
        if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 1 ||
            GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            carddup1.gameObject.SetActive(false);
            carddup3.gameObject.SetActive(false);
        }

        if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 2)
        {
            carddup1.gameObject.SetActive(false);
            carddup3.gameObject.SetActive(false);
        }

        if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 3)
        {
            carddup3.gameObject.SetActive(false);
        }

        if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 4)
        {
            carddup3.gameObject.SetActive(false);
        }

        // The real cards stay hidden until the intro coroutine deals them after the box opens.
        Card1.SetActive(false);
        Card2.SetActive(false);
        Card3.SetActive(false);
        Card4.SetActive(false);
        cardinarrow.SetActive(true);

        // The tutorial shows every highlight; checktransfer turns the battery highlights off and
        // the tutorial submit turns the answer highlights off.
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            highlight1.SetActive(true);
            cardhighlight1.SetActive(true);
            cardhighlight2.SetActive(true);
            cardhighlight3.SetActive(true);
            cardhighlight4.SetActive(true);
            batteryhighlight1.SetActive(true);
            batteryhighlight2.SetActive(true);
            batteryhighlight3.SetActive(true);
            batteryhighlight4.SetActive(true);
            batteryhighlight5.SetActive(true);
            batteryhighlight6.SetActive(true);
            answerhighlight1.SetActive(true);
            answerhighlight2.SetActive(true);
        }

        // The correct-answer labels are worked out separately: for "5/4", 5 / 4 in integer
        // division gives whole 1, and the numerator becomes 5 - 1 * 4 = 1. Only a one-character
        // denominator is read.
        split = _currentQuestion.answer.Split('+', ',', '/');


        if (split[0].Length == 1)
        {
            correctnumer.text = split[0][0].ToString();
        }

        if (split[0].Length == 2)
        {
            correctnumer.text = split[0][0].ToString() + split[0][1].ToString();
        }

        correctdenom.text = split[1][0].ToString();
        correctwhole.text = Mathf.Abs(int.Parse(correctnumer.text) / int.Parse(correctdenom.text)).ToString();
        correctnumer.text =
            (int.Parse(correctnumer.text) - int.Parse(correctwhole.text) * int.Parse(correctdenom.text)).ToString();

        cable.transform.localScale = new Vector3(1, 1, 1);
        cableanim.Play("New State");
        holding.play = true;

        whole1dup.text = whole1.text;
        up1dup.text = up1.text;
        bot1dup.text = bot1.text;
        whole2dup.text = whole2.text;
        up2dup.text = up2.text;
        bot2dup.text = bot2.text;

        // The hint hand restarts at step 1 with its idle timer cleared.
        handtimer = 0;
        handbool = true;
        hand.SetBool("step1", true);
        hand.SetBool("step2", false);
        hand.SetBool("step3", false);
        hand.SetBool("step4", false);
        hand.Play("Step1");


        // The adaptive manager is told the scene is ready only after every reset above has run.
        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }
    }

    /// <summary>
    /// Builds the tutorial's fixed question, then shows tutorial step 0; GoToNextTutorialStep
    /// leaves tutorialIndex at 1.
    /// </summary>
    protected override void ProceedToGameTutorial()
    {
        InitializeQuestion();
        tutorialIndex = 0;
        GoToNextTutorialStep();
    }

    /// <summary>
    /// The first playing question is built before StartGame runs.
    /// </summary>
    protected override void ProceedToPlayingGame()
    {
        InitializeQuestion();
        StartGame();
    }

    protected override void OnAnswerSubmitted()
    {
    }

    /// <summary>
    /// Both submit paths run as coroutines because the feedback is a timed chain of animations and
    /// waits.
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
    /// Moving on rebuilds the scene for whichever question GetCurrentQuestion now returns.
    /// </summary>
    protected override void RunNextQuestionAnimation()
    {
        InitializeQuestion();
    }

    /// <summary>
    /// Only the first entry uses the question and answer format that InitializeQuestion splits; the
    /// others have empty question text and word answers.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P298>();

        ResponseQuestion_P298 questionObject = new ResponseQuestion_P298()
        {
            id= "1",
            question= "0+3/4+0+2/4",
            answer= "5/4",
            question_param_2 = "1,2",
            difficulty = "5"
        };
        dummyQuestionList.Add(questionObject);

        questionObject = new ResponseQuestion_P298()
        {
            id= "2",
            question= string.Empty,
            answer= "weight",
            question_param_2 = "2,1",
            difficulty = "2"
        };
        dummyQuestionList.Add(questionObject);

        questionObject = new ResponseQuestion_P298()
        {
            id= "3",
            question= string.Empty,
            answer= "height",
            question_param_2 = "2,1",
            difficulty = "3"
        };
        dummyQuestionList.Add(questionObject);

        questionObject = new ResponseQuestion_P298()
        {
            id= "4",
            question= string.Empty,
            answer= "volume",
            question_param_2 = "1,2",
            difficulty = "4"
        };
        dummyQuestionList.Add(questionObject);

        questionObject = new ResponseQuestion_P298()
        {
            id= "5",
            question= string.Empty,
            answer= "size",
            question_param_2 = "1,2",
            difficulty = "5"
        };
        dummyQuestionList.Add(questionObject);
    }

    #endregion

    /// <summary>
    /// While handbool is set, idle time shows the hint hand: after 5 seconds on level 1 and after
    /// 10 seconds otherwise. The timer restarts on each show, and player actions such as
    /// lastincrease hide the panel and clear the timer again.
    /// </summary>
    private void Update()
    {
        if (handbool == true)
        {
            handtimer += Time.deltaTime;
            if (handtimer >= 5 && AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 1)
            {
                handtimer = 0;
                handpanel.enabled = true;
            }
            else if (handtimer >= 10)
            {
                handtimer = 0;
                handpanel.enabled = true;
            }
        }
    }

    /// <summary>
    /// Hides FirstBreak and moves Card1 and Card4 to new spots; the other two cards are left where
    /// they are.
    /// </summary>
    public void firstbreak()
    {
        FirstBreak.SetActive(false);
        Card1.transform.localPosition = new Vector3(-324, 599, 0);
        Card4.transform.localPosition = new Vector3(323, 599, 0);
    }

    /// <summary>
    /// Charges batteries from the card values the player has placed and, once every card counts as
    /// placed, moves the scene on to the transfer phase and tutorial step 2.
    /// </summary>
    public void BatteryAppear()
    {
        Debug.Log("batappear");
        chargebattery = false;
        batterytransfer = true;

        // On levels 2 and 3 a fourth card already at x 1500 sets the second whole label to "0".
        if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 2 ||
            AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 3)
        {
            if (Card4.transform.localPosition.x == 1500)
            {
                whole2_1.text = "0";
            }
        }

        batteryfraction1.gameObject.SetActive(true);
        batteryfraction2.gameObject.SetActive(true);

        // Level 2 fills as many whole batteries as the whole part of the improper first fraction,
        // so 7 over 4 gives 1; level 4 adds the question's wholes, so 1 plus a questionwhole of 1
        // gives 2.
        if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 2)
        {
            numwholetotal = int.Parse(simplify1);
        }

        if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 4)
        {
            numwholetotal = int.Parse(simplify1) + questionwhole;
        }

        // Each whole battery up to numwholetotal is made full, with selfnum equal to denom and
        // fill scale 1; a count of 0 or above 4 fills none.
        if (numwholetotal == 1)
        {
            batterywhole1.selfnum = denom;
            batteryfill1.transform.localScale = new Vector3(1, 1, 1);
        }

        if (numwholetotal == 2)
        {
            batterywhole1.selfnum = denom;
            batterywhole2.selfnum = denom;
            batteryfill1.transform.localScale = new Vector3(1, 1, 1);
            batteryfill2.transform.localScale = new Vector3(1, 1, 1);
        }

        if (numwholetotal == 3)
        {
            batterywhole1.selfnum = denom;
            batterywhole2.selfnum = denom;
            batterywhole3.selfnum = denom;
            batteryfill1.transform.localScale = new Vector3(1, 1, 1);
            batteryfill2.transform.localScale = new Vector3(1, 1, 1);
            batteryfill3.transform.localScale = new Vector3(1, 1, 1);
        }

        if (numwholetotal == 4)
        {
            batterywhole1.selfnum = denom;
            batterywhole2.selfnum = denom;
            batterywhole3.selfnum = denom;
            batterywhole4.selfnum = denom;
            batteryfill1.transform.localScale = new Vector3(1, 1, 1);
            batteryfill2.transform.localScale = new Vector3(1, 1, 1);
            batteryfill3.transform.localScale = new Vector3(1, 1, 1);
            batteryfill4.transform.localScale = new Vector3(1, 1, 1);
        }

        // A fraction battery is charged only from a non-empty numerator label; with denom 4 and
        // label "3" it gets selfnum 3 and fill scale 0.75.
        if (up1_1.text != string.Empty)
        {
            batteryfraction1.selfnum = int.Parse(up1_1.text);
            batteryfill5.transform.localScale = new Vector3(1, (float.Parse(up1_1.text) / denom), 1);
        }

        if (up2_1.text != string.Empty)
        {
            batteryfill6.transform.localScale = new Vector3(1, (float.Parse(up2_1.text) / denom), 1);
            batteryfraction2.selfnum = int.Parse(up2_1.text);
        }

        // A card counts as placed when its x position is 1500; cards hidden by
        // RunAnimationOfInitializingQuestion are parked there, so they count already. All four
        // must be there before the plus signs appear and the hint hand moves to step 3.
        if (Card1.transform.localPosition.x == 1500)
        {
            if (Card2.transform.localPosition.x == 1500)
            {
                if (Card3.transform.localPosition.x == 1500)
                {
                    if (Card4.transform.localPosition.x == 1500)
                    {
                        cardinarrow.SetActive(false);
                        if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 1)
                        {
                            add3_1.SetActive(true);
                        }
                        else
                        {
                            add3_1.SetActive(true);
                            add1_1.SetActive(true);
                            add2_1.SetActive(true);
                        }

                        handpanel.enabled = false;
                        handtimer = 0;
                        hand.SetBool("step1", false);
                        hand.SetBool("step2", false);
                        hand.SetBool("step3", true);
                        hand.SetBool("step4", false);
                        hand.Play("Step3");
                        tutorialIndex = 2;
                        GoToNextTutorialStep();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Switches from charging to transferring when the whole count and both fraction batteries
    /// match the placed card values; both numerator labels must hold integers when it is called.
    /// </summary>
    public void checkcharge()
    {
        if (numwholetotal == batterywholenum && batteryfraction1.selfnum == int.Parse(up1_1.text) &&
            batteryfraction2.selfnum == int.Parse(up2_1.text))
        {
            chargebattery = false;
            batterytransfer = true;
        }
    }

    /// <summary>
    /// Accepts the batteries when exactly wholeneeded of them are full and at least one holds
    /// numerneeded units; for 5/4 that is one battery at 4 and one at 1. On success it ends the
    /// transfer phase, freezes the battery tweens, brings in the final input and camera move, and
    /// moves the tutorial and hint hand to step 4.
    /// </summary>
    public void checktransfer()
    {
        totalwhole = 0;
        if (batterywhole1.selfnum == denom)
        {
            totalwhole = totalwhole + 1;
        }

        if (batterywhole2.selfnum == denom)
        {
            totalwhole = totalwhole + 1;
        }

        if (batterywhole3.selfnum == denom)
        {
            totalwhole = totalwhole + 1;
        }

        if (batterywhole4.selfnum == denom)
        {
            totalwhole = totalwhole + 1;
        }

        if (batteryfraction1.selfnum == denom)
        {
            totalwhole = totalwhole + 1;
        }

        if (batteryfraction2.selfnum == denom)
        {
            totalwhole = totalwhole + 1;
        }

        if (wholeneeded == totalwhole)
        {
            // Any of the six batteries may hold the remainder; when numerneeded is 0, an empty
            // battery also passes this test.
            if (batteryfraction1.selfnum == numerneeded || batteryfraction2.selfnum == numerneeded ||
                batterywhole1.selfnum == numerneeded || batterywhole2.selfnum == numerneeded ||
                batterywhole3.selfnum == numerneeded || batterywhole4.selfnum == numerneeded)
            {
                batterytransfer = false;

                batteryscale1.enabled = false;
                batteryscale2.enabled = false;
                batteryscale3.enabled = false;
                batteryscale4.enabled = false;
                batteryscale5.enabled = false;
                batteryscale6.enabled = false;

                finalinputanim.enabled = true;
                finalinputanim.Play("New State");
                finalinputanim.Play("FinalInputin");

                batteryhighlight1.SetActive(false);
                batteryhighlight2.SetActive(false);
                batteryhighlight3.SetActive(false);
                batteryhighlight4.SetActive(false);
                batteryhighlight5.SetActive(false);
                batteryhighlight6.SetActive(false);

                cameratween.ResetToBeginning();
                cameratween.PlayForward();


                // Tutorial step 3 is shown and tutorialIndex ends at 4.
                tutorialIndex = 3;
                GoToNextTutorialStep();

                handpanel.enabled = false;
                handtimer = 0;
                hand.SetBool("step1", false);
                hand.SetBool("step2", false);
                hand.SetBool("step3", false);
                hand.SetBool("step4", true);
                hand.Play("Step4");
            }
        }
    }

    /// <summary>
    /// Public entry point that starts the intro coroutine.
    /// </summary>
    public void firstanim()
    {
        StartCoroutine(RunAnimationOfInitializingQuestion());
    }

    /// <summary>
    /// Adds one to the tapped label, then normalises the mixed number: a numerator at or below 0
    /// borrows from a positive whole and becomes denom minus 1, a numerator reaching denom rolls
    /// over to 1 with one more whole, and a negative whole is set to 0. With denom 4, raising the
    /// numerator of 1 3/4 gives 2 1/4.
    /// </summary>
    public void lastincrease(UILabel targetlabel)
    {
        handpanel.enabled = false;
        handtimer = 0;
        GetSoundManager().PlaySoundEffect(clicksound, 1);
        targetlabel.text = (int.Parse(targetlabel.text) + 1).ToString();

        if (int.Parse(finalnumer.text) <= 0 && int.Parse(finalwhole.text) > 0)
        {
            finalnumer.text = (int.Parse(finaldenom.text) - 1).ToString();
            finalwhole.text = (int.Parse(finalwhole.text) - 1).ToString();
        }

        if (int.Parse(finalnumer.text) >= int.Parse(finaldenom.text))
        {
            finalnumer.text = "1";
            finalwhole.text = (int.Parse(finalwhole.text) + 1).ToString();
        }

        if (int.Parse(finalwhole.text) < 0)
        {
            finalwhole.text = "0";
        }
    }

    /// <summary>
    /// Same normalisation as lastincrease after taking one away: with denom 4, lowering the
    /// numerator of 1 1/4 to 0 borrows and shows 0 3/4. The numerator is only reset when there is a
    /// whole to borrow from.
    /// </summary>
    public void lastdecrease(UILabel targetlabel)
    {
        handpanel.enabled = false;
        handtimer = 0;
        GetSoundManager().PlaySoundEffect(clicksound, 1);
        targetlabel.text = (int.Parse(targetlabel.text) - 1).ToString();

        if (int.Parse(finalnumer.text) <= 0 && int.Parse(finalwhole.text) > 0)
        {
            finalnumer.text = (int.Parse(finaldenom.text) - 1).ToString();
            finalwhole.text = (int.Parse(finalwhole.text) - 1).ToString();
        }

        if (int.Parse(finalnumer.text) >= int.Parse(finaldenom.text))
        {
            finalnumer.text = "1";
            finalwhole.text = (int.Parse(finalwhole.text) + 1).ToString();
        }

        if (int.Parse(finalwhole.text) < 0)
        {
            finalwhole.text = "0";
        }
    }

    #region QuickSort
    /// <summary>
    /// Hoare-style partition around numbers[left]: both scans move inward, out-of-place pairs are
    /// swapped, equal pairs are stepped past, and the index where the scans meet is returned. For
    /// [3,1,2] over 0..2 it swaps to [2,1,3] and returns 2.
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
                if (numbers[left] == numbers[right])
                {
                    left++;
                    continue;
                }

                int temp = numbers[right];
                numbers[right] = numbers[left];
                numbers[left] = temp;
            }
            else
            {
                return right;
            }
        }
    }
    /// <summary>
    /// Sorts arr in place in ascending order between left and right inclusive by partitioning and
    /// then sorting each side of the pivot; continuing the example, the 0..1 side [2,1] becomes
    /// [1,2].
    /// </summary>
    public static void QuickSort_Recursive(int[] arr, int left, int right)
    {
        // For Recusrion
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
    #endregion
    #region Animation

    /// <summary>
    /// Plays the box opening, waits two seconds, then deals the cards, lays out the answer labels
    /// for the level, brings in the two machines and points the hint hand at step 2.
    /// </summary>
    private IEnumerator RunAnimationOfInitializingQuestion()
    {
        Card1.SetActive(false);
        Card2.SetActive(false);
        Card3.SetActive(false);
        Card4.SetActive(false);
        Step1anim.gameObject.SetActive(true);
        Step1anim.Play("New State");
        Step1anim.Play("BoxOpen");
        highlight1.SetActive(false); 
        
        foreach (GameObject obj in tutorialStepObjectList)
        {
            obj.SetActive(false);
        }

        yield return new WaitForSeconds(2);
        // Shows tutorial step 1 in the tutorial; outside it GoToNextTutorialStep does nothing.
        tutorialIndex = 1;
        GoToNextTutorialStep();
        Card1.SetActive(true);
        Card2.SetActive(true);
        Card3.SetActive(true);
        Card4.SetActive(true);

        // All four cards start in a row; the level blocks below then hide the ones the level does
        // not use and park them at x 1500, where BatteryAppear counts them as placed.
        Card1.transform.localPosition = new Vector3(-388.6f, 566, 0);
        Card2.transform.localPosition = new Vector3(-118, 566, 0);
        Card3.transform.localPosition = new Vector3(138, 566, 0);
        Card4.transform.localPosition = new Vector3(401.5f, 566, 0);

        // Levels 1 and 2 and the tutorial use only cards 2 and 4, levels 3 and 4 drop card 3, and
        // level 5 keeps all four; level 1 and the tutorial use a tighter label layout than the
        // other levels.
        if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 1 ||
            GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            Card1.gameObject.SetActive(false);
            Card3.gameObject.SetActive(false);
            Card1.transform.localPosition = new Vector3(1500, 1500, 0);
            Card3.transform.localPosition = new Vector3(1500, 1500, 0);

            up1_1.transform.localPosition = new Vector3(-111, 18);
            up2_1.transform.localPosition = new Vector3(97, 18);
            bot1_1.transform.localPosition = new Vector3(-111, -88);
            bot2_1.transform.localPosition = new Vector3(97, -88);
            divide1_1.transform.localPosition = new Vector3(-106, -29.3f);
            divide2_1.transform.localPosition = new Vector3(100, -29.3f);
            add3_1.transform.localPosition = new Vector3(-4, -29);
        }

        if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 2)
        {
            Card1.gameObject.SetActive(false);
            Card3.gameObject.SetActive(false);
            Card1.transform.localPosition = new Vector3(1500, 1500, 0);
            Card3.transform.localPosition = new Vector3(1500, 1500, 0);

            up1_1.transform.localPosition = new Vector3(63, 0);
            up2_1.transform.localPosition = new Vector3(271, 0);
            bot1_1.transform.localPosition = new Vector3(63, -106);
            bot2_1.transform.localPosition = new Vector3(271, -106);
            divide1_1.transform.localPosition = new Vector3(68, -47);
            divide2_1.transform.localPosition = new Vector3(274, -47);
            add3_1.transform.localPosition = new Vector3(170, -47);
        }

        if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 3)
        {
            Card3.gameObject.SetActive(false);
            Card3.transform.localPosition = new Vector3(1500, 1500, 0);

            up1_1.transform.localPosition = new Vector3(63, 0);
            up2_1.transform.localPosition = new Vector3(271, 0);
            bot1_1.transform.localPosition = new Vector3(63, -106);
            bot2_1.transform.localPosition = new Vector3(271, -106);
            divide1_1.transform.localPosition = new Vector3(68, -47);
            divide2_1.transform.localPosition = new Vector3(274, -47);
            add3_1.transform.localPosition = new Vector3(170, -47);
        }

        if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 4)
        {
            Card3.gameObject.SetActive(false);
            Card3.transform.localPosition = new Vector3(1500, 1500, 0);

            up1_1.transform.localPosition = new Vector3(63, 0);
            up2_1.transform.localPosition = new Vector3(271, 0);
            bot1_1.transform.localPosition = new Vector3(63, -106);
            bot2_1.transform.localPosition = new Vector3(271, -106);
            divide1_1.transform.localPosition = new Vector3(68, -47);
            divide2_1.transform.localPosition = new Vector3(274, -47);
            add3_1.transform.localPosition = new Vector3(170, -47);
        }

        Step1anim.Play("New State");
        Step1anim.gameObject.SetActive(false);
        step2anim.gameObject.SetActive(true);
        step3anim.gameObject.SetActive(true);
        step2anim.Play("New State");
        step3anim.Play("New State");
        step2anim.Play("Step2popin");
        GetSoundManager().PlaySoundEffect(machineappearsound, 1);
        step3anim.Play("Step3popin");

        // After one second the cable animator is disabled, so the TweenScale can stretch the cable
        // to 1.5 wide.
        yield return new WaitForSeconds(1);
        cableanim.enabled = false;
        TweenScale.Begin(cable, 0.2f, new Vector3(1.5f, 1, 1));

        handpanel.enabled = false;
        handbool = true;
        handtimer = 0;
        hand.SetBool("step1", false);
        hand.SetBool("step2", true);
        hand.SetBool("step3", false);
        hand.SetBool("step4", false);
        hand.Play("Step2", 0, 0);
    }

    private IEnumerator RunStep2Anim()
    {
        yield return null;
    }

    /// <summary>
    /// Scores the dialled mixed number, plays the robot and feedback animations, records the answer
    /// and, in normal mode, updates the score and then moves on or ends the game.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswer()
    {
        bool isAnswerCorrect = false;

        JsonAnswer userAnswer = new JsonAnswer();
        ResponseQuestion_P298 _currentQuestion = GetCurrentQuestion();

        handbool = false;
        handtimer = 0;
        handpanel.enabled = false;



        // The dialled answer is turned back into an improper numerator: 1 whole and 1 over 4 gives
        // 1 * 4 + 1 = 5, which matches finalneed 5.
        float answernumer = float.Parse(finalwhole.text) * denom + float.Parse(finalnumer.text);

        if (answernumer == finalneed)
        {
            isAnswerCorrect = true;
        }

        // The step animators and the final input animator are disabled for the feedback;
        // InitializeQuestion enables the step animators again.
        Step1anim.enabled = false;
        step2anim.enabled = false;
        step3anim.enabled = false;
        robotanim.Play("New State");
        finalinputanim.enabled = false;

        cableanim.enabled = false;
        TweenScale.Begin(cable, 0.2f, new Vector3(1.5f, 1, 1));

        // The short waits order the cable stretch, the slide of both machines to x 1300 and of the
        // answer panel, and the feedback panel moving in.
        yield return new WaitForSeconds(0.3f);

        cableanim.enabled = true;
        cableanim.Play("powercablecorrect");
        TweenPosition.Begin(step2anim.gameObject, 0.5f, new Vector3(1300, 0, 0));
        TweenPosition.Begin(step3anim.gameObject, 0.5f, new Vector3(1300, 0, 0));
        TweenPosition.Begin(LastInputPanel.gameObject, 0.5f, new Vector3(1300, -1124, 0));
        TweenPosition.Begin(feedback, 0.5f, new Vector3(0, 302, 0));

        yield return new WaitForSeconds(0.5f);
        if (isAnswerCorrect)
        {
            robotanim.Play("RobotActivate");
            yield return new WaitForSeconds(3);
            ShowCorrect();
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1);
            yield return new WaitForSeconds(2.5f);

            userAnswer.correct = "1";
            userAnswer.question_id = _currentQuestion.id;
            userAnswer.answer = finalwhole.text + "+" + finalnumer.text + "+" + finaldenom.text;
            AddUserAnswerIntoList(userAnswer);
        }
        else
        {
            yield return new WaitForSeconds(0.3f);
            // Too high an answer plays RobotDeactivate, too low an answer plays "RobotDeactive 2".
            if (answernumer > finalneed)
            {
                robotanim.Play("RobotDeactivate");
            }
            else
            {
                robotanim.Play("RobotDeactive 2");
            }

            yield return new WaitForSeconds(1);
            ShowWrong();
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1);
            yield return new WaitForSeconds(2.5f);
            // Whole part by counting: the loop counts ceil(finalneed / denom) steps and one is
            // taken off, so finalneed 5 with denom 4 gives 2 - 1 = 1 whole and 5 - 4 = 1 on top.
            showcorrectwhole.text = "0";
            for (int i = finalneed; i > 0; i -= Mathf.RoundToInt(denom))
            {
                showcorrectwhole.text = (int.Parse(showcorrectwhole.text) + 1).ToString();
            }

            showcorrectwhole.text = (int.Parse(showcorrectwhole.text) - 1).ToString();
            showcorrectbot.text = denom.ToString();
            showcorrecttop.text = (finalneed - (int.Parse(showcorrectwhole.text) * denom)).ToString();

            showcorrectfrac1top.text = up1.text;
            showcorrectfrac2top.text = up2.text;
            showcorrectfrac1bot.text = bot1.text;
            showcorrectfrac2bot.text = bot2.text;
            showcorrectfrac1whole.text = whole1.text;
            showcorrectfrac2whole.text = whole2.text;

            if (showcorrectfrac1whole.text == "0")
            {
                showcorrectfrac1whole.text = string.Empty;
            }

            // With no second whole part, the second whole label is blanked and moved left to x 60;
            // otherwise it sits at x 115.
            if (showcorrectfrac2whole.text == "0")
            {
                showcorrectfrac2whole.text = string.Empty;
                showcorrectfrac2whole.transform.localPosition = new Vector3(60f, 196f, 0f);
            }
            else
            {
                showcorrectfrac2whole.transform.localPosition = new Vector3(115f, 196f, 0f);
            }

            // The wrong answer is passed to AddUserAnswerIntoList in this branch as well.
            userAnswer.correct = "0";
            userAnswer.question_id = _currentQuestion.id;
            userAnswer.answer = finalwhole.text + "+" + finalnumer.text + "+" + finaldenom.text;
            AddUserAnswerIntoList(userAnswer);

            yield return new WaitForSeconds(1.45f);
            // The correct answer panel slides in from x 2000, stays for its tween time plus 2.25
            // seconds, then slides out to x -2000 and is hidden.
            correctAnsDisplay.panel.gameObject.SetActive(true);

            correctAnsDisplay.corrAnsUi_TweenPos().from = new Vector2(2000, 0);
            correctAnsDisplay.corrAnsUi_TweenPos().to = Vector2.zero;
            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();

            yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration + 0.25f);
            yield return new WaitForSeconds(2f);

            correctAnsDisplay.corrAnsUi_TweenPos().from = Vector2.zero;
            correctAnsDisplay.corrAnsUi_TweenPos().to = new Vector2(-2000, 0);
            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();

            yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration);
            correctAnsDisplay.panel.gameObject.SetActive(false);
        }


        yield return new WaitForSeconds(0.5f);

        // Normal mode waits a fixed 1.5 seconds; adaptive mode waits frame by frame until the
        // feedback controller stops animating.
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

        // The recorded answer is sent as whole+numerator+denominator, for example "1+1+4".
        UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);

        // Adaptive mode does not call NextQuestion here; the adaptive manager holds
        // InitializeQuestion from SetUpGame for the next question.
        if (GameSetting.IsNormalGameMode())
        {
            yield return StartCoroutine(UpdateUserScore());

            // In accuracy mode, a wrong answer ends the game instead of moving on.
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
    /// Same scoring as the normal submit, but nothing is recorded: a correct answer moves on to
    /// tutorial step 5, while a wrong one shows the battery in a text bubble and restarts the
    /// tutorial on the same question.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        bool isAnswerCorrect = false;
        yield return null;
        answerhighlight1.SetActive(false);
        answerhighlight2.SetActive(false);

        foreach (GameObject obj in tutorialStepObjectList)
        {
            obj.SetActive(false);
        }


        float answernumer = float.Parse(finalwhole.text) * denom + float.Parse(finalnumer.text);

        if (answernumer == finalneed)
        {
            isAnswerCorrect = true;
        }

        Step1anim.enabled = false;
        step2anim.enabled = false;
        step3anim.enabled = false;
        robotanim.Play("New State");
        finalinputanim.enabled = false;

        cableanim.enabled = false;
        TweenScale.Begin(cable, 0.2f, new Vector3(1.5f, 1, 1));

        yield return new WaitForSeconds(0.3f);

        cableanim.enabled = true;
        cableanim.Play("powercablecorrect");
        TweenPosition.Begin(step2anim.gameObject, 0.5f, new Vector3(1300, 0, 0));
        TweenPosition.Begin(step3anim.gameObject, 0.5f, new Vector3(1300, 0, 0));
        TweenPosition.Begin(LastInputPanel.gameObject, 0.5f, new Vector3(1300, -1124, 0));
        TweenPosition.Begin(feedback, 0.5f, new Vector3(0, 302, 0));

        if (isAnswerCorrect)
        {
            yield return new WaitForSeconds(0.3f);
            robotanim.Play("RobotActivate");
            yield return new WaitForSeconds(3);
            ShowCorrect();
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1);
            yield return new WaitForSeconds(2.5f);
            // transition is switched off and then on, so it is enabled afresh each time.
            transition.SetActive(false);
            transition.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            tutorialIndex = 5;
            GoToNextTutorialStep();
        }
        else
        {
            yield return new WaitForSeconds(0.3f);
            if (answernumer > finalneed)
            {
                robotanim.Play("RobotDeactivate");
            }
            else
            {
                robotanim.Play("RobotDeactive 2");
            }

            yield return new WaitForSeconds(1);

            // Batteries go back to their row and batteryin is moved under textbubble at 0.4 scale;
            // InitializeQuestion moves it back.
            batterywhole1.transform.localPosition = new Vector3(-350, -735, 0);
            batterywhole2.transform.localPosition = new Vector3(-210, -735, 0);
            batterywhole3.transform.localPosition = new Vector3(-70, -735, 0);
            batterywhole4.transform.localPosition = new Vector3(70, -735, 0);
            batteryfraction1.transform.localPosition = new Vector3(210, -735, 0);
            batteryfraction2.transform.localPosition = new Vector3(350, -735, 0);
            batteryin.transform.SetParent(textbubble.transform);
            batteryin.transform.localPosition = new Vector3(219, 467, 0);
            batteryin.transform.localScale = new Vector3(0.4f, 0.4f, 0);

            yield return new WaitForSeconds(1);
            profanim.Play("showcorrect");
            ShowWrong();
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1);
            yield return new WaitForSeconds(3.5f);
            transition.SetActive(false);
            transition.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            // Resetting tutorialIndex to 0 shows step 0 again; playedtutorial is set and the
            // question is rebuilt.
            tutorialIndex = 0;
            GoToNextTutorialStep();
            playedtutorial = true;
            RunNextQuestionAnimation();
        }
    }

    private IEnumerator RunAnimationOfShowingNextQuestion()
    {
        yield return null;
    }

    #endregion

    /// <summary>
    /// Acts only during the tutorial: hides every step object, shows the one at tutorialIndex and
    /// increments the index. Once the index is past the list, the tutorial ends: the success object
    /// is shown, StartGame runs and a question is built. Calls made outside the tutorial, such as
    /// from BatteryAppear in normal play, do nothing.
    /// </summary>
    public void GoToNextTutorialStep()
    {
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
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
                Debug.Log(tutorialIndex.ToString() + "gg");
                tutorialsuccess.SetActive(true);
                StartGame();
                InitializeQuestion();
            }

            tutorialIndex++;
        }
    }
}
