/*
 * Runs the fraction-matching rounds on a tightrope stage. Each question is a fraction string such
 * as "1/2" that comes with one answer and three answer options, and the player drags tiles toward
 * a target spot. Questions come from JSON parsed with Newtonsoft.Json, from a built-in dummy list,
 * or, during the tutorial, from one fixed question. InitializeQuestion resets the stage and
 * shuffles the four drag tiles across four tray slots. Then, by the player's difficulty string, it
 * either shades segment groups or fills numerator and denominator labels, using the first
 * character of each part of every fraction. Submitting starts a coroutine that counts the answer
 * as correct only when drag1 rests at (215, 0, 0), plays success or failure animations, records
 * the result and moves on. The tutorial reads and changes the shared tutorialIndex in
 * GoToNextTutorialStep, Update and the tutorial submit coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using SimpleJSON;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;

/// <summary>
/// Fills in the hooks of GameManager_ZapZapMath for this game. Several hooks (SetUpGame,
/// OnJsonDataDeserialized, OnGameEnded, OnAnswerSubmitted) are left empty, and the visible work
/// happens in InitializeQuestion, the two submit coroutines and the tutorial stepping.
/// </summary>
public class GameManager_P209: GameManager_ZapZapMath
{
    /// <summary>
    /// Set only in DeserializeObjectFromJson. GetCurrentQuestion and GetQuestionResponseData read
    /// it, so it stays null until JSON has been parsed. It is consulted for questions only when
    /// useDummyData is false.
    /// </summary>
    private JsonResponse_P209 questionData;
    /// <summary>
    /// Built by GenerateDummyQuestions with exactly five entries. GetCurrentQuestion indexes it
    /// directly by the current question index, so it can serve indices 0 to 4 only.
    /// </summary>
    private List<ResponseQuestion_P209> dummyQuestionList;
    /// <summary>
    /// Index of the next tutorial step to show. GoToNextTutorialStep shows the step at this index
    /// and then adds one, so after a call it points one past the visible step.
    /// ProceedToGameTutorial sets it to 0. Update advances it on a click while it is 1. The
    /// tutorial submit coroutine jumps it to 2 after a wrong answer or to 8 after a right one.
    /// </summary>
    private int tutorialIndex;


    /// <summary>
    /// Turned on at the start of a scored submission and off again by InitializeQuestion. The
    /// tutorial submit coroutine never touches it.
    /// </summary>
    public GameObject darkenBG;
    /// <summary>
    /// One object per tutorial step, addressed by tutorialIndex. When tutorialIndex reaches Count,
    /// GoToNextTutorialStep ends the tutorial and starts the game instead of showing a step.
    /// </summary>
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();
    /// <summary>
    /// Shown only together with tutorial step 0.
    /// </summary>
    public GameObject tutorialitem1;
    /// <summary>
    /// The four tutorialitem2 objects are shown together only with tutorial step 1. They are hidden
    /// at every submission, at every tutorial step change, and in InitializeQuestion whenever the
    /// game is not in the tutorial.
    /// </summary>
    public GameObject tutorialitem2_1;
    public GameObject tutorialitem2_2;
    public GameObject tutorialitem2_3;
    public GameObject tutorialitem2_4;

    /// <summary>
    /// One segment group per supported denominator: 2, 3, 4, 6 and 8. For difficulties 1 to 3 the
    /// question string turns on at most one of these five. The first character of the denominator
    /// selects which one.
    /// </summary>
    public GameObject QuestionDivision2;
    public GameObject QuestionDivision3;
    public GameObject QuestionDivision4;
    public GameObject QuestionDivision6;
    public GameObject QuestionDivision8;
    /// <summary>
    /// The One groups draw the answer string. The Two, Three and Four groups below draw
    /// answer_option_1, answer_option_2 and answer_option_3. Each set follows the same
    /// denominator-to-group mapping as the question groups.
    /// </summary>
    public GameObject OneDivision2;
    public GameObject OneDivision3;
    public GameObject OneDivision4;
    public GameObject OneDivision6;
    public GameObject OneDivision8;
    /// <summary>
    /// Drawn from answer_option_1 in difficulties 1 and 2.
    /// </summary>
    public GameObject TwoDivision2;
    public GameObject TwoDivision3;
    public GameObject TwoDivision4;
    public GameObject TwoDivision6;
    public GameObject TwoDivision8;
    /// <summary>
    /// Drawn from answer_option_2 in difficulties 1 and 2.
    /// </summary>
    public GameObject ThreeDivision2;
    public GameObject ThreeDivision3;
    public GameObject ThreeDivision4;
    public GameObject ThreeDivision6;
    public GameObject ThreeDivision8;
    /// <summary>
    /// Drawn from answer_option_3 in difficulties 1 and 2.
    /// </summary>
    public GameObject FourDivision2;
    public GameObject FourDivision3;
    public GameObject FourDivision4;
    public GameObject FourDivision6;
    public GameObject FourDivision8;

    /// <summary>
    /// Fraction bars for the four answer tiles. Difficulty 3 turns all four on. Difficulties 4 and
    /// 5 first turn them off, then turn each back on only when its string is longer than one
    /// character.
    /// </summary>
    public GameObject divline1;
    public GameObject divline2;
    public GameObject divline3;
    public GameObject divline4;
    /// <summary>
    /// Fraction bar for the question. Only the difficulty 4 and 5 branch changes it: it is hidden
    /// first and shown only when the question string is longer than one character.
    /// </summary>
    public GameObject divlinequestion;

    /// <summary>
    /// Segment sprites of each group, in index order. Code writes up to index n - 1 for denominator
    /// n, so each list for denominator n must hold at least n sprites (for example, indices 0 to 7
    /// of QuestionDivision8list). The Vector4 colours assigned to them convert implicitly to Unity
    /// Color.
    /// </summary>
    public List<UI2DSprite> QuestionDivision2list = new List<UI2DSprite>();
    public List<UI2DSprite> QuestionDivision3list = new List<UI2DSprite>();
    public List<UI2DSprite> QuestionDivision4list = new List<UI2DSprite>();
    public List<UI2DSprite> QuestionDivision6list = new List<UI2DSprite>();
    public List<UI2DSprite> QuestionDivision8list = new List<UI2DSprite>();
    /// <summary>
    /// Segment sprites of the answer groups. They are coloured from the answer string in
    /// difficulties 1 and 2.
    /// </summary>
    public List<UI2DSprite> OneDivision2list = new List<UI2DSprite>();
    public List<UI2DSprite> OneDivision3list = new List<UI2DSprite>();
    public List<UI2DSprite> OneDivision4list = new List<UI2DSprite>();
    public List<UI2DSprite> OneDivision6list = new List<UI2DSprite>();
    public List<UI2DSprite> OneDivision8list = new List<UI2DSprite>();
    /// <summary>
    /// Segment sprites of the answer_option_1 groups.
    /// </summary>
    public List<UI2DSprite> TwoDivision2list = new List<UI2DSprite>();
    public List<UI2DSprite> TwoDivision3list = new List<UI2DSprite>();
    public List<UI2DSprite> TwoDivision4list = new List<UI2DSprite>();
    public List<UI2DSprite> TwoDivision6list = new List<UI2DSprite>();
    public List<UI2DSprite> TwoDivision8list = new List<UI2DSprite>();
    /// <summary>
    /// Segment sprites of the answer_option_2 groups.
    /// </summary>
    public List<UI2DSprite> ThreeDivision2list = new List<UI2DSprite>();
    public List<UI2DSprite> ThreeDivision3list = new List<UI2DSprite>();
    public List<UI2DSprite> ThreeDivision4list = new List<UI2DSprite>();
    public List<UI2DSprite> ThreeDivision6list = new List<UI2DSprite>();
    public List<UI2DSprite> ThreeDivision8list = new List<UI2DSprite>();
    /// <summary>
    /// Segment sprites of the answer_option_3 groups.
    /// </summary>
    public List<UI2DSprite> FourDivision2list = new List<UI2DSprite>();
    public List<UI2DSprite> FourDivision3list = new List<UI2DSprite>();
    public List<UI2DSprite> FourDivision4list = new List<UI2DSprite>();
    public List<UI2DSprite> FourDivision6list = new List<UI2DSprite>();
    public List<UI2DSprite> FourDivision8list = new List<UI2DSprite>();
    /// <summary>
    /// Sprites reset to opaque white at the start of every question. After a wrong submission, each
    /// entry that is exactly white is turned red, while entries set to the dark grey stay as they
    /// are.
    /// </summary>
    public List<UI2DSprite> drag1allfraction = new List<UI2DSprite>();

    /// <summary>
    /// The four draggable tiles. InitializeQuestion reads each one's defaultparent, and writes its
    /// localPosition and defaultpos when shuffling. Only drag1's final local position decides
    /// whether a submission is correct.
    /// </summary>
    public BalancingDrag drag1;
    public BalancingDrag drag2;
    public BalancingDrag drag3;
    public BalancingDrag drag4;

    /// <summary>
    /// Numeric labels for the four answers. Difficulty 3 fills them from the answer and option
    /// strings. Difficulties 4 and 5 fill them and also move the numerators up or down. Each label
    /// gets a single character.
    /// </summary>
    public UILabel answer1numer;
    public UILabel answer2numer;
    public UILabel answer3numer;
    public UILabel answer4numer;
    /// <summary>
    /// Numerator label of the question. It is written only in difficulties 4 and 5, and its x
    /// position is also reused when placing the four answer numerators.
    /// </summary>
    public UILabel questionnumer;
    /// <summary>
    /// Denominator labels of the answers. They are set to the first character after the slash, or
    /// left empty in difficulties 4 and 5 when the string is a single character.
    /// </summary>
    public UILabel answer1denom;
    public UILabel answer2denom;
    public UILabel answer3denom;
    public UILabel answer4denom;
    /// <summary>
    /// Denominator label of the question. It is cleared first in difficulties 4 and 5 and filled
    /// only when the question string is longer than one character.
    /// </summary>
    public UILabel questiondenom;

    /// <summary>
    /// State names passed to Play on these animators ("MainCharacterIdle", "New State",
    /// "SpotlightSuccess" and so on) must exist in their controllers. InitializeQuestion returns
    /// every animator to its idle or "New State" entry before each question.
    /// </summary>
    public Animator tightropeanim;
    public Animator spotlightanim;

    /// <summary>
    /// Crowd animators. At each question they are reset to "New State". On success the first four
    /// play watch states, then all but the ring master play happy states two seconds later. On
    /// failure the first four play sad states.
    /// </summary>
    public Animator melvinanim;
    public Animator kiantoananim;
    public Animator punkanim;
    public Animator xiaomeiemianim;
    public Animator bitchanim;
    public Animator spoilkid1anim;
    public Animator spoilkid2anim;
    public Animator workaholicanim;
    public Animator fatbullyanim;
    /// <summary>
    /// Played only on a wrong answer, with "LeaderAppear", and reset to "New State" at the next
    /// InitializeQuestion.
    /// </summary>
    public Animator ringmasteranim;

    /// <summary>
    /// Scale tweens of the four answer tiles. They are enabled for every new question, and disabled
    /// with their scale set back to 1 at submission so a pulse does not freeze part-way. On a wrong
    /// answer twscale1's transform is also moved under ringleadertext.
    /// </summary>
    public TweenScale twscale1;
    public TweenScale twscale2;
    public TweenScale twscale3;
    public TweenScale twscale4;
    /// <summary>
    /// Restarted from its first frame on every wrong answer, in both scored and tutorial play.
    /// </summary>
    public TweenAlpha correctanswerblink;

    /// <summary>
    /// Hidden at the start of each question and shown at every submission.
    /// </summary>
    public GameObject characterspotlight;
    /// <summary>
    /// Becomes the parent of twscale1's transform after a wrong answer, so that tile appears beside
    /// the ring master.
    /// </summary>
    public GameObject ringleadertext;

    public int answer;
    /// <summary>
    /// Read only after a wrong scored answer. The values "2", "3" and "4" are replaced by the text
    /// of answer_option_1, answer_option_2 and answer_option_3. Any other value, including null, is
    /// stored unchanged as the recorded answer.
    /// </summary>
    public string postanswer;
    
    /// <summary>
    /// Scratch values shared by all random draws in InitializeQuestion. They first hold a
    /// permutation of 1 to 4 for the tile slots, then are overwritten by segment-index
    /// permutations. Nothing relies on them after the method returns.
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
    /// Switched off and straight back on after every submission. Re-activating a GameObject makes
    /// its components run their enable logic again.
    /// </summary>
    public GameObject transition;

    /// <summary>
    /// Shown after the tutorial ends or is answered correctly. Update hides it on the next mouse
    /// press.
    /// </summary>
    public GameObject tutorialsuccess;
    /// <summary>
    /// Set to true at every submission. This class never sets it back to false.
    /// </summary>
    public bool submit;
    public bool input;
    /// <summary>
    /// Set to true only after a wrong answer in the tutorial.
    /// </summary>
    public bool playedtutorial;

    Vector3 submittextup;
    Vector3 resettextup;

    /// <summary>
    /// Opaque white and a dark grey with channels of 0.235, assigned in OnStart. Every shading step
    /// in InitializeQuestion uses them. Before OnStart runs, both are zero vectors, which would
    /// paint segments transparent black.
    /// </summary>
    Vector4 white;
    Vector4 dark;

    public float timer;
    public float timelimit;

    /// <summary>
    /// Tokens of whichever fraction string was split most recently. The field is reused for the
    /// question and for each answer string in turn, so its contents only make sense right after
    /// each Split.
    /// </summary>
    private string[] split;
    /// <summary>
    /// Newtonsoft.Json maps the response onto JsonResponse_P209, whose data.questions list then
    /// feeds GetCurrentQuestion. Malformed JSON makes JsonConvert throw, and questionData is left
    /// unchanged in that case.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P209>(jsonString);
    }

    /// <summary>
    /// Hands the parsed data block to the base class. It dereferences questionData, so it needs
    /// DeserializeObjectFromJson to have run first.
    /// </summary>
    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// Picks the question to draw. Outside the tutorial it indexes the parsed list or the dummy
    /// list by the current question index, depending on useDummyData. In the tutorial it returns a
    /// freshly built fixed question on every call, so changes to the returned object never carry
    /// over.
    /// </summary>
    protected ResponseQuestion_P209 GetCurrentQuestion()
    {
        // The tutorial check comes first, so during the tutorial neither questionData nor
        // dummyQuestionList needs to exist.
        if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
        {
            // This path needs questionData.data.questions to have an entry at the current index.
            if (!useDummyData)
            {
                return questionData.data.questions[GetCurrentQuestionIndex()];
            }
            else
            {
                // Dummy mode reads the five-entry list from GenerateDummyQuestions.
                // GenerateDummyQuestions must have run before this point, or the list is null.
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
        }
        else
        {
            // The tutorial question is "1/2" with answer "2/4" and options "3/8", "5/6" and "2/3".
            // It carries no id. Its difficulty field is "1", but the drawing code chooses its
            // branch from GetPlayerCurrentDifficulty, not from this field.
            return new ResponseQuestion_P209 { question = "1/2", answer = "2/4", answer_option_1 = "3/8", answer_option_2 = "5/6", answer_option_3 = "2/3", difficulty = "1" };
        }
    }

    /// <summary>
    /// Starts the background music and sets the two shading colours. InitializeQuestion paints with
    /// these colours, so this has to run before the first question is drawn.
    /// </summary>
    protected override void OnStart()
    {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
        // White uses exact 1 values so that the wrong-answer pass can find filled segments with
        // exact float comparisons against 1.
        white = new Vector4(1f, 1f, 1f, 1f);
        dark = new Vector4(0.235f, 0.235f, 0.235f, 1f);
    }

    /// <summary>
    /// Left empty. Nothing extra is prepared before the game starts.
    /// </summary>
    protected override void SetUpGame()
    {
    }

    /// <summary>
    /// Left empty. Parsed data is read lazily by GetCurrentQuestion instead.
    /// </summary>
    protected override void OnJsonDataDeserialized()
    {
    }

    

    /// <summary>
    /// Draws the first question as soon as the base class reports that the game has started.
    /// </summary>
    protected override void OnGameStarted()
    {
        InitializeQuestion();
    }

    /// <summary>
    /// Left empty. Nothing is torn down when the game ends.
    /// </summary>
    protected override void OnGameEnded()
    {
    }
    /// <summary>
    /// Rebuilds the whole stage for the current question. It resets animators, tiles, colours,
    /// tweens and overlays. It then shuffles the four tiles into the tray slots, and finally draws
    /// the question and answers according to the player's difficulty string. It is called at game
    /// start, on every next question, when the tutorial begins, after a wrong tutorial answer, and
    /// when the tutorial steps run out.
    /// </summary>
    protected override void InitializeQuestion()
    {
        // The question is fetched once, and every difficulty branch below reads from this same
        // object.
        ResponseQuestion_P209 currentQuestion = GetCurrentQuestion();

        // Player Reset
        tightropeanim.Play("MainCharacterIdle");
        // Returns every crowd animator to "New State" so that success or failure poses from the
        // last round do not carry over into the new question.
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

        // Balancing Fraction Drags Reset

        drag1.transform.SetParent(drag1.defaultparent.transform);
        // Puts each tile back under its default parent before its localPosition is set below. That
        // way the slot coordinates are always measured in the same parent space.
        drag2.transform.SetParent(drag2.defaultparent.transform);
        drag3.transform.SetParent(drag3.defaultparent.transform);
        drag4.transform.SetParent(drag4.defaultparent.transform);

        // Clears the red marks from a previous wrong answer. All listed sprites start white, and
        // the difficulty branches below may then darken some of them.
        foreach (var allfraction in drag1allfraction)
        {
            // Opaque white, written as a literal Vector4 rather than the white field, with the
            // same values.
            allfraction.color = new Vector4(1, 1, 1, 1);
        }
        



        // Builds a random permutation of 1 to 4 by drawing and redrawing. Unity's integer
        // Random.Range excludes its upper bound, so (1, 5) yields 1 to 4. For example, draws of 3,
        // 1, 4, 2 send drag3 to x -300, drag1 to -100, drag4 to 100 and drag2 to 300.
        rand1 = UnityEngine.Random.Range(1, 5);
        // Redraws until rand2 differs from rand1. With four values, each try succeeds with chance
        // 3/4.
        do
        {
            rand2 = UnityEngine.Random.Range(1, 5);
        } while (rand1 == rand2);

        // rand3 must avoid both earlier picks, so each try succeeds with chance 1/2.
        do
        {
            rand3 = UnityEngine.Random.Range(1, 5);
        } while (rand3 == rand1 || rand3 == rand2);

        // Only one value is left for rand4, so this loop runs until it hits that value, which
        // takes four tries on average.
        do
        {
            rand4 = UnityEngine.Random.Range(1, 5);
        } while (rand4 == rand1 || rand4 == rand2 || rand4 == rand3);

        // Writes the slot permutation to the Unity console.
        Debug.Log(rand1);
        Debug.Log(rand2);
        Debug.Log(rand3);
        Debug.Log(rand4);

        // Puts every tile back to unit scale before the new round.
        drag1.transform.localScale = new Vector3(1f, 1f, 1f);
        drag2.transform.localScale = new Vector3(1f, 1f, 1f);
        drag3.transform.localScale = new Vector3(1f, 1f, 1f);
        drag4.transform.localScale = new Vector3(1f, 1f, 1f);

        // Re-activates tiles that a submission hid because they were still sitting in the tray.
        drag1.gameObject.SetActive(true);
        drag2.gameObject.SetActive(true);
        drag3.gameObject.SetActive(true);
        drag4.gameObject.SetActive(true);

        // Removes the dimming overlay left on by a scored submission.
        darkenBG.SetActive(false);

        // Hides the spotlight overlay that every submission turns on.
        characterspotlight.SetActive(false);

        // Restarts the four scale tweens that submission disabled.
        twscale1.enabled = true;
        twscale2.enabled = true;
        twscale3.enabled = true;
        twscale4.enabled = true;

        // The tile whose number is rand1 goes to the leftmost slot at (-300, -661). The slot is
        // also stored in defaultpos. The tray height -661 is below the -600 cut-off that the
        // submit coroutines use to hide tiles that were never dragged.
        if (rand1 == 1)
        {
            // Only one of the four rand1 checks can match, since rand1 is a single value from 1 to
            // 4.
            drag1.transform.localPosition = new Vector3(-300f, -661f, 0f);
            // defaultpos gets the same slot as the live position, so both agree until the tile is
            // moved.
            drag1.defaultpos = new Vector3(-300f, -661f, 0f);
            Debug.Log("-300");
        }
        // Same slot assignment for drag2. Exactly one tile lands in each slot because rand1 to
        // rand4 are a permutation.
        if (rand1 == 2)
        {
            drag2.transform.localPosition = new Vector3(-300f, -661f, 0f);
            drag2.defaultpos = new Vector3(-300f, -661f, 0f);
        }
        if (rand1 == 3)
        {
            drag3.transform.localPosition = new Vector3(-300f, -661f, 0f);
            drag3.defaultpos = new Vector3(-300f, -661f, 0f);
        }
        if (rand1 == 4)
        {
            drag4.transform.localPosition = new Vector3(-300f, -661f, 0f);
            drag4.defaultpos = new Vector3(-300f, -661f, 0f);
        }

        // The tile numbered rand2 takes the second slot, at x -100.
        if (rand2 == 1)
        {
            drag1.transform.localPosition = new Vector3(-100f, -661f, 0f);
            drag1.defaultpos = new Vector3(-100f, -661f, 0f);
            Debug.Log("-100");
        }
        if (rand2 == 2)
        {
            drag2.transform.localPosition = new Vector3(-100f, -661f, 0f);
            drag2.defaultpos = new Vector3(-100f, -661f, 0f);
        }
        if (rand2 == 3)
        {
            drag3.transform.localPosition = new Vector3(-100f, -661f, 0f);
            drag3.defaultpos = new Vector3(-100f, -661f, 0f);
        }
        if (rand2 == 4)
        {
            drag4.transform.localPosition = new Vector3(-100f, -661f, 0f);
            drag4.defaultpos = new Vector3(-100f, -661f, 0f);
        }

        // The tile numbered rand3 takes the third slot, at x 100.
        if (rand3 == 1)
        {
            drag1.transform.localPosition = new Vector3(100f, -661f, 0f);
            drag1.defaultpos = new Vector3(100f, -661f, 0f);
            Debug.Log("100");
        }
        if (rand3 == 2)
        {
            drag2.transform.localPosition = new Vector3(100f, -661f, 0f);
            drag2.defaultpos = new Vector3(100f, -661f, 0f);
        }
        if (rand3 == 3)
        {
            drag3.transform.localPosition = new Vector3(100f, -661f, 0f);
            drag3.defaultpos = new Vector3(100f, -661f, 0f);
        }
        if (rand3 == 4)
        {
            drag4.transform.localPosition = new Vector3(100f, -661f, 0f);
            drag4.defaultpos = new Vector3(100f, -661f, 0f);
        }


        // The tile numbered rand4 takes the rightmost slot, at x 300.
        if (rand4 == 1)
        {
            drag1.transform.localPosition = new Vector3(300f, -661f, 0f);
            drag1.defaultpos = new Vector3(300f, -661f, 0f);
            Debug.Log("300");
        }
        if (rand4 == 2)
        {
            drag2.transform.localPosition = new Vector3(300f, -661f, 0f);
            drag2.defaultpos = new Vector3(300f, -661f, 0f);
        }
        if (rand4 == 3)
        {
            drag3.transform.localPosition = new Vector3(300f, -661f, 0f);
            drag3.defaultpos = new Vector3(300f, -661f, 0f);
        }
        if (rand4 == 4)
        {
            drag4.transform.localPosition = new Vector3(300f, -661f, 0f);
            drag4.defaultpos = new Vector3(300f, -661f, 0f);
        }


        // The started coroutine only yields one frame and then ends, so drawing continues at once.
        StartCoroutine(RunAnimationOfInitializingQuestion());

        // Outside the tutorial, the tutorial pointers are hidden so they cannot stay on screen
        // during scored play.
        if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
        {
            
            // Hides the step 0 pointer. The step 1 pointers are hidden on the lines below.
            tutorialitem1.SetActive(false);
            tutorialitem2_1.SetActive(false);
            tutorialitem2_2.SetActive(false);
            tutorialitem2_3.SetActive(false);
            tutorialitem2_4.SetActive(false);
        }

        // Difficulty 1 shades each fraction as a solid run of segments starting at index 0.
        // Difficulty strings are compared as text, so a value other than "1" to "5" draws no
        // fraction at all, only the resets above.
        if (GetPlayerCurrentDifficulty() == "1")
        {
            //split question
            split = currentQuestion.question.Split(new char[] { ' ', '/' });
            // The question string was split on space and slash just above, so "3/4" becomes ["3",
            // "4"]. Only the first character of each token is compared, so a two-digit part such
            // as 12 is read as 1. All five question groups are switched off first so that only the
            // matching group ends up visible.
            QuestionDivision2.SetActive(false);
            QuestionDivision3.SetActive(false);
            QuestionDivision4.SetActive(false);
            QuestionDivision6.SetActive(false);
            QuestionDivision8.SetActive(false);
            
            // A denominator of 2 turns on the halves group. Colours are written only when the
            // numerator is 1, giving segment 0 white and segment 1 dark. Any other numerator
            // leaves the halves with whatever colours they last had.
            if (split[1][0].ToString() == "2")
            {
                QuestionDivision2.SetActive(true);
                // The tutorial question "1/2" lands here.
                if (split[0][0].ToString() == "1")
                {
                    QuestionDivision2list[0].color = white;
                    QuestionDivision2list[1].color = dark;
                }
            }

            // The thirds group is first painted fully dark, then the first k segments are painted
            // white for numerator k. For example, "2/3" gives segments 0 and 1 white and segment 2
            // dark.
            if (split[1][0].ToString() == "3")
            {
                QuestionDivision3.SetActive(true);
                // Darkening every segment first clears the shading from the previous question
                // before the white run is laid on.
                QuestionDivision3list[0].color = dark;
                QuestionDivision3list[1].color = dark;
                QuestionDivision3list[2].color = dark;

                // The numerator branches below are independent checks, but only one can match
                // because each compares against a different single character.
                if (split[0][0].ToString() == "1")
                {
                    QuestionDivision3list[0].color = white;
                }
                if (split[0][0].ToString() == "2")
                {
                    QuestionDivision3list[0].color = white;
                    QuestionDivision3list[1].color = white;
                }
            }
            // Quarters follow the same pattern. "3/4" turns segments 0, 1 and 2 white and leaves
            // segment 3 dark. A numerator of 4 has no branch, so all four segments stay dark.
            if (split[1][0].ToString() == "4")
            {
                QuestionDivision4.SetActive(true);
                QuestionDivision4list[0].color = dark;
                QuestionDivision4list[1].color = dark;
                QuestionDivision4list[2].color = dark;
                QuestionDivision4list[3].color = dark;
                // Numerator 1 lights only segment 0.
                if (split[0][0].ToString() == "1")
                {
                    QuestionDivision4list[0].color = white;
                }
                if (split[0][0].ToString() == "2")
                {
                    QuestionDivision4list[0].color = white;
                    QuestionDivision4list[1].color = white;
                }
                if (split[0][0].ToString() == "3")
                {
                    QuestionDivision4list[0].color = white;
                    QuestionDivision4list[1].color = white;
                    QuestionDivision4list[2].color = white;
                }
            }
            // Sixths handle numerators 1 to 5. For example, "4/6" lights segments 0 to 3 and
            // leaves 4 and 5 dark. A numerator digit with no branch, such as 6, leaves all six
            // segments dark.
            if (split[1][0].ToString() == "6")
            {
                QuestionDivision6.SetActive(true);
                QuestionDivision6list[0].color = dark;
                QuestionDivision6list[1].color = dark;
                QuestionDivision6list[2].color = dark;
                QuestionDivision6list[3].color = dark;
                QuestionDivision6list[4].color = dark;
                QuestionDivision6list[5].color = dark;

                // Each branch repeats the lower segments so that it can stand on its own.
                // Numerator 3 lights segments 0, 1 and 2.
                if (split[0][0].ToString() == "1")
                {
                    QuestionDivision6list[0].color = white;
                }
                if (split[0][0].ToString() == "2")
                {
                    QuestionDivision6list[0].color = white;
                    QuestionDivision6list[1].color = white;
                }
                if (split[0][0].ToString() == "3")
                {
                    QuestionDivision6list[0].color = white;
                    QuestionDivision6list[1].color = white;
                    QuestionDivision6list[2].color = white;
                }
                if (split[0][0].ToString() == "4")
                {
                    QuestionDivision6list[0].color = white;
                    QuestionDivision6list[1].color = white;
                    QuestionDivision6list[2].color = white;
                    QuestionDivision6list[3].color = white;
                }
                // Five of six: only segment 5 stays dark.
                if (split[0][0].ToString() == "5")
                {
                    QuestionDivision6list[0].color = white;
                    QuestionDivision6list[1].color = white;
                    QuestionDivision6list[2].color = white;
                    QuestionDivision6list[3].color = white;
                    QuestionDivision6list[4].color = white;
                }
            }
            // Eighths handle numerators 1 to 7. For example, "5/8" lights segments 0 to 4 and
            // leaves 5 to 7 dark.
            if (split[1][0].ToString() == "8")
            {
                QuestionDivision8.SetActive(true);
                QuestionDivision8list[0].color = dark;
                QuestionDivision8list[1].color = dark;
                QuestionDivision8list[2].color = dark;
                QuestionDivision8list[3].color = dark;
                QuestionDivision8list[4].color = dark;
                QuestionDivision8list[5].color = dark;
                QuestionDivision8list[6].color = dark;
                QuestionDivision8list[7].color = dark;
                // All eight segments are darkened first, so only the white run below reflects this
                // question.
                if (split[0][0].ToString() == "1")
                {
                    QuestionDivision8list[0].color = white;
                }
                if (split[0][0].ToString() == "2")
                {
                    QuestionDivision8list[0].color = white;
                    QuestionDivision8list[1].color = white;
                }
                if (split[0][0].ToString() == "3")
                {
                    QuestionDivision8list[0].color = white;
                    QuestionDivision8list[1].color = white;
                    QuestionDivision8list[2].color = white;
                }
                if (split[0][0].ToString() == "4")
                {
                    QuestionDivision8list[0].color = white;
                    QuestionDivision8list[1].color = white;
                    QuestionDivision8list[2].color = white;
                    QuestionDivision8list[3].color = white;
                }
                if (split[0][0].ToString() == "5")
                {
                    QuestionDivision8list[0].color = white;
                    QuestionDivision8list[1].color = white;
                    QuestionDivision8list[2].color = white;
                    QuestionDivision8list[3].color = white;
                    QuestionDivision8list[4].color = white;
                }
                if (split[0][0].ToString() == "6")
                {
                    QuestionDivision8list[0].color = white;
                    QuestionDivision8list[1].color = white;
                    QuestionDivision8list[2].color = white;
                    QuestionDivision8list[3].color = white;
                    QuestionDivision8list[4].color = white;
                    QuestionDivision8list[5].color = white;
                }
                // Seven of eight: only segment 7 stays dark.
                if (split[0][0].ToString() == "7")
                {
                    QuestionDivision8list[0].color = white;
                    QuestionDivision8list[1].color = white;
                    QuestionDivision8list[2].color = white;
                    QuestionDivision8list[3].color = white;
                    QuestionDivision8list[4].color = white;
                    QuestionDivision8list[5].color = white;
                    QuestionDivision8list[6].color = white;
                }
            }

            //split answer
            split = currentQuestion.answer.Split(new char[] { ' ', '/' });
            // The answer string was split just above, and these groups draw it with the same rules
            // as the question. For the tutorial answer "2/4", OneDivision4 is turned on with
            // segments 0 and 1 white and segments 2 and 3 dark.
            OneDivision2.SetActive(false);
            OneDivision3.SetActive(false);
            OneDivision4.SetActive(false);
            OneDivision6.SetActive(false);
            OneDivision8.SetActive(false);

            // The answer in halves is shaded only for numerator 1, as with the question.
            if (split[1][0].ToString() == "2")
            {
                OneDivision2.SetActive(true);
                if (split[0][0].ToString() == "1")
                {
                    OneDivision2list[0].color = white;
                    OneDivision2list[1].color = dark;
                }
            }

            // Answer in thirds: solid run of k white segments from index 0.
            if (split[1][0].ToString() == "3")
            {
                OneDivision3.SetActive(true);
                OneDivision3list[0].color = dark;
                OneDivision3list[1].color = dark;
                OneDivision3list[2].color = dark;

                if (split[0][0].ToString() == "1")
                {
                    OneDivision3list[0].color = white;
                }
                if (split[0][0].ToString() == "2")
                {
                    OneDivision3list[0].color = white;
                    OneDivision3list[1].color = white;
                }
            }
            // Answer in quarters. "2/4" lights segments 0 and 1.
            if (split[1][0].ToString() == "4")
            {
                OneDivision4.SetActive(true);
                OneDivision4list[0].color = dark;
                OneDivision4list[1].color = dark;
                OneDivision4list[2].color = dark;
                OneDivision4list[3].color = dark;
                if (split[0][0].ToString() == "1")
                {
                    OneDivision4list[0].color = white;
                }
                if (split[0][0].ToString() == "2")
                {
                    OneDivision4list[0].color = white;
                    OneDivision4list[1].color = white;
                }
                if (split[0][0].ToString() == "3")
                {
                    OneDivision4list[0].color = white;
                    OneDivision4list[1].color = white;
                    OneDivision4list[2].color = white;
                }
            }
            // Answer in sixths, with numerators 1 to 5 handled.
            if (split[1][0].ToString() == "6")
            {
                OneDivision6.SetActive(true);
                OneDivision6list[0].color = dark;
                OneDivision6list[1].color = dark;
                OneDivision6list[2].color = dark;
                OneDivision6list[3].color = dark;
                OneDivision6list[4].color = dark;
                OneDivision6list[5].color = dark;

                if (split[0][0].ToString() == "1")
                {
                    OneDivision6list[0].color = white;
                }
                if (split[0][0].ToString() == "2")
                {
                    OneDivision6list[0].color = white;
                    OneDivision6list[1].color = white;
                }
                if (split[0][0].ToString() == "3")
                {
                    OneDivision6list[0].color = white;
                    OneDivision6list[1].color = white;
                    OneDivision6list[2].color = white;
                }
                if (split[0][0].ToString() == "4")
                {
                    OneDivision6list[0].color = white;
                    OneDivision6list[1].color = white;
                    OneDivision6list[2].color = white;
                    OneDivision6list[3].color = white;
                }
                if (split[0][0].ToString() == "5")
                {
                    OneDivision6list[0].color = white;
                    OneDivision6list[1].color = white;
                    OneDivision6list[2].color = white;
                    OneDivision6list[3].color = white;
                    OneDivision6list[4].color = white;
                }
            }
            // Answer in eighths, with numerators 1 to 7 handled.
            if (split[1][0].ToString() == "8")
            {
                OneDivision8.SetActive(true);
                OneDivision8list[0].color = dark;
                OneDivision8list[1].color = dark;
                OneDivision8list[2].color = dark;
                OneDivision8list[3].color = dark;
                OneDivision8list[4].color = dark;
                OneDivision8list[5].color = dark;
                OneDivision8list[6].color = dark;
                OneDivision8list[7].color = dark;
                if (split[0][0].ToString() == "1")
                {
                    OneDivision8list[0].color = white;
                }
                if (split[0][0].ToString() == "2")
                {
                    OneDivision8list[0].color = white;
                    OneDivision8list[1].color = white;
                }
                if (split[0][0].ToString() == "3")
                {
                    OneDivision8list[0].color = white;
                    OneDivision8list[1].color = white;
                    OneDivision8list[2].color = white;
                }
                if (split[0][0].ToString() == "4")
                {
                    OneDivision8list[0].color = white;
                    OneDivision8list[1].color = white;
                    OneDivision8list[2].color = white;
                    OneDivision8list[3].color = white;
                }
                if (split[0][0].ToString() == "5")
                {
                    OneDivision8list[0].color = white;
                    OneDivision8list[1].color = white;
                    OneDivision8list[2].color = white;
                    OneDivision8list[3].color = white;
                    OneDivision8list[4].color = white;
                }
                if (split[0][0].ToString() == "6")
                {
                    OneDivision8list[0].color = white;
                    OneDivision8list[1].color = white;
                    OneDivision8list[2].color = white;
                    OneDivision8list[3].color = white;
                    OneDivision8list[4].color = white;
                    OneDivision8list[5].color = white;
                }
                // Seven of eight lights indices 0 to 6.
                if (split[0][0].ToString() == "7")
                {
                    OneDivision8list[0].color = white;
                    OneDivision8list[1].color = white;
                    OneDivision8list[2].color = white;
                    OneDivision8list[3].color = white;
                    OneDivision8list[4].color = white;
                    OneDivision8list[5].color = white;
                    OneDivision8list[6].color = white;
                }
            }

            //split answeroption1
            split = currentQuestion.answer_option_1.Split(new char[] { ' ', '/' });
            // answer_option_1 was split just above and is drawn into the Two groups. For the
            // tutorial option "3/8", TwoDivision8 is turned on with segments 0 to 2 white.
            TwoDivision2.SetActive(false);
            TwoDivision3.SetActive(false);
            TwoDivision4.SetActive(false);
            TwoDivision6.SetActive(false);
            TwoDivision8.SetActive(false);
            
            // Option 1 in halves: coloured only when its numerator is 1.
            if (split[1][0].ToString() == "2")
            {
                TwoDivision2.SetActive(true);
                if (split[0][0].ToString() == "1")
                {
                    TwoDivision2list[0].color = white;
                    TwoDivision2list[1].color = dark;
                }
            }

            // Option 1 in thirds.
            if (split[1][0].ToString() == "3")
            {
                TwoDivision3.SetActive(true);
                TwoDivision3list[0].color = dark;
                TwoDivision3list[1].color = dark;
                TwoDivision3list[2].color = dark;

                if (split[0][0].ToString() == "1")
                {
                    TwoDivision3list[0].color = white;
                }
                if (split[0][0].ToString() == "2")
                {
                    TwoDivision3list[0].color = white;
                    TwoDivision3list[1].color = white;
                }
            }
            // Option 1 in quarters.
            if (split[1][0].ToString() == "4")
            {
                TwoDivision4.SetActive(true);
                TwoDivision4list[0].color = dark;
                TwoDivision4list[1].color = dark;
                TwoDivision4list[2].color = dark;
                TwoDivision4list[3].color = dark;
                if (split[0][0].ToString() == "1")
                {
                    TwoDivision4list[0].color = white;
                }
                if (split[0][0].ToString() == "2")
                {
                    TwoDivision4list[0].color = white;
                    TwoDivision4list[1].color = white;
                }
                if (split[0][0].ToString() == "3")
                {
                    TwoDivision4list[0].color = white;
                    TwoDivision4list[1].color = white;
                    TwoDivision4list[2].color = white;
                }
            }
            // Option 1 in sixths, with numerators 1 to 5 handled.
            if (split[1][0].ToString() == "6")
            {
                TwoDivision6.SetActive(true);
                TwoDivision6list[0].color = dark;
                TwoDivision6list[1].color = dark;
                TwoDivision6list[2].color = dark;
                TwoDivision6list[3].color = dark;
                TwoDivision6list[4].color = dark;
                TwoDivision6list[5].color = dark;

                if (split[0][0].ToString() == "1")
                {
                    TwoDivision6list[0].color = white;
                }
                if (split[0][0].ToString() == "2")
                {
                    TwoDivision6list[0].color = white;
                    TwoDivision6list[1].color = white;
                }
                if (split[0][0].ToString() == "3")
                {
                    TwoDivision6list[0].color = white;
                    TwoDivision6list[1].color = white;
                    TwoDivision6list[2].color = white;
                }
                if (split[0][0].ToString() == "4")
                {
                    TwoDivision6list[0].color = white;
                    TwoDivision6list[1].color = white;
                    TwoDivision6list[2].color = white;
                    TwoDivision6list[3].color = white;
                }
                if (split[0][0].ToString() == "5")
                {
                    TwoDivision6list[0].color = white;
                    TwoDivision6list[1].color = white;
                    TwoDivision6list[2].color = white;
                    TwoDivision6list[3].color = white;
                    TwoDivision6list[4].color = white;
                }
            }
            // Option 1 in eighths, with numerators 1 to 7 handled.
            if (split[1][0].ToString() == "8")
            {
                TwoDivision8.SetActive(true);
                TwoDivision8list[0].color = dark;
                TwoDivision8list[1].color = dark;
                TwoDivision8list[2].color = dark;
                TwoDivision8list[3].color = dark;
                TwoDivision8list[4].color = dark;
                TwoDivision8list[5].color = dark;
                TwoDivision8list[6].color = dark;
                TwoDivision8list[7].color = dark;
                if (split[0][0].ToString() == "1")
                {
                    TwoDivision8list[0].color = white;
                }
                if (split[0][0].ToString() == "2")
                {
                    TwoDivision8list[0].color = white;
                    TwoDivision8list[1].color = white;
                }
                if (split[0][0].ToString() == "3")
                {
                    TwoDivision8list[0].color = white;
                    TwoDivision8list[1].color = white;
                    TwoDivision8list[2].color = white;
                }
                if (split[0][0].ToString() == "4")
                {
                    TwoDivision8list[0].color = white;
                    TwoDivision8list[1].color = white;
                    TwoDivision8list[2].color = white;
                    TwoDivision8list[3].color = white;
                }
                if (split[0][0].ToString() == "5")
                {
                    TwoDivision8list[0].color = white;
                    TwoDivision8list[1].color = white;
                    TwoDivision8list[2].color = white;
                    TwoDivision8list[3].color = white;
                    TwoDivision8list[4].color = white;
                }
                if (split[0][0].ToString() == "6")
                {
                    TwoDivision8list[0].color = white;
                    TwoDivision8list[1].color = white;
                    TwoDivision8list[2].color = white;
                    TwoDivision8list[3].color = white;
                    TwoDivision8list[4].color = white;
                    TwoDivision8list[5].color = white;
                }
                if (split[0][0].ToString() == "7")
                {
                    TwoDivision8list[0].color = white;
                    TwoDivision8list[1].color = white;
                    TwoDivision8list[2].color = white;
                    TwoDivision8list[3].color = white;
                    TwoDivision8list[4].color = white;
                    TwoDivision8list[5].color = white;
                    TwoDivision8list[6].color = white;
                }
            }

            //split answeroption2
            split = currentQuestion.answer_option_2.Split(new char[] { ' ', '/' });
            // answer_option_2 was split just above and is drawn into the Three groups. For the
            // tutorial option "5/6", ThreeDivision6 is turned on with segments 0 to 4 white and
            // segment 5 dark.
            ThreeDivision2.SetActive(false);
            ThreeDivision3.SetActive(false);
            ThreeDivision4.SetActive(false);
            ThreeDivision6.SetActive(false);
            ThreeDivision8.SetActive(false);
            
            // Option 2 in halves: coloured only when its numerator is 1.
            if (split[1][0].ToString() == "2")
            {
                ThreeDivision2.SetActive(true);
                if (split[0][0].ToString() == "1")
                {
                    ThreeDivision2list[0].color = white;
                    ThreeDivision2list[1].color = dark;
                }
            }

            // Option 2 in thirds.
            if (split[1][0].ToString() == "3")
            {
                ThreeDivision3.SetActive(true);
                ThreeDivision3list[0].color = dark;
                ThreeDivision3list[1].color = dark;
                ThreeDivision3list[2].color = dark;

                if (split[0][0].ToString() == "1")
                {
                    ThreeDivision3list[0].color = white;
                }
                if (split[0][0].ToString() == "2")
                {
                    ThreeDivision3list[0].color = white;
                    ThreeDivision3list[1].color = white;
                }
            }
            // Option 2 in quarters.
            if (split[1][0].ToString() == "4")
            {
                ThreeDivision4.SetActive(true);
                ThreeDivision4list[0].color = dark;
                ThreeDivision4list[1].color = dark;
                ThreeDivision4list[2].color = dark;
                ThreeDivision4list[3].color = dark;
                if (split[0][0].ToString() == "1")
                {
                    ThreeDivision4list[0].color = white;
                }
                if (split[0][0].ToString() == "2")
                {
                    ThreeDivision4list[0].color = white;
                    ThreeDivision4list[1].color = white;
                }
                if (split[0][0].ToString() == "3")
                {
                    ThreeDivision4list[0].color = white;
                    ThreeDivision4list[1].color = white;
                    ThreeDivision4list[2].color = white;
                }
            }
            // Option 2 in sixths.
            if (split[1][0].ToString() == "6")
            {
                ThreeDivision6.SetActive(true);
                ThreeDivision6list[0].color = dark;
                ThreeDivision6list[1].color = dark;
                ThreeDivision6list[2].color = dark;
                ThreeDivision6list[3].color = dark;
                ThreeDivision6list[4].color = dark;
                ThreeDivision6list[5].color = dark;

                if (split[0][0].ToString() == "1")
                {
                    ThreeDivision6list[0].color = white;
                }
                if (split[0][0].ToString() == "2")
                {
                    ThreeDivision6list[0].color = white;
                    ThreeDivision6list[1].color = white;
                }
                if (split[0][0].ToString() == "3")
                {
                    ThreeDivision6list[0].color = white;
                    ThreeDivision6list[1].color = white;
                    ThreeDivision6list[2].color = white;
                }
                if (split[0][0].ToString() == "4")
                {
                    ThreeDivision6list[0].color = white;
                    ThreeDivision6list[1].color = white;
                    ThreeDivision6list[2].color = white;
                    ThreeDivision6list[3].color = white;
                }
                if (split[0][0].ToString() == "5")
                {
                    ThreeDivision6list[0].color = white;
                    ThreeDivision6list[1].color = white;
                    ThreeDivision6list[2].color = white;
                    ThreeDivision6list[3].color = white;
                    ThreeDivision6list[4].color = white;
                }
            }
            // Option 2 in eighths.
            if (split[1][0].ToString() == "8")
            {
                ThreeDivision8.SetActive(true);
                ThreeDivision8list[0].color = dark;
                ThreeDivision8list[1].color = dark;
                ThreeDivision8list[2].color = dark;
                ThreeDivision8list[3].color = dark;
                ThreeDivision8list[4].color = dark;
                ThreeDivision8list[5].color = dark;
                ThreeDivision8list[6].color = dark;
                ThreeDivision8list[7].color = dark;
                if (split[0][0].ToString() == "1")
                {
                    ThreeDivision8list[0].color = white;
                }
                if (split[0][0].ToString() == "2")
                {
                    ThreeDivision8list[0].color = white;
                    ThreeDivision8list[1].color = white;
                }
                if (split[0][0].ToString() == "3")
                {
                    ThreeDivision8list[0].color = white;
                    ThreeDivision8list[1].color = white;
                    ThreeDivision8list[2].color = white;
                }
                if (split[0][0].ToString() == "4")
                {
                    ThreeDivision8list[0].color = white;
                    ThreeDivision8list[1].color = white;
                    ThreeDivision8list[2].color = white;
                    ThreeDivision8list[3].color = white;
                }
                if (split[0][0].ToString() == "5")
                {
                    ThreeDivision8list[0].color = white;
                    ThreeDivision8list[1].color = white;
                    ThreeDivision8list[2].color = white;
                    ThreeDivision8list[3].color = white;
                    ThreeDivision8list[4].color = white;
                }
                if (split[0][0].ToString() == "6")
                {
                    ThreeDivision8list[0].color = white;
                    ThreeDivision8list[1].color = white;
                    ThreeDivision8list[2].color = white;
                    ThreeDivision8list[3].color = white;
                    ThreeDivision8list[4].color = white;
                    ThreeDivision8list[5].color = white;
                }
                if (split[0][0].ToString() == "7")
                {
                    ThreeDivision8list[0].color = white;
                    ThreeDivision8list[1].color = white;
                    ThreeDivision8list[2].color = white;
                    ThreeDivision8list[3].color = white;
                    ThreeDivision8list[4].color = white;
                    ThreeDivision8list[5].color = white;
                    ThreeDivision8list[6].color = white;
                }
            }

            //split answeroption3
            split = currentQuestion.answer_option_3.Split(new char[] { ' ', '/' });
            // answer_option_3 was split just above and is drawn into the Four groups. For the
            // tutorial option "2/3", FourDivision3 is turned on with segments 0 and 1 white and
            // segment 2 dark.
            FourDivision2.SetActive(false);
            FourDivision3.SetActive(false);
            FourDivision4.SetActive(false);
            FourDivision6.SetActive(false);
            FourDivision8.SetActive(false);
            
            // Option 3 in halves: coloured only when its numerator is 1.
            if (split[1][0].ToString() == "2")
            {
                FourDivision2.SetActive(true);
                if (split[0][0].ToString() == "1")
                {
                    FourDivision2list[0].color = white;
                    FourDivision2list[1].color = dark;
                }
            }

            // Option 3 in thirds.
            if (split[1][0].ToString() == "3")
            {
                FourDivision3.SetActive(true);
                FourDivision3list[0].color = dark;
                FourDivision3list[1].color = dark;
                FourDivision3list[2].color = dark;

                if (split[0][0].ToString() == "1")
                {
                    FourDivision3list[0].color = white;
                }
                if (split[0][0].ToString() == "2")
                {
                    FourDivision3list[0].color = white;
                    FourDivision3list[1].color = white;
                }
            }
            // Option 3 in quarters.
            if (split[1][0].ToString() == "4")
            {
                FourDivision4.SetActive(true);
                FourDivision4list[0].color = dark;
                FourDivision4list[1].color = dark;
                FourDivision4list[2].color = dark;
                FourDivision4list[3].color = dark;
                if (split[0][0].ToString() == "1")
                {
                    FourDivision4list[0].color = white;
                }
                if (split[0][0].ToString() == "2")
                {
                    FourDivision4list[0].color = white;
                    FourDivision4list[1].color = white;
                }
                if (split[0][0].ToString() == "3")
                {
                    FourDivision4list[0].color = white;
                    FourDivision4list[1].color = white;
                    FourDivision4list[2].color = white;
                }
            }
            // Option 3 in sixths.
            if (split[1][0].ToString() == "6")
            {
                FourDivision6.SetActive(true);
                FourDivision6list[0].color = dark;
                FourDivision6list[1].color = dark;
                FourDivision6list[2].color = dark;
                FourDivision6list[3].color = dark;
                FourDivision6list[4].color = dark;
                FourDivision6list[5].color = dark;

                if (split[0][0].ToString() == "1")
                {
                    FourDivision6list[0].color = white;
                }
                if (split[0][0].ToString() == "2")
                {
                    FourDivision6list[0].color = white;
                    FourDivision6list[1].color = white;
                }
                if (split[0][0].ToString() == "3")
                {
                    FourDivision6list[0].color = white;
                    FourDivision6list[1].color = white;
                    FourDivision6list[2].color = white;
                }
                if (split[0][0].ToString() == "4")
                {
                    FourDivision6list[0].color = white;
                    FourDivision6list[1].color = white;
                    FourDivision6list[2].color = white;
                    FourDivision6list[3].color = white;
                }
                if (split[0][0].ToString() == "5")
                {
                    FourDivision6list[0].color = white;
                    FourDivision6list[1].color = white;
                    FourDivision6list[2].color = white;
                    FourDivision6list[3].color = white;
                    FourDivision6list[4].color = white;
                }
            }
            // Option 3 in eighths.
            if (split[1][0].ToString() == "8")
            {
                FourDivision8.SetActive(true);
                FourDivision8list[0].color = dark;
                FourDivision8list[1].color = dark;
                FourDivision8list[2].color = dark;
                FourDivision8list[3].color = dark;
                FourDivision8list[4].color = dark;
                FourDivision8list[5].color = dark;
                FourDivision8list[6].color = dark;
                FourDivision8list[7].color = dark;
                if (split[0][0].ToString() == "1")
                {
                    FourDivision8list[0].color = white;
                }
                if (split[0][0].ToString() == "2")
                {
                    FourDivision8list[0].color = white;
                    FourDivision8list[1].color = white;
                }
                if (split[0][0].ToString() == "3")
                {
                    FourDivision8list[0].color = white;
                    FourDivision8list[1].color = white;
                    FourDivision8list[2].color = white;
                }
                if (split[0][0].ToString() == "4")
                {
                    FourDivision8list[0].color = white;
                    FourDivision8list[1].color = white;
                    FourDivision8list[2].color = white;
                    FourDivision8list[3].color = white;
                }
                if (split[0][0].ToString() == "5")
                {
                    FourDivision8list[0].color = white;
                    FourDivision8list[1].color = white;
                    FourDivision8list[2].color = white;
                    FourDivision8list[3].color = white;
                    FourDivision8list[4].color = white;
                }
                if (split[0][0].ToString() == "6")
                {
                    FourDivision8list[0].color = white;
                    FourDivision8list[1].color = white;
                    FourDivision8list[2].color = white;
                    FourDivision8list[3].color = white;
                    FourDivision8list[4].color = white;
                    FourDivision8list[5].color = white;
                }
                if (split[0][0].ToString() == "7")
                {
                    FourDivision8list[0].color = white;
                    FourDivision8list[1].color = white;
                    FourDivision8list[2].color = white;
                    FourDivision8list[3].color = white;
                    FourDivision8list[4].color = white;
                    FourDivision8list[5].color = white;
                    FourDivision8list[6].color = white;
                }
            }
        }
        // Difficulties 2 and 3 scatter the white segments at random positions instead of a solid
        // run, so the player has to count rather than compare lengths. Difficulty 2 redraws all
        // four answers this way. Both difficulties redraw the question this way.
        if (GetPlayerCurrentDifficulty() == "2" || GetPlayerCurrentDifficulty() == "3")
        {
            // Only difficulty 2 reshades the answer and option groups here. Difficulty 3 skips
            // this block and shows those fractions as numeric labels further down.
            if (GetPlayerCurrentDifficulty() == "2")
            {
                //split answer
                split = currentQuestion.answer.Split(new char[] { ' ', '/' });
                // The answer string was split just above. Its groups are switched off before the
                // matching one is turned back on.
                OneDivision2.SetActive(false);
                OneDivision3.SetActive(false);
                OneDivision4.SetActive(false);
                OneDivision6.SetActive(false);
                OneDivision8.SetActive(false);

                // For halves, rand1 is 0 or 1, and rand2 is forced to the other value. With
                // numerator 1, segment rand1 is lit. For example, rand1 = 1 lights segment 1 and
                // leaves segment 0 dark.
                if (split[1][0].ToString() == "2")
                {
                    // The integer overload of Random.Range excludes the upper bound, so (0, 2)
                    // returns only 0 or 1, which are valid indices into a two-sprite list.
                    rand1 = UnityEngine.Random.Range(0, 2);
                    do
                    {
                        rand2 = UnityEngine.Random.Range(0, 2);
                    } while (rand1 == rand2);

                    // Both segments are painted dark before lighting, so a numerator other than 1
                    // leaves the halves fully dark in this branch.
                    OneDivision2.SetActive(true);
                    OneDivision2list[0].color = dark;
                    OneDivision2list[1].color = dark;
                    // For numerator 1 of 2, one of the two segments is lit at random.
                    if (split[0][0].ToString() == "1")
                    {
                        OneDivision2list[rand1].color = white;
                    }
                }

                // rand1, rand2 and rand3 become a random ordering of 0, 1 and 2. Numerator k
                // lights the first k entries of that ordering. For example, rand1 = 2 and rand2 =
                // 0 with "2/3" light segments 2 and 0 and leave segment 1 dark.
                if (split[1][0].ToString() == "3")
                {
                    // Draws for thirds are limited to 0 to 2, matching the three sprites in the
                    // list.
                    rand1 = UnityEngine.Random.Range(0, 3);
                    do
                    {
                        rand2 = UnityEngine.Random.Range(0, 3);
                    } while (rand1 == rand2);

                    // rand3 is drawn even though the largest handled numerator, 2, uses only rand1
                    // and rand2.
                    do
                    {
                        rand3 = UnityEngine.Random.Range(0, 3);
                    } while (rand3 == rand1 || rand3 == rand2);

                    // The group is turned on and fully darkened before the random lights are
                    // applied.
                    OneDivision3.SetActive(true);
                    OneDivision3list[0].color = dark;
                    OneDivision3list[1].color = dark;
                    OneDivision3list[2].color = dark;

                    // Each numerator branch lights the first k values of the random ordering, so
                    // the lit segments are always distinct.
                    if (split[0][0].ToString() == "1")
                    {
                        OneDivision3list[rand1].color = white;
                    }
                    if (split[0][0].ToString() == "2")
                    {
                        OneDivision3list[rand1].color = white;
                        OneDivision3list[rand2].color = white;
                    }
                }
                // For quarters, rand1 to rand4 become a permutation of 0 to 3. Numerator 3 lights
                // rand1, rand2 and rand3 and leaves the fourth segment dark.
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

                    // The last quarter draw has one free value out of four, so it takes four tries
                    // on average.
                    do
                    {
                        rand4 = UnityEngine.Random.Range(0, 4);
                    } while (rand4 == rand1 || rand4 == rand2 || rand4 == rand3);

                    // Fully dark first, so segments that were lit for the previous question are
                    // cleared.
                    OneDivision4.SetActive(true);
                    OneDivision4list[0].color = dark;
                    OneDivision4list[1].color = dark;
                    OneDivision4list[2].color = dark;
                    OneDivision4list[3].color = dark;
                    if (split[0][0].ToString() == "1")
                    {
                        OneDivision4list[rand1].color = white;
                    }
                    if (split[0][0].ToString() == "2")
                    {
                        OneDivision4list[rand1].color = white;
                        OneDivision4list[rand2].color = white;
                    }
                    if (split[0][0].ToString() == "3")
                    {
                        OneDivision4list[rand1].color = white;
                        OneDivision4list[rand2].color = white;
                        OneDivision4list[rand3].color = white;
                    }
                }
                // For sixths, rand1 to rand6 become a permutation of 0 to 5. Numerators 1 to 5
                // light rand1 to rand5, and rand6 always ends up being the one segment left dark.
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

                    // The sixth draw has only one value left, so it repeats until it lands on that
                    // value, six tries on average.
                    do
                    {
                        rand6 = UnityEngine.Random.Range(0, 6);
                    } while (rand6 == rand1 || rand6 == rand2 || rand6 == rand3 || rand6 == rand4 || rand6 == rand5);

                    // All six sprites are darkened before the random lights are applied.
                    OneDivision6.SetActive(true);
                    OneDivision6list[0].color = dark;
                    OneDivision6list[1].color = dark;
                    OneDivision6list[2].color = dark;
                    OneDivision6list[3].color = dark;
                    OneDivision6list[4].color = dark;
                    OneDivision6list[5].color = dark;

                    if (split[0][0].ToString() == "1")
                    {
                        OneDivision6list[rand1].color = white;
                    }
                    if (split[0][0].ToString() == "2")
                    {
                        OneDivision6list[rand1].color = white;
                        OneDivision6list[rand2].color = white;
                    }
                    if (split[0][0].ToString() == "3")
                    {
                        OneDivision6list[rand1].color = white;
                        OneDivision6list[rand2].color = white;
                        OneDivision6list[rand3].color = white;
                    }
                    if (split[0][0].ToString() == "4")
                    {
                        OneDivision6list[rand1].color = white;
                        OneDivision6list[rand2].color = white;
                        OneDivision6list[rand3].color = white;
                        OneDivision6list[rand4].color = white;
                    }
                    // Five of six: rand1 to rand5 are lit, which leaves segment rand6 dark.
                    if (split[0][0].ToString() == "5")
                    {
                        OneDivision6list[rand1].color = white;
                        OneDivision6list[rand2].color = white;
                        OneDivision6list[rand3].color = white;
                        OneDivision6list[rand4].color = white;
                        OneDivision6list[rand5].color = white;
                    }
                }
                // For eighths, seven distinct indices from 0 to 7 are drawn, enough for the
                // largest handled numerator, 7. One index is never drawn and always stays dark,
                // even for 7/8.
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

                    // The seventh draw has two free values out of eight, so it takes four tries on
                    // average.
                    do
                    {
                        rand7 = UnityEngine.Random.Range(0, 8);
                    } while (rand7 == rand1 || rand7 == rand2 || rand7 == rand3 || rand7 == rand4 || rand7 == rand5 || rand7 == rand6);

                    // All eight sprites are darkened before lighting.
                    OneDivision8.SetActive(true);
                    OneDivision8list[0].color = dark;
                    OneDivision8list[1].color = dark;
                    OneDivision8list[2].color = dark;
                    OneDivision8list[3].color = dark;
                    OneDivision8list[4].color = dark;
                    OneDivision8list[5].color = dark;
                    OneDivision8list[6].color = dark;
                    OneDivision8list[7].color = dark;
                    if (split[0][0].ToString() == "1")
                    {
                        OneDivision8list[rand1].color = white;
                    }
                    if (split[0][0].ToString() == "2")
                    {
                        OneDivision8list[rand1].color = white;
                        OneDivision8list[rand2].color = white;
                    }
                    if (split[0][0].ToString() == "3")
                    {
                        OneDivision8list[rand1].color = white;
                        OneDivision8list[rand2].color = white;
                        OneDivision8list[rand3].color = white;
                    }
                    if (split[0][0].ToString() == "4")
                    {
                        OneDivision8list[rand1].color = white;
                        OneDivision8list[rand2].color = white;
                        OneDivision8list[rand3].color = white;
                        OneDivision8list[rand4].color = white;
                    }
                    if (split[0][0].ToString() == "5")
                    {
                        OneDivision8list[rand1].color = white;
                        OneDivision8list[rand2].color = white;
                        OneDivision8list[rand3].color = white;
                        OneDivision8list[rand4].color = white;
                        OneDivision8list[rand5].color = white;
                    }
                    if (split[0][0].ToString() == "6")
                    {
                        OneDivision8list[rand1].color = white;
                        OneDivision8list[rand2].color = white;
                        OneDivision8list[rand3].color = white;
                        OneDivision8list[rand4].color = white;
                        OneDivision8list[rand5].color = white;
                        OneDivision8list[rand6].color = white;
                    }
                    // Seven of eight lights every drawn index, leaving only the undrawn segment
                    // dark.
                    if (split[0][0].ToString() == "7")
                    {
                        OneDivision8list[rand1].color = white;
                        OneDivision8list[rand2].color = white;
                        OneDivision8list[rand3].color = white;
                        OneDivision8list[rand4].color = white;
                        OneDivision8list[rand5].color = white;
                        OneDivision8list[rand6].color = white;
                        OneDivision8list[rand7].color = white;
                    }
                }

                //split answeroption1
                split = currentQuestion.answer_option_1.Split(new char[] { ' ', '/' });
                // answer_option_1 was split just above and is redrawn into the Two groups with
                // randomly placed lit segments. The permutations are drawn afresh, so its layout
                // does not match the answer's.
                TwoDivision2.SetActive(false);
                TwoDivision3.SetActive(false);
                TwoDivision4.SetActive(false);
                TwoDivision6.SetActive(false);
                TwoDivision8.SetActive(false);

                // Option 1 in halves: rand1 picks the single lit segment when the numerator is 1.
                if (split[1][0].ToString() == "2")
                {
                    rand1 = UnityEngine.Random.Range(0, 2);
                    do
                    {
                        rand2 = UnityEngine.Random.Range(0, 2);
                    } while (rand1 == rand2);

                    TwoDivision2.SetActive(true);
                    TwoDivision2list[0].color = dark;
                    TwoDivision2list[1].color = dark;
                    if (split[0][0].ToString() == "1")
                    {
                        TwoDivision2list[rand1].color = white;
                    }
                }

                // Option 1 in thirds: a random ordering of 0 to 2, with the first k lit.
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
                    TwoDivision3list[0].color = dark;
                    TwoDivision3list[1].color = dark;
                    TwoDivision3list[2].color = dark;

                    if (split[0][0].ToString() == "1")
                    {
                        TwoDivision3list[rand1].color = white;
                    }
                    if (split[0][0].ToString() == "2")
                    {
                        TwoDivision3list[rand1].color = white;
                        TwoDivision3list[rand2].color = white;
                    }
                }
                // Option 1 in quarters: a random ordering of 0 to 3.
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
                    TwoDivision4list[0].color = dark;
                    TwoDivision4list[1].color = dark;
                    TwoDivision4list[2].color = dark;
                    TwoDivision4list[3].color = dark;
                    if (split[0][0].ToString() == "1")
                    {
                        TwoDivision4list[rand1].color = white;
                    }
                    if (split[0][0].ToString() == "2")
                    {
                        TwoDivision4list[rand1].color = white;
                        TwoDivision4list[rand2].color = white;
                    }
                    if (split[0][0].ToString() == "3")
                    {
                        TwoDivision4list[rand1].color = white;
                        TwoDivision4list[rand2].color = white;
                        TwoDivision4list[rand3].color = white;
                    }
                }
                // Option 1 in sixths: six distinct draws, at most five of them lit.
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
                    TwoDivision6list[0].color = dark;
                    TwoDivision6list[1].color = dark;
                    TwoDivision6list[2].color = dark;
                    TwoDivision6list[3].color = dark;
                    TwoDivision6list[4].color = dark;
                    TwoDivision6list[5].color = dark;

                    if (split[0][0].ToString() == "1")
                    {
                        TwoDivision6list[rand1].color = white;
                    }
                    if (split[0][0].ToString() == "2")
                    {
                        TwoDivision6list[rand1].color = white;
                        TwoDivision6list[rand2].color = white;
                    }
                    if (split[0][0].ToString() == "3")
                    {
                        TwoDivision6list[rand1].color = white;
                        TwoDivision6list[rand2].color = white;
                        TwoDivision6list[rand3].color = white;
                    }
                    if (split[0][0].ToString() == "4")
                    {
                        TwoDivision6list[rand1].color = white;
                        TwoDivision6list[rand2].color = white;
                        TwoDivision6list[rand3].color = white;
                        TwoDivision6list[rand4].color = white;
                    }
                    if (split[0][0].ToString() == "5")
                    {
                        TwoDivision6list[rand1].color = white;
                        TwoDivision6list[rand2].color = white;
                        TwoDivision6list[rand3].color = white;
                        TwoDivision6list[rand4].color = white;
                        TwoDivision6list[rand5].color = white;
                    }
                }
                // Option 1 in eighths: seven distinct draws from 0 to 7.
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
                    TwoDivision8list[0].color = dark;
                    TwoDivision8list[1].color = dark;
                    TwoDivision8list[2].color = dark;
                    TwoDivision8list[3].color = dark;
                    TwoDivision8list[4].color = dark;
                    TwoDivision8list[5].color = dark;
                    TwoDivision8list[6].color = dark;
                    TwoDivision8list[7].color = dark;
                    if (split[0][0].ToString() == "1")
                    {
                        TwoDivision8list[rand1].color = white;
                    }
                    if (split[0][0].ToString() == "2")
                    {
                        TwoDivision8list[rand1].color = white;
                        TwoDivision8list[rand2].color = white;
                    }
                    if (split[0][0].ToString() == "3")
                    {
                        TwoDivision8list[rand1].color = white;
                        TwoDivision8list[rand2].color = white;
                        TwoDivision8list[rand3].color = white;
                    }
                    if (split[0][0].ToString() == "4")
                    {
                        TwoDivision8list[rand1].color = white;
                        TwoDivision8list[rand2].color = white;
                        TwoDivision8list[rand3].color = white;
                        TwoDivision8list[rand4].color = white;
                    }
                    if (split[0][0].ToString() == "5")
                    {
                        TwoDivision8list[rand1].color = white;
                        TwoDivision8list[rand2].color = white;
                        TwoDivision8list[rand3].color = white;
                        TwoDivision8list[rand4].color = white;
                        TwoDivision8list[rand5].color = white;
                    }
                    if (split[0][0].ToString() == "6")
                    {
                        TwoDivision8list[rand1].color = white;
                        TwoDivision8list[rand2].color = white;
                        TwoDivision8list[rand3].color = white;
                        TwoDivision8list[rand4].color = white;
                        TwoDivision8list[rand5].color = white;
                        TwoDivision8list[rand6].color = white;
                    }
                    if (split[0][0].ToString() == "7")
                    {
                        TwoDivision8list[rand1].color = white;
                        TwoDivision8list[rand2].color = white;
                        TwoDivision8list[rand3].color = white;
                        TwoDivision8list[rand4].color = white;
                        TwoDivision8list[rand5].color = white;
                        TwoDivision8list[rand6].color = white;
                        TwoDivision8list[rand7].color = white;
                    }
                }

                //split answeroption2
                split = currentQuestion.answer_option_2.Split(new char[] { ' ', '/' });
                // answer_option_2 was split just above and is redrawn into the Three groups with
                // new random layouts.
                ThreeDivision2.SetActive(false);
                ThreeDivision3.SetActive(false);
                ThreeDivision4.SetActive(false);
                ThreeDivision6.SetActive(false);
                ThreeDivision8.SetActive(false);

                // Option 2 in halves.
                if (split[1][0].ToString() == "2")
                {
                    rand1 = UnityEngine.Random.Range(0, 2);
                    do
                    {
                        rand2 = UnityEngine.Random.Range(0, 2);
                    } while (rand1 == rand2);

                    ThreeDivision2.SetActive(true);
                    ThreeDivision2list[0].color = dark;
                    ThreeDivision2list[1].color = dark;
                    if (split[0][0].ToString() == "1")
                    {
                        ThreeDivision2list[rand1].color = white;
                    }
                }

                // Option 2 in thirds.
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
                    ThreeDivision3list[0].color = dark;
                    ThreeDivision3list[1].color = dark;
                    ThreeDivision3list[2].color = dark;

                    if (split[0][0].ToString() == "1")
                    {
                        ThreeDivision3list[rand1].color = white;
                    }
                    if (split[0][0].ToString() == "2")
                    {
                        ThreeDivision3list[rand1].color = white;
                        ThreeDivision3list[rand2].color = white;
                    }
                }
                // Option 2 in quarters.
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
                    ThreeDivision4list[0].color = dark;
                    ThreeDivision4list[1].color = dark;
                    ThreeDivision4list[2].color = dark;
                    ThreeDivision4list[3].color = dark;
                    if (split[0][0].ToString() == "1")
                    {
                        ThreeDivision4list[rand1].color = white;
                    }
                    if (split[0][0].ToString() == "2")
                    {
                        ThreeDivision4list[rand1].color = white;
                        ThreeDivision4list[rand2].color = white;
                    }
                    if (split[0][0].ToString() == "3")
                    {
                        ThreeDivision4list[rand1].color = white;
                        ThreeDivision4list[rand2].color = white;
                        ThreeDivision4list[rand3].color = white;
                    }
                }
                // Option 2 in sixths.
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
                    ThreeDivision6list[0].color = dark;
                    ThreeDivision6list[1].color = dark;
                    ThreeDivision6list[2].color = dark;
                    ThreeDivision6list[3].color = dark;
                    ThreeDivision6list[4].color = dark;
                    ThreeDivision6list[5].color = dark;

                    if (split[0][0].ToString() == "1")
                    {
                        ThreeDivision6list[rand1].color = white;
                    }
                    if (split[0][0].ToString() == "2")
                    {
                        ThreeDivision6list[rand1].color = white;
                        ThreeDivision6list[rand2].color = white;
                    }
                    if (split[0][0].ToString() == "3")
                    {
                        ThreeDivision6list[rand1].color = white;
                        ThreeDivision6list[rand2].color = white;
                        ThreeDivision6list[rand3].color = white;
                    }
                    if (split[0][0].ToString() == "4")
                    {
                        ThreeDivision6list[rand1].color = white;
                        ThreeDivision6list[rand2].color = white;
                        ThreeDivision6list[rand3].color = white;
                        ThreeDivision6list[rand4].color = white;
                    }
                    if (split[0][0].ToString() == "5")
                    {
                        ThreeDivision6list[rand1].color = white;
                        ThreeDivision6list[rand2].color = white;
                        ThreeDivision6list[rand3].color = white;
                        ThreeDivision6list[rand4].color = white;
                        ThreeDivision6list[rand5].color = white;
                    }
                }
                // Option 2 in eighths.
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
                    ThreeDivision8list[0].color = dark;
                    ThreeDivision8list[1].color = dark;
                    ThreeDivision8list[2].color = dark;
                    ThreeDivision8list[3].color = dark;
                    ThreeDivision8list[4].color = dark;
                    ThreeDivision8list[5].color = dark;
                    ThreeDivision8list[6].color = dark;
                    ThreeDivision8list[7].color = dark;
                    if (split[0][0].ToString() == "1")
                    {
                        ThreeDivision8list[rand1].color = white;
                    }
                    if (split[0][0].ToString() == "2")
                    {
                        ThreeDivision8list[rand1].color = white;
                        ThreeDivision8list[rand2].color = white;
                    }
                    if (split[0][0].ToString() == "3")
                    {
                        ThreeDivision8list[rand1].color = white;
                        ThreeDivision8list[rand2].color = white;
                        ThreeDivision8list[rand3].color = white;
                    }
                    if (split[0][0].ToString() == "4")
                    {
                        ThreeDivision8list[rand1].color = white;
                        ThreeDivision8list[rand2].color = white;
                        ThreeDivision8list[rand3].color = white;
                        ThreeDivision8list[rand4].color = white;
                    }
                    if (split[0][0].ToString() == "5")
                    {
                        ThreeDivision8list[rand1].color = white;
                        ThreeDivision8list[rand2].color = white;
                        ThreeDivision8list[rand3].color = white;
                        ThreeDivision8list[rand4].color = white;
                        ThreeDivision8list[rand5].color = white;
                    }
                    if (split[0][0].ToString() == "6")
                    {
                        ThreeDivision8list[rand1].color = white;
                        ThreeDivision8list[rand2].color = white;
                        ThreeDivision8list[rand3].color = white;
                        ThreeDivision8list[rand4].color = white;
                        ThreeDivision8list[rand5].color = white;
                        ThreeDivision8list[rand6].color = white;
                    }
                    if (split[0][0].ToString() == "7")
                    {
                        ThreeDivision8list[rand1].color = white;
                        ThreeDivision8list[rand2].color = white;
                        ThreeDivision8list[rand3].color = white;
                        ThreeDivision8list[rand4].color = white;
                        ThreeDivision8list[rand5].color = white;
                        ThreeDivision8list[rand6].color = white;
                        ThreeDivision8list[rand7].color = white;
                    }
                }

                //split answeroption3
                split = currentQuestion.answer_option_3.Split(new char[] { ' ', '/' });
                // answer_option_3 was split just above and is redrawn into the Four groups with
                // new random layouts.
                FourDivision2.SetActive(false);
                FourDivision3.SetActive(false);
                FourDivision4.SetActive(false);
                FourDivision6.SetActive(false);
                FourDivision8.SetActive(false);

                // Option 3 in halves.
                if (split[1][0].ToString() == "2")
                {
                    rand1 = UnityEngine.Random.Range(0, 2);
                    do
                    {
                        rand2 = UnityEngine.Random.Range(0, 2);
                    } while (rand1 == rand2);

                    FourDivision2.SetActive(true);
                    FourDivision2list[0].color = dark;
                    FourDivision2list[1].color = dark;
                    if (split[0][0].ToString() == "1")
                    {
                        FourDivision2list[rand1].color = white;
                    }
                }

                // Option 3 in thirds.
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
                    FourDivision3list[0].color = dark;
                    FourDivision3list[1].color = dark;
                    FourDivision3list[2].color = dark;

                    if (split[0][0].ToString() == "1")
                    {
                        FourDivision3list[rand1].color = white;
                    }
                    if (split[0][0].ToString() == "2")
                    {
                        FourDivision3list[rand1].color = white;
                        FourDivision3list[rand2].color = white;
                    }
                }
                // Option 3 in quarters.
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
                    FourDivision4list[0].color = dark;
                    FourDivision4list[1].color = dark;
                    FourDivision4list[2].color = dark;
                    FourDivision4list[3].color = dark;
                    if (split[0][0].ToString() == "1")
                    {
                        FourDivision4list[rand1].color = white;
                    }
                    if (split[0][0].ToString() == "2")
                    {
                        FourDivision4list[rand1].color = white;
                        FourDivision4list[rand2].color = white;
                    }
                    if (split[0][0].ToString() == "3")
                    {
                        FourDivision4list[rand1].color = white;
                        FourDivision4list[rand2].color = white;
                        FourDivision4list[rand3].color = white;
                    }
                }
                // Option 3 in sixths.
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
                    FourDivision6list[0].color = dark;
                    FourDivision6list[1].color = dark;
                    FourDivision6list[2].color = dark;
                    FourDivision6list[3].color = dark;
                    FourDivision6list[4].color = dark;
                    FourDivision6list[5].color = dark;

                    if (split[0][0].ToString() == "1")
                    {
                        FourDivision6list[rand1].color = white;
                    }
                    if (split[0][0].ToString() == "2")
                    {
                        FourDivision6list[rand1].color = white;
                        FourDivision6list[rand2].color = white;
                    }
                    if (split[0][0].ToString() == "3")
                    {
                        FourDivision6list[rand1].color = white;
                        FourDivision6list[rand2].color = white;
                        FourDivision6list[rand3].color = white;
                    }
                    if (split[0][0].ToString() == "4")
                    {
                        FourDivision6list[rand1].color = white;
                        FourDivision6list[rand2].color = white;
                        FourDivision6list[rand3].color = white;
                        FourDivision6list[rand4].color = white;
                    }
                    if (split[0][0].ToString() == "5")
                    {
                        FourDivision6list[rand1].color = white;
                        FourDivision6list[rand2].color = white;
                        FourDivision6list[rand3].color = white;
                        FourDivision6list[rand4].color = white;
                        FourDivision6list[rand5].color = white;
                    }
                }
                // Option 3 in eighths.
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
                    FourDivision8list[0].color = dark;
                    FourDivision8list[1].color = dark;
                    FourDivision8list[2].color = dark;
                    FourDivision8list[3].color = dark;
                    FourDivision8list[4].color = dark;
                    FourDivision8list[5].color = dark;
                    FourDivision8list[6].color = dark;
                    FourDivision8list[7].color = dark;
                    if (split[0][0].ToString() == "1")
                    {
                        FourDivision8list[rand1].color = white;
                    }
                    if (split[0][0].ToString() == "2")
                    {
                        FourDivision8list[rand1].color = white;
                        FourDivision8list[rand2].color = white;
                    }
                    if (split[0][0].ToString() == "3")
                    {
                        FourDivision8list[rand1].color = white;
                        FourDivision8list[rand2].color = white;
                        FourDivision8list[rand3].color = white;
                    }
                    if (split[0][0].ToString() == "4")
                    {
                        FourDivision8list[rand1].color = white;
                        FourDivision8list[rand2].color = white;
                        FourDivision8list[rand3].color = white;
                        FourDivision8list[rand4].color = white;
                    }
                    if (split[0][0].ToString() == "5")
                    {
                        FourDivision8list[rand1].color = white;
                        FourDivision8list[rand2].color = white;
                        FourDivision8list[rand3].color = white;
                        FourDivision8list[rand4].color = white;
                        FourDivision8list[rand5].color = white;
                    }
                    if (split[0][0].ToString() == "6")
                    {
                        FourDivision8list[rand1].color = white;
                        FourDivision8list[rand2].color = white;
                        FourDivision8list[rand3].color = white;
                        FourDivision8list[rand4].color = white;
                        FourDivision8list[rand5].color = white;
                        FourDivision8list[rand6].color = white;
                    }
                    if (split[0][0].ToString() == "7")
                    {
                        FourDivision8list[rand1].color = white;
                        FourDivision8list[rand2].color = white;
                        FourDivision8list[rand3].color = white;
                        FourDivision8list[rand4].color = white;
                        FourDivision8list[rand5].color = white;
                        FourDivision8list[rand6].color = white;
                        FourDivision8list[rand7].color = white;
                    }
                }
            }

            //split question

            split = currentQuestion.question.Split(new char[] { ' ', '/' });
            // The question was split just above. It is drawn with random lit segments for both
            // difficulty 2 and difficulty 3. It reuses the rand fields, so any values left from
            // the answer draws are overwritten.
            QuestionDivision2.SetActive(false);
            QuestionDivision3.SetActive(false);
            QuestionDivision4.SetActive(false);
            QuestionDivision6.SetActive(false);
            QuestionDivision8.SetActive(false);

            // Question in halves: with numerator 1, one of the two segments is lit at random.
            if (split[1][0].ToString() == "2")
            {

                // Random.Range(0, 2) gives 0 or 1, and the loop below forces rand2 to be the other
                // value.
                rand1 = UnityEngine.Random.Range(0, 2);
                do
                {
                    rand2 = UnityEngine.Random.Range(0, 2);
                } while (rand1 == rand2);

                QuestionDivision2.SetActive(true);
                QuestionDivision2list[0].color = dark;
                QuestionDivision2list[1].color = dark;
                if (split[0][0].ToString() == "1")
                {
                    QuestionDivision2list[rand1].color = white;
                }
            }

            // Question in thirds. For example, "1/3" with rand1 = 1 lights segment 1 only.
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
                QuestionDivision3list[0].color = dark;
                QuestionDivision3list[1].color = dark;
                QuestionDivision3list[2].color = dark;

                if (split[0][0].ToString() == "1")
                {
                    QuestionDivision3list[rand1].color = white;
                }
                if (split[0][0].ToString() == "2")
                {
                    QuestionDivision3list[rand1].color = white;
                    QuestionDivision3list[rand2].color = white;
                }
            }
            // Question in quarters. For example, "3/4" lights three of the four segments, chosen
            // at random.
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
                QuestionDivision4list[0].color = dark;
                QuestionDivision4list[1].color = dark;
                QuestionDivision4list[2].color = dark;
                QuestionDivision4list[3].color = dark;
                if (split[0][0].ToString() == "1")
                {
                    QuestionDivision4list[rand1].color = white;
                }
                if (split[0][0].ToString() == "2")
                {
                    QuestionDivision4list[rand1].color = white;
                    QuestionDivision4list[rand2].color = white;
                }
                if (split[0][0].ToString() == "3")
                {
                    QuestionDivision4list[rand1].color = white;
                    QuestionDivision4list[rand2].color = white;
                    QuestionDivision4list[rand3].color = white;
                }
            }
            // Question in sixths, with numerators 1 to 5 handled.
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
                QuestionDivision6list[0].color = dark;
                QuestionDivision6list[1].color = dark;
                QuestionDivision6list[2].color = dark;
                QuestionDivision6list[3].color = dark;
                QuestionDivision6list[4].color = dark;
                QuestionDivision6list[5].color = dark;

                if (split[0][0].ToString() == "1")
                {
                    QuestionDivision6list[rand1].color = white;
                }
                if (split[0][0].ToString() == "2")
                {
                    QuestionDivision6list[rand1].color = white;
                    QuestionDivision6list[rand2].color = white;
                }
                if (split[0][0].ToString() == "3")
                {
                    QuestionDivision6list[rand1].color = white;
                    QuestionDivision6list[rand2].color = white;
                    QuestionDivision6list[rand3].color = white;
                }
                if (split[0][0].ToString() == "4")
                {
                    QuestionDivision6list[rand1].color = white;
                    QuestionDivision6list[rand2].color = white;
                    QuestionDivision6list[rand3].color = white;
                    QuestionDivision6list[rand4].color = white;
                }
                if (split[0][0].ToString() == "5")
                {
                    QuestionDivision6list[rand1].color = white;
                    QuestionDivision6list[rand2].color = white;
                    QuestionDivision6list[rand3].color = white;
                    QuestionDivision6list[rand4].color = white;
                    QuestionDivision6list[rand5].color = white;
                }
            }
            // Question in eighths, with numerators 1 to 7 handled. One random index is never drawn
            // and always stays dark.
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
                QuestionDivision8list[0].color = dark;
                QuestionDivision8list[1].color = dark;
                QuestionDivision8list[2].color = dark;
                QuestionDivision8list[3].color = dark;
                QuestionDivision8list[4].color = dark;
                QuestionDivision8list[5].color = dark;
                QuestionDivision8list[6].color = dark;
                QuestionDivision8list[7].color = dark;
                if (split[0][0].ToString() == "1")
                {
                    QuestionDivision8list[rand1].color = white;
                }
                if (split[0][0].ToString() == "2")
                {
                    QuestionDivision8list[rand1].color = white;
                    QuestionDivision8list[rand2].color = white;
                }
                if (split[0][0].ToString() == "3")
                {
                    QuestionDivision8list[rand1].color = white;
                    QuestionDivision8list[rand2].color = white;
                    QuestionDivision8list[rand3].color = white;
                }
                if (split[0][0].ToString() == "4")
                {
                    QuestionDivision8list[rand1].color = white;
                    QuestionDivision8list[rand2].color = white;
                    QuestionDivision8list[rand3].color = white;
                    QuestionDivision8list[rand4].color = white;
                }
                if (split[0][0].ToString() == "5")
                {
                    QuestionDivision8list[rand1].color = white;
                    QuestionDivision8list[rand2].color = white;
                    QuestionDivision8list[rand3].color = white;
                    QuestionDivision8list[rand4].color = white;
                    QuestionDivision8list[rand5].color = white;
                }
                if (split[0][0].ToString() == "6")
                {
                    QuestionDivision8list[rand1].color = white;
                    QuestionDivision8list[rand2].color = white;
                    QuestionDivision8list[rand3].color = white;
                    QuestionDivision8list[rand4].color = white;
                    QuestionDivision8list[rand5].color = white;
                    QuestionDivision8list[rand6].color = white;
                }
                if (split[0][0].ToString() == "7")
                {
                    QuestionDivision8list[rand1].color = white;
                    QuestionDivision8list[rand2].color = white;
                    QuestionDivision8list[rand3].color = white;
                    QuestionDivision8list[rand4].color = white;
                    QuestionDivision8list[rand5].color = white;
                    QuestionDivision8list[rand6].color = white;
                    QuestionDivision8list[rand7].color = white;
                }
            }

            // Difficulty 3 shows the four answers as numbers next to the shaded question. Only the
            // first character on each side of the slash is used, so "5/6" shows 5 over 6.
            if (GetPlayerCurrentDifficulty() == "3")
            {
                // Splitting on the slash alone means each string must contain a slash, or split[1]
                // does not exist.
                split = currentQuestion.answer.Split(new char[] { '/' });
                // Numerator and denominator labels for the answer tile come from the answer string
                // itself.
                answer1numer.text = split[0][0].ToString();
                answer1denom.text = split[1][0].ToString();
                split = currentQuestion.answer_option_1.Split(new char[] { '/' });
                answer2numer.text = split[0][0].ToString();
                answer2denom.text = split[1][0].ToString();
                split = currentQuestion.answer_option_2.Split(new char[] { '/' });
                answer3numer.text = split[0][0].ToString();
                answer3denom.text = split[1][0].ToString();
                split = currentQuestion.answer_option_3.Split(new char[] { '/' });
                answer4numer.text = split[0][0].ToString();
                answer4denom.text = split[1][0].ToString();
                // All four fraction bars are shown because every difficulty 3 answer is drawn as a
                // two-part fraction.
                divline1.SetActive(true);
                divline2.SetActive(true);
                divline3.SetActive(true);
                divline4.SetActive(true);
            }


            

        }

        // Difficulties 4 and 5 replace the shading with numeric labels for the question and all
        // four answers. A string of length one is shown as a whole number centred vertically. A
        // longer string is shown as a stacked fraction with a bar.
        if (GetPlayerCurrentDifficulty() == "4" || GetPlayerCurrentDifficulty() == "5")
        {
            // All bars are hidden first, so each one reappears only if its string turns out to be
            // a fraction.
            divline1.SetActive(false);
            divline2.SetActive(false);
            divline3.SetActive(false);
            divline4.SetActive(false);
            divlinequestion.SetActive(false);

            // The first character before the slash becomes the question numerator. A string with
            // no slash gives one token, and only that token is read unless the length test below
            // passes.
            split = currentQuestion.question.Split(new char[] { '/' });
            // The question numerator label always gets the first character of the question string.
            questionnumer.text = split[0][0].ToString();
            // The denominator is cleared, so a whole-number question shows no leftover digit from
            // the previous question.
            questiondenom.text = string.Empty;
            // y -7 is the centred position used for a whole number. The x position is kept
            // unchanged.
            questionnumer.transform.localPosition = new Vector3(questionnumer.transform.localPosition.x, -7, 0);
            // Any string longer than one character is treated as a fraction. For example, "3/4"
            // has length 3, so the denominator becomes "4", the numerator moves up to y 24 and the
            // bar is shown. "2" has length 1 and stays a lone centred digit.
            if (currentQuestion.question.Length > 1)
            {
                // This reads split[1], so a string longer than one character is expected to
                // contain a slash.
                questiondenom.text = split[1][0].ToString();
                questionnumer.transform.localPosition = new Vector3(questionnumer.transform.localPosition.x, 24, 0);
                divlinequestion.SetActive(true);
            }

            // The answer string is placed in the first label set with the same length rule.
            split = currentQuestion.answer.Split(new char[] { '/' });
            answer1numer.text = split[0][0].ToString();
            answer1denom.text = string.Empty;
            // The answer numerators take their x from the question numerator's current x, not
            // their own, so all of them line up at that x.
            answer1numer.transform.localPosition = new Vector3(questionnumer.transform.localPosition.x, -7, 0);
            // For example, "6/8" has length 3, so it gets denominator 8, numerator at y 24 and
            // divline1 shown.
            if (currentQuestion.answer.Length > 1)
            {
                answer1denom.text = split[1][0].ToString();
                answer1numer.transform.localPosition = new Vector3(questionnumer.transform.localPosition.x, 24, 0);
                divline1.SetActive(true);
            }

            // answer_option_1 goes into the second label set with the same rule.
            split = currentQuestion.answer_option_1.Split(new char[] { '/' });
            answer2numer.text = split[0][0].ToString();
            answer2denom.text = string.Empty;
            answer2numer.transform.localPosition = new Vector3(questionnumer.transform.localPosition.x, -7, 0);
            if (currentQuestion.answer_option_1.Length > 1)
            {
                answer2denom.text = split[1][0].ToString();
                answer2numer.transform.localPosition = new Vector3(questionnumer.transform.localPosition.x, 24, 0);
                divline2.SetActive(true);
            }

            // answer_option_2 goes into the third label set.
            split = currentQuestion.answer_option_2.Split(new char[] { '/' });
            answer3numer.text = split[0][0].ToString();
            answer3denom.text = string.Empty;
            answer3numer.transform.localPosition = new Vector3(questionnumer.transform.localPosition.x, -7, 0);
            if (currentQuestion.answer_option_2.Length > 1)
            {
                answer3denom.text = split[1][0].ToString();
                answer3numer.transform.localPosition = new Vector3(questionnumer.transform.localPosition.x, 24, 0);
                divline3.SetActive(true);
            }

            // answer_option_3 goes into the fourth label set.
            split = currentQuestion.answer_option_3.Split(new char[] { '/' });
            answer4numer.text = split[0][0].ToString();
            answer4denom.text = string.Empty;
            answer4numer.transform.localPosition = new Vector3(questionnumer.transform.localPosition.x, -7, 0);
            if (currentQuestion.answer_option_3.Length > 1)
            {
                answer4denom.text = split[1][0].ToString();
                answer4numer.transform.localPosition = new Vector3(questionnumer.transform.localPosition.x, 24, 0);
                divline4.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Starts the tutorial. It first draws the fixed tutorial question, then shows step 0 by
    /// calling GoToNextTutorialStep with the index at 0, which leaves tutorialIndex at 1.
    /// </summary>
    protected override void ProceedToGameTutorial()
    {
        // Drawing comes before the step is shown. InitializeQuestion takes the tutorial branch
        // only while the game status is TUTORIAL, and in that case leaves the tutorial pointers
        // visible.
        InitializeQuestion();
        // The index must be reset before the step call, since GoToNextTutorialStep shows the step
        // at the current index.
        tutorialIndex = 0;
        // After this call tutorialIndex is 1, which is the value Update waits for to move on to
        // step 1 on the next click.
        GoToNextTutorialStep();
    }

    /// <summary>
    /// Leaves the tutorial path and hands control to the base StartGame.
    /// </summary>
    protected override void ProceedToPlayingGame()
    {
        StartGame();
    }

    /// <summary>
    /// Left empty. All submission work happens in the coroutines started below.
    /// </summary>
    protected override void OnAnswerSubmitted()
    {
    }

    /// <summary>
    /// Runs the scored submission as a coroutine so its animation waits do not block the frame.
    /// </summary>
    protected override void RunSubmittingAnswer()
    {
        StartCoroutine(RunAnimationOfSubmittingAnswer());
    }
    /// <summary>
    /// Runs the tutorial submission. It plays the same animations but records no answer and moves
    /// tutorialIndex instead.
    /// </summary>
    protected override void RunSubmittingAnswerForTutorial()
    {
        StartCoroutine(RunAnimationOfSubmittingAnswerDuringTutorial());
    }

    /// <summary>
    /// The next question is drawn at once. No extra transition runs here beyond what the submit
    /// coroutines already played.
    /// </summary>
    protected override void RunNextQuestionAnimation()
    {
        InitializeQuestion();
    }
    /// <summary>
    /// Builds five fixed questions for play without server data, with difficulty strings "1" to
    /// "5". The drawing branch still comes from GetPlayerCurrentDifficulty, so these difficulty
    /// fields do not choose how a question is drawn.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        // A new list replaces any previous one, so calling this again never doubles the entries.
        dummyQuestionList = new List<ResponseQuestion_P209>();


        // Same fractions as the tutorial question, so difficulty 1 drawing can be seen with known
        // data.
        ResponseQuestion_P209 dummyQuestion1 = new ResponseQuestion_P209();
        dummyQuestion1.id = "1";
        dummyQuestion1.question = "1/2";
        dummyQuestion1.answer = "2/4";
        dummyQuestion1.answer_option_1 = "3/8";
        dummyQuestion1.answer_option_2 = "5/6";
        dummyQuestion1.answer_option_3 = "2/3";
        dummyQuestion1.difficulty = "1";
        dummyQuestionList.Add(dummyQuestion1);

        // "4/8" with answer "2/4". In difficulties 1 to 3 this lights four of eight question
        // segments and two of four answer segments.
        ResponseQuestion_P209 dummyQuestion2 = new ResponseQuestion_P209();
        dummyQuestion2.id = "2";
        dummyQuestion2.question = "4/8";
        dummyQuestion2.answer = "2/4";
        dummyQuestion2.answer_option_1 = "1/4";
        dummyQuestion2.answer_option_2 = "2/8";
        dummyQuestion2.answer_option_3 = "2/3";
        dummyQuestion2.difficulty = "2";
        dummyQuestionList.Add(dummyQuestion2);

        // answer_option_1 and answer_option_3 of this question are both "2/3", so two tiles show
        // the same fraction.
        ResponseQuestion_P209 dummyQuestion3 = new ResponseQuestion_P209();
        dummyQuestion3.id = "3";
        dummyQuestion3.question = "3/6";
        dummyQuestion3.answer = "1/2";
        dummyQuestion3.answer_option_1 = "2/3";
        dummyQuestion3.answer_option_2 = "5/6";
        dummyQuestion3.answer_option_3 = "2/3";
        dummyQuestion3.difficulty = "3";
        dummyQuestionList.Add(dummyQuestion3);

        // Every string here contains a slash, so in difficulties 4 and 5 all five fraction bars
        // appear.
        ResponseQuestion_P209 dummyQuestion4 = new ResponseQuestion_P209();
        dummyQuestion4.id = "4";
        dummyQuestion4.question = "3/4";
        dummyQuestion4.answer = "6/8";
        dummyQuestion4.answer_option_1 = "1/2";
        dummyQuestion4.answer_option_2 = "3/6";
        dummyQuestion4.answer_option_3 = "2/3";
        dummyQuestion4.difficulty = "4";
        dummyQuestionList.Add(dummyQuestion4);

        // The only dummy question whose difficulty field is "5".
        ResponseQuestion_P209 dummyQuestion5 = new ResponseQuestion_P209();
        dummyQuestion5.id = "5";
        dummyQuestion5.question = "1/2";
        dummyQuestion5.answer = "2/4";
        dummyQuestion5.answer_option_1 = "3/4";
        dummyQuestion5.answer_option_2 = "6/8";
        dummyQuestion5.answer_option_3 = "1/3";
        dummyQuestion5.difficulty = "5";
        dummyQuestionList.Add(dummyQuestion5);
    }

    /// <summary>
    /// Polls the mouse every frame for two tutorial actions: dismissing the success banner and
    /// moving from step 0 to step 1.
    /// </summary>
    private void Update()
    {
        // Any left click while the success banner is visible hides it.
        if (Input.GetMouseButtonDown(0) && tutorialsuccess.activeInHierarchy)
        {
            tutorialsuccess.SetActive(false);
        }
        // tutorialIndex is 1 only while step 0 is on screen, so the first click then moves to step
        // 1. GoToNextTutorialStep raises the index to 2, so this fires only once.
        if (Input.GetMouseButtonDown(0) && tutorialIndex == 1)
        {
            tutorialIndex = 1;
            GoToNextTutorialStep();
        }
    }

    /// <summary>
    /// Yields one frame and ends. InitializeQuestion starts it, but no initialization animation
    /// runs.
    /// </summary>
    IEnumerator RunAnimationOfInitializingQuestion()
    {
        yield return null;
    }

    /// <summary>
    /// Scored submission. It hides leftover tray tiles, freezes the tweens and judges the answer by
    /// where drag1 rests. It then plays success or failure animations with fixed waits, records the
    /// result through AddUserAnswerIntoList, and calls NextQuestion. Success takes about 5 seconds
    /// and failure about 6.25 seconds before NextQuestion.
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswer()
    {
        // Stays false unless drag1 is found at the target spot below.
        bool isAnswerCorrect = false;
        // One record is built per submission and added to the answer list in either branch.
        JsonAnswer userAnswer = new JsonAnswer();
        // Dims the stage for the result animations. InitializeQuestion turns it off again.
        darkenBG.SetActive(true);
        // Hides any tutorial step that might still be showing.
        foreach(GameObject stepObject in tutorialStepObjectList)
        {
            stepObject.SetActive(false);
        }
        // The question is fetched before any wait, so the id recorded after the waits belongs to
        // the question that was answered.
        ResponseQuestion_P209 _currentQuestion = GetCurrentQuestion();
        // Tiles still at tray height (y -661, which is at or below -600) were never dragged up, so
        // they are hidden. A tile moved above -600 stays visible.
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

        // Hides the step 1 pointers in case they were still visible.
        tutorialitem2_1.SetActive(false);
        tutorialitem2_2.SetActive(false);
        tutorialitem2_3.SetActive(false);
        tutorialitem2_4.SetActive(false);

        // Spotlight overlay for the result animations.
        characterspotlight.SetActive(true);

        // Tweens are stopped and their scale set back to 1, so no tile freezes mid-pulse.
        twscale1.enabled = false;
        twscale2.enabled = false;
        twscale3.enabled = false;
        twscale4.enabled = false;

        // The scale is written after disabling, so a disabled tween cannot overwrite it.
        twscale1.transform.localScale = new Vector3(1f, 1f, 1f);
        twscale2.transform.localScale = new Vector3(1f, 1f, 1f);
        twscale3.transform.localScale = new Vector3(1f, 1f, 1f);
        twscale4.transform.localScale = new Vector3(1f, 1f, 1f);


        // Marks that a submission has happened. This class never clears it.
        submit = true;
        // Correct only when drag1's local position equals (215, 0, 0) in its current parent's
        // space. Unity's Vector3 equality tolerates only tiny float differences, so the tile has
        // to be snapped exactly to that spot. No other tile is checked.
        if (drag1.transform.localPosition == new Vector3(215f, 0f, 0f))
            isAnswerCorrect = true;
        // The success branch scores, celebrates, records "1" and goes to the next question. The
        // failure branch shows the ring master, marks drag1's fraction red, records "0" and goes
        // to the next question.
        if (isAnswerCorrect)
        {
            // Win sound first, then the score.
            GetSoundManager().PlaySoundEffect(winningSoundClip);
            // The score is the correct count times 1000, written as a string. For example, a third
            // correct answer sets "3000".
            IncreaseUserCorrectCount();
            // The score is recomputed from the count rather than added to, so it always equals
            // 1000 per correct answer so far.
            SetUserScore((GetUserCorrectCount() * 1000).ToString());

            // The first four crowd animators play watch states while the walk plays.
            spotlightanim.Play("SpotlightSuccess");
            tightropeanim.Play("MainCharacterWalkSuccess");
            melvinanim.Play("MelvinWatch");
            kiantoananim.Play("KianToanWatch");
            xiaomeiemianim.Play("XiaoMeiMeiWatch");
            punkanim.Play("PunkWatch");


            // Two seconds for the walk before everyone turns happy.
            yield return new WaitForSeconds(2f);
            // Ten happy states play together. The ring master is left at "New State".
            tightropeanim.Play("MainCharacterHappy");
            melvinanim.Play("MelvinHappy");
            kiantoananim.Play("KianToanHappy");
            xiaomeiemianim.Play("XiaoMeiMeiHappy");
            punkanim.Play("PunkHappy");
            bitchanim.Play("BitchHappy");
            spoilkid1anim.Play("SpoilKid01Happy");
            spoilkid2anim.Play("SpoilKid02Happy");
            workaholicanim.Play("WorkaholicHappy");
            // The state here is named "FatBully". Unlike the other happy states, its name has no
            // "Happy" suffix.
            fatbullyanim.Play("FatBully");

            // Then 2.5 seconds pass before the progress bar and the recorded answer are updated.
            ShowCorrect();
            // A fixed wait: the flow is driven by timings, not by animation end events.
            yield return new WaitForSeconds(2.5f);

            // Marks this question as correct on the progress bar, with empty strings for the other
            // two arguments.
            UpdateCurrentQuestionInProgressBar(true, string.Empty, string.Empty);

            // A correct answer is always recorded as the question's own answer string.
            userAnswer.correct = "1";
            userAnswer.question_id = _currentQuestion.id;
            userAnswer.answer = _currentQuestion.answer;
            AddUserAnswerIntoList(userAnswer);
            // Off then on, so the transition object re-runs its enable logic even if it was
            // already active.
            transition.SetActive(false);
            transition.SetActive(true);
            // Half a second of transition before NextQuestion.
            yield return new WaitForSeconds(0.5f);
            // NextQuestion is called last, after the answer has been recorded.
            NextQuestion();
        }
        else
        {
            // Failure branch: losing sound, then the fail animations.
            GetSoundManager().PlaySoundEffect(losingSoundClip);

            // The first four crowd animators turn sad. The other six keep their "New State".
            spotlightanim.Play("SpotlightFail");
            tightropeanim.Play("MainCharacterFail1");
            melvinanim.Play("MelvinSad");
            kiantoananim.Play("KianToanSad");
            xiaomeiemianim.Play("XiaoMeiMeiSad");
            punkanim.Play("PunkSad");

            // 2.75 seconds for the fail animation before the ring master appears.
            yield return new WaitForSeconds(2.75f);

            // The ring master enters, and twscale1's transform is moved under ringleadertext at
            // (219, 138) with scale 0.833.
            ringmasteranim.Play("LeaderAppear");
            // After SetParent the local position and scale are measured against ringleadertext,
            // which is why both are written right after it.
            twscale1.transform.SetParent(ringleadertext.transform);
            twscale1.transform.localPosition = new Vector3(219f,138f,0f);
            twscale1.transform.localScale = new Vector3(0.833f, 0.833f, 0.833f);
            // ShowWrong runs once the ring master is on screen.
            ShowWrong();
            // drag1 is re-activated even if it was hidden as an undragged tray tile, so its
            // fraction can be shown in red.
            drag1.gameObject.SetActive(true);
            // Every sprite in drag1allfraction that is exactly white is turned opaque red, while
            // dark segments stay dark. For example, with answer "2/4" drawn as a solid run,
            // segments 0 and 1 turn red.
            foreach (var allfraction in drag1allfraction)
            {
                // Exact float comparison works here because white is always written from literal 1
                // values. The dark grey of 0.235 never matches.
                if (allfraction.color.r == 1)
                {
                    if (allfraction.color.g == 1)
                    {
                        if (allfraction.color.b == 1)
                        {
                            allfraction.color = new Vector4(1, 0, 0, 1);
                        }
                    }
                }
            }
            // Rewinds the blink tween and enables it so it replays from the start on every wrong
            // answer.
            correctanswerblink.ResetToBeginning();
            correctanswerblink.enabled = true;
            // Three seconds of red and blinking before the result is recorded.
            yield return new WaitForSeconds(3f);
            // Marks this question as wrong on the progress bar.
            UpdateCurrentQuestionInProgressBar(false, string.Empty, string.Empty);
            // A wrong answer is recorded as "0" with the question id captured before the waits.
            userAnswer.correct = "0";
            userAnswer.question_id = _currentQuestion.id;
            // postanswer is taken as the starting value. "2", "3" and "4" are then replaced by the
            // matching option text, so postanswer "3" with the tutorial data records "5/6". Any
            // other value is kept as is.
            userAnswer.answer = postanswer;
            // Each check below overwrites userAnswer.answer only when postanswer matches that
            // digit.
            if (postanswer == "2")
            {
                userAnswer.answer = _currentQuestion.answer_option_1;
            }
            if (postanswer == "3")
            {
                userAnswer.answer = _currentQuestion.answer_option_2;
            }
            if (postanswer == "4")
            {
                userAnswer.answer = _currentQuestion.answer_option_3;
            }
            // Records the wrong answer before the transition.
            AddUserAnswerIntoList(userAnswer);
            // Re-triggers the transition, as in the success branch.
            transition.SetActive(false);
            transition.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            // Half a second of transition, then NextQuestion.
            NextQuestion();
        }

    }

    /// <summary>
    /// Tutorial submission. It runs the same reset and the same drag1 position check as scored play
    /// and also updates the score, but records no answer. It then moves the tutorial forward by
    /// setting tutorialIndex directly before calling GoToNextTutorialStep.
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        // Stays false unless drag1 sits at (215, 0, 0).
        bool isAnswerCorrect = false;
        // Waits one frame before changing anything. Unlike the scored version, it does not dim the
        // stage.
        yield return null;
        // Hides every tutorial step.
        foreach (GameObject stepObject in tutorialStepObjectList)
        {
            stepObject.SetActive(false);
        }
        // Hides tiles still at tray height (y at or below -600), the same rule as in scored play.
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

        // Hides the step 1 pointers.
        tutorialitem2_1.SetActive(false);
        tutorialitem2_2.SetActive(false);
        tutorialitem2_3.SetActive(false);
        tutorialitem2_4.SetActive(false);
        
        // Shows the spotlight and stops the tile tweens at unit scale, as in scored play.
        characterspotlight.SetActive(true);

        twscale1.enabled = false;
        twscale2.enabled = false;
        twscale3.enabled = false;
        twscale4.enabled = false;

        twscale1.transform.localScale = new Vector3(1f, 1f, 1f);
        twscale2.transform.localScale = new Vector3(1f, 1f, 1f);
        twscale3.transform.localScale = new Vector3(1f, 1f, 1f);
        twscale4.transform.localScale = new Vector3(1f, 1f, 1f);


        // Marks that a submission happened.
        submit = true;
        // Same target spot as scored play: only drag1 at (215, 0, 0) counts as correct.
        if (drag1.transform.localPosition == new Vector3(215f, 0f, 0f))
            isAnswerCorrect = true;
        if (isAnswerCorrect)
        {
            // A correct tutorial answer still raises the correct count and the score. The score is
            // the count times 1000.
            GetSoundManager().PlaySoundEffect(winningSoundClip);
            IncreaseUserCorrectCount();
            SetUserScore((GetUserCorrectCount() * 1000).ToString());

            spotlightanim.Play("SpotlightSuccess");
            tightropeanim.Play("MainCharacterWalkSuccess");
            melvinanim.Play("MelvinWatch");
            kiantoananim.Play("KianToanWatch");
            xiaomeiemianim.Play("XiaoMeiMeiWatch");
            punkanim.Play("PunkWatch");


            // Two seconds of walking, then the crowd turns happy, as in scored play.
            yield return new WaitForSeconds(2f);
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

            // Shows the correct feedback, then waits 2.5 seconds.
            ShowCorrect();
            yield return new WaitForSeconds(2.5f);

            // Re-triggers the transition object by switching it off and on.
            transition.SetActive(false);
            transition.SetActive(true);
            // The transition wait here is 0.3 seconds, shorter than the half second used in scored
            // play.
            yield return new WaitForSeconds(0.3f);
            // NextQuestion is called while the status is still the tutorial. The tutorial step
            // change follows it.
            NextQuestion();
            // Jumps to step 8. If tutorialStepObjectList has 8 or fewer entries,
            // GoToNextTutorialStep treats the tutorial as finished, starts the game and draws a
            // question. With more entries it shows step 8 instead.
            tutorialIndex = 8;
            // The success banner is shown before the step call, and Update hides it on the next
            // click.
            tutorialsuccess.SetActive(true);
            // This call raises tutorialIndex by one after acting.
            GoToNextTutorialStep();
        }
        else
        {
            // Wrong tutorial answer: the same fail animations as scored play. Nothing is recorded
            // to the answer list.
            GetSoundManager().PlaySoundEffect(losingSoundClip);

            spotlightanim.Play("SpotlightFail");
            tightropeanim.Play("MainCharacterFail1");
            melvinanim.Play("MelvinSad");
            kiantoananim.Play("KianToanSad");
            xiaomeiemianim.Play("XiaoMeiMeiSad");
            punkanim.Play("PunkSad");

            // 2.75 seconds before the ring master appears.
            yield return new WaitForSeconds(2.75f);


            // Same ring master reveal and reparenting of twscale1 as in scored play.
            ringmasteranim.Play("LeaderAppear");
            twscale1.transform.SetParent(ringleadertext.transform);
            twscale1.transform.localPosition = new Vector3(219f, 138f, 0f);
            twscale1.transform.localScale = new Vector3(0.833f, 0.833f, 0.833f);
            ShowWrong();
            // drag1 is shown again, and its exactly white sprites are turned red below.
            drag1.gameObject.SetActive(true);
            // Only sprites exactly at white turn red, so dark segments stay dark.
            foreach (var allfraction in drag1allfraction)
            {
                if (allfraction.color.r == 1)
                {
                    if (allfraction.color.g == 1)
                    {
                        if (allfraction.color.b == 1)
                        {
                            allfraction.color = new Vector4(1, 0, 0, 1);
                        }
                    }
                }
            }
            // Replays the blink from its first frame.
            correctanswerblink.ResetToBeginning();
            correctanswerblink.enabled = true;
            // Three seconds of feedback before the transition.
            yield return new WaitForSeconds(3f);

            // Re-triggers the transition.
            transition.SetActive(false);
            transition.SetActive(true);
            yield return new WaitForSeconds(0.2f);
            // Sends the player to tutorial step 2. After the call the index is 3, and the fixed
            // question is drawn again below so the player can retry.
            tutorialIndex = 2;
            // With two or fewer steps in the list, this call ends the tutorial and starts the game
            // instead.
            GoToNextTutorialStep();
            // Set only on this wrong-answer path.
            playedtutorial = true;
            // Redraws the tutorial question, which resets the tiles, the colours and the red
            // marks.
            RunNextQuestionAnimation();
        }

    }

    /// <summary>
    /// Yields one frame and ends.
    /// </summary>
    IEnumerator RunAnimationOfShowingNextQuestion()
    {
        yield return null;
    }

    /// <summary>
    /// Shows the tutorial step at tutorialIndex and then raises the index by one. Steps 0 and 1
    /// also show their pointers. When the index is past the last step, it shows the success banner,
    /// calls StartGame and redraws the question. Outside the TUTORIAL status it does nothing, and
    /// the index is left unchanged.
    /// </summary>
    public void GoToNextTutorialStep()
    {
        // The guard means callers can call this freely. Nothing changes unless the game is in the
        // tutorial.
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            // Hides all steps and all pointers. The pointers are hidden inside the loop, so with
            // an empty step list they are never hidden here.
            foreach (GameObject stepObject in tutorialStepObjectList)
            {
                stepObject.SetActive(false);
                // These pointer lines run once per step object. The repeats make no difference
                // because hiding is idempotent.
                tutorialitem1.SetActive(false);
                tutorialitem2_1.SetActive(false);
                tutorialitem2_2.SetActive(false);
                tutorialitem2_3.SetActive(false);
                tutorialitem2_4.SetActive(false);

            }
            // In range: show the step. Once the index reaches Count, the tutorial is over. With an
            // empty list this happens on the very first call.
            if (tutorialIndex < tutorialStepObjectList.Count)
            {
                // Only this step is active, since all steps were hidden just above.
                tutorialStepObjectList[tutorialIndex].SetActive(true);
                // Step 0 also shows its single pointer.
                if(tutorialIndex == 0)
            {
                    tutorialitem1.SetActive(true);
                }
                // Step 1 also shows all four tile pointers.
                if (tutorialIndex == 1)
                {
                    tutorialitem2_1.SetActive(true);
                    tutorialitem2_2.SetActive(true);
                    tutorialitem2_4.SetActive(true);
                    tutorialitem2_3.SetActive(true);

                }
            }
            else
            {
                // Logs the index that ended the tutorial.
                Debug.Log(tutorialIndex.ToString() + "gg");
                // The success banner stays up until Update sees the next click.
                tutorialsuccess.SetActive(true);
                // StartGame is called before InitializeQuestion, so the redraw that follows no
                // longer takes the tutorial branch in GetCurrentQuestion, provided StartGame has
                // left the TUTORIAL status.
                StartGame();
                // Draws the question for normal play.
                InitializeQuestion();
            }
            // The increment runs in both branches, so after the tutorial ends the index keeps
            // rising by one on each further call made during the tutorial status.
            tutorialIndex++;
        }
    }
    /// <summary>
    /// Top-level JSON shape for this game, used by DeserializeObjectFromJson. Its data property
    /// carries the question list.
    /// </summary>
    public class JsonResponse_P209 : JsonResponse
    {
        /// <summary>
        /// Read by GetQuestionResponseData and GetCurrentQuestion. It stays null if the JSON has no
        /// data field.
        /// </summary>
        public ResponseData_P209 data { get; set; }
    }

    /// <summary>
    /// Data block holding the ordered question list, which the current question index addresses
    /// directly.
    /// </summary>
    public class ResponseData_P209 : ResponseData
    {
        /// <summary>
        /// One entry per question, in play order. GetCurrentQuestion needs an entry at every index
        /// the base class asks for.
        /// </summary>
        public List<ResponseQuestion_P209> questions { get; set; }
    }

    /// <summary>
    /// Adds the three wrong options to the base question fields. The fields question, answer, id
    /// and difficulty, read elsewhere in this class, come from ResponseQuestion.
    /// </summary>
    public class ResponseQuestion_P209 : ResponseQuestion
    {
        /// <summary>
        /// Each option is a fraction string in the same form as the answer, such as "3/8". The
        /// drawing code reads the first character on each side of the slash.
        /// </summary>
        public string answer_option_1;
        public string answer_option_2;
        public string answer_option_3;
    }
}
