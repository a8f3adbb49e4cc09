/*
 * Runs one fraction-multiplication round of a Unity minigame built on GameManager_ZapZapMath. It
 * reads questions from JSON, parses each question string of the form a/bxc/d, and builds a grid of
 * lines, over objects and mine sprites, with as many mines as the product of the two numerators.
 * The player swipes down and right to reveal the two fractions; Update watches the swipe objects
 * and, once both are revealed, waits 1.5 seconds, brings in the mines and the answer box and
 * starts a 15-second countdown. The player steps the numerator, the denominator or both with plus
 * and minus buttons, and submitting starts a coroutine that compares the entry with the expected
 * answer and plays a defuse or explosion sequence. Much of the state is shared through fields,
 * notably split, submit and tutorialIndex, so InitializeQuestion must run before either submit
 * coroutine reads them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Timers;
using System.Linq;
using Newtonsoft.Json;

public class GameManager_P260_AL : GameManager_ZapZapMath
{
    #region Response Data Json Classes
    /// <summary>
    /// Top-level shape handed to JsonConvert; data carries both the flat question list used in
    /// normal mode and the per-difficulty groups used in adaptive mode.
    /// </summary>
    public class JsonResponse_P260 : JsonResponse
    {
        public ResponseData_P260 data { get; set; }
    }

    public class ResponseData_P260 : ResponseData
    {
        /// <summary>
        /// Questions in play order, indexed by GetCurrentQuestionIndex in normal mode.
        /// </summary>
        public List<ResponseQuestion_P260> questions { get; set; }
        /// <summary>
        /// One group per difficulty level; only DeserializeObjectFromJson and GetQuestions read it,
        /// and only in adaptive mode.
        /// </summary>
        public List<ResponseQuestion_P260_Question> all_questions { get; set; }
    }

    public class ResponseQuestion_P260_Question
    {
        /// <summary>
        /// Kept as a string: DeserializeObjectFromJson parses it with int.Parse and GetQuestions
        /// matches it against the level's ToString form, so it must be a plain integer such as "3".
        /// </summary>
        public string difficulty { get; set; }
        public List<ResponseQuestion_P260> questions { get; set; }
    }

    /// <summary>
    /// Adds nothing to ResponseQuestion; InitializeQuestion expects the question as a/bxc/d with
    /// one-digit parts and the answer as numerator/denominator.
    /// </summary>
    public class ResponseQuestion_P260 : ResponseQuestion
    {
    }
    #endregion

    #region Vars
    /// <summary>
    /// Holds the whole deserialized response; it is null until DeserializeObjectFromJson runs, so
    /// every question lookup outside dummy and tutorial play depends on that call happening first.
    /// </summary>
    private JsonResponse_P260 questionData;
    /// <summary>
    /// Filled only by GenerateDummyQuestions and read by GetCurrentQuestion when useDummyData is
    /// set.
    /// </summary>
    private List<ResponseQuestion_P260> dummyQuestionList;
    #endregion

    /// <summary>
    /// Tutorial overlays shown one at a time by GoToNextTutorialStep, indexed by tutorialIndex.
    /// </summary>
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();
    /// <summary>
    /// Index of the next step to show; GoToNextTutorialStep shows the entry at this index and then
    /// increments it, so after a call it points one past the visible step.
    /// </summary>
    private int tutorialIndex = 0;
    //----------------------------------------------------------------------------

    //sounds
    public AudioSource audiosource;
    public AudioClip swishsound;
    public AudioClip explodeaudio;
    public AudioClip clicksound;

    /// <summary>
    /// Entered numerator divided by entered denominator, set when an answer is submitted.
    /// </summary>
    public float useranswer;
    /// <summary>
    /// Expected answer as a float; reassigned only when the answer string matches one of the
    /// digit-length cases in RunAnimationOfSubmittingAnswer.
    /// </summary>
    public float correctanswer;
    public UILabel myscore;
    /// <summary>
    /// When true the denominator buttons change answerdenom; InitializeQuestion sets this and
    /// inputnumer per question from the mode and difficulty.
    /// </summary>
    public bool inputdenom;
    public bool inputnumer;

    public GameObject smokeleftmonitor;
    public GameObject smokerightmonitor;
    public GameObject RightFinger;
    /// <summary>
    /// Moved by input handled elsewhere; Update treats a localPosition.x of 390 or more as a
    /// finished right swipe.
    /// </summary>
    public GameObject rightswipe;
    public GameObject DownFinger;
    /// <summary>
    /// Update treats a localPosition.y of 610 or less as a finished down swipe; InitializeQuestion
    /// parks it at 617.
    /// </summary>
    public GameObject downswipe;
    public GameObject downarrow; 
    public GameObject rightarrow;
    public GameObject verticallines;
    public GameObject horizontallines;
    public GameObject landmines;

    public UILabel q1toplabel;
    public UILabel q1midlabel;
    public UILabel q1botlabel;
    public UILabel q2toplabel;
    public UILabel q2midlabel;
    public UILabel q2botlabel;

    public UILabel monitor1top;
    public UILabel monitor1bot;
    public UILabel monitor2top;
    public UILabel monitor2bot;
    public UILabel answerdenom;
    public UILabel answernumer;

    public UILabel timerlabel;

    public UI2DSprite Bird;

    public UIButton numerplus;
    public UIButton numerminus;
    public UIButton denomplus;
    public UIButton denomminus;
    public BoxCollider2D numerpluscollider;
    public BoxCollider2D numerminuscollider;
    public BoxCollider2D denompluscollider;
    public BoxCollider2D denomminuscollider;

    public Sprite bird1;
    public Sprite bird2;
    public BoxCollider2D submitcollider;

    public GameObject Landmineparent;
    public GameObject Blinkparent;
    public GameObject Landmineprefab;
    public List<GameObject> clonemines = new List<GameObject>();
    public GameObject LandMineBlinkFrefab;
    public List<GameObject> cloneblink = new List<GameObject>();
    /// <summary>
    /// Grid edges. The mine loop starts half a cell in from leftline and topline, and rightline or
    /// botline become numer1 or numer2 when a numerator is not below its denominator.
    /// </summary>
    public GameObject leftline;
    public GameObject rightline;
    public GameObject topline;
    public GameObject botline;

    //2 enominators
    public GameObject d2enom6line1;
    /// <summary>
    /// With the line above, the d2enom{n}line{k} objects are the n minus 1 dividing lines for a
    /// first-fraction denominator n from 2 to 6; xdenom and numer1 point at them to bound the mine
    /// grid along x.
    /// </summary>
    public GameObject d2enom6line2;
    public GameObject d2enom6line3;
    public GameObject d2enom6line4;
    public GameObject d2enom6line5;
    public GameObject d2enom5line1;
    public GameObject d2enom5line2;
    public GameObject d2enom5line3;
    public GameObject d2enom5line4;
    public GameObject d2enom4line1;
    public GameObject d2enom4line2;
    public GameObject d2enom4line3;
    public GameObject d2enom3line1;
    public GameObject d2enom3line2;
    public GameObject d2enom2line1;

    /// <summary>
    /// Denominator n has n over objects; InitializeQuestion activates the first k of them for
    /// numerator k, or all n for any other numerator.
    /// </summary>
    public GameObject d2enom6over1;
    public GameObject d2enom6over2;
    public GameObject d2enom6over3;
    public GameObject d2enom6over4;
    public GameObject d2enom6over5;
    public GameObject d2enom6over6;
    public GameObject d2enom5over1;
    public GameObject d2enom5over2;
    public GameObject d2enom5over3;
    public GameObject d2enom5over4;
    public GameObject d2enom5over5;
    public GameObject d2enom4over1;
    public GameObject d2enom4over2;
    public GameObject d2enom4over3;
    public GameObject d2enom4over4;
    public GameObject d2enom3over1;
    public GameObject d2enom3over2;
    public GameObject d2enom3over3;
    public GameObject d2enom2over1;
    public GameObject d2enom2over2;

    //1 enominators
    public GameObject d1enom6line1;
    /// <summary>
    /// The d1enom{n}line{k} lines serve the second fraction's denominator; ydenom and numer2 point
    /// at them to bound the mine grid along y.
    /// </summary>
    public GameObject d1enom6line2;
    public GameObject d1enom6line3;
    public GameObject d1enom6line4;
    public GameObject d1enom6line5;
    public GameObject d1enom5line1;
    public GameObject d1enom5line2;
    public GameObject d1enom5line3;
    public GameObject d1enom5line4;
    public GameObject d1enom4line1;
    public GameObject d1enom4line2;
    public GameObject d1enom4line3;
    public GameObject d1enom3line1;
    public GameObject d1enom3line2;
    public GameObject d1enom2line1;

    /// <summary>
    /// Same activation rule as the d2enom over objects, driven by the second fraction.
    /// </summary>
    public GameObject d1enom6over1;
    public GameObject d1enom6over2;
    public GameObject d1enom6over3;
    public GameObject d1enom6over4;
    public GameObject d1enom6over5;
    public GameObject d1enom6over6;
    public GameObject d1enom5over1;
    public GameObject d1enom5over2;
    public GameObject d1enom5over3;
    public GameObject d1enom5over4;
    public GameObject d1enom5over5;
    public GameObject d1enom4over1;
    public GameObject d1enom4over2;
    public GameObject d1enom4over3;
    public GameObject d1enom4over4;
    public GameObject d1enom3over1;
    public GameObject d1enom3over2;
    public GameObject d1enom3over3;
    public GameObject d1enom2over1;
    public GameObject d1enom2over2;

    /// <summary>
    /// Per-denominator parents; InitializeQuestion hides all ten, then activates one for each
    /// fraction.
    /// </summary>
    public GameObject d1enom2;
    public GameObject d1enom3;
    public GameObject d1enom4;
    public GameObject d1enom5;
    public GameObject d1enom6;
    public GameObject d2enom2;
    public GameObject d2enom3;
    public GameObject d2enom4;
    public GameObject d2enom5;
    public GameObject d2enom6;

    //---------------------------------------------------

    public GameObject inputbox;
    public GameObject questionhighlight;

    /// <summary>
    /// Both start stacked at y 109 and are tweened apart to y 149 and y 52 when the mines appear.
    /// </summary>
    public GameObject multiplysymbol;
    public GameObject multiplysymbol1;

    //---------------------------------------------------

    public GameObject explosion;
    public GameObject explosioncrater;
    public GameObject whiteflash;
    public TweenAlpha whiteflashtween;

    //---------------------------------------------------

    public TweenScale divideline1tween;
    public TweenScale divideline2tween;

    /// <summary>
    /// Sprite swapped onto every mine on a correct answer.
    /// </summary>
    public Sprite Minedefuse;

    /// <summary>
    /// First dividing line of the first fraction; its x distance from leftline is the cell width
    /// the mine loop steps by.
    /// </summary>
    private GameObject xdenom;
    /// <summary>
    /// First dividing line of the second fraction; its y distance from topline is the cell height
    /// the mine loop steps by.
    /// </summary>
    private GameObject ydenom;

    public float xx;
    public float yy;
    public GameObject transition;


    /// <summary>
    /// While false, Update counts submittimer down; true pauses the countdown. Only the mine reveal
    /// in Update sets it to false.
    /// </summary>
    private bool submit = true;
    private bool input = false;
    /// <summary>
    /// Set after a failed tutorial attempt so the rebuilt question skips the swipe steps; Update
    /// clears it every frame.
    /// </summary>
    private bool playedtutorial = false;
    private bool closemid = false;
    private bool closeR = false;
    private bool closeL = false;
    /// <summary>
    /// Set when the second of the two swipes finishes; Update then accumulates showlandminetime up
    /// to 1.5 seconds before revealing the mines.
    /// </summary>
    private bool showlandmine = false;
    /// <summary>
    /// Line bounding the mine columns: the first numerator's dividing line, or rightline when that
    /// numerator is not below its denominator.
    /// </summary>
    private GameObject numer1;
    /// <summary>
    /// Line bounding the mine rows: the second numerator's dividing line, or botline when that
    /// numerator is not below its denominator.
    /// </summary>
    private GameObject numer2;
    public float timer;
    /// <summary>
    /// Seconds left to answer; InitializeQuestion resets it to 15.
    /// </summary>
    public float submittimer = 0;
    public float showlandminetime;
    /// <summary>
    /// Shared scratch array. InitializeQuestion fills it with the four question parts and then, in
    /// the tutorial and difficulties 1 to 4, with the answer's numerator and denominator;
    /// RunAnimationOfSubmittingAnswerDuringTutorial reads whatever InitializeQuestion left here.
    /// </summary>
    private string[] split;
    /// <summary>
    /// Seconds between wing-sprite swaps.
    /// </summary>
    public float flapwings;
    /// <summary>
    /// Distance the bird moves left each frame; it is not scaled by deltaTime.
    /// </summary>
    public float birdmove;

    public Animator hand;
    public UIPanel handpanel;
    /// <summary>
    /// Seconds since the player last acted; Update shows handpanel after 5 seconds on difficulty 1
    /// and after 10 seconds otherwise.
    /// </summary>
    public float handtimer;
    public bool handbool=true;

    /// <summary>
    /// Panel slid in after a wrong answer, showing both fractions and their unreduced product
    /// through the ans labels.
    /// </summary>
    public CorrectAnswerDisplay correctAnsDisplay;
    public UILabel ansdenom1;
    public UILabel ansdenom2;
    public UILabel ansdenom3;
    public UILabel ansnumer1;
    public UILabel ansnumer2;
    public UILabel ansnumer3;

    /// <summary>
    /// Number of mines to place, the product of the two numerators; count tracks how many have been
    /// placed.
    /// </summary>
    private int gg;
    private int count;

    /// <summary>
    /// In adaptive mode it also hands the data to the manager when online and builds a question
    /// count per difficulty. Dictionary.Add throws on a repeated difficulty and int.Parse throws on
    /// a non-numeric one, so each group must carry a distinct integer difficulty.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        JsonResponse_P260 _jsonResponse = JsonConvert.DeserializeObject<JsonResponse_P260>(jsonString);
        questionData = _jsonResponse;

        if (GameSetting.IsAdaptiveLearningMode())
        {
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, this.totalGameTime);
            }
            
            // For example, groups "1" with 10 questions and "2" with 8 give the map {1: 10, 2: 8}.
            Dictionary<int, int> _totalQuestionsCount = new Dictionary<int, int>();
            for (int i = 0; i < questionData.data.all_questions.Count; i++)
            {
                _totalQuestionsCount.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
            }
            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(_totalQuestionsCount);
        }
    }

    /// <summary>
    /// Linear search for the group whose difficulty string equals the argument. Returns null when
    /// none matches, so the caller's indexing needs the current level to exist in all_questions.
    /// </summary>
    private List<ResponseQuestion_P260> GetQuestions(string difficulty)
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
    /// Picks the question source. Normal mode indexes the flat list, adaptive mode indexes the
    /// group for the manager's current level, and dummy data bypasses both. The tutorial, and any
    /// mode that is neither normal nor adaptive, gets a fixed 1/2x1/2 question with answer 1/4.
    /// </summary>
    protected ResponseQuestion_P260 GetCurrentQuestion()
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
                    int _difficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    List<ResponseQuestion_P260> _questions = GetQuestions(_difficulty.ToString());

                    int _currentIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    return _questions[_currentIndex];
                }
            }
            else
            {
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
        }

        // Built fresh on each call; its parts suit the one-digit parsing in InitializeQuestion.
        ResponseQuestion_P260 _wrongInput = new ResponseQuestion_P260();
        _wrongInput.question = "1/2x1/2";
        _wrongInput.answer = "1/4";
        return _wrongInput;
    }

    protected override void OnStart()
    {
        // No countdown runs before the first reveal, and the tutorial replay flag starts cleared.
        submit = true;
        playedtutorial = false;
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
    }

    protected override void SetUpGame()
    {
        // Registers InitializeQuestion so the adaptive manager can start or replay a question;
        // this is how adaptive play reaches the next question, since the submit coroutine advances
        // only normal mode.
        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.onQuestionInitialized = InitializeQuestion;
            AdaptiveLearningManager.Instance.onQuestionReplayed = InitializeQuestion;
        }
    }

    protected override void OnJsonDataDeserialized()
    {
    }

    protected override void OnGameStarted()
    {
        InitializeQuestion();
    }

    protected override void OnGameEnded()
    {
    }

    /// <summary>
    /// Resets the board and rebuilds it for the question from GetCurrentQuestion. The order
    /// matters: old mines are destroyed and swipes, lines and labels are hidden first, then the
    /// question is parsed, the grid objects are chosen and the mines are placed between them, and
    /// last the answer inputs are set for the mode. Mine placement reads the positions of objects
    /// chosen just before it.
    /// </summary>
    protected override void InitializeQuestion()
    {
        ResponseQuestion_P260 question = GetCurrentQuestion();

        // The countdown restarts at 15 seconds but stays paused until the mine reveal sets submit
        // to false.
        submittimer = 15;
        submit = true;

        // Destroy only takes effect at the end of the frame, so these objects are still in the
        // lists afterwards.
        foreach (GameObject s in clonemines)
        {
            Destroy(s);
        }
        foreach (GameObject j in cloneblink)
        {
            Destroy(j);
        }

        TweenAlpha.Begin(landmines,0,0,0);
        submitcollider.enabled = true;
        // Park the swipe objects at their start positions; Update detects swipes against these
        // values, right at x 390 and down at y 610.
        rightswipe.transform.localPosition = new Vector3(279, 610, 0);
        downswipe.transform.localPosition = new Vector3(-420, 617, 0);
        horizontallines.GetComponent<UI2DSprite>().color = new Vector4(1,1,1,0);
        verticallines.GetComponent<UI2DSprite>().color = new Vector4(1,1,1,0);
        multiplysymbol.SetActive(true);
        multiplysymbol1.SetActive(true);
        multiplysymbol.transform.localPosition = new Vector3(0,109,0);
        multiplysymbol1.transform.localPosition = new Vector3(0,109,0);
        divideline1tween.enabled = false;
        divideline2tween.enabled = false;
        divideline1tween.transform.localScale = new Vector3(0.2f,0.2f,1);
        divideline2tween.transform.localScale = new Vector3(0.2f,0.2f,1);
        TweenAlpha.Begin(q1botlabel.gameObject,0,0,0);  
        TweenAlpha.Begin(q1toplabel.gameObject,0,0,0);
        TweenAlpha.Begin(divideline1tween.gameObject,0,0,0); 
        TweenAlpha.Begin(q2botlabel.gameObject,0,0,0);
        TweenAlpha.Begin(q2toplabel.gameObject,0,0,0);
        TweenAlpha.Begin(divideline2tween.gameObject,0,0,0); 

        questionhighlight.SetActive(true);
        DownFinger.SetActive(true);
        downarrow.SetActive(true);
        rightarrow.SetActive(true);
        Blinkparent.SetActive(true);

        explosioncrater.SetActive(false);
        explosion.SetActive(false);
        whiteflash.SetActive(false);

        // The input box sits off screen until Update tweens it to the centre.
        inputbox.transform.localPosition = new Vector3(0,-663,0);
        // mine returns true for any object Unity still treats as alive, and the objects destroyed
        // above stay alive until the frame ends, so both lists are emptied here.
        clonemines.RemoveAll(mine);
        cloneblink.RemoveAll(mine);
        
        // Hide every denominator set and over object so only those chosen below show.
        d1enom2.SetActive(false);
        d1enom3.SetActive(false);
        d1enom4.SetActive(false);
        d1enom5.SetActive(false);
        d1enom6.SetActive(false);
        d2enom2.SetActive(false);
        d2enom3.SetActive(false);
        d2enom4.SetActive(false);
        d2enom5.SetActive(false);
        d2enom6.SetActive(false);

        d2enom2over1.SetActive(false);
        d2enom2over2.SetActive(false);
        d2enom3over1.SetActive(false);
        d2enom3over2.SetActive(false);
        d2enom3over3.SetActive(false);
        d2enom4over1.SetActive(false);
        d2enom4over2.SetActive(false);
        d2enom4over3.SetActive(false);
        d2enom4over4.SetActive(false);
        d2enom5over1.SetActive(false);
        d2enom5over2.SetActive(false);
        d2enom5over3.SetActive(false);
        d2enom5over4.SetActive(false);
        d2enom5over5.SetActive(false);
        d2enom6over1.SetActive(false);
        d2enom6over2.SetActive(false);
        d2enom6over3.SetActive(false);
        d2enom6over4.SetActive(false);
        d2enom6over5.SetActive(false);
        d2enom6over6.SetActive(false);

        d1enom2over1.SetActive(false);
        d1enom2over2.SetActive(false);
        d1enom3over1.SetActive(false);
        d1enom3over2.SetActive(false);
        d1enom3over3.SetActive(false);
        d1enom4over1.SetActive(false);
        d1enom4over2.SetActive(false);
        d1enom4over3.SetActive(false);
        d1enom4over4.SetActive(false);
        d1enom5over1.SetActive(false);
        d1enom5over2.SetActive(false);
        d1enom5over3.SetActive(false);
        d1enom5over4.SetActive(false);
        d1enom5over5.SetActive(false);
        d1enom6over1.SetActive(false);
        d1enom6over2.SetActive(false);
        d1enom6over3.SetActive(false);
        d1enom6over4.SetActive(false);
        d1enom6over5.SetActive(false);
        d1enom6over6.SetActive(false);


        // Splitting "2/3x3/5" on '/' and 'x' gives "2", "3", "3", "5": first numerator, first
        // denominator, second numerator, second denominator. Only the first character of each part
        // is used, so every operand must be one digit, and fewer than four parts throws
        // IndexOutOfRangeException.
        split = question.question.Split('/', 'x');
        Debug.Log(split[0][0]);
        Debug.Log(split[1][0]);
        Debug.Log(split[2][0]);
        Debug.Log(split[3][0]);
        q1toplabel.text = split[0][0].ToString();
        q1botlabel.text = split[1][0].ToString();
        q2toplabel.text = split[2][0].ToString();
        q2botlabel.text = split[3][0].ToString();
        // The monitors echo the same four digits.
        monitor1top.text = q1toplabel.text;
        monitor1bot.text = q1botlabel.text;
        monitor2top.text = q2toplabel.text;
        monitor2bot.text = q2botlabel.text;

        // Answer labels back to white; the wrong-answer path turns them red.
        answerdenom.color = new Vector4(1,1,1,1);
        answernumer.color = new Vector4(1,1,1,1);
                                                //2enom
        if(split[1][0].ToString()=="2")
        {
            // The first fraction's denominator picks a d2enom set. xdenom is always that set's
            // first line, and numer1 is line k for numerator k or rightline for any other
            // numerator; for 2/3, numer1 is d2enom3line2 and over1 and over2 show. A denominator
            // outside 2 to 6 matches no branch and leaves xdenom and numer1 as an earlier call set
            // them.
            xdenom = d2enom2line1;
            if(split[0][0].ToString()=="1")
            {
                numer1 = d2enom2line1; d2enom2over1.SetActive(true); 
            }
            else
            {numer1 = rightline;d2enom2over1.SetActive(true);d2enom2over2.SetActive(true); }       
            d2enom2.SetActive(true);
        }               
        if(split[1][0].ToString()=="3")
        {
            if(split[0][0].ToString()=="1")
            {
                numer1 = d2enom3line1; d2enom3over1.SetActive(true); 
            }
            else if(split[0][0].ToString()=="2")
            {numer1 = d2enom3line2;d2enom3over1.SetActive(true);d2enom3over2.SetActive(true); }
            else
            {numer1 = rightline; d2enom3over1.SetActive(true); d2enom3over2.SetActive(true); d2enom3over3.SetActive(true); }
            xdenom = d2enom3line1;        
            d2enom3.SetActive(true);
         }              
        if(split[1][0].ToString()=="4")
        {
            if(split[0][0].ToString()=="1")
            {
                numer1 = d2enom4line1; d2enom4over1.SetActive(true); 
            }
            else if(split[0][0].ToString()=="2")
            {numer1 = d2enom4line2;d2enom4over1.SetActive(true);d2enom4over2.SetActive(true); }
            else if(split[0][0].ToString()=="3")
            {numer1 = d2enom4line3;d2enom4over1.SetActive(true);d2enom4over2.SetActive(true);d2enom4over3.SetActive(true); }
            else
            {numer1 = rightline; d2enom4over1.SetActive(true); d2enom4over2.SetActive(true); d2enom4over3.SetActive(true); d2enom4over4.SetActive(true); }
            xdenom = d2enom4line1;        
            d2enom4.SetActive(true);
        }               
        if(split[1][0].ToString()=="5")
        {
            if(split[0][0].ToString()=="1")
            {
                numer1 = d2enom5line1; d2enom5over1.SetActive(true); 
            }
            else if(split[0][0].ToString()=="2")
            {numer1 = d2enom5line2;d2enom5over1.SetActive(true);d2enom5over2.SetActive(true); }
            else if(split[0][0].ToString()=="3")
            {numer1 = d2enom5line3;d2enom5over1.SetActive(true);d2enom5over2.SetActive(true);d2enom5over3.SetActive(true); }
            else if(split[0][0].ToString()=="4")
            {numer1 = d2enom5line4;d2enom5over1.SetActive(true);d2enom5over2.SetActive(true);d2enom5over3.SetActive(true);d2enom5over4.SetActive(true); }
            else
            {numer1 = rightline; d2enom5over1.SetActive(true); d2enom5over2.SetActive(true); d2enom5over3.SetActive(true); d2enom5over4.SetActive(true); d2enom5over5.SetActive(true); }
            xdenom = d2enom5line1;        
            d2enom5.SetActive(true);
        }                
        if(split[1][0].ToString()=="6")
        {
            if(split[0][0].ToString()=="1")
            {
                numer1 = d2enom6line1; d2enom6over1.SetActive(true); 
            }
            else if(split[0][0].ToString()=="2")
            {numer1 = d2enom6line2;d2enom6over1.SetActive(true);d2enom6over2.SetActive(true); }
            else if(split[0][0].ToString()=="3")
            {numer1 = d2enom6line3;d2enom6over1.SetActive(true);d2enom6over2.SetActive(true);d2enom6over3.SetActive(true); }
            else if(split[0][0].ToString()=="4")
            {numer1 = d2enom6line4;d2enom6over1.SetActive(true);d2enom6over2.SetActive(true);d2enom6over3.SetActive(true);d2enom6over4.SetActive(true); }
            else if(split[0][0].ToString()=="5")
            {numer1 = d2enom6line5;d2enom6over1.SetActive(true);d2enom6over2.SetActive(true);d2enom6over3.SetActive(true);d2enom6over4.SetActive(true);d2enom6over5.SetActive(true); }
            else
            {numer1 = rightline; d2enom6over1.SetActive(true); d2enom6over2.SetActive(true); d2enom6over3.SetActive(true); d2enom6over4.SetActive(true); d2enom6over5.SetActive(true); d2enom6over6.SetActive(true); }
            xdenom = d2enom6line1;        
            d2enom6.SetActive(true);
        }         
                                                //1enom
        if(split[3][0].ToString()=="2")
        {
            // The second fraction's denominator picks a d1enom set the same way: ydenom is that
            // set's first line and numer2 is line k for numerator k, or botline for any other
            // numerator.
            if(split[2][0].ToString()=="1")
            {
                numer2 = d1enom2line1; d1enom2over1.SetActive(true); 
            }
            else
            {numer2 = botline;d1enom2over1.SetActive(true);d1enom2over2.SetActive(true); }       
            ydenom = d1enom2line1;     
            d1enom2.SetActive(true);
        }               
        if(split[3][0].ToString()=="3")
        {
            if(split[2][0].ToString()=="1")
            {
                numer2 = d1enom3line1; d1enom3over1.SetActive(true); 
            }
            else if(split[2][0].ToString()=="2")
            {numer2 = d1enom3line2;d1enom3over1.SetActive(true);d1enom3over2.SetActive(true); }
            else
            {numer2 = botline; d1enom3over1.SetActive(true); d1enom3over2.SetActive(true); d1enom3over3.SetActive(true); }
            ydenom = d1enom3line1;        
            d1enom3.SetActive(true);
         }              
        if(split[3][0].ToString()=="4")
        {
            if(split[2][0].ToString()=="1")
            {
                numer2 = d1enom4line1; d1enom4over1.SetActive(true); 
            }
            else if(split[2][0].ToString()=="2")
            {numer2 = d1enom4line2;d1enom4over1.SetActive(true);d1enom4over2.SetActive(true); }
            else if(split[2][0].ToString()=="3")
            {numer2 = d1enom4line3;d1enom4over1.SetActive(true);d1enom4over2.SetActive(true);d1enom4over3.SetActive(true); }
            else
            {numer2 = botline; d1enom4over1.SetActive(true); d1enom4over2.SetActive(true); d1enom4over3.SetActive(true); d1enom4over4.SetActive(true); }
            ydenom = d1enom4line1;        
            d1enom4.SetActive(true);
        }               
        if(split[3][0].ToString()=="5")
        {
            if(split[2][0].ToString()=="1")
            {
                numer2 = d1enom5line1; d1enom5over1.SetActive(true); 
            }
            else if(split[2][0].ToString()=="2")
            {numer2 = d1enom5line2;d1enom5over1.SetActive(true);d1enom5over2.SetActive(true); }
            else if(split[2][0].ToString()=="3")
            {numer2 = d1enom5line3;d1enom5over1.SetActive(true);d1enom5over2.SetActive(true);d1enom5over3.SetActive(true); }
            else if(split[2][0].ToString()=="4")
            {numer2 = d1enom5line4;d1enom5over1.SetActive(true);d1enom5over2.SetActive(true);d1enom5over3.SetActive(true);d1enom5over4.SetActive(true); }
            else
            {numer2 = botline; d1enom5over1.SetActive(true); d1enom5over2.SetActive(true); d1enom5over3.SetActive(true); d1enom5over4.SetActive(true); d1enom5over5.SetActive(true); }
            ydenom = d1enom5line1;        
            d1enom5.SetActive(true);
        }                
        if(split[3][0].ToString()=="6")
        {
            if(split[2][0].ToString()=="1")
            {
                numer2 = d1enom6line1; d1enom6over1.SetActive(true); 
            }
            else if(split[2][0].ToString()=="2")
            {numer2 = d1enom6line2;d1enom6over1.SetActive(true);d1enom6over2.SetActive(true); }
            else if(split[2][0].ToString()=="3")
            {numer2 = d1enom6line3;d1enom6over1.SetActive(true);d1enom6over2.SetActive(true);d1enom6over3.SetActive(true); }
            else if(split[2][0].ToString()=="4")
            {numer2 = d1enom6line4;d1enom6over1.SetActive(true);d1enom6over2.SetActive(true);d1enom6over3.SetActive(true);d1enom6over4.SetActive(true); }
            else if(split[2][0].ToString()=="5")
            {numer2 = d1enom6line5;d1enom6over1.SetActive(true);d1enom6over2.SetActive(true);d1enom6over3.SetActive(true);d1enom6over4.SetActive(true);d1enom6over5.SetActive(true); }
            else
            {numer2 = botline; d1enom6over1.SetActive(true); d1enom6over2.SetActive(true); d1enom6over3.SetActive(true); d1enom6over4.SetActive(true); d1enom6over5.SetActive(true); d1enom6over6.SetActive(true); }
            ydenom = d1enom6line1;        
            d1enom6.SetActive(true);
        }         


        // For 2/3x3/5 this is 2 times 3, so 6 mines; the count check inside the loops stops
        // placement there.
        gg = (int.Parse(split[0][0].ToString()) * int.Parse(split[2][0].ToString()));
        count = 0;
        // Rows start half a cell below topline and step down by the cell height (topline.y minus
        // ydenom.y) while still at or above numer2, with 1 unit of slack for float drift; columns
        // do the same rightward from leftline up to numer1. With evenly spaced lines, 2/3x3/5
        // visits 3 rows of 2 cells, one mine per cell.
        for (float i = (topline.transform.localPosition.y + ydenom.transform.localPosition.y) / 2; i >= numer2.transform.localPosition.y + 1; i -= topline.transform.localPosition.y - ydenom.transform.localPosition.y)
        {
            for (float j = (leftline.transform.localPosition.x + xdenom.transform.localPosition.x) / 2; j <= numer1.transform.localPosition.x + 1; j += xdenom.transform.localPosition.x - leftline.transform.localPosition.x)
            {
                if (count < gg)
                {
                    Debug.Log(count);
                    // Each cell gets a blinking marker and a mine, with the marker offset by
                    // (-4.3, 24.2). Both are reparented and then given local positions, so the
                    // world position passed to Instantiate is overwritten.
                    GameObject mine1 = Instantiate(LandMineBlinkFrefab, new Vector3(j, i, 0), Quaternion.identity);
                    cloneblink.Add(mine1);
                    mine1.transform.parent = Blinkparent.transform;
                    mine1.transform.localScale = new Vector3(1, 1, 1);
                    mine1.transform.localPosition = new Vector3(j + -4.3f, i + 24.2f, 1);

                    GameObject mine = Instantiate(Landmineprefab, new Vector3(j, i, 0), Quaternion.identity);
                    clonemines.Add(mine);
                    mine.transform.parent = Landmineparent.transform;
                    mine.transform.localScale = new Vector3(1, 1, 1);
                    mine.transform.localPosition = new Vector3(j, i, 1);
                    count = count + 1;
                }
            }
        }



        // Input mode. The tutorial and difficulties 2 and 4 preset the expected denominator and
        // take the numerator; difficulties 1 and 3 preset the numerator and take the denominator;
        // difficulty 5 takes both, starting from zero. Outside the tutorial the level always comes
        // from AdaptiveLearningManager, and any other level leaves inputnumer and inputdenom as
        // they were.
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            tutorialIndex = 0;
            // Shows tutorial step 0 and leaves tutorialIndex at 1.
            GoToNextTutorialStep();
            answernumer.text = "0";
            // From here split holds the answer parts, "1" and "4" for "1/4", which the tutorial
            // submit reads. Products of one-digit numbers have at most two digits, which the one-
            // and two-character cases cover.
            split = question.answer.Split('/');
            if (split[1].Length == 1)
            {
                answerdenom.text = split[1][0].ToString();
            }
            if (split[1].Length == 2)
            {
                answerdenom.text = split[1][0].ToString() + split[1][1].ToString();
            }
            inputdenom = false;
            denomminuscollider.enabled = false;
            denompluscollider.enabled = false;
            numerminuscollider.enabled = true;
            numerpluscollider.enabled = true;
            inputnumer = true;
            downarrow.SetActive(true);
            rightarrow.SetActive(true);
        }
        else if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 1 || AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 3)
        {
            inputdenom = true;
            answerdenom.text = "0";
            split = question.answer.Split('/');
            if (split[0].Length == 1)
            {
                answernumer.text = split[0][0].ToString();
            }
            if (split[0].Length == 2)
            {
                answernumer.text = split[0][0].ToString() + split[0][1].ToString();
            }
            inputnumer = false;
            numerminuscollider.enabled = false;
            numerpluscollider.enabled = false;
            denomminuscollider.enabled = true;
            denompluscollider.enabled = true;
        }
        else if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 2 || AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 4)
        {
            answernumer.text = "0";
            inputnumer = true;
            split = question.answer.Split('/');
            if (split[1].Length == 1)
            {
                answerdenom.text = split[1][0].ToString();
            }
            if (split[1].Length == 2)
            {
                answerdenom.text = split[1][0].ToString() + split[1][1].ToString();
            }
            inputdenom = false;
            denomminuscollider.enabled = false;
            denompluscollider.enabled = false;
            numerminuscollider.enabled = true;
            numerpluscollider.enabled = true;
        }
        else if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 5)
        {
            answernumer.text = "0";
            answerdenom.text = "0";
            inputnumer = true;
            inputdenom = true;
            numerminuscollider.enabled = true;
            numerpluscollider.enabled = true;
            denomminuscollider.enabled = true;
            denompluscollider.enabled = true;
        }

        // After a failed tutorial attempt skip the swipe hints: hide the fingers and show tutorial
        // step 2, leaving tutorialIndex at 3.
        if (playedtutorial && GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            DownFinger.SetActive(false);
            RightFinger.SetActive(false);
            tutorialIndex = 2;
            GoToNextTutorialStep();
            downarrow.SetActive(true);
            rightarrow.SetActive(true);
        }

        // Button colours show which pair is active: dim brown when locked, the bright colour when
        // usable.
        if (!inputnumer)
        {
            numerplus.defaultColor = new Vector4(0.502f, 0.322f, 0, 1);
            numerminus.defaultColor = new Vector4(0.502f, 0.322f, 0, 1);
        }
        else
        {
            numerplus.defaultColor = new Vector4(255, 0.659f, 0.051f, 1);
            numerminus.defaultColor = new Vector4(255, 0.659f, 0.051f, 1);
        }

        if (!inputdenom)
        {
            Debug.Log("vv");
            denomplus.defaultColor = new Vector4(0.502f, 0.322f, 0, 1);
            denomminus.defaultColor = new Vector4(0.502f, 0.322f, 0, 1);
        }
        else
        {
            denomplus.defaultColor = new Vector4(255, 0.659f, 0.051f, 1);
            denomminus.defaultColor = new Vector4(255, 0.659f, 0.051f, 1);
        }

        // Restart the idle hint on its first animation step.
        handtimer = 0f;
        handbool = true;
        hand.SetBool("step1", true);
        hand.SetBool("step2", false);
        hand.Play("Step1");


        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }

        // Yields once and ends, so the question is already fully built when it starts.
        StartCoroutine(RunAnimationOfInitializingQuestion());
    }

    protected override void ProceedToGameTutorial()
    {
        // InitializeQuestion already shows step 0 during the tutorial; this repeats that reset, so
        // step 0 stays visible and tutorialIndex ends at 1.
        InitializeQuestion();
        tutorialIndex = 0;
        GoToNextTutorialStep();
    }

    protected override void ProceedToPlayingGame()
    {
        // The board is built before StartGame so the first question is ready when play begins.
        InitializeQuestion();
        StartGame();
    }

    protected override void OnAnswerSubmitted()
    {
        // Stops the countdown and blocks further submits until InitializeQuestion re-enables the
        // collider.
        submitcollider.enabled = false;
        submit = true;
    }

    protected override void RunSubmittingAnswer()
    {
        StartCoroutine(RunAnimationOfSubmittingAnswer());
    }

    protected override void RunSubmittingAnswerForTutorial()
    {
        StartCoroutine(RunAnimationOfSubmittingAnswerDuringTutorial());
    }

    protected override void RunNextQuestionAnimation()
    {
        InitializeQuestion();
    }

    protected override void GenerateDummyQuestions()
    {
        // Fixed local questions for testing without server data, all at difficulty 1;
        // GetCurrentQuestion indexes them by GetCurrentQuestionIndex.
        dummyQuestionList = new List<ResponseQuestion_P260>();
        ResponseQuestion_P260 _question1 = new ResponseQuestion_P260();
        _question1.id = "1";
        _question1.question = "5/6x5/6";
        _question1.answer = "2/18";
        _question1.difficulty = "1";
        dummyQuestionList.Add(_question1);

        ResponseQuestion_P260 _question2 = new ResponseQuestion_P260();
        _question2.id = "2";
        _question2.question = "2/3x2/3";
        _question2.answer = "4/9";
        _question2.difficulty = "1";
        dummyQuestionList.Add(_question2);

        ResponseQuestion_P260 _question3 = new ResponseQuestion_P260();
        _question3.id = "3";
        _question3.question = "1/4x2/4";
        _question3.answer = "2/16";
        _question3.difficulty = "1";
        dummyQuestionList.Add(_question3);

        ResponseQuestion_P260 _question4 = new ResponseQuestion_P260();
        _question4.id = "4";
        _question4.question = "2/3x3/5";
        _question4.answer = "6/15";
        _question4.difficulty = "1";
        dummyQuestionList.Add(_question4);

        ResponseQuestion_P260 _question5 = new ResponseQuestion_P260();
        _question5.id = "5";
        _question5.question = "3/4x2/6";
        _question5.answer = "6/24";
        _question5.difficulty = "1";
        dummyQuestionList.Add(_question5);
    }

    // Update is called once per frame
    void Update()
    {
        //submit questiontimer

        if (!submit)
        {
            // Counts down only while submit is false; when time runs out the entry on the buttons
            // is submitted as it stands. With 14.3 seconds left the label shows 15, since
            // CeilToInt rounds up.
            submittimer -= Time.deltaTime;
            timerlabel.text = Mathf.CeilToInt(submittimer).ToString();
            if (submittimer <= 1 && submittimer>0)
            {
                timerlabel.text = "1";
            }
            if (submittimer <= 0)
            {
                // submit is set before SubmitAnswer so later frames do not submit again.
                submit = true;
                SubmitAnswer();
                Time.timeScale = 1;
                timerlabel.text = "0";
            }
        }

        // Runs only while playedtutorial is still set after a failed tutorial attempt: hides the
        // finger hints, moves both swipe objects clear of their trigger positions and sets
        // tutorialIndex to 2.
        if (playedtutorial && GetCurrentGameStatus() == GameStatus.TUTORIAL && rightarrow.activeInHierarchy && downarrow.activeInHierarchy)
        {
            RightFinger.SetActive(false);
            rightarrow.SetActive(true);
            DownFinger.SetActive(false);
            downarrow.SetActive(true);
            Debug.Log("both");
            Debug.Log(downarrow.activeInHierarchy);
            Debug.Log(rightarrow.activeInHierarchy);
            rightswipe.transform.localPosition = new Vector3(400, 0, 0);
            downswipe.transform.localPosition = new Vector3(-600, 0, 0);
            tutorialIndex = 2;
        }

        // Cleared every frame, so the tutorial checks above and below see it true for at most one
        // frame.
        playedtutorial = false;
        // Right swipe finished: the swipe object reached x 390 while its arrow still shows. Hiding
        // rightarrow makes this fire once per question, and the horizontal lines grow from zero
        // width over one second.
        if (rightswipe.transform.localPosition.x >= 390 && rightarrow.activeInHierarchy)
        {
            Debug.Log("right");
            GetSoundManager().PlaySoundEffect(swishsound);
            RightFinger.SetActive(false);
            rightarrow.SetActive(false);
            rightswipe.transform.localPosition = new Vector3(377, 610, 0);
            TweenAlpha.Begin(horizontallines,0,1,0);
            horizontallines.transform.localScale = new Vector3(0,1,1);
            TweenScale.Begin(horizontallines,1,new Vector3(1,1,1));
            SecondFractionReveal();
            // Whichever swipe finishes second starts the mine-reveal timer.
            if(!downarrow.activeInHierarchy && !rightarrow.activeInHierarchy)
            {
                showlandmine = true;
            }
        }

        // Down swipe finished: y at or below 610 while downarrow shows. InitializeQuestion parks
        // it at 617, so it must travel at least 7 units down.
        if (downswipe.transform.localPosition.y <= 610 && downarrow.activeInHierarchy)
        {
            Debug.Log("down");
            GetSoundManager().PlaySoundEffect(swishsound);
            downswipe.transform.localPosition = new Vector3(-370, 617, 0);
            downarrow.SetActive(false);
            DownFinger.SetActive(false);
            FirstFractionReveal();
            TweenColor.Begin(verticallines,0,new Vector4(1,1,1,1));
            verticallines.transform.localScale = new Vector3(1,0,1);
            TweenScale.Begin(verticallines,1,new Vector3(1,1,1));
            if(!downarrow.activeInHierarchy && !rightarrow.activeInHierarchy)
            {
                showlandmine = true;
            }
        }

        // The bird drifts left by birdmove each frame, wraps from x -815 back to 920, and
        // alternates between bird1 and bird2 every flapwings seconds.
        timer += Time.deltaTime;
        Bird.transform.localPosition = new Vector3(Bird.transform.localPosition.x-birdmove, Bird.transform.localPosition.y, 0);
        if(Bird.transform.localPosition.x <=-815)
        {
            Bird.transform.localPosition = new Vector3(920, Bird.transform.localPosition.y, 0);
        }
        if(timer >= flapwings)
        {
            if(Bird.sprite2D == bird1)
            {
                Bird.sprite2D = bird2;
            }
            else
            {
                Bird.sprite2D = bird1;
            }
            timer = 0;
        }

        // After the last tutorial step is shown, tutorialIndex is 4, and any click then hides
        // every tutorial overlay.
        if(Input.GetMouseButtonDown(0) && tutorialIndex == 4)
        {
            foreach(GameObject go in tutorialStepObjectList)
            {
                go.SetActive(false);
            }
        }

        //1.5s after inputbox is revealed, show landmines again
        if(showlandmine)
        {
            // 1.5 seconds after the second swipe the mines fade in, the fraction bars and multiply
            // symbols animate, the input box bounces to the centre, and submit goes false so the
            // countdown starts.
            showlandminetime += Time.deltaTime;
            if(showlandminetime>=1.5f)
            {
                showlandmine = false;
                showlandminetime = 0;
                TweenAlpha.Begin(landmines,1,1,0);
                divideline1tween.enabled = true;
                divideline2tween.enabled = true;
                divideline1tween.ResetToBeginning();
                divideline1tween.PlayForward();
                divideline2tween.ResetToBeginning();
                divideline2tween.PlayForward();
                multiplysymbol.SetActive(true);
                multiplysymbol1.SetActive(true);

                // playedtutorial was cleared earlier this frame, so this always advances;
                // GoToNextTutorialStep does nothing outside the tutorial.
                if(!playedtutorial)
                    {GoToNextTutorialStep();}

                TweenAlpha.Begin(multiplysymbol,1,1,0);
                TweenAlpha.Begin(multiplysymbol1,1,1,0);
                UITweener tp = TweenPosition.Begin(multiplysymbol,1,new Vector3(0,149,0)); 
                tp.delay = 0.5f;
                UITweener tp1 = TweenPosition.Begin(multiplysymbol1,1,new Vector3(0,52,0)); 
                tp1.delay = 0.5f;
                UITweener tu = TweenPosition.Begin(inputbox,1,new Vector3(0,0,0));
                tu.method = UITweener.Method.BounceIn;
                submit = false;
                handtimer = 0f;
                handbool = true;
                // The hand hint moves to its second animation step.
                hand.SetBool("step2", true);
                hand.SetBool("step1", false);
                hand.Play("Step2");
            }
        }
        // Idle hint: after 5 seconds without input on difficulty 1, or 10 seconds otherwise,
        // enable handpanel and restart the timer. Reveals and button presses reset handtimer, and
        // the reveals also stop it until the mines appear.
        if(handbool)
        {
            handtimer += Time.deltaTime;
            if(handtimer>=5f&&AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel()==1)
            {
                handtimer = 0f;
                handpanel.enabled = true;
            }
            else if(handtimer>=10f)
            {
                handtimer = 0f;
                handpanel.enabled = true;
            }
        }

    }

    /// <summary>
    /// Called on a down swipe: stops the idle hint, toggles the left smoke object off and on, moves
    /// downswipe below its trigger line and fades in the first fraction's labels and bar over one
    /// second.
    /// </summary>
    public void FirstFractionReveal()
    {
        handtimer = 0f;
        handpanel.enabled = false;
        handbool = false;
        smokeleftmonitor.SetActive(false);
        smokeleftmonitor.SetActive(true);
        downswipe.transform.localPosition = new Vector3(-370, 600, 0);
        TweenAlpha.Begin(q1botlabel.gameObject,1,1,0);  
        TweenAlpha.Begin(q1toplabel.gameObject,1,1,0);
        TweenAlpha.Begin(divideline1tween.gameObject,1,1,0);
    }

    /// <summary>
    /// Called on a right swipe: stops the idle hint, toggles the right smoke object, moves
    /// rightswipe to x 400 past its trigger and fades in the second fraction over one second.
    /// </summary>
    public void SecondFractionReveal()
    {
        handtimer = 0f;
        handpanel.enabled = false;
        handbool = false;
        smokerightmonitor.SetActive(false);
        smokerightmonitor.SetActive(true);
        rightswipe.transform.localPosition = new Vector3(400, 610, 0);
        TweenAlpha.Begin(q2botlabel.gameObject,1,1,0);
        TweenAlpha.Begin(q2toplabel.gameObject,1,1,0);
        TweenAlpha.Begin(divideline2tween.gameObject,1,1,0);
    }

    /// <summary>
    /// Plays the click even when locked. When inputnumer is set it adds one and clamps at 36, so
    /// "36" stays "36"; the label must always hold an integer because it is parsed each time.
    /// </summary>
    public void increasenumer()
    {
        audiosource.PlayOneShot(clicksound, 1);

        if(inputnumer)
        {
            handtimer = 0f;
            handpanel.enabled = false;
            answernumer.text = (int.Parse(answernumer.text) + 1).ToString();
            if (int.Parse(answernumer.text) >= 36)
            {
                answernumer.text = "36";
            }
        }
    }

    /// <summary>
    /// Same as increasenumer but subtracts one and clamps at 0.
    /// </summary>
    public void decreasenumer()
    {
        audiosource.PlayOneShot(clicksound, 1);

        if(inputnumer)
        {
            handtimer = 0f;
            handpanel.enabled = false;
            answernumer.text = (int.Parse(answernumer.text) - 1).ToString();
            if (int.Parse(answernumer.text) <= 0)
            {
                answernumer.text = "0";
            }
        }
    }

    /// <summary>
    /// Denominator counterpart of increasenumer, gated by inputdenom and clamped at 36.
    /// </summary>
    public void increasedenom()
    {
        audiosource.PlayOneShot(clicksound, 1);

        if(inputdenom)
        {
            handtimer = 0f;
            handpanel.enabled = false;
            answerdenom.text = (int.Parse(answerdenom.text) + 1).ToString();
            if (int.Parse(answerdenom.text) >= 36)
            {
                answerdenom.text = "36";
            }
        }
    }

    /// <summary>
    /// Subtracts one from the denominator, gated by inputdenom and clamped at 0.
    /// </summary>
    public void decreasedenom()
    {
        audiosource.PlayOneShot(clicksound, 1);

        if(inputdenom)
        {
            handtimer = 0f;
            handpanel.enabled = false;
            answerdenom.text = (int.Parse(answerdenom.text) - 1).ToString();
            if (int.Parse(answerdenom.text) <= 0)
            {
                answerdenom.text = "0";
            }
        }
    }

    /// <summary>
    /// Predicate for RemoveAll; Unity's implicit bool conversion is true for any object not yet
    /// destroyed, so every live entry matches.
    /// </summary>
    private static bool mine(GameObject s)
    {
        return s;
    }


    private IEnumerator RunAnimationOfInitializingQuestion()
    {
        yield return null;
    }

    /// <summary>
    /// Scores a submitted answer in normal and adaptive play. The comparison is numeric, so
    /// equivalent fractions count: 2/4 gives 0.5 and matches an answer of 1/2. It then plays the
    /// defuse or explosion sequence, records the answer, waits for feedback and, in normal mode
    /// only, updates the score and moves on or ends the game.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswer()
    {
        bool isAnswerCorrect = false;
        JsonAnswer userAnswer = new JsonAnswer();

        handbool = false;
        handtimer = 0f;
        handpanel.enabled = false;
        // Lock all four buttons so the entry cannot change while it is scored.
        numerminuscollider.enabled = false;
        numerpluscollider.enabled = false;
        denomminuscollider.enabled = false;
        denompluscollider.enabled = false;
        yield return null;
        ResponseQuestion_P260 _currentQuestion = GetCurrentQuestion();
        userAnswer.answer = string.Empty;
        // A zero denominator gives infinity or NaN from float division rather than an exception,
        // so it never matches a finite answer.
        useranswer = float.Parse(answernumer.text)/float.Parse(answerdenom.text);

        split.Initialize();
        // An answer such as "6/15" splits into "6" and "15", and the branches rebuild each part
        // from its one or two characters. A two-digit numerator over a one-digit denominator
        // matches no branch, and correctanswer keeps its last value.
        split = _currentQuestion.answer.Split('/','x');
        Debug.Log(_currentQuestion.answer);

        if(split[1].Length==2 && split[0].Length==2)
        {
            Debug.Log("ans  +"+ split[0][0].ToString()+ split[0][1].ToString()+"/"+split[1][0].ToString()+ split[1][1].ToString());
            Debug.Log(answernumer.text +"/"+ answerdenom.text);
            correctanswer = float.Parse(split[0][0].ToString()+split[0][1].ToString())/float.Parse(split[1][0].ToString()+split[1][1].ToString());
            Debug.Log(correctanswer);
        }
        else if(split[1].Length==2 && split[0].Length==1)
        {
            Debug.Log("ans  +"+ split[0][0].ToString()+ "/" + split[1][0].ToString()+  split[1][1].ToString());
            Debug.Log(answernumer.text +"/"+ answerdenom.text);
            correctanswer = float.Parse(split[0][0].ToString())/float.Parse(split[1][0].ToString()+split[1][1].ToString());
            Debug.Log(correctanswer);
        }
        else if(split[1].Length==1 && split[0].Length==1)
        {
            Debug.Log("ans  +"+ split[0][0].ToString()+ "/" + split[1][0].ToString());
            Debug.Log(answernumer.text +"/"+ answerdenom.text);
            correctanswer = float.Parse(split[0][0].ToString())/float.Parse(split[1][0].ToString());
            Debug.Log(correctanswer);
        }
        Debug.Log(useranswer);
        // The values are compared through their string forms. Entering 2/5 for 6/15 still matches,
        // because both divisions round to the same float nearest 0.4.
        if(useranswer.ToString()==correctanswer.ToString())
        {
            isAnswerCorrect = true;
            
        }
        else
        {
            isAnswerCorrect = false;
        }



        // Correct: the blink markers fade, the mines take the defused sprite, and the answer is
        // recorded with correct set to "1".
        if (isAnswerCorrect)
        {
            IncreaseUserCorrectCount();
            foreach(GameObject go in cloneblink)
            {
                go.GetComponent<TweenAlpha>().PlayForward();
            }
            yield return new WaitForSeconds(0.5f);
            GetSoundManager().PlaySoundEffect(winningSoundClip);
            Blinkparent.SetActive(false);
            foreach (GameObject go in clonemines)
            {
                go.GetComponent<UI2DSprite>().sprite2D = Minedefuse;
            }
            yield return new WaitForSeconds(1f);
            ShowCorrect();
            userAnswer.correct = "1";
            userAnswer.question_id = _currentQuestion.id;
            userAnswer.answer = answernumer.text + "/" + answerdenom.text;
            AddUserAnswerIntoList(userAnswer);
        }
        else
        {
            // Wrong: the blink markers fade, the expected answer replaces the entry on the labels
            // in red, then the flash and explosion play and all over objects and mines are hidden
            // before the crater appears.
            GetSoundManager().PlaySoundEffect(losingSoundClip);
            foreach(GameObject go in cloneblink)
            {
                go.GetComponent<TweenAlpha>().PlayForward();
            }
            // Stored before the labels are overwritten with the expected answer.
            userAnswer.answer = answernumer.text + "/" + answerdenom.text;
            split = _currentQuestion.answer.Split('/','x');
            if(split[1].Length==2 && split[0].Length==2)
            {
                answernumer.text = split[0][0].ToString()+split[0][1].ToString();
                answerdenom.text = split[1][0].ToString()+split[1][1].ToString();
            }
            else if(split[1].Length==2 && split[0].Length==1)
            {
                answernumer.text = split[0][0].ToString();
                answerdenom.text = split[1][0].ToString()+split[1][1].ToString();
            }
            else if(split[1].Length==1 && split[0].Length==1)
            {
                answernumer.text = split[0][0].ToString();
                answerdenom.text = split[1][0].ToString();
            }
            answerdenom.color = new Vector4(1,0,0,1);
            answernumer.color = new Vector4(1,0,0,1);

            yield return new WaitForSeconds(0.5f);
            whiteflash.SetActive(true);
            whiteflashtween.ResetToBeginning();
            whiteflashtween.PlayForward();
            explosion.SetActive(true);
            GetSoundManager().PlaySoundEffect(explodeaudio);
            Blinkparent.SetActive(false);
            Blinkparent.SetActive(false);
            d2enom2over1.SetActive(false);
            d2enom2over2.SetActive(false);
            d2enom3over1.SetActive(false);
            d2enom3over2.SetActive(false);
            d2enom3over3.SetActive(false);
            d2enom4over1.SetActive(false);
            d2enom4over2.SetActive(false);
            d2enom4over3.SetActive(false);
            d2enom4over4.SetActive(false);
            d2enom5over1.SetActive(false);
            d2enom5over2.SetActive(false);
            d2enom5over3.SetActive(false);
            d2enom5over4.SetActive(false);
            d2enom5over5.SetActive(false);
            d2enom6over1.SetActive(false);
            d2enom6over2.SetActive(false);
            d2enom6over3.SetActive(false);
            d2enom6over4.SetActive(false);
            d2enom6over5.SetActive(false);
            d2enom6over6.SetActive(false);
            d1enom2over1.SetActive(false);
            d1enom2over2.SetActive(false);
            d1enom3over1.SetActive(false);
            d1enom3over2.SetActive(false);
            d1enom3over3.SetActive(false);
            d1enom4over1.SetActive(false);
            d1enom4over2.SetActive(false);
            d1enom4over3.SetActive(false);
            d1enom4over4.SetActive(false);
            d1enom5over1.SetActive(false);
            d1enom5over2.SetActive(false);
            d1enom5over3.SetActive(false);
            d1enom5over4.SetActive(false);
            d1enom5over5.SetActive(false);
            d1enom6over1.SetActive(false);
            d1enom6over2.SetActive(false);
            d1enom6over3.SetActive(false);
            d1enom6over4.SetActive(false);
            d1enom6over5.SetActive(false);
            d1enom6over6.SetActive(false);

            foreach(GameObject go in clonemines)
            {
                go.SetActive(false);
            }


            yield return new WaitForSeconds(0.15f);
            explosioncrater.SetActive(true);
            yield return new WaitForSeconds(2.5f);
            ShowWrong();
            userAnswer.correct = "0";
            userAnswer.question_id = _currentQuestion.id;
            AddUserAnswerIntoList(userAnswer);

            // The correct-answer panel shows both fractions and their unreduced product; 2/3x3/5
            // shows 6 over 15.
            ansdenom1.text = q1botlabel.text;
            ansdenom2.text = q2botlabel.text;
            ansnumer1.text = q1toplabel.text;
            ansnumer2.text = q2toplabel.text;
            ansdenom3.text = (int.Parse(q1botlabel.text)*int.Parse(q2botlabel.text)).ToString();
            ansnumer3.text = (int.Parse(q1toplabel.text)*int.Parse(q2toplabel.text)).ToString();

            yield return new WaitForSeconds(1.45f);

            // Slides in from x 2000, holds for the tween time plus 0.25 s and then 2 s more,
            // slides out to x -2000 and is hidden.
            correctAnsDisplay.panel.gameObject.SetActive(true);
            correctAnsDisplay.corrAnsUi_TweenPos().from = new Vector2(2000,0);
            correctAnsDisplay.corrAnsUi_TweenPos().to = Vector2.zero;
            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();
            yield return new WaitForSeconds( correctAnsDisplay.corrAnsUi_TweenPos().duration + 0.25f );
            yield return new WaitForSeconds(2);
            correctAnsDisplay.corrAnsUi_TweenPos().from = Vector2.zero;
            correctAnsDisplay.corrAnsUi_TweenPos().to = new Vector2(-2000,0);
            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();
            yield return new WaitForSeconds( correctAnsDisplay.corrAnsUi_TweenPos().duration );
            correctAnsDisplay.panel.gameObject.SetActive(false);
        }

        yield return new WaitForSeconds(0.5f);


        // Normal mode waits a fixed 1.5 s; adaptive mode polls every frame until the feedback
        // animation stops, always waiting at least one frame.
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

        UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);

        // Only normal mode moves on here; adaptive mode reaches the next question through the
        // manager callbacks set in SetUpGame.
        if (GameSetting.IsNormalGameMode())
        {
            yield return StartCoroutine(UpdateUserScore());

            // In accuracy mode, a wrong answer resets the correct count and ends the game.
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
    /// Checks the tutorial entry by exact string match against split, which InitializeQuestion set
    /// to the answer's parts; only the first character of the numerator is compared. A correct
    /// entry plays the defuse, a transition and tutorial step 3, then starts the real game; a wrong
    /// one plays the explosion, shows step 0 again and rebuilds the question with playedtutorial
    /// set so the swipe steps are skipped.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        bool isAnswerCorrect = false;
        numerminuscollider.enabled = false;
        numerpluscollider.enabled = false;
        denomminuscollider.enabled = false;
        denompluscollider.enabled = false;

        yield return null;

        // For the sample answer "1/4" split[1] has one character, so with 4 preset the player must
        // enter 1.
        if(split[1].Length==2)
        {
            if(split[0][0].ToString()==answernumer.text)
            {
                if(split[1][0].ToString()+split[1][1].ToString()==answerdenom.text)
                {
                    isAnswerCorrect = true;
                }
            }
        }
        else
        {
            if(split[0][0].ToString()==answernumer.text)
            {
                if(split[1][0].ToString()==answerdenom.text)
                {
                    isAnswerCorrect = true;
                }
            }                       
        }

        if (isAnswerCorrect)
        {
            IncreaseUserCorrectCount();
            foreach(GameObject go in cloneblink)
            {
                go.GetComponent<TweenAlpha>().PlayForward();
            }
            yield return new WaitForSeconds(0.5f);
            GetSoundManager().PlaySoundEffect(winningSoundClip);
            Blinkparent.SetActive(false);
            foreach (GameObject go in clonemines)
            {
                go.GetComponent<UI2DSprite>().sprite2D = Minedefuse;
            }
            
            ShowCorrect();
            yield return new WaitForSeconds(2.5f);
           
            transition.SetActive(false);
            transition.SetActive(true);
            yield return new WaitForSeconds(0.5f);

            tutorialIndex = 3;
            GoToNextTutorialStep();
            
            StartGame();
            InitializeQuestion();
        }
        else
        {
            GetSoundManager().PlaySoundEffect(losingSoundClip);
            foreach(GameObject go in cloneblink)
            {
                go.GetComponent<TweenAlpha>().PlayForward();
            }
            yield return new WaitForSeconds(0.5f);
            whiteflash.SetActive(true);
            whiteflashtween.ResetToBeginning();
            whiteflashtween.PlayForward();
            explosion.SetActive(true);
            GetSoundManager().PlaySoundEffect(explodeaudio);
            Blinkparent.SetActive(false);
            // Only the over objects for denominator 2 are hidden, which covers the 1/2x1/2 sample.
            d2enom2over1.SetActive(false);
            d1enom2over1.SetActive(false);
            foreach(GameObject go in clonemines)
            {
                go.SetActive(false);
            }
            yield return new WaitForSeconds(0.15f);
            explosioncrater.SetActive(true);
            yield return new WaitForSeconds(2.5f);
            ShowWrong();

            yield return new WaitForSeconds(2.5f);
            transition.SetActive(false);
            transition.SetActive(true);
            // GoToNextTutorialStep below shows step 0 and moves the index to 1; it is set back to
            // 0 just after.
            tutorialIndex = 0;
            yield return new WaitForSeconds(0.5f);
            GoToNextTutorialStep();
            

            tutorialIndex = 0;
            // Set just before the rebuild so InitializeQuestion skips the swipe steps; Update
            // clears it on its next frame.
            playedtutorial = true;
            RunNextQuestionAnimation();
            
        }
    }

    private IEnumerator RunAnimationOfShowingNextQuestion()
    {
        yield return null;
    }

    /// <summary>
    /// Acts only during the tutorial: hides every step object, shows the one at tutorialIndex when
    /// it is in range, and increments the index even when it is out of range.
    /// </summary>
    public void GoToNextTutorialStep()
    {
        if(GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            foreach(GameObject s in tutorialStepObjectList)
            {
                s.SetActive(false);
            }
            if(tutorialIndex<tutorialStepObjectList.Count){tutorialStepObjectList[tutorialIndex].SetActive(true);}
            else{Debug.Log(tutorialIndex.ToString()+"gg");}
            tutorialIndex++;
            Debug.Log(tutorialIndex.ToString()+"ll");
        }
    }

}
