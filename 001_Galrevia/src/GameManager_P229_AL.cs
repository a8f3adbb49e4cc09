/*
 * Runs a comparison round in which the player steers a jetpack character into one of three lanes
 * to choose ">", "=" or "<" between the expressions on two panels. Question data arrives as JSON
 * through DeserializeObjectFromJson. GetCurrentQuestion reads it back from the flat list in normal
 * mode, from per-difficulty lists in adaptive mode, or from generated dummy entries.
 * InitializeQuestion fills the panels, flies the character in and lays out the obstacles for the
 * active scene variant. RunAnimationOfSubmittingAnswer, or its tutorial twin, reads the
 * character's height to pick the answer, plays the success or crash sequence and records the
 * result. The fly button colliders cached in OnStart are indexed by InitializeQuestion, so OnStart
 * must run before the first question is set up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;

/// <summary>
/// Game manager for the three-lane comparison game. The galactic and aquatic flags choose between
/// three scene layouts, and every layout-specific step branches on them.
/// </summary>
public class GameManager_P229_AL : GameManager_ZapZapMath
{
    // JSON CLASSES BELOW /////////////////////////////

    /* START of JSON CLASSES for Answer Options */
    public class JsonResponse_P229 : GameManager_ZapZapMath.JsonResponse
    {
        /// <summary>
        /// Typed payload of the response, so the questions deserialize into the P229 question shape
        /// and not the base one.
        /// </summary>
        public GameManager_P229_AL.ResponseData_P229 data { get; set; }
    }

    /// <summary>
    /// Holds the two ways questions are delivered: a flat list that normal mode indexes by question
    /// number, and groups keyed by difficulty that adaptive mode looks up.
    /// </summary>
    public class ResponseData_P229 : GameManager_ZapZapMath.ResponseData
    {
        /// <summary>
        /// Indexed by GetCurrentQuestionIndex in normal mode, and read at index 6 while the
        /// tutorial runs.
        /// </summary>
        public List<GameManager_P229_AL.ResponseQuestion_P229> questions { get; set; }
        /// <summary>
        /// One entry per difficulty level; DeserializeObjectFromJson counts each entry's questions
        /// for the adaptive manager.
        /// </summary>
        public List<GameManager_P229_AL.ResponseQuestion_P229_Question> all_questions { get; set; }
    }

    /// <summary>
    /// A group of questions sharing one difficulty.
    /// </summary>
    public class ResponseQuestion_P229_Question
    {
        /// <summary>
        /// Kept as a string but parsed with int.Parse when the totals are built, so it must hold a
        /// plain integer. GetQuestions also matches it against int.ToString output, so a value like
        /// "01" would not be found.
        /// </summary>
        public string difficulty { get; set; }
        public List<ResponseQuestion_P229> questions { get; set; }
    }

    /// <summary>
    /// One comparison question. The inherited answer holds "&gt;", "=" or "&lt;" and is compared
    /// with the lane the player submits.
    /// </summary>
    public class ResponseQuestion_P229 : GameManager_ZapZapMath.ResponseQuestion
    {
        public GameManager_P229_AL.questions questions { get; set; }
        /// <summary>
        /// The left panel is built from up to three parts. Part 1 alone is shown in the default
        /// layout, and all three are joined in some layouts and difficulties.
        /// </summary>
        public string left_question_1 { get; set; }
        public string left_question_2 { get; set; }
        public string left_question_3 { get; set; }
        /// <summary>
        /// Right-hand counterpart of the left parts. Only part 1 is shown except in the aquatic
        /// layout, which joins all three with spaces.
        /// </summary>
        public string right_question_1 { get; set; }
        public string right_question_2 { get; set; }
        public string right_question_3 { get; set; }

    }
    public class questions
    {
        public string answer { get; set;}

    }
    /* END of JSON CLASSES for Answer Options */
    /////////////////////////////////////////////////




    // JSON Received structure
    // 'questionData' is filled with data from the back-end.
    // 'dummyQuestionList' is used when 'useDummyData' is enabled
    GameManager_P229_AL.JsonResponse_P229 questionData;
    /// <summary>
    /// Filled by GenerateDummyQuestions and indexed by GetCurrentQuestionIndex, so it covers only
    /// the first five question indexes.
    /// </summary>
    List<GameManager_P229_AL.ResponseQuestion_P229> dummyQuestionList;

    //Debug for tutorial.
    public int tutorialIndex = 0;
    /// <summary>
    /// Obstacle whose position is set from the answer in InitializeQuestion and then slid away or
    /// into the character on submit.
    /// </summary>
    public GameObject obstacle;
    public GameObject floatingisland;
    /// <summary>
    /// The two meteors mark two of the three lanes in the galactic and aquatic layouts, leaving a
    /// gap at the lane that matches the answer.
    /// </summary>
    public GameObject meteor1;
    public GameObject meteor2;
    /// <summary>
    /// Dark overlays on the two monitors, shown only on tutorial step 0. Their sprite heights are
    /// also raised at difficulty 4 and 5.
    /// </summary>
    public GameObject tutorialdarkmonitorL;
    public GameObject tutorialdarkmonitorR;
    /// <summary>
    /// Watched only through its scale in FixedUpdate, where a scale of 1 or 0 decides whether the
    /// character's body is frozen.
    /// </summary>
    public GameObject panelpause;
    /// <summary>
    /// Lane symbols, hidden at the start of a wrong-answer crash and shown again by
    /// InitializeQuestion.
    /// </summary>
    public GameObject upsymbol;
    public GameObject midsymbol;
    public GameObject botsymbol;

    /// <summary>
    /// Physics body of the player character. Its local y position decides which answer is
    /// submitted, so its body type is switched to Static while tweens move it.
    /// </summary>
    public Rigidbody2D character;
    public Animator characteranim;

    public UI2DSprite monitorL; 
    public UI2DSprite monitorR;

    /// <summary>
    /// Rocket sound, enabled during the boost phase and disabled once the fly-out animation starts.
    /// </summary>
    public AudioSource rocketspool;
    public UILabel leftpanellabel;
    public UILabel rightpanellabel;
    public UILabel middlepanellabel;

    /// <summary>
    /// Splash effects played only on a wrong answer in the aquatic layout.
    /// </summary>
    public TweenScale seaexplode1;
    public TweenScale seaexplode2;

    /// <summary>
    /// Button the player uses to fly. OnStart caches its BoxCollider2D components into coll, and
    /// the answer flow disables the button during submission.
    /// </summary>
    public ComparisonFlyButton_AL flybutton;
    /// <summary>
    /// Markers for the correct lane (1 for "&gt;", 2 for "=", 3 for "&lt;"). InitializeQuestion
    /// hides them, and the tutorial shows one after a wrong answer in the galactic and aquatic
    /// layouts.
    /// </summary>
    public TweenAlpha showcorrect1;
    public TweenAlpha showcorrect2;
    public TweenAlpha showcorrect3;

    /// <summary>
    /// Raised when a submission starts and lowered once the fly-out finishes.
    /// </summary>
    public bool boost;
    /// <summary>
    /// Set true when a question is laid out and false once the character flies out after a
    /// submission.
    /// </summary>
    public bool parallaxmove;
    /// <summary>
    /// Layout selectors. Both false is the default layout, galactic alone and aquatic alone each
    /// have their own branch, and both true matches no layout branch.
    /// </summary>
    public bool galactic;
    public bool aquatic;
    /// <summary>
    /// Lane picked at the last submission; compared with the question's answer to decide
    /// correctness.
    /// </summary>
    private string submitstring;
    bool flying = true;
    /// <summary>
    /// The fly button's colliders. InitializeQuestion and the submission coroutines index entries 0
    /// and 1, so the button needs at least two BoxCollider2D components.
    /// </summary>
    BoxCollider2D[] coll;

    /// <summary>
    /// Disabled at submission so no second answer can be sent while the animation runs; re-enabled
    /// by InitializeQuestion.
    /// </summary>
    public BoxCollider2D submitcollider;
    public BoxCollider2D flycollider;

    /// <summary>
    /// Transition effect, switched off and on again so it replays between tutorial attempts.
    /// </summary>
    public GameObject transition;
    public GameObject tutorialsuccess;
    /// <summary>
    /// One object per tutorial step, shown one at a time by GoToNextTutorialStep using
    /// tutorialIndex.
    /// </summary>
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();
    public bool submit; 
    public bool input;
    public bool playedtutorial;

    ////////////// Program 3: Submit Button up and down

    Vector3 submittextup;
    Vector3 resettextup;

    /// <summary>
    /// Panel that slides in after a wrong answer to show the correct comparison.
    /// </summary>
    public CorrectAnswerDisplay correctAnsDisplay;
    public UILabel showcorrectoperator;
    public UILabel showcorrectleft;
    public UILabel showcorrectright;

    /// <summary>
    /// Hint hand shown after the player has been idle long enough; see FixedUpdate.
    /// </summary>
    public GameObject hand;  //Program 3B.
    /// <summary>
    /// Seconds since the question became active or since the hand was last shown, counted only
    /// while handbool is true.
    /// </summary>
    public float handtimer;   //Program 3B.
    /// <summary>
    /// Enables the hint timer. It is set after the fly-in and cleared as soon as an answer is
    /// submitted.
    /// </summary>
    public bool handbool;    //Program 3B.

    public float timer;
    public float timelimit;

    string[] split;

    /// <summary>
    /// Parses the back-end JSON into questionData. In adaptive mode it also hands the data to the
    /// adaptive manager and reports how many questions each difficulty holds.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = (JsonConvert.DeserializeObject<GameManager_P229_AL.JsonResponse_P229>(jsonString));

        if (GameSetting.IsAdaptiveLearningMode())
        {
            // Online setup receives the parsed data and the total game time before the
            // per-difficulty totals are reported.
            if (AdaptiveLearningManager.Instance.GetIsOnline())
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, this.totalGameTime);

            // Maps difficulty to question count. For example, groups with difficulty "1" holding
            // 10 questions and "2" holding 8 give {1:10, 2:8}. int.Parse throws on a non-numeric
            // difficulty, and Add throws if two groups share the same difficulty.
            Dictionary<int, int> totalIndex = new Dictionary<int, int>();
            int levelCount = questionData.data.all_questions.Count;
            for (int level = 0; level < levelCount; level++)
            {
                totalIndex.Add(int.Parse(questionData.data.all_questions[level].difficulty), questionData.data.all_questions[level].questions.Count);
            }

            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalIndex);
        }
    }

    /// <summary>
    /// Linear search of the difficulty groups by exact string match. It returns the first matching
    /// group's list, or null when no group has that difficulty, in which case the caller's indexing
    /// throws.
    /// </summary>
    private List<ResponseQuestion_P229> GetQuestions(string difficulty)
    {
        int all_questions_count = questionData.data.all_questions.Count;
        for (int i = 0; i < all_questions_count; i++)
        {
            if (questionData.data.all_questions[i].difficulty == difficulty)
            {
                return questionData.data.all_questions[i].questions;
            }
        }
        return null;
    }

    /// <summary>
    /// Gives the base class the typed payload so shared code can read the common response fields.
    /// </summary>
    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }


    /// <summary>
    /// Picks the question for the current state. Outside the tutorial it reads the dummy list, the
    /// normal flat list by question index, or the adaptive group for the manager's current
    /// difficulty at the manager's question index.
    /// </summary>
    protected ResponseQuestion_P229 GetCurrentQuestion()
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
                    // The level is turned into a string to match the difficulty keys. For example,
                    // level 3 looks up the group whose difficulty is "3".
                    int difficultyLevel = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    List<ResponseQuestion_P229> questions = GetQuestions(difficultyLevel.ToString());
                    int currentQuestion = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    return questions[currentQuestion];
                }
            }
            else
            {
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
        }

        var q = new ResponseQuestion_P229();
        q.question = "1";
        q.difficulty = "1";
        // Reached during the tutorial, and when neither dummy data, normal mode nor adaptive mode
        // applies. It returns the seventh entry of the flat list, so that list needs at least
        // seven questions.
        return questionData.data.questions[6];
    }

    /// <summary>
    /// One-time scene setup that starts the music, caches the fly button colliders and hides the
    /// hint hand before any question is laid out.
    /// </summary>
    protected override void OnStart() 
    {
        // Start song
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
       

        //SETUP STUFF
        coll = flybutton.GetComponents<BoxCollider2D>();
        hand.SetActive(false);
        // Prepares voice-over assets for this scene.
        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
    }

    protected override void SetUpGame()
    {
        // In adaptive mode both a new question and a replayed one are laid out by
        // InitializeQuestion, so the manager drives question changes through these callbacks.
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
    
      // The first question of a real game is laid out as soon as the game starts.
      InitializeQuestion();
    
    }

    protected override void OnGameEnded()
    {
     
    }
    /// <summary>
    /// Lays out the current question. It writes the panel texts, flies the character in from the
    /// lower left, re-enables input, positions obstacles for the active layout and answer, and
    /// adjusts panels for higher difficulty levels. It ends by starting the coroutine that releases
    /// the character once the fly-in tween is done.
    /// </summary>
    protected override void InitializeQuestion()
    {
        ResponseQuestion_P229 _currentQuestion = GetCurrentQuestion();
        Debug.Log(_currentQuestion.answer);
        // Default text is the localized first part of each side; some layout and difficulty
        // branches below overwrite it.
        leftpanellabel.text = GameSetting.GetLocalizedString(_currentQuestion.left_question_1);
        rightpanellabel.text = GameSetting.GetLocalizedString(_currentQuestion.right_question_1);
        middlepanellabel.text = "?";

        characteranim.Play("Mathling_JetPackMan_FlyIn");
        // The character starts off-screen at (-916,-644) and tweens in 0.33333 s to (-340,-600).
        // RunAnimationOfInitializingQuestion waits the same time before letting gravity act.
        character.transform.localPosition = new Vector3(-916,-644,0);
        character.transform.localRotation = Quaternion.Euler(new Vector3(0,0,-14.7f));
        TweenPosition.Begin(character.gameObject,0.33333f,new Vector3(-340,-600,0));

        // Re-enables the input the submission coroutines switched off.
        coll[0].enabled = true;
        coll[1].enabled = true;
        showcorrect1.gameObject.SetActive(false);
        showcorrect2.gameObject.SetActive(false);
        showcorrect3.gameObject.SetActive(false);

        upsymbol.SetActive(true);
        midsymbol.SetActive(true);
        botsymbol.SetActive(true);

        flybutton.enabled = true;
        submitcollider.enabled = true;
        flycollider.enabled = true;
        parallaxmove = true;
        // Default layout: the obstacle is placed at the lane matching the answer, with y 325 for
        // ">", 0 for "=" and -350 for "<", and the island waits off to the right at x 1927.
        if(galactic == false && aquatic == false)
        {
        if(_currentQuestion.answer == ">")
        {
            obstacle.transform.localPosition = new Vector3(1943,325,0);
        }
        if(_currentQuestion.answer == "=")
        {
            obstacle.transform.localPosition = new Vector3(1943,0,0);
        }
        if(_currentQuestion.answer == "<")
        {
            obstacle.transform.localPosition = new Vector3(1943,-350,0);
        }

        floatingisland.transform.localPosition = new Vector3(1927,-237,0);
        }

        else if (galactic == true && aquatic == false)
        {
        obstacle.transform.localPosition = new Vector3(1523,0,0);

        if(_currentQuestion.answer == ">")
        {
            // Only y is changed for the meteors here, so their x positions stay as set in the
            // scene.
            meteor1.transform.localPosition = new Vector3(meteor1.transform.localPosition.x,-0.181f,0);
            meteor2.transform.localPosition = new Vector3(meteor2.transform.localPosition.x,-0.594f,0);
        }

        if(_currentQuestion.answer == "=")
        {
            meteor1.transform.localPosition = new Vector3(meteor1.transform.localPosition.x,0.227f,0);
            meteor2.transform.localPosition = new Vector3(meteor2.transform.localPosition.x,-0.594f,0);
        }

        if(_currentQuestion.answer == "<")
        {
            meteor1.transform.localPosition = new Vector3(meteor1.transform.localPosition.x,0.227f,0);
            meteor2.transform.localPosition = new Vector3(meteor2.transform.localPosition.x,-0.181f,0);
        }

        floatingisland.transform.localPosition = new Vector3(1506f,-237,0);
        }

        else if (galactic == false && aquatic == true)
        {
        meteor1.gameObject.SetActive(true);
        meteor2.gameObject.SetActive(true);
        floatingisland.transform.localPosition = new Vector3(1192f,-663,0);
        obstacle.transform.localPosition = new Vector3(1523,0,0);
        leftpanellabel.text = _currentQuestion.left_question_1 +" "+ _currentQuestion.left_question_2 +" "+_currentQuestion.left_question_3;
        rightpanellabel.text =  _currentQuestion.right_question_1 +" "+ _currentQuestion.right_question_2 +" "+_currentQuestion.right_question_3;
        

        // The meteors take two of the heights 198, -208 and -542, leaving a gap at the answer's
        // lane: bottom (-542) for "<", middle (-208) for "=", top (198) for ">".
        if(_currentQuestion.answer == "<")
        {
            meteor1.transform.localPosition = new Vector3(0f,-208f,0);
            meteor2.transform.localPosition = new Vector3(0,198,0);
        }

        if(_currentQuestion.answer == "=")
        {
            meteor1.transform.localPosition = new Vector3(0f,-542f,0);
            meteor2.transform.localPosition = new Vector3(0f,198f,0);
        }

        if(_currentQuestion.answer == ">")
        {
            meteor1.transform.localPosition = new Vector3(0f,-208f,0);
            meteor2.transform.localPosition = new Vector3(0f,-542f,0);
        }
        

        }


     // The difficulty tweaks below read the adaptive manager's level and apply only to the default
     // layout.
     if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 2 || AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 3 ) 
        {
          
          if(galactic == false && aquatic == false)
        { 
          Debug.Log(_currentQuestion.left_question_1);
          Debug.Log(_currentQuestion.left_question_2);
          Debug.Log(_currentQuestion.left_question_3);
          // At difficulty 2 and 3 the left panel joins its three parts with no spaces, replacing
          // the localized text set above.
          leftpanellabel.text = _currentQuestion.left_question_1 +_currentQuestion.left_question_2 +_currentQuestion.left_question_3;
        
         
        }
           
        }


        else if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 4) 
        {
            if (galactic == false && aquatic == false)
        {

        // At difficulty 4 the monitors and their dark overlays are raised to 346 and the panel
        // font is set to 50; difficulty 5 uses the same height with font 68.
        monitorL.height = 346;
        monitorR.height = 346;
        tutorialdarkmonitorL.GetComponent<UI2DSprite>().height = 346;
        tutorialdarkmonitorR.GetComponent<UI2DSprite>().height = 346;
        leftpanellabel.fontSize = 50;
        rightpanellabel.fontSize = 50;
        }
        }

        else if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 5) 
        {
            if (galactic == false && aquatic == false)
        {

        monitorL.height = 346;
        monitorR.height = 346;
        tutorialdarkmonitorL.GetComponent<UI2DSprite>().height = 346;
        tutorialdarkmonitorR.GetComponent<UI2DSprite>().height = 346;
        leftpanellabel.fontSize = 68;
        rightpanellabel.fontSize = 68;
        }
        }

        
       // Releases the character and restarts the hint timer after the fly-in.
       StartCoroutine(RunAnimationOfInitializingQuestion());
    }
    

    /// <summary>
    /// Starts the tutorial on the tutorial question and shows step 0. GoToNextTutorialStep then
    /// advances tutorialIndex to 1.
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
    /// Normal and adaptive submissions run as a coroutine because the result sequence is spread
    /// over several timed waits.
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
    /// The next question reuses the full layout routine, so every state InitializeQuestion resets
    /// is restored between questions.
    /// </summary>
    protected override void RunNextQuestionAnimation()
    {
        InitializeQuestion();
    }

    /// <summary>
    /// Builds five placeholder questions with ids and difficulties 1 to 5. Only id, question and
    /// difficulty are set, so answer and the panel parts stay unset.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P229>();

        var dummyQuestion1 = new ResponseQuestion_P229();
        dummyQuestion1.id = 1.ToString();
        dummyQuestion1.question = "3";
        dummyQuestion1.difficulty = 1.ToString();
        dummyQuestionList.Add(dummyQuestion1);

        var dummyQuestion2 = new ResponseQuestion_P229(); 
        dummyQuestion2.id = 2.ToString();
        dummyQuestion2.question = "6";
        dummyQuestion2.difficulty = 2.ToString();
        dummyQuestionList.Add(dummyQuestion2);

        var dummyQuestion3 = new ResponseQuestion_P229();
        dummyQuestion3.id = 3.ToString();
        dummyQuestion3.question = "2";
        dummyQuestion3.difficulty = 3.ToString();
        dummyQuestionList.Add(dummyQuestion3);

        var dummyQuestion4 = new ResponseQuestion_P229();
        dummyQuestion4.id = 4.ToString();
        dummyQuestion4.question = "511";
        dummyQuestion4.difficulty = 4.ToString();
        dummyQuestionList.Add(dummyQuestion4);

        var dummyQuestion5 = new ResponseQuestion_P229();
        dummyQuestion5.id = 5.ToString();
        dummyQuestion5.question = "1108";
        dummyQuestion5.difficulty = 5.ToString();
        dummyQuestionList.Add(dummyQuestion5);
    }


        ////////////// Program 3: Submit Button up and down

    private void FixedUpdate()
    {
            // Idle hint: the hand appears after 5 s at adaptive difficulty 1 and after 10 s
            // otherwise. The timer is reset each time, so it keeps firing until a submission
            // clears handbool. Inside FixedUpdate, Time.deltaTime returns the fixed step.
            if(handbool){

        handtimer = handtimer + Time.deltaTime;

                  if(handtimer >= 5 && AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 1)
        {
           handtimer = 0 ;
            hand.SetActive(true);
        }
        else if (handtimer >= 10)
        {
           handtimer = 0 ;
            hand.SetActive(true);
        }}
        
        // Floor clamp: when the character drops to y -672 or below it is lifted to -650. Switching
        // the body to Static and back to Dynamic drops its velocity, because static bodies carry
        // none, so it does not keep sinking.
        if(character.transform.localPosition.y <= -672)
        {
          character.transform.localPosition = new Vector3(character.transform.localPosition.x,-650,0);
          character.bodyType = RigidbodyType2D.Static;
          character.bodyType = RigidbodyType2D.Dynamic;
        }

        if(flying == false)
        {
           if (panelpause.transform.localScale == new Vector3(1,1,1))
        {
            character.bodyType = RigidbodyType2D.Static;
        }

              if (panelpause.transform.localScale == new Vector3(0,0,0))
        {
            character.bodyType = RigidbodyType2D.Dynamic;
        }
        }
        
    }

    /// <summary>
    /// Waits out the 0.333 s fly-in tween before making the body dynamic, so gravity does not fight
    /// the tween. It then starts the idle hint timer.
    /// </summary>
    IEnumerator RunAnimationOfInitializingQuestion()
    {
        yield return new WaitForSeconds(0.333f);
        character.bodyType = RigidbodyType2D.Dynamic;

        handtimer = 0;  //Program 3B.
        handbool = true;      //Program 3B.
        hand.SetActive(false);
    }

    /// <summary>
    /// Resolves a normal or adaptive submission. It locks input, maps the character's height to an
    /// answer, and plays the correct or wrong sequence for the active layout. It also records the
    /// answer, waits for feedback, updates the progress bar and, in normal mode, updates the score
    /// and moves on or ends the game.
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswer()
    {
        


        // Get Parameters
        bool isAnswerCorrect = false;
        JsonAnswer userAnswer = new JsonAnswer();

        // The hint is stopped at once so it cannot appear during the result animation.
        handtimer = 0 ; //Program 3B.
        handbool = false;
        hand.SetActive(false);

        // Process Answer
        ResponseQuestion_P229 _currentQuestion = GetCurrentQuestion();

        submitcollider.enabled = false;
        flycollider.enabled = false;
        flybutton.enabled = false;
        coll[0].enabled = false;
        coll[1].enabled = false;

        boost = true;
        characteranim.Play("Mathling_JetPackMan_PowerFly");

        // Lane from height. The checks run in order and later ones overwrite earlier ones.
        // Examples: y=10 stays ">"; y=-30 first gets ">" and then "="; y=-400 gives "="; y=-410
        // matches both later checks and ends "<". So ">" is y>0, "=" is -410<y<=0 and "<" is
        // y<=-410. The character is then tweened to the lane's fixed y (181, -162 or -519) with
        // its body made static.
        if(character.transform.localPosition.y + 60 >= 0)
        {
           submitstring = ">";
           middlepanellabel.text = ">";
           TweenPosition.Begin(character.gameObject,0.5f,new Vector3(-332f,181,0));
           character.bodyType = RigidbodyType2D.Static;
           flying = true;
           userAnswer.answer = ">";
        }
        if(character.transform.localPosition.y + 60 >= -350)
        {
            if(character.transform.localPosition.y <= 0)
            {
                submitstring = "=";
                middlepanellabel.text = "=";
                TweenPosition.Begin(character.gameObject,0.5f,new Vector3(-332f,-162,0));
                character.bodyType = RigidbodyType2D.Static;
                flying = true;
                userAnswer.answer = "=";
            }
        }
        if(character.transform.localPosition.y + 60 <= -350)
        {
            submitstring = "<";
            middlepanellabel.text = "<";
            TweenPosition.Begin(character.gameObject,0.5f,new Vector3(-332f,-519,0));
            character.bodyType = RigidbodyType2D.Static;
            flying = true;
            userAnswer.answer = "<";
        }

        // submitstring is always set by one of the three checks, since together they cover every
        // height.
        if(submitstring == _currentQuestion.answer)
        {
           isAnswerCorrect = true;
        }


        

        if (isAnswerCorrect)
        {
             // Correct path: after the 1.5 s boost the obstacle slides off to x -1650, the island
             // slides in and the character flies out right. Only the island and exit positions
             // differ by layout.
             rocketspool.enabled = true;
            yield return new WaitForSeconds(1.5f);
            if(galactic == false && aquatic == false)
            {
            TweenPosition.Begin(obstacle,0.5f,new Vector3(-1650,obstacle.transform.localPosition.y,0));
            yield return new WaitForSeconds(0.5f);
            TweenPosition.Begin(floatingisland,0.5f,new Vector3(155,-237,0));
            yield return new WaitForSeconds(0.5f);
            TweenPosition.Begin(character.gameObject,0.2f,new Vector3(-120,-308,0));
            characteranim.Play("Mathling_JetPackMan_FlyOut_Right");
            rocketspool.enabled = false;
            parallaxmove = false;
            boost = false;
            }

            else if (galactic == true && aquatic == false)
            {
            TweenPosition.Begin(obstacle,0.5f,new Vector3(-1650,obstacle.transform.localPosition.y,0));
            yield return new WaitForSeconds(0.5f);
            TweenPosition.Begin(floatingisland,0.5f,new Vector3(155,-237,0));
            yield return new WaitForSeconds(0.5f);
            TweenPosition.Begin(character.gameObject,0.2f,new Vector3(23,-308,0));
            characteranim.Play("Mathling_JetPackMan_FlyOut_Right");
            rocketspool.enabled = false;
            parallaxmove = false;
            boost = false;
            }

            else if (galactic == false && aquatic == true)
            {
            TweenPosition.Begin(obstacle,0.5f,new Vector3(-1650,obstacle.transform.localPosition.y,0));
            yield return new WaitForSeconds(0.5f);
            TweenPosition.Begin(floatingisland,0.5f,new Vector3(456,-663,0));
            yield return new WaitForSeconds(0.5f);
            TweenPosition.Begin(character.gameObject,0.2f,new Vector3(216,-776,0));
            characteranim.Play("Mathling_JetPackMan_FlyOut_Right");
            rocketspool.enabled = false;
            parallaxmove = false;
            boost = false;
            }
            // Update Status, Update Score, and Update QuestionIds queued in Database
            GetSoundManager().PlaySoundEffect(winningSoundClip);
            IncreaseUserCorrectCount();
            // The score is the correct count times 1000. For example, the third correct answer
            // sets "3000".
            SetUserScore((GetUserCorrectCount() * 1000).ToString());
            ShowCorrect();

            // Save Answer
            userAnswer.correct = "1";
            userAnswer.question_id = _currentQuestion.id;
            AddUserAnswerIntoList(userAnswer);
        }
        else
        {

            // Wrong path: the lane symbols are hidden and the obstacle is tweened into the
            // character's path. In the aquatic layout, splash effects play and the meteors are
            // hidden afterwards.
            rocketspool.enabled = true;
            yield return new WaitForSeconds(1.5f);
            upsymbol.SetActive(false);
            midsymbol.SetActive(false);
            botsymbol.SetActive(false);
            if(galactic == false && aquatic == false)
            {
            TweenPosition.Begin(obstacle,0.3f,new Vector3(78,obstacle.transform.localPosition.y,0));
            yield return new WaitForSeconds(0.3f);
            TweenPosition.Begin(character.gameObject,0.2f,new Vector3(-120,-308,0));
            characteranim.Play("Mathling_JetPackMan_FlyOut_Wrong");
            rocketspool.enabled = false;
            parallaxmove = false;
            boost = false;
            }
            if(galactic == true && aquatic == false)
            {
            TweenPosition.Begin(obstacle,0.5f,new Vector3(-1650,obstacle.transform.localPosition.y,0));
            yield return new WaitForSeconds(0.3f);
            TweenPosition.Begin(character.gameObject,0.2f,new Vector3(-120,-308,0));
            characteranim.Play("Mathling_JetPackMan_FlyOut_Wrong");
            rocketspool.enabled = false;
            parallaxmove = false;
            boost = false;
            }
            if(galactic == false && aquatic == true)
            {
            TweenPosition.Begin(obstacle,0.5f,new Vector3(96,obstacle.transform.localPosition.y,0));
             yield return new WaitForSeconds(0.5f);
        
            seaexplode1.gameObject.SetActive(true);
            seaexplode2.gameObject.SetActive(true);
            seaexplode1.ResetToBeginning();
            seaexplode2.ResetToBeginning();
            seaexplode1.PlayForward();
            seaexplode2.PlayForward();



            TweenPosition.Begin(character.gameObject,0.2f,new Vector3(-120,-308,0));
            characteranim.Play("Mathling_JetPackMan_FlyOut_Wrong");
            rocketspool.enabled = false;
             yield return new WaitForSeconds(0.4f);
            meteor1.gameObject.SetActive(false);
            meteor2.gameObject.SetActive(false);

            parallaxmove = false;
            boost = false;
            }

            GetSoundManager().PlaySoundEffect(losingSoundClip);
            ShowWrong();

            // Save Answer
            userAnswer.correct = "0";
            userAnswer.question_id = _currentQuestion.id;
            AddUserAnswerIntoList(userAnswer);
            // The correct-answer panel repeats the current panel texts with the right operator
            // between them.
            showcorrectleft.text = leftpanellabel.text;
            showcorrectright.text = rightpanellabel.text;
            showcorrectoperator.text = _currentQuestion.answer;
            yield return new WaitForSeconds(1.45f);
            correctAnsDisplay.panel.gameObject.SetActive(true);
            // The panel slides in from x 2000 to 0, stays for its tween duration plus 0.25 s and
            // then 2 s more, slides out to -2000 and is hidden.
            correctAnsDisplay.corrAnsUi_TweenPos().from = new Vector2(2000,0);
            correctAnsDisplay.corrAnsUi_TweenPos().to = Vector2.zero;
            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();
            yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration+0.25f);
            yield return new WaitForSeconds(2f);
            correctAnsDisplay.corrAnsUi_TweenPos().from = Vector2.zero;
            correctAnsDisplay.corrAnsUi_TweenPos().to = new Vector2(-2000,0);
            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();
            yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration);
            correctAnsDisplay.panel.gameObject.SetActive(false);
            
        }

        yield return new WaitForSeconds(0.5f);

        // Normal mode waits a fixed 1.5 s. Adaptive mode polls every frame until the manager's
        // feedback animation stops, and the do-while always waits at least one frame.
        if (GameSetting.IsNormalGameMode())
        {
            // Moving on (Next Question / End)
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

        // The progress bar gets the result, question id and chosen symbol from the saved answer.
        UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);

        // Only normal mode advances from here, after the score update coroutine completes; in
        // adaptive mode this coroutine starts no next question.
        if (GameSetting.IsNormalGameMode())
        {
            yield return StartCoroutine(UpdateUserScore());

            // In accuracy mode, a wrong answer resets the correct count and ends the game.
            if ((!isAnswerCorrect && this.gameTypeID == GameSetting.GameTypeID.ACCURACY))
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
    /// Tutorial version of the submission. It waits one frame and uses height thresholds without
    /// the +60 offset. It sends no answer to the score or answer list, and on success moves to the
    /// tutorial's step 8; on failure it returns to step 3 and lays the question out again.
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        // Get Parameters
        bool isAnswerCorrect = false;
        yield return null;
        // Process Answer
        ResponseQuestion_P229 _currentQuestion = GetCurrentQuestion();

        submitcollider.enabled = false;
        flycollider.enabled = false;
        flybutton.enabled = false;
        coll[0].enabled = false;
        coll[1].enabled = false;

        boost = true;
        characteranim.Play("Mathling_JetPackMan_PowerFly");

        // Here ">" is y>0, "=" is -350<y<=0 and "<" is y<=-350. For example, y=0 first sets ">"
        // and is then overwritten with "=", and y=-350 ends as "<".
        if(character.transform.localPosition.y >= 0)
        {
           submitstring = ">";
           middlepanellabel.text = ">";
           TweenPosition.Begin(character.gameObject,0.5f,new Vector3(-332f,181,0));
           character.bodyType = RigidbodyType2D.Static;
           flying = true;
        }
        if(character.transform.localPosition.y >= -350)
        {
            if(character.transform.localPosition.y <= 0)
            {
                submitstring = "=";
                middlepanellabel.text = "=";
                TweenPosition.Begin(character.gameObject,0.5f,new Vector3(-332f,-162,0));
                character.bodyType = RigidbodyType2D.Static;
                flying = true;
            }
        }
        if(character.transform.localPosition.y <= -350)
        {
            submitstring = "<";
            middlepanellabel.text = "<";
            TweenPosition.Begin(character.gameObject,0.5f,new Vector3(-332f,-519,0));
            character.bodyType = RigidbodyType2D.Static;
            flying = true;
        }

        if(submitstring == _currentQuestion.answer)
        {
           isAnswerCorrect = true;
        }

        // Every tutorial prompt is hidden while the result plays.
        for(int i = 0; i < tutorialStepObjectList.Count; i++)
        {
            tutorialStepObjectList[i].SetActive(false);
        }

        if (isAnswerCorrect)
        {
            // The winning sound is played here at the start and again after the fly-out.
            GetSoundManager().PlaySoundEffect(winningSoundClip);
            rocketspool.enabled = true;
            yield return new WaitForSeconds(1.5f);
            if(galactic == false && aquatic == false)
            {
            TweenPosition.Begin(obstacle,0.5f,new Vector3(-1650,obstacle.transform.localPosition.y,0));
            yield return new WaitForSeconds(0.5f);
            TweenPosition.Begin(floatingisland,0.5f,new Vector3(155,-237,0));
            yield return new WaitForSeconds(0.5f);
            TweenPosition.Begin(character.gameObject,0.2f,new Vector3(-120,-308,0));
            characteranim.Play("Mathling_JetPackMan_FlyOut_Right");
            rocketspool.enabled = false;
            parallaxmove = false;
            boost = false;
            }

            if(galactic == true && aquatic == false)
            {
            TweenPosition.Begin(obstacle,0.5f,new Vector3(-1650,obstacle.transform.localPosition.y,0));
            yield return new WaitForSeconds(0.5f);
            TweenPosition.Begin(floatingisland,0.5f,new Vector3(155,-237,0));
            yield return new WaitForSeconds(0.5f);
            TweenPosition.Begin(character.gameObject,0.2f,new Vector3(23,-308,0));
            characteranim.Play("Mathling_JetPackMan_FlyOut_Right");
            rocketspool.enabled = false;
            parallaxmove = false;
            boost = false;
            }

            if(galactic == false && aquatic == true)
            {
            TweenPosition.Begin(obstacle,0.5f,new Vector3(-1650,obstacle.transform.localPosition.y,0));
            yield return new WaitForSeconds(0.5f);
            TweenPosition.Begin(floatingisland,0.5f,new Vector3(456,-663,0));
            yield return new WaitForSeconds(0.5f);
            TweenPosition.Begin(character.gameObject,0.2f,new Vector3(216,-776,0));
            characteranim.Play("Mathling_JetPackMan_FlyOut_Right");
            rocketspool.enabled = false;
            parallaxmove = false;
            boost = false;
            }
            // Update Status, Update Score, and Update QuestionIds queued in Database
            GetSoundManager().PlaySoundEffect(winningSoundClip);
            ShowCorrect();
            yield return new WaitForSeconds(2.5f);
            // Switching the transition off and then on re-activates it even when it is already
            // active.
            transition.SetActive(false);
            transition.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            // Step 8 is shown next. If the step list has eight or fewer entries,
            // GoToNextTutorialStep instead ends the tutorial and starts the game.
            NextQuestion();
            tutorialIndex = 8;
            tutorialsuccess.SetActive(true);
            GoToNextTutorialStep();
        }
        else
        {
           
            // Wrong tutorial answer: the lanes are hidden before the 1.5 s boost, then the
            // layout-specific crash plays.
            upsymbol.SetActive(false);
            midsymbol.SetActive(false);
            botsymbol.SetActive(false);
            rocketspool.enabled = true;
            yield return new WaitForSeconds(1.5f);
            if(galactic == false && aquatic == false)
            {
            TweenPosition.Begin(obstacle,0.3f,new Vector3(78,obstacle.transform.localPosition.y,0));
            yield return new WaitForSeconds(0.1f);
            TweenPosition.Begin(character.gameObject,0.2f,new Vector3(-120,-308,0));
            characteranim.Play("Mathling_JetPackMan_FlyOut_Wrong");
            rocketspool.enabled = false;
            parallaxmove = false;
            boost = false;
            }
            if(galactic == true && aquatic == false)
            {
            TweenPosition.Begin(obstacle,0.5f,new Vector3(-1650,obstacle.transform.localPosition.y,0));
            yield return new WaitForSeconds(0.3f);
            TweenPosition.Begin(character.gameObject,0.2f,new Vector3(-120,-308,0));
            characteranim.Play("Mathling_JetPackMan_FlyOut_Wrong");
            rocketspool.enabled = false;
            parallaxmove = false;
            boost = false;

           // In the galactic and aquatic layouts the correct lane's marker is replayed from its
           // start, so the player sees where to go.
           if (_currentQuestion.answer == ">")
            {
                showcorrect1.ResetToBeginning();
                showcorrect1.enabled = true;
                showcorrect1.gameObject.SetActive(true);
            }

            if (_currentQuestion.answer == "=")
            {
                showcorrect2.ResetToBeginning();
                showcorrect2.enabled = true;
                showcorrect2.gameObject.SetActive(true);
            }

            if (_currentQuestion.answer == "<")
            {
                showcorrect3.ResetToBeginning();
                showcorrect3.enabled = true;
                showcorrect3.gameObject.SetActive(true);
            }

            
            }
            if(galactic == false && aquatic == true)
            {
            TweenPosition.Begin(obstacle,0.5f,new Vector3(96,obstacle.transform.localPosition.y,0));
             yield return new WaitForSeconds(0.5f);
        
            seaexplode1.gameObject.SetActive(true);
            seaexplode2.gameObject.SetActive(true);
            seaexplode1.ResetToBeginning();
            seaexplode2.ResetToBeginning();
            seaexplode1.PlayForward();
            seaexplode2.PlayForward();



            TweenPosition.Begin(character.gameObject,0.2f,new Vector3(-120,-308,0));
            characteranim.Play("Mathling_JetPackMan_FlyOut_Wrong");
            rocketspool.enabled = false;
             yield return new WaitForSeconds(0.4f);
            meteor1.gameObject.SetActive(false);
            meteor2.gameObject.SetActive(false);

           if (_currentQuestion.answer == ">")
            {
                showcorrect1.ResetToBeginning();
                showcorrect1.enabled = true;
                showcorrect1.gameObject.SetActive(true);
            }

            if (_currentQuestion.answer == "=")
            {
                showcorrect2.ResetToBeginning();
                showcorrect2.enabled = true;
                showcorrect2.gameObject.SetActive(true);
            }

            if (_currentQuestion.answer == "<")
            {
                showcorrect3.ResetToBeginning();
                showcorrect3.enabled = true;
                showcorrect3.gameObject.SetActive(true);
            }

            parallaxmove = false;
            boost = false;
            }
            GetSoundManager().PlaySoundEffect(losingSoundClip);
            ShowWrong();

            yield return new WaitForSeconds(2.5f);
            transition.SetActive(false);
            transition.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            // Step 3 is shown again and the same tutorial question is laid out anew.
            // GetCurrentQuestion keeps returning index 6 while the status is TUTORIAL.
            tutorialIndex = 3;
            GoToNextTutorialStep();
            playedtutorial = true;
            RunNextQuestionAnimation();
           
        }
    }

    IEnumerator RunAnimationOfShowingNextQuestion()
    {
        yield return null;
    }

    /// <summary>
    /// Advances the tutorial; it does nothing outside tutorial status. It hides all step objects
    /// and shows the one at tutorialIndex. Once the index runs past the list, it shows the success
    /// object, starts the game and lays out the first real question. The dark monitor overlays
    /// appear only on step 0. The index is incremented at the end, so ProceedToGameTutorial's call
    /// shows step 0 and leaves the index at 1.
    /// </summary>
    public void GoToNextTutorialStep()
    {
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            for(int i = 0; i < tutorialStepObjectList.Count; i++)
            {
                tutorialStepObjectList[i].SetActive(false);
            }
            if (tutorialIndex < tutorialStepObjectList.Count)
            {
                tutorialStepObjectList[tutorialIndex].SetActive(true);
            }
            else
            {
                // The index is logged when the tutorial runs out of steps.
                Debug.Log(tutorialIndex.ToString() + "gg");
                tutorialsuccess.SetActive(true);
                StartGame();
                InitializeQuestion();
            }

            if(tutorialIndex == 0) 
            {
                tutorialdarkmonitorL.SetActive(true);
                tutorialdarkmonitorR.SetActive(true);
            }
            else
            {
                tutorialdarkmonitorL.SetActive(false);
                tutorialdarkmonitorR.SetActive(false);
            }
            
            tutorialIndex++;
        }
            
    }
}
