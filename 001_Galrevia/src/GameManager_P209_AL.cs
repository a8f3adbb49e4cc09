/*
 * Runs a fraction-matching minigame. A question fraction is drawn as a shaded shape, and four
 * answer cards are dealt into a tray, with only the card object drag1 counting as correct.
 * Questions come from deserialized JSON, a built-in dummy list or a fixed tutorial question, and
 * InitializeQuestion draws them in the style chosen by the adaptive manager's current difficulty
 * level. A submit coroutine checks where drag1 ended up, plays success or failure animations,
 * records the answer and then moves on or ends the game. The tutorial reuses the same drawing and
 * checking, advanced through tutorialIndex by GoToNextTutorialStep, while Update shows a hint hand
 * after a period without a submission.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// Plugs into GameManager_ZapZapMath by overriding its hooks for deserializing, setting up,
/// starting, drawing a question and submitting an answer. The question index, user score, correct
/// count and game status it reads all come from that base class.
/// </summary>
public class GameManager_P209_AL : GameManager_ZapZapMath {
    #region Json classes
    /// <summary>
    /// Top-level object that JsonConvert fills from the response string. Its data holds both the
    /// flat list used in normal mode and the groups by difficulty used in adaptive mode.
    /// </summary>
    public class JsonResponse_P209 : JsonResponse {
        /// <summary>
        /// Hides the base class's data member with the P209-specific type, so the option fields
        /// below survive deserialization.
        /// </summary>
        public ResponseData_P209 data { get; set; }
    }

    /// <summary>
    /// Adds the two question collections that this game reads, on top of whatever the base
    /// ResponseData carries.
    /// </summary>
    public class ResponseData_P209 : ResponseData {
        /// <summary>
        /// Flat question list read by the base question index when the game runs in normal mode.
        /// </summary>
        public List<ResponseQuestion_P209> questions { get; set; }
        /// <summary>
        /// One entry per difficulty level. Adaptive mode reads it through GetQuestions, and
        /// DeserializeObjectFromJson counts its questions per level.
        /// </summary>
        public List<ResponseQuestion_P209_Question> all_questions { get; set; }
    }

    /// <summary>
    /// Groups the questions of one difficulty level.
    /// </summary>
    public class ResponseQuestion_P209_Question {
        /// <summary>
        /// Kept as text. GetQuestions matches it by exact string, and the counting step parses it
        /// with int.Parse, so it must be a plain integer such as "2".
        /// </summary>
        public string difficulty { get; set; }
        public List<ResponseQuestion_P209> questions { get; set; }
    }

    /// <summary>
    /// Every fraction is a string such as "3/8". question and answer come from the base
    /// ResponseQuestion; answer is drawn on the drag1 card and the three options on the other three
    /// cards in order. The drawing code reads only the first character of the numerator and of the
    /// denominator, so values must use single digits.
    /// </summary>
    public class ResponseQuestion_P209 : ResponseQuestion {
        /// <summary>
        /// Shown on the second card, with the Two shapes or the answer2 labels.
        /// </summary>
        public string answer_option_1;
        public string answer_option_2;
        public string answer_option_3;
    }
    #endregion

    #region Private Variables
    /// <summary>
    /// Assigned only in DeserializeObjectFromJson. Every question lookup that is not tutorial or
    /// dummy data reads through it.
    /// </summary>
    private JsonResponse_P209 questionData;
    /// <summary>
    /// Filled by GenerateDummyQuestions and indexed by the base question index when useDummyData is
    /// set.
    /// </summary>
    private List<ResponseQuestion_P209> dummyQuestionList;
    /// <summary>
    /// Position in tutorialStepObjectList. GoToNextTutorialStep shows the step at this index and
    /// then adds one, and the tutorial submit coroutine jumps it to 2 or 8.
    /// </summary>
    private int tutorialIndex = 0;
    #endregion

    #region Public Variables
    /// <summary>
    /// Shown when an answer is submitted and hidden again when the next question is drawn.
    /// </summary>
    public GameObject darkenBG;
    /// <summary>
    /// Pointer shown only with tutorial step 0. The four tutorialitem2 objects are shown together
    /// with step 1.
    /// </summary>
    public GameObject tutorialitem1;   
    public GameObject tutorialitem2_1; 
    public GameObject tutorialitem2_2; 
    public GameObject tutorialitem2_3; 
    public GameObject tutorialitem2_4;
    
    /// <summary>
    /// Tutorial overlays, indexed by tutorialIndex. Once the index reaches Count, the tutorial ends
    /// and the real game starts.
    /// </summary>
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();

    /// <summary>
    /// Segmented shapes for the question fraction, one for each supported denominator: 2, 3, 4, 6
    /// and 8. At most one is active once a question has been drawn at levels 1 to 3.
    /// </summary>
    public GameObject QuestionDivision2;
    public GameObject QuestionDivision3;
    public GameObject QuestionDivision4;
    public GameObject QuestionDivision6;
    public GameObject QuestionDivision8;

    /// <summary>
    /// Shapes for the correct-answer card, drawn from the answer field.
    /// </summary>
    public GameObject OneDivision2;
    public GameObject OneDivision3;
    public GameObject OneDivision4;
    public GameObject OneDivision6;
    public GameObject OneDivision8;

    /// <summary>
    /// Shapes for the card drawn from answer_option_1.
    /// </summary>
    public GameObject TwoDivision2;
    public GameObject TwoDivision3;
    public GameObject TwoDivision4;
    public GameObject TwoDivision6;
    public GameObject TwoDivision8;

    /// <summary>
    /// Shapes for the card drawn from answer_option_2.
    /// </summary>
    public GameObject ThreeDivision2;
    public GameObject ThreeDivision3;
    public GameObject ThreeDivision4;
    public GameObject ThreeDivision6;
    public GameObject ThreeDivision8;

    /// <summary>
    /// Shapes for the card drawn from answer_option_3.
    /// </summary>
    public GameObject FourDivision2;
    public GameObject FourDivision3;
    public GameObject FourDivision4;
    public GameObject FourDivision6;
    public GameObject FourDivision8;

    /// <summary>
    /// Segments of each question shape, in painting order. At level 1, index 0 is filled first.
    /// Each list needs at least as many sprites as its denominator, because the drawing code
    /// indexes up to denominator minus one.
    /// </summary>
    public List<UI2DSprite> QuestionDivision2list = new List<UI2DSprite>();
    public List<UI2DSprite> QuestionDivision3list = new List<UI2DSprite>();
    public List<UI2DSprite> QuestionDivision4list = new List<UI2DSprite>();
    public List<UI2DSprite> QuestionDivision6list = new List<UI2DSprite>();
    public List<UI2DSprite> QuestionDivision8list = new List<UI2DSprite>();

    /// <summary>
    /// Segment lists for the correct-answer card. They follow the same ordering and length rules as
    /// the question lists.
    /// </summary>
    public List<UI2DSprite> OneDivision2list = new List<UI2DSprite>();
    public List<UI2DSprite> OneDivision3list = new List<UI2DSprite>();
    public List<UI2DSprite> OneDivision4list = new List<UI2DSprite>();
    public List<UI2DSprite> OneDivision6list = new List<UI2DSprite>();
    public List<UI2DSprite> OneDivision8list = new List<UI2DSprite>();

    /// <summary>
    /// Segment lists for the answer_option_1 card.
    /// </summary>
    public List<UI2DSprite> TwoDivision2list = new List<UI2DSprite>();
    public List<UI2DSprite> TwoDivision3list = new List<UI2DSprite>();
    public List<UI2DSprite> TwoDivision4list = new List<UI2DSprite>();
    public List<UI2DSprite> TwoDivision6list = new List<UI2DSprite>();
    public List<UI2DSprite> TwoDivision8list = new List<UI2DSprite>();

    /// <summary>
    /// Segment lists for the answer_option_2 card.
    /// </summary>
    public List<UI2DSprite> ThreeDivision2list = new List<UI2DSprite>();
    public List<UI2DSprite> ThreeDivision3list = new List<UI2DSprite>();
    public List<UI2DSprite> ThreeDivision4list = new List<UI2DSprite>();
    public List<UI2DSprite> ThreeDivision6list = new List<UI2DSprite>();
    public List<UI2DSprite> ThreeDivision8list = new List<UI2DSprite>();

    /// <summary>
    /// Segment lists for the answer_option_3 card.
    /// </summary>
    public List<UI2DSprite> FourDivision2list = new List<UI2DSprite>();
    public List<UI2DSprite> FourDivision3list = new List<UI2DSprite>();
    public List<UI2DSprite> FourDivision4list = new List<UI2DSprite>();
    public List<UI2DSprite> FourDivision6list = new List<UI2DSprite>();
    public List<UI2DSprite> FourDivision8list = new List<UI2DSprite>();

    /// <summary>
    /// Fraction bars under the numerator labels of the four cards and the question. They are
    /// switched on only when a fraction, rather than a whole number, is printed as text.
    /// </summary>
    public GameObject divline1;
    public GameObject divline2;
    public GameObject divline3;
    public GameObject divline4;
    public GameObject divlinequestion;

    /// <summary>
    /// The four answer cards. drag1 carries the answer field, and its position alone decides
    /// correctness. defaultpos records the tray slot each card is dealt into for the current
    /// question.
    /// </summary>
    public BalancingDrag_AL drag1;
    public BalancingDrag_AL drag2;
    public BalancingDrag_AL drag3;
    public BalancingDrag_AL drag4;
    
    /// <summary>
    /// Sprites on the correct card. They are set back to white on every new question and turned red
    /// after a wrong tutorial answer.
    /// </summary>
    public List<UI2DSprite> drag1allfraction = new List<UI2DSprite>();
    
    /// <summary>
    /// Numerator labels used at levels 3 to 5. answer1 shows answer, and answer2 to answer4 show
    /// options 1 to 3.
    /// </summary>
    public UILabel answer1numer;
    public UILabel answer2numer;
    public UILabel answer3numer;
    public UILabel answer4numer;
    /// <summary>
    /// Numerator of the question at levels 4 and 5. Its x position is also the x used for all four
    /// answer numerators.
    /// </summary>
    public UILabel questionnumer;

    /// <summary>
    /// Denominator labels matching the numerator labels above. They stay empty for whole numbers.
    /// </summary>
    public UILabel answer1denom;
    public UILabel answer2denom;
    public UILabel answer3denom;
    public UILabel answer4denom;
    public UILabel questiondenom;

    /// <summary>
    /// Animators for the performer, the spotlight and the audience. InitializeQuestion returns each
    /// one to an idle state, and the submit coroutines play success or failure states on them by
    /// name.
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
    /// Scale tweens on the cards. They are enabled while a question is open, and disabled with
    /// their scale forced back to 1 once an answer is submitted.
    /// </summary>
    public TweenScale twscale1;
    public TweenScale twscale2;
    public TweenScale twscale3;
    public TweenScale twscale4;

    /// <summary>
    /// Rewound and enabled after a wrong tutorial answer, to draw attention to the correct card.
    /// </summary>
    public TweenAlpha correctanswerblink;

    /// <summary>
    /// Hidden when a question is drawn and shown once an answer is submitted.
    /// </summary>
    public GameObject characterspotlight;
    /// <summary>
    /// Parent that twscale1's object is moved under after a wrong tutorial answer.
    /// </summary>
    public GameObject ringleadertext;

    public int answer;
    /// <summary>
    /// On a wrong answer in normal play, this value is recorded as the user's answer, or the option
    /// fraction it maps to is recorded instead.
    /// </summary>
    public string postanswer;

    /// <summary>
    /// Scratch values shared by every shuffle in InitializeQuestion. First rand1 to rand4 hold a
    /// permutation of 1 to 4 for the card slots, then rand1 to rand7 hold distinct segment indices
    /// for each shape, so each use overwrites the previous one.
    /// </summary>
    int rand1;
    int rand2;
    int rand3;
    int rand4;
    int rand5;
    int rand6;
    int rand7;

    /// <summary>
    /// Panel that slides in from the right and out to the left after a wrong answer in normal play.
    /// </summary>
    public CorrectAnswerDisplay correctAnsDisplay;
    /// <summary>
    /// Layout that drag1 and stickquestion are moved into after a wrong answer. InitializeQuestion
    /// moves both back.
    /// </summary>
    public GameObject showcorrectparent;
    /// <summary>
    /// Question display, placed at local (-215,0,0) under stickquestionparent. This mirrors the x =
    /// 215 point that drag1 must reach to count as correct.
    /// </summary>
    public GameObject stickquestion;
    public GameObject stickquestionparent;

    /// <summary>
    /// Text of the fraction in the correct-answer display. The end of InitializeQuestion fills
    /// either the numerator and denominator or the whole-number label.
    /// </summary>
    public UILabel showcorrecrtdenom;
    public UILabel showcorrectdnumer;
    public UILabel showcorrectdivider;
    /// <summary>
    /// Used instead of the numerator and denominator when the question is a single character.
    /// </summary>
    public UILabel showcorrectwhole;

    /// <summary>
    /// Hint object that Update shows after a period without a submission.
    /// </summary>
    public GameObject hand;
    /// <summary>
    /// Seconds since the question started or the hand last appeared. It returns to 0 in both cases.
    /// </summary>
    public float handtimer;
    /// <summary>
    /// Gates the hint timer in Update. It is true from the moment a question is drawn until an
    /// answer is submitted.
    /// </summary>
    public bool handbool;

    public BoxCollider2D submitcollider;
    public BoxCollider2D resetcollider;
    /// <summary>
    /// Switched off and then on in the tutorial, so that it runs again from its enabled state
    /// between steps.
    /// </summary>
    public GameObject transition;
    /// <summary>
    /// Shown when the tutorial is passed or its steps run out.
    /// </summary>
    public GameObject tutorialsuccess;

    /// <summary>
    /// Set to true by both submit coroutines once they start judging an answer.
    /// </summary>
    public bool submit = false;
    public bool input = false;

    /// <summary>
    /// Set after a wrong tutorial answer has been shown and the question rebuilt.
    /// </summary>
    public bool playedtutorial = false;

    Vector3 submittextup;
    Vector3 resettextup;
    /// <summary>
    /// Colour for filled segments, (1,1,1,1). Unity converts the Vector4 to Color when it is
    /// assigned to a sprite.
    /// </summary>
    Vector4 white;
    /// <summary>
    /// Colour for unfilled segments, (0.235,0.235,0.235,1). The red-marking step in the tutorial
    /// tells filled from unfilled by checking for an exact 1 in each channel.
    /// </summary>
    Vector4 dark;

    public float timer = 0f;
    public float timelimit = 0f;

    /// <summary>
    /// Scratch array reused by every fraction parse. Each Split replaces it, so its contents hold
    /// only for the block right after that Split.
    /// </summary>
    string[] split;
    #endregion

    #region Override Methods
    /// <summary>
    /// Parses the whole response. In adaptive mode it also gives the manager the data and a map
    /// from each difficulty level to its number of questions.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString) {
        // Newtonsoft maps the JSON property names directly onto the lowercase members of the
        // nested classes above.
        questionData = JsonConvert.DeserializeObject<JsonResponse_P209>(jsonString);
        
        // In normal mode, nothing beyond storing questionData is needed.
        if(GameSetting.IsAdaptiveLearningMode()) {
            if(AdaptiveLearningManager.Instance.GetIsOnline()) {
                // Online setup receives the deserialized data and the total game time before the
                // counts below are sent.
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            }
            // Built for every adaptive run, online or not. For groups "1" holding 5 questions and
            // "2" holding 3, the map becomes {1:5, 2:3}.
            Dictionary<int, int> unformattedQuestionList = new Dictionary<int, int>();
            int totalDifficultyLevels1 = questionData.data.all_questions.Count;
            for(int i1 = 0; i1 < totalDifficultyLevels1; i1++) {
                // int.Parse throws on text that is not an integer, and Dictionary.Add throws if
                // two groups share a level, so each group's difficulty must be a unique integer
                // string.
                unformattedQuestionList.Add(int.Parse(questionData.data.all_questions[i1].difficulty), questionData.data.all_questions[i1].questions.Count);
            }
            // The manager gets the counts only after every group has been added.
            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(unformattedQuestionList);
        }    
    }

    // Get the questions of a difficulty level in Adaptive Learning mode
    private List<ResponseQuestion_P209> GetQuestions(string difficulty) {
        // Linear scan that returns the first group whose difficulty text matches exactly, so level
        // 3 must be stored as "3" and not as "03".
        int totalDifficultyLevels = questionData.data.all_questions.Count;
        for(int i = 0; i < totalDifficultyLevels; i++) {
            if(questionData.data.all_questions[i].difficulty == difficulty) {
                return questionData.data.all_questions[i].questions;
            }
        }
        // Reached when no group matches the requested level.
        return null;
    }

    /// <summary>
    /// Lets the base class read the response data, so it is only meaningful after
    /// DeserializeObjectFromJson has run.
    /// </summary>
    protected override ResponseData GetQuestionResponseData() {
        return questionData.data;
    }

    /// <summary>
    /// Chooses where the current question comes from. In tutorial status it is a fixed question;
    /// otherwise dummy data if useDummyData is set, else the flat list in normal mode, else the
    /// adaptive group for the manager's current level.
    /// </summary>
    protected ResponseQuestion_P209 GetCurrentQuestion() {
        // The tutorial check comes first, so the tutorial always shows the built-in question even
        // when dummy or server data is loaded.
        if(GetCurrentGameStatus() != GameStatus.TUTORIAL) {
            // With dummy data on, the game mode is not consulted at all.
            if(!useDummyData) {
                if(GameSetting.IsNormalGameMode()) {
                    // Normal mode indexes the flat list with the base class's running question
                    // index.
                    return questionData.data.questions[GetCurrentQuestionIndex()];
                } else if(GameSetting.IsAdaptiveLearningMode()) {
                    // Adaptive mode takes both the level and the index from the manager, so the
                    // base index plays no part. For example, level 2 with index 1 gives the second
                    // question of group "2".
                    int currentDifficultyLevel = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    List<ResponseQuestion_P209> questionList = GetQuestions(currentDifficultyLevel.ToString());
                    int questionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    return questionList[questionIndex];
                }
            } else {
                // Dummy data is indexed by the same base index as normal mode.
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
        }
        // Reached in the tutorial, and also when neither game mode applies. A new object is built
        // on every call, and 1/2 matched by 2/4 is the question every tutorial run uses.
        return new ResponseQuestion_P209 { question = "1/2", answer = "2/4", answer_option_1 = "3/8", answer_option_2 = "5/6", answer_option_3 = "2/3", difficulty = "1" };
    }

    /// <summary>
    /// Starts the music, sets the two segment colours and hides the hint. InitializeQuestion paints
    /// segments with white and dark, so these colours have to be set before it runs.
    /// </summary>
    protected override void OnStart() {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
         

        // Until this assignment runs, both colour fields hold all-zero vectors.
        white = new Vector4(1,1,1,1);
        dark = new Vector4(0.235f, 0.235f, 0.235f, 1);
        // The hint stays hidden until Update's timer shows it.
        hand.SetActive(false);
        // Initializes the scene's voice-over bundle manager.
        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
    }

    /// <summary>
    /// In adaptive mode, both manager callbacks point at InitializeQuestion, so a new question and
    /// a replay rebuild the whole display in the same way.
    /// </summary>
    protected override void SetUpGame() {
        if(GameSetting.IsAdaptiveLearningMode()) {
            // When Adaptive Learning wants us to initialize question
            AdaptiveLearningManager.Instance.onQuestionInitialized = this.InitializeQuestion;
            // When Adaptive Learning wants us to replay question (with different settings)
            AdaptiveLearningManager.Instance.onQuestionReplayed = this.InitializeQuestion;
        }
    }

    /// <summary>
    /// No extra work is needed once the JSON is parsed.
    /// </summary>
    protected override void OnJsonDataDeserialized() { }

    /// <summary>
    /// Each game start draws the current question.
    /// </summary>
    protected override void OnGameStarted() { InitializeQuestion(); }

    /// <summary>
    /// Nothing is cleaned up when the game ends.
    /// </summary>
    protected override void OnGameEnded() { }
    #endregion

    #region Public Methods
    /// <summary>
    /// Resets everything left by the previous question, deals the cards into tray slots, then draws
    /// the question and answers for the adaptive manager's current level. Level 1 uses ordered
    /// shading everywhere, level 2 random shading everywhere, level 3 random question shading with
    /// numeric cards, and levels 4 and 5 numbers only. It finishes by filling the correct-answer
    /// display, restarting the hint timer and, in adaptive mode, telling the manager the question
    /// is ready.
    /// </summary>
    protected override void InitializeQuestion() {
        // Fetched once and used by every branch below. In the tutorial it is the fixed 1/2
        // question.
        ResponseQuestion_P209 _currentQuestion = GetCurrentQuestion();
        // Idle states undo the success or failure animations played by the previous submission.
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

        // Cards go back under their own parents, because a wrong answer moves drag1 under
        // showcorrectparent.
        drag1.transform.SetParent(drag1.defaultparent.transform);
        drag2.transform.SetParent(drag2.defaultparent.transform);
        drag3.transform.SetParent(drag3.defaultparent.transform);
        drag4.transform.SetParent(drag4.defaultparent.transform);

        // The question display returns from the wrong-answer layout, where it sat at (-220,-160)
        // scaled to 1.2.
        stickquestion.transform.SetParent(stickquestionparent.transform);
        stickquestion.transform.localPosition = new Vector3(-215,0,0);
        stickquestion.transform.localScale = new Vector3(1,1,1);
        
        // Numerators return to y 24, the height used for fractions; the level 4 and 5 branch moves
        // them to -7 for whole numbers. Taking questionnumer's x keeps all five numerators in one
        // column.
        answer1numer.transform.localPosition = new Vector3(questionnumer.transform.localPosition.x, 24, 0);
        answer2numer.transform.localPosition = new Vector3(questionnumer.transform.localPosition.x, 24, 0);
        answer3numer.transform.localPosition = new Vector3(questionnumer.transform.localPosition.x, 24, 0);
        answer4numer.transform.localPosition = new Vector3(questionnumer.transform.localPosition.x, 24, 0);


        // Clears any rotation left on the tweened card objects.
        twscale1.gameObject.transform.localRotation = Quaternion.Euler(0, 0, 0);
        twscale2.gameObject.transform.localRotation = Quaternion.Euler(0, 0, 0);
        twscale3.gameObject.transform.localRotation = Quaternion.Euler(0, 0, 0);
        twscale4.gameObject.transform.localRotation = Quaternion.Euler(0, 0, 0);

        // Every question shape and fraction bar starts hidden, and every label empty. Each level
        // branch turns on only what it uses.
        QuestionDivision2.SetActive(false);
        QuestionDivision3.SetActive(false);
        QuestionDivision4.SetActive(false);
        QuestionDivision6.SetActive(false);
        QuestionDivision8.SetActive(false);

        divline1.SetActive(false);
        divline2.SetActive(false);
        divline3.SetActive(false);
        divline4.SetActive(false);
        divlinequestion.SetActive(false);

        // Clearing the question labels here also affects the correct-answer display at the end of
        // this method, which copies them.
        questiondenom.text = "";
        questionnumer.text = "";
        answer1denom.text = "";
        answer1numer.text = "";
        answer2denom.text = "";
        answer2numer.text = "";
        answer3denom.text = "";
        answer3numer.text = "";
        answer4denom.text = "";
        answer4numer.text = "";

        // Sets the correct card's sprites back to white, undoing the red that a wrong tutorial
        // answer paints onto them.
        foreach(UI2DSprite dragallfraction in drag1allfraction)
        {
            dragallfraction.color = new Vector4(1,1,1,1);
        }
        
        // rand1 to rand4 become a random ordering of 1 to 4. Random.Range(1,5) returns 1 to 4, and
        // each later draw repeats until it differs from every earlier one. The last loop ends only
        // when it hits the single value still unused.
        rand1 = Random.Range(1,5);

        do
        {
            rand2 = Random.Range(1,5);
        }while(rand1 == rand2);

        do
        {
            rand3 = Random.Range(1,5);
        }while(rand3 == rand1 || rand3 == rand2);

        do
        {
            rand4 = Random.Range(1,5);
        }while(rand4 == rand1 || rand4 == rand2 || rand4 == rand3);

        // Cards reappear at full scale, because submission hides any card left in the tray.
        drag1.transform.localScale = new Vector3(1,1,1);
        drag2.transform.localScale = new Vector3(1,1,1);
        drag3.transform.localScale = new Vector3(1,1,1);
        drag4.transform.localScale = new Vector3(1,1,1);
        drag1.gameObject.SetActive(true);
        drag2.gameObject.SetActive(true);
        drag3.gameObject.SetActive(true);
        drag4.gameObject.SetActive(true);
        
        
        // darkenBG and the spotlight belong to the submission view. The card tweens are switched
        // back on for the new question.
        darkenBG.SetActive(false);
        characterspotlight.SetActive(false);
        twscale1.enabled = true;
        twscale2.enabled = true;
        twscale3.enabled = true;
        twscale4.enabled = true;

        // Tray slot k receives the card numbered randk: x is -300, -100, 100 and 300 at y -661.
        // For example, rand1=3, rand2=1, rand3=4 and rand4=2 place drag3, drag1, drag4 and drag2
        // from left to right.
        if(rand1 == 1)
        {
            drag1.transform.localPosition = new Vector3(-300,-661,0);
            // defaultpos records the same slot as the card's home position for this question.
            drag1.defaultpos = new Vector3(-300,-661,0);
        }

        if(rand1 == 2)
        {
            drag2.transform.localPosition = new Vector3(-300,-661,0);
            drag2.defaultpos = new Vector3(-300,-661,0);
        }

        if(rand1 == 3)
        {
            drag3.transform.localPosition = new Vector3(-300,-661,0);
            drag3.defaultpos = new Vector3(-300,-661,0);
        }

        if(rand1 == 4)
        {
            drag4.transform.localPosition = new Vector3(-300,-661,0);
            drag4.defaultpos = new Vector3(-300,-661,0);
        }

        // Second slot, x -100, goes to the card named by rand2.
        if(rand2 == 1)
        {
            drag1.transform.localPosition = new Vector3(-100,-661,0);
            drag1.defaultpos = new Vector3(-100,-661,0);
        }

        if(rand2 == 2)
        {
            drag2.transform.localPosition = new Vector3(-100,-661,0);
            drag2.defaultpos = new Vector3(-100,-661,0);
        }

        if(rand2 == 3)
        {
            drag3.transform.localPosition = new Vector3(-100,-661,0);
            drag3.defaultpos = new Vector3(-100,-661,0);
        }

        if(rand2 == 4)
        {
            drag4.transform.localPosition = new Vector3(-100,-661,0);
            drag4.defaultpos = new Vector3(-100,-661,0);
        }

        // Third slot, x 100, goes to the card named by rand3.
        if(rand3 == 1)
        {
            drag1.transform.localPosition = new Vector3(100,-661,0);
            drag1.defaultpos = new Vector3(100,-661,0);
        }

        if(rand3 == 2)
        {
            drag2.transform.localPosition = new Vector3(100,-661,0);
            drag2.defaultpos = new Vector3(100,-661,0);
        }

        if(rand3 == 3)
        {
            drag3.transform.localPosition = new Vector3(100,-661,0);
            drag3.defaultpos = new Vector3(100,-661,0);
        }

        if(rand3 == 4)
        {
            drag4.transform.localPosition = new Vector3(100,-661,0);
            drag4.defaultpos = new Vector3(100,-661,0);
        }

        // Fourth slot, x 300, goes to the card named by rand4.
        if(rand4 == 1)
        {
            drag1.transform.localPosition = new Vector3(300,-661,0);
            drag1.defaultpos = new Vector3(300,-661,0);
        }

        if(rand4 == 2)
        {
            drag2.transform.localPosition = new Vector3(300,-661,0);
            drag2.defaultpos = new Vector3(300,-661,0);
        }

        if(rand4 == 3)
        {
            drag3.transform.localPosition = new Vector3(300,-661,0);
            drag3.defaultpos = new Vector3(300,-661,0);
        }

        if(rand4 == 4)
        {
            drag4.transform.localPosition = new Vector3(300,-661,0);
            drag4.defaultpos = new Vector3(300,-661,0);
        }


        // Writes a marker to the Unity console each time a question is drawn.
        Debug.Log("gg");
        // Show Question Animation

        StartCoroutine(RunAnimationOfInitializingQuestion());
        
        // Outside the tutorial, every tutorial pointer is hidden. During the tutorial,
        // GoToNextTutorialStep controls them.
        if(GetCurrentGameStatus() != GameStatus.TUTORIAL) {
            tutorialitem1.SetActive(false);
            tutorialitem2_1.SetActive(false);
            tutorialitem2_2.SetActive(false);
            tutorialitem2_3.SetActive(false);
            tutorialitem2_4.SetActive(false);
        }

        //Custom Question Replacer
        if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 1)
        {
            // Level 1 uses ordered shading. Splitting on space and slash turns "3/8" into
            // ["3","8"]; only the first character of each part is read, so "3" is the numerator
            // and "8" picks the shape.
            split = _currentQuestion.question.Split(new char[]{' ','/'});
            // These labels are written again by the end of this method.
            showcorrecrtdenom.text = split[1][0].ToString();
            showcorrectdnumer.text = split[0][0].ToString();
        
            QuestionDivision2.SetActive(false);
            QuestionDivision3.SetActive(false);
            QuestionDivision4.SetActive(false);
            QuestionDivision6.SetActive(false);
            QuestionDivision8.SetActive(false);

            Debug.Log(split[1][0]);

            // Denominator 2 shows the two-segment shape. Only numerator 1 is painted: the first
            // segment white and the second dark.
            if (split[1][0].ToString() == "2")
            {
                QuestionDivision2.SetActive(true);
                if(split[0][0].ToString() == "1")
                {
                    QuestionDivision2list[0].color = white;
                    QuestionDivision2list[1].color = dark;
                }
            }

            // Other denominators first turn every segment dark, then whiten the first n. For
            // example, "2/3" activates QuestionDivision3 with segments 0 and 1 white and segment 2
            // dark.
            if (split[1][0].ToString() == "3")
            {
                QuestionDivision3.SetActive(true);
                QuestionDivision3list[0].color = dark;
                QuestionDivision3list[1].color = dark;
                QuestionDivision3list[2].color = dark;
                if(split[0][0].ToString() == "1")
                {
                    QuestionDivision3list[0].color = white;
                }

                if(split[0][0].ToString() == "2")
                {
                    QuestionDivision3list[0].color = white;
                    QuestionDivision3list[1].color = white;
                }
            }

            // Denominator 4: numerators 1 to 3 fill that many segments starting at index 0.
            if (split[1][0].ToString() == "4")
            {
                QuestionDivision4.SetActive(true);
                QuestionDivision4list[0].color = dark;
                QuestionDivision4list[1].color = dark;
                QuestionDivision4list[2].color = dark;
                QuestionDivision4list[3].color = dark;

                if(split[0][0].ToString() == "1")
                {
                    QuestionDivision4list[0].color = white;
                }

                if(split[0][0].ToString() == "2")
                {
                    QuestionDivision4list[0].color = white;
                    QuestionDivision4list[1].color = white;
                }

                if(split[0][0].ToString() == "3")
                {
                    QuestionDivision4list[0].color = white;
                    QuestionDivision4list[1].color = white;
                    QuestionDivision4list[2].color = white;
                }
            }

            // Denominator 6: numerators 1 to 5 fill from index 0, so "4/6" leaves segments 4 and 5
            // dark.
            if (split[1][0].ToString() == "6")
            {
                QuestionDivision6.SetActive(true);
                QuestionDivision6list[0].color = dark;
                QuestionDivision6list[1].color = dark;
                QuestionDivision6list[2].color = dark;
                QuestionDivision6list[3].color = dark;
                QuestionDivision6list[4].color = dark;
                QuestionDivision6list[5].color = dark;
                if(split[0][0].ToString() == "1")
                {
                    QuestionDivision6list[0].color = white;
                }

                if(split[0][0].ToString() == "2")
                {
                    QuestionDivision6list[0].color = white;
                    QuestionDivision6list[1].color = white;
                }

                if(split[0][0].ToString() == "3")
                {
                    QuestionDivision6list[0].color = white;
                    QuestionDivision6list[1].color = white;
                    QuestionDivision6list[2].color = white;
                }

                if(split[0][0].ToString() == "4")
                {
                    QuestionDivision6list[0].color = white;
                    QuestionDivision6list[1].color = white;
                    QuestionDivision6list[2].color = white;
                    QuestionDivision6list[3].color = white;
                }

                if(split[0][0].ToString() == "5")
                {
                    QuestionDivision6list[0].color = white;
                    QuestionDivision6list[1].color = white;
                    QuestionDivision6list[2].color = white;
                    QuestionDivision6list[3].color = white;
                    QuestionDivision6list[4].color = white;
                }
            }

            // Denominator 8 needs eight sprites in QuestionDivision8list. Numerators 1 to 7 fill
            // from index 0, so "5/8" leaves indices 5 to 7 dark.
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
                if(split[0][0].ToString() == "1")
                {
                    QuestionDivision8list[0].color = white;
                }

                if(split[0][0].ToString() == "2")
                {
                    QuestionDivision8list[0].color = white;
                    QuestionDivision8list[1].color = white;
                }

                if(split[0][0].ToString() == "3")
                {
                    QuestionDivision8list[0].color = white;
                    QuestionDivision8list[1].color = white;
                    QuestionDivision8list[2].color = white;
                }

                if(split[0][0].ToString() == "4")
                {
                    QuestionDivision8list[0].color = white;
                    QuestionDivision8list[1].color = white;
                    QuestionDivision8list[2].color = white;
                    QuestionDivision8list[3].color = white;
                }

                if(split[0][0].ToString() == "5")
                {
                    QuestionDivision8list[0].color = white;
                    QuestionDivision8list[1].color = white;
                    QuestionDivision8list[2].color = white;
                    QuestionDivision8list[3].color = white;
                    QuestionDivision8list[4].color = white;
                }

                if(split[0][0].ToString() == "6")
                {
                    QuestionDivision8list[0].color = white;
                    QuestionDivision8list[1].color = white;
                    QuestionDivision8list[2].color = white;
                    QuestionDivision8list[3].color = white;
                    QuestionDivision8list[4].color = white;
                    QuestionDivision8list[5].color = white;
                }

                if(split[0][0].ToString() == "7")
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

            // The correct answer is drawn on the One shapes by the same rules. With the tutorial's
            // 2/4, OneDivision4 shows segments 0 and 1 white and segments 2 and 3 dark.
            split = _currentQuestion.answer.Split(new char[]{' ','/'});
            OneDivision2.SetActive(false);
            OneDivision3.SetActive(false);
            OneDivision4.SetActive(false);
            OneDivision6.SetActive(false);
            OneDivision8.SetActive(false);

            // The answer shapes are also hidden here before one is chosen, because the top of the
            // method resets only the question shapes.
            if (split[1][0].ToString() == "2")
            {
                OneDivision2.SetActive(true);
                if(split[0][0].ToString() == "1")
                {
                    OneDivision2list[0].color = white;
                    OneDivision2list[1].color = dark;
                }
            }

            if (split[1][0].ToString() == "3")
            {
                OneDivision3.SetActive(true);
                OneDivision3list[0].color = dark;
                OneDivision3list[1].color = dark;
                OneDivision3list[2].color = dark;
                if(split[0][0].ToString() == "1")
                {
                    OneDivision3list[0].color = white;
                }

                if(split[0][0].ToString() == "2")
                {
                    OneDivision3list[0].color = white;
                    OneDivision3list[1].color = white;
                }
            }

            if (split[1][0].ToString() == "4")
            {
                OneDivision4.SetActive(true);
                OneDivision4list[0].color = dark;
                OneDivision4list[1].color = dark;
                OneDivision4list[2].color = dark;
                OneDivision4list[3].color = dark;

                if(split[0][0].ToString() == "1")
                {
                    OneDivision4list[0].color = white;
                }

                if(split[0][0].ToString() == "2")
                {
                    OneDivision4list[0].color = white;
                    OneDivision4list[1].color = white;
                }

                if(split[0][0].ToString() == "3")
                {
                    OneDivision4list[0].color = white;
                    OneDivision4list[1].color = white;
                    OneDivision4list[2].color = white;
                }
            }

            if (split[1][0].ToString() == "6")
            {
                OneDivision6.SetActive(true);
                OneDivision6list[0].color = dark;
                OneDivision6list[1].color = dark;
                OneDivision6list[2].color = dark;
                OneDivision6list[3].color = dark;
                OneDivision6list[4].color = dark;
                OneDivision6list[5].color = dark;
                if(split[0][0].ToString() == "1")
                {
                    OneDivision6list[0].color = white;
                }

                if(split[0][0].ToString() == "2")
                {
                    OneDivision6list[0].color = white;
                    OneDivision6list[1].color = white;
                }

                if(split[0][0].ToString() == "3")
                {
                    OneDivision6list[0].color = white;
                    OneDivision6list[1].color = white;
                    OneDivision6list[2].color = white;
                }

                if(split[0][0].ToString() == "4")
                {
                    OneDivision6list[0].color = white;
                    OneDivision6list[1].color = white;
                    OneDivision6list[2].color = white;
                    OneDivision6list[3].color = white;
                }

                if(split[0][0].ToString() == "5")
                {
                    OneDivision6list[0].color = white;
                    OneDivision6list[1].color = white;
                    OneDivision6list[2].color = white;
                    OneDivision6list[3].color = white;
                    OneDivision6list[4].color = white;
                }
            }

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
                if(split[0][0].ToString() == "1")
                {
                    OneDivision8list[0].color = white;
                }

                if(split[0][0].ToString() == "2")
                {
                    OneDivision8list[0].color = white;
                    OneDivision8list[1].color = white;
                }

                if(split[0][0].ToString() == "3")
                {
                    OneDivision8list[0].color = white;
                    OneDivision8list[1].color = white;
                    OneDivision8list[2].color = white;
                }

                if(split[0][0].ToString() == "4")
                {
                    OneDivision8list[0].color = white;
                    OneDivision8list[1].color = white;
                    OneDivision8list[2].color = white;
                    OneDivision8list[3].color = white;
                }

                if(split[0][0].ToString() == "5")
                {
                    OneDivision8list[0].color = white;
                    OneDivision8list[1].color = white;
                    OneDivision8list[2].color = white;
                    OneDivision8list[3].color = white;
                    OneDivision8list[4].color = white;
                }

                if(split[0][0].ToString() == "6")
                {
                    OneDivision8list[0].color = white;
                    OneDivision8list[1].color = white;
                    OneDivision8list[2].color = white;
                    OneDivision8list[3].color = white;
                    OneDivision8list[4].color = white;
                    OneDivision8list[5].color = white;
                }

                if(split[0][0].ToString() == "7")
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

            // answer_option_1 is drawn on the Two shapes by the same rules. With the tutorial's
            // 3/8, TwoDivision8 shows segments 0 to 2 white.
            split = _currentQuestion.answer_option_1.Split(new char[]{' ','/'});
            TwoDivision2.SetActive(false);
            TwoDivision3.SetActive(false);
            TwoDivision4.SetActive(false);
            TwoDivision6.SetActive(false);
            TwoDivision8.SetActive(false);

            if (split[1][0].ToString() == "2")
            {
                TwoDivision2.SetActive(true);
                if(split[0][0].ToString() == "1")
                {
                    TwoDivision2list[0].color = white;
                    TwoDivision2list[1].color = dark;
                }
            }

            if (split[1][0].ToString() == "3")
            {
                TwoDivision3.SetActive(true);
                TwoDivision3list[0].color = dark;
                TwoDivision3list[1].color = dark;
                TwoDivision3list[2].color = dark;
                if(split[0][0].ToString() == "1")
                {
                    TwoDivision3list[0].color = white;
                }

                if(split[0][0].ToString() == "2")
                {
                    TwoDivision3list[0].color = white;
                    TwoDivision3list[1].color = white;
                }
            }

            if (split[1][0].ToString() == "4")
            {
                TwoDivision4.SetActive(true);
                TwoDivision4list[0].color = dark;
                TwoDivision4list[1].color = dark;
                TwoDivision4list[2].color = dark;
                TwoDivision4list[3].color = dark;

                if(split[0][0].ToString() == "1")
                {
                    TwoDivision4list[0].color = white;
                }

                if(split[0][0].ToString() == "2")
                {
                    TwoDivision4list[0].color = white;
                    TwoDivision4list[1].color = white;
                }

                if(split[0][0].ToString() == "3")
                {
                    TwoDivision4list[0].color = white;
                    TwoDivision4list[1].color = white;
                    TwoDivision4list[2].color = white;
                }
            }

            if (split[1][0].ToString() == "6")
            {
                TwoDivision6.SetActive(true);
                TwoDivision6list[0].color = dark;
                TwoDivision6list[1].color = dark;
                TwoDivision6list[2].color = dark;
                TwoDivision6list[3].color = dark;
                TwoDivision6list[4].color = dark;
                TwoDivision6list[5].color = dark;
                if(split[0][0].ToString() == "1")
                {
                    TwoDivision6list[0].color = white;
                }

                if(split[0][0].ToString() == "2")
                {
                    TwoDivision6list[0].color = white;
                    TwoDivision6list[1].color = white;
                }

                if(split[0][0].ToString() == "3")
                {
                    TwoDivision6list[0].color = white;
                    TwoDivision6list[1].color = white;
                    TwoDivision6list[2].color = white;
                }

                if(split[0][0].ToString() == "4")
                {
                    TwoDivision6list[0].color = white;
                    TwoDivision6list[1].color = white;
                    TwoDivision6list[2].color = white;
                    TwoDivision6list[3].color = white;
                }

                if(split[0][0].ToString() == "5")
                {
                    TwoDivision6list[0].color = white;
                    TwoDivision6list[1].color = white;
                    TwoDivision6list[2].color = white;
                    TwoDivision6list[3].color = white;
                    TwoDivision6list[4].color = white;
                }
            }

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
                if(split[0][0].ToString() == "1")
                {
                    TwoDivision8list[0].color = white;
                }

                if(split[0][0].ToString() == "2")
                {
                    TwoDivision8list[0].color = white;
                    TwoDivision8list[1].color = white;
                }

                if(split[0][0].ToString() == "3")
                {
                    TwoDivision8list[0].color = white;
                    TwoDivision8list[1].color = white;
                    TwoDivision8list[2].color = white;
                }

                if(split[0][0].ToString() == "4")
                {
                    TwoDivision8list[0].color = white;
                    TwoDivision8list[1].color = white;
                    TwoDivision8list[2].color = white;
                    TwoDivision8list[3].color = white;
                }

                if(split[0][0].ToString() == "5")
                {
                    TwoDivision8list[0].color = white;
                    TwoDivision8list[1].color = white;
                    TwoDivision8list[2].color = white;
                    TwoDivision8list[3].color = white;
                    TwoDivision8list[4].color = white;
                }

                if(split[0][0].ToString() == "6")
                {
                    TwoDivision8list[0].color = white;
                    TwoDivision8list[1].color = white;
                    TwoDivision8list[2].color = white;
                    TwoDivision8list[3].color = white;
                    TwoDivision8list[4].color = white;
                    TwoDivision8list[5].color = white;
                }

                if(split[0][0].ToString() == "7")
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

            // answer_option_2 is drawn on the Three shapes. With the tutorial's 5/6,
            // ThreeDivision6 shows segments 0 to 4 white.
            split = _currentQuestion.answer_option_2.Split(new char[]{' ','/'});
            ThreeDivision2.SetActive(false);
            ThreeDivision3.SetActive(false);
            ThreeDivision4.SetActive(false);
            ThreeDivision6.SetActive(false);
            ThreeDivision8.SetActive(false);

            if (split[1][0].ToString() == "2")
            {
                ThreeDivision2.SetActive(true);
                if(split[0][0].ToString() == "1")
                {
                    ThreeDivision2list[0].color = white;
                    ThreeDivision2list[1].color = dark;
                }
            }

            if (split[1][0].ToString() == "3")
            {
                ThreeDivision3.SetActive(true);
                ThreeDivision3list[0].color = dark;
                ThreeDivision3list[1].color = dark;
                ThreeDivision3list[2].color = dark;
                if(split[0][0].ToString() == "1")
                {
                    ThreeDivision3list[0].color = white;
                }

                if(split[0][0].ToString() == "2")
                {
                    ThreeDivision3list[0].color = white;
                    ThreeDivision3list[1].color = white;
                }
            }

            if (split[1][0].ToString() == "4")
            {
                ThreeDivision4.SetActive(true);
                ThreeDivision4list[0].color = dark;
                ThreeDivision4list[1].color = dark;
                ThreeDivision4list[2].color = dark;
                ThreeDivision4list[3].color = dark;

                if(split[0][0].ToString() == "1")
                {
                    ThreeDivision4list[0].color = white;
                }

                if(split[0][0].ToString() == "2")
                {
                    ThreeDivision4list[0].color = white;
                    ThreeDivision4list[1].color = white;
                }

                if(split[0][0].ToString() == "3")
                {
                    ThreeDivision4list[0].color = white;
                    ThreeDivision4list[1].color = white;
                    ThreeDivision4list[2].color = white;
                }
            }

            if (split[1][0].ToString() == "6")
            {
                ThreeDivision6.SetActive(true);
                ThreeDivision6list[0].color = dark;
                ThreeDivision6list[1].color = dark;
                ThreeDivision6list[2].color = dark;
                ThreeDivision6list[3].color = dark;
                ThreeDivision6list[4].color = dark;
                ThreeDivision6list[5].color = dark;
                if(split[0][0].ToString() == "1")
                {
                    ThreeDivision6list[0].color = white;
                }

                if(split[0][0].ToString() == "2")
                {
                    ThreeDivision6list[0].color = white;
                    ThreeDivision6list[1].color = white;
                }

                if(split[0][0].ToString() == "3")
                {
                    ThreeDivision6list[0].color = white;
                    ThreeDivision6list[1].color = white;
                    ThreeDivision6list[2].color = white;
                }

                if(split[0][0].ToString() == "4")
                {
                    ThreeDivision6list[0].color = white;
                    ThreeDivision6list[1].color = white;
                    ThreeDivision6list[2].color = white;
                    ThreeDivision6list[3].color = white;
                }

                if(split[0][0].ToString() == "5")
                {
                    ThreeDivision6list[0].color = white;
                    ThreeDivision6list[1].color = white;
                    ThreeDivision6list[2].color = white;
                    ThreeDivision6list[3].color = white;
                    ThreeDivision6list[4].color = white;
                }
            }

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
                if(split[0][0].ToString() == "1")
                {
                    ThreeDivision8list[0].color = white;
                }

                if(split[0][0].ToString() == "2")
                {
                    ThreeDivision8list[0].color = white;
                    ThreeDivision8list[1].color = white;
                }

                if(split[0][0].ToString() == "3")
                {
                    ThreeDivision8list[0].color = white;
                    ThreeDivision8list[1].color = white;
                    ThreeDivision8list[2].color = white;
                }

                if(split[0][0].ToString() == "4")
                {
                    ThreeDivision8list[0].color = white;
                    ThreeDivision8list[1].color = white;
                    ThreeDivision8list[2].color = white;
                    ThreeDivision8list[3].color = white;
                }

                if(split[0][0].ToString() == "5")
                {
                    ThreeDivision8list[0].color = white;
                    ThreeDivision8list[1].color = white;
                    ThreeDivision8list[2].color = white;
                    ThreeDivision8list[3].color = white;
                    ThreeDivision8list[4].color = white;
                }

                if(split[0][0].ToString() == "6")
                {
                    ThreeDivision8list[0].color = white;
                    ThreeDivision8list[1].color = white;
                    ThreeDivision8list[2].color = white;
                    ThreeDivision8list[3].color = white;
                    ThreeDivision8list[4].color = white;
                    ThreeDivision8list[5].color = white;
                }

                if(split[0][0].ToString() == "7")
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

            // answer_option_3 is drawn on the Four shapes. With the tutorial's 2/3, FourDivision3
            // shows segments 0 and 1 white.
            split = _currentQuestion.answer_option_3.Split(new char[]{' ','/'});
            FourDivision2.SetActive(false);
            FourDivision3.SetActive(false);
            FourDivision4.SetActive(false);
            FourDivision6.SetActive(false);
            FourDivision8.SetActive(false);

            if (split[1][0].ToString() == "2")
            {
                FourDivision2.SetActive(true);
                if(split[0][0].ToString() == "1")
                {
                    FourDivision2list[0].color = white;
                    FourDivision2list[1].color = dark;
                }
            }

            if (split[1][0].ToString() == "3")
            {
                FourDivision3.SetActive(true);
                FourDivision3list[0].color = dark;
                FourDivision3list[1].color = dark;
                FourDivision3list[2].color = dark;
                if(split[0][0].ToString() == "1")
                {
                    FourDivision3list[0].color = white;
                }

                if(split[0][0].ToString() == "2")
                {
                    FourDivision3list[0].color = white;
                    FourDivision3list[1].color = white;
                }
            }

            if (split[1][0].ToString() == "4")
            {
                FourDivision4.SetActive(true);
                FourDivision4list[0].color = dark;
                FourDivision4list[1].color = dark;
                FourDivision4list[2].color = dark;
                FourDivision4list[3].color = dark;

                if(split[0][0].ToString() == "1")
                {
                    FourDivision4list[0].color = white;
                }

                if(split[0][0].ToString() == "2")
                {
                    FourDivision4list[0].color = white;
                    FourDivision4list[1].color = white;
                }

                if(split[0][0].ToString() == "3")
                {
                    FourDivision4list[0].color = white;
                    FourDivision4list[1].color = white;
                    FourDivision4list[2].color = white;
                }
            }

            if (split[1][0].ToString() == "6")
            {
                FourDivision6.SetActive(true);
                FourDivision6list[0].color = dark;
                FourDivision6list[1].color = dark;
                FourDivision6list[2].color = dark;
                FourDivision6list[3].color = dark;
                FourDivision6list[4].color = dark;
                FourDivision6list[5].color = dark;
                if(split[0][0].ToString() == "1")
                {
                    FourDivision6list[0].color = white;
                }

                if(split[0][0].ToString() == "2")
                {
                    FourDivision6list[0].color = white;
                    FourDivision6list[1].color = white;
                }

                if(split[0][0].ToString() == "3")
                {
                    FourDivision6list[0].color = white;
                    FourDivision6list[1].color = white;
                    FourDivision6list[2].color = white;
                }

                if(split[0][0].ToString() == "4")
                {
                    FourDivision6list[0].color = white;
                    FourDivision6list[1].color = white;
                    FourDivision6list[2].color = white;
                    FourDivision6list[3].color = white;
                }

                if(split[0][0].ToString() == "5")
                {
                    FourDivision6list[0].color = white;
                    FourDivision6list[1].color = white;
                    FourDivision6list[2].color = white;
                    FourDivision6list[3].color = white;
                    FourDivision6list[4].color = white;
                }
            }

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
                if(split[0][0].ToString() == "1")
                {
                    FourDivision8list[0].color = white;
                }

                if(split[0][0].ToString() == "2")
                {
                    FourDivision8list[0].color = white;
                    FourDivision8list[1].color = white;
                }

                if(split[0][0].ToString() == "3")
                {
                    FourDivision8list[0].color = white;
                    FourDivision8list[1].color = white;
                    FourDivision8list[2].color = white;
                }

                if(split[0][0].ToString() == "4")
                {
                    FourDivision8list[0].color = white;
                    FourDivision8list[1].color = white;
                    FourDivision8list[2].color = white;
                    FourDivision8list[3].color = white;
                }

                if(split[0][0].ToString() == "5")
                {
                    FourDivision8list[0].color = white;
                    FourDivision8list[1].color = white;
                    FourDivision8list[2].color = white;
                    FourDivision8list[3].color = white;
                    FourDivision8list[4].color = white;
                }

                if(split[0][0].ToString() == "6")
                {
                    FourDivision8list[0].color = white;
                    FourDivision8list[1].color = white;
                    FourDivision8list[2].color = white;
                    FourDivision8list[3].color = white;
                    FourDivision8list[4].color = white;
                    FourDivision8list[5].color = white;
                }

                if(split[0][0].ToString() == "7")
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

        // Levels 2 and 3 share the randomly shaded question further down. Level 2 also randomizes
        // the shading of all four answer shapes first.
        if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 2 || AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 3)
        {
            // Level 3 skips the answer shapes, because its branch below prints the cards as
            // numbers.
            if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 2)
            {
                // Level 2 correct card: the shape is chosen as at level 1, but the white segments
                // are random distinct indices, so the filled part is not always a contiguous run.
                split = _currentQuestion.answer.Split(new char[] {' ', '/'});
                OneDivision2.SetActive(false);
                OneDivision3.SetActive(false);
                OneDivision4.SetActive(false);
                OneDivision6.SetActive(false);
                OneDivision8.SetActive(false);

                if (split[1][0].ToString() == "2")
                {
                    // For denominator 2, rand1 is 0 or 1 and rand2 is the other. Both segments go
                    // dark, then numerator 1 whitens segment rand1.
                    rand1 = Random.Range(0, 2);
                    do
                    {
                        rand2 = Random.Range(0, 2);
                    } while (rand1 == rand2);

                    OneDivision2.SetActive(true);
                    OneDivision2list[0].color = dark;
                    OneDivision2list[1].color = dark;
                    if (split[0][0].ToString() == "1")
                    {
                        OneDivision2list[rand1].color = white;
                    }
                }

                if (split[1][0].ToString() == "3")
                {
                    // Three distinct indices in 0 to 2 are drawn by rejection. Numerator n whitens
                    // rand1 to randn, so with rand1=2 and rand2=0, "2/3" whitens segments 2 and 0.
                    rand1 = Random.Range(0, 3);
                    do
                    {
                        rand2 = Random.Range(0, 3);
                    } while (rand1 == rand2);

                    do
                    {
                        rand3 = Random.Range(0, 3);

                    } while (rand3 == rand1 || rand3 == rand2);

                    OneDivision3.SetActive(true);
                    OneDivision3list[0].color = dark;
                    OneDivision3list[1].color = dark;
                    OneDivision3list[2].color = dark;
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

                if (split[1][0].ToString() == "4")
                {
                    // Four distinct indices in 0 to 3. For "3/4", the segments at rand1, rand2 and
                    // rand3 turn white and only rand4 stays dark.
                    rand1 = Random.Range(0, 4);
                    do
                    {
                        rand2 = Random.Range(0, 4);
                    } while (rand1 == rand2);

                    do
                    {
                        rand3 = Random.Range(0, 4);

                    } while (rand3 == rand1 || rand3 == rand2);

                    do
                    {
                        rand4 = Random.Range(0, 4);

                    } while (rand4 == rand1 || rand4 == rand2 || rand4 == rand3);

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

                if (split[1][0].ToString() == "6")
                {
                    // Six draws in 0 to 5 give a full shuffle of the segment indices. Each loop
                    // ends once it draws a value not already taken, which gets slower as fewer
                    // values remain.
                    rand1 = Random.Range(0, 6);
                    do
                    {
                        rand2 = Random.Range(0, 6);
                    } while (rand1 == rand2);

                    do
                    {
                        rand3 = Random.Range(0, 6);
                    } while (rand3 == rand1 || rand3 == rand2);

                    do
                    {
                        rand4 = Random.Range(0, 6);
                    } while (rand4 == rand1 || rand4 == rand2 || rand4 == rand3);

                    do
                    {
                        rand5 = Random.Range(0, 6);
                    } while (rand5 == rand1 || rand5 == rand2 || rand5 == rand3 || rand5 == rand4);

                    do
                    {
                        rand6 = Random.Range(0, 6);
                    } while (rand6 == rand1 || rand6 == rand2 || rand6 == rand3 || rand6 == rand4 || rand6 == rand5);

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

                    if (split[0][0].ToString() == "5")
                    {
                        OneDivision6list[rand1].color = white;
                        OneDivision6list[rand2].color = white;
                        OneDivision6list[rand3].color = white;
                        OneDivision6list[rand4].color = white;
                        OneDivision6list[rand5].color = white;
                    }
                }

                if (split[1][0].ToString() == "8")
                {
                    // Seven distinct indices in 0 to 7 are enough for numerators up to 7. The
                    // eighth index is never drawn, so it stays dark.
                    rand1 = Random.Range(0, 8);
                    do
                    {
                        rand2 = Random.Range(0, 8);
                    } while (rand1 == rand2);

                    do
                    {
                        rand3 = Random.Range(0, 8);
                    } while (rand3 == rand1 || rand3 == rand2);

                    do
                    {
                        rand4 = Random.Range(0, 8);
                    } while (rand4 == rand1 || rand4 == rand2 || rand4 == rand3);

                    do
                    {
                        rand5 = Random.Range(0, 8);
                    } while (rand5 == rand1 || rand5 == rand2 || rand5 == rand3 || rand5 == rand4);

                    do
                    {
                        rand6 = Random.Range(0, 8);
                    } while (rand6 == rand1 || rand6 == rand2 || rand6 == rand3 || rand6 == rand4 || rand6 == rand5);

                    do
                    {
                        rand7 = Random.Range(0, 8);
                    } while (rand7 == rand1 || rand7 == rand2 || rand7 == rand3 || rand7 == rand4 || rand7 == rand5 ||
                             rand7 == rand6);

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

                // answer_option_1 on the Two shapes, using the same random-index scheme. The rand
                // fields are drawn afresh, so each card gets its own pattern.
                split = _currentQuestion.answer_option_1.Split(new char[] {' ', '/'});
                TwoDivision2.SetActive(false);
                TwoDivision3.SetActive(false);
                TwoDivision4.SetActive(false);
                TwoDivision6.SetActive(false);
                TwoDivision8.SetActive(false);

                // Denominator 2 for the second card: rand1 picks which of the two segments is
                // white when the numerator is 1.
                if (split[1][0].ToString() == "2")
                {
                    rand1 = Random.Range(0, 2);
                    do
                    {
                        rand2 = Random.Range(0, 2);
                    } while (rand1 == rand2);

                    TwoDivision2.SetActive(true);
                    TwoDivision2list[0].color = dark;
                    TwoDivision2list[1].color = dark;
                    if (split[0][0].ToString() == "1")
                    {
                        TwoDivision2list[rand1].color = white;
                    }
                }

                if (split[1][0].ToString() == "3")
                {
                    rand1 = Random.Range(0, 3);
                    do
                    {
                        rand2 = Random.Range(0, 3);
                    } while (rand1 == rand2);

                    do
                    {
                        rand3 = Random.Range(0, 3);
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

                // Denominator 4 for the second card: up to three of the four shuffled indices are
                // whitened.
                if (split[1][0].ToString() == "4")
                {
                    rand1 = Random.Range(0, 4);
                    do
                    {
                        rand2 = Random.Range(0, 4);
                    } while (rand1 == rand2);

                    do
                    {
                        rand3 = Random.Range(0, 4);
                    } while (rand3 == rand1 || rand3 == rand2);

                    do
                    {
                        rand4 = Random.Range(0, 4);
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

                if (split[1][0].ToString() == "6")
                {
                    rand1 = Random.Range(0, 6);
                    do
                    {
                        rand2 = Random.Range(0, 6);
                    } while (rand1 == rand2);

                    do
                    {
                        rand3 = Random.Range(0, 6);
                    } while (rand3 == rand1 || rand3 == rand2);

                    do
                    {
                        rand4 = Random.Range(0, 6);
                    } while (rand4 == rand1 || rand4 == rand2 || rand4 == rand3);

                    do
                    {
                        rand5 = Random.Range(0, 6);
                    } while (rand5 == rand1 || rand5 == rand2 || rand5 == rand3 || rand5 == rand4);

                    do
                    {
                        rand6 = Random.Range(0, 6);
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

                // Denominator 8 for the second card: seven distinct draws, with the first n
                // whitened.
                if (split[1][0].ToString() == "8")
                {
                    rand1 = Random.Range(0, 8);
                    do
                    {
                        rand2 = Random.Range(0, 8);
                    } while (rand1 == rand2);

                    do
                    {
                        rand3 = Random.Range(0, 8);
                    } while (rand3 == rand1 || rand3 == rand2);

                    do
                    {
                        rand4 = Random.Range(0, 8);
                    } while (rand4 == rand1 || rand4 == rand2 || rand4 == rand3);

                    do
                    {
                        rand5 = Random.Range(0, 8);
                    } while (rand5 == rand1 || rand5 == rand2 || rand5 == rand3 || rand5 == rand4);

                    do
                    {
                        rand6 = Random.Range(0, 8);
                    } while (rand6 == rand1 || rand6 == rand2 || rand6 == rand3 || rand6 == rand4 || rand6 == rand5);

                    do
                    {
                        rand7 = Random.Range(0, 8);
                    } while (rand7 == rand1 || rand7 == rand2 || rand7 == rand3 || rand7 == rand4 || rand7 == rand5 ||
                             rand7 == rand6);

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

                // answer_option_2 on the Three shapes, with a fresh random pattern.
                split = _currentQuestion.answer_option_2.Split(new char[] {' ', '/'});
                ThreeDivision2.SetActive(false);
                ThreeDivision3.SetActive(false);
                ThreeDivision4.SetActive(false);
                ThreeDivision6.SetActive(false);
                ThreeDivision8.SetActive(false);

                if (split[1][0].ToString() == "2")
                {
                    rand1 = Random.Range(0, 2);
                    do
                    {
                        rand2 = Random.Range(0, 2);
                    } while (rand1 == rand2);

                    ThreeDivision2.SetActive(true);
                    ThreeDivision2list[0].color = dark;
                    ThreeDivision2list[1].color = dark;
                    if (split[0][0].ToString() == "1")
                    {
                        ThreeDivision2list[rand1].color = white;
                    }
                }

                if (split[1][0].ToString() == "3")
                {
                    rand1 = Random.Range(0, 3);
                    do
                    {
                        rand2 = Random.Range(0, 3);
                    } while (rand1 == rand2);

                    do
                    {
                        rand3 = Random.Range(0, 3);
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

                // Denominator 4 for the third card: shuffled indices, with the first n whitened.
                if (split[1][0].ToString() == "4")
                {
                    rand1 = Random.Range(0, 4);
                    do
                    {
                        rand2 = Random.Range(0, 4);
                    } while (rand1 == rand2);

                    do
                    {
                        rand3 = Random.Range(0, 4);
                    } while (rand3 == rand1 || rand3 == rand2);

                    do
                    {
                        rand4 = Random.Range(0, 4);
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

                if (split[1][0].ToString() == "6")
                {
                    rand1 = Random.Range(0, 6);
                    do
                    {
                        rand2 = Random.Range(0, 6);
                    } while (rand1 == rand2);

                    do
                    {
                        rand3 = Random.Range(0, 6);
                    } while (rand3 == rand1 || rand3 == rand2);

                    do
                    {
                        rand4 = Random.Range(0, 6);
                    } while (rand4 == rand1 || rand4 == rand2 || rand4 == rand3);

                    do
                    {
                        rand5 = Random.Range(0, 6);
                    } while (rand5 == rand1 || rand5 == rand2 || rand5 == rand3 || rand5 == rand4);

                    do
                    {
                        rand6 = Random.Range(0, 6);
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

                // Denominator 8 for the third card, filled the same way.
                if (split[1][0].ToString() == "8")
                {
                    rand1 = Random.Range(0, 8);
                    do
                    {
                        rand2 = Random.Range(0, 8);
                    } while (rand1 == rand2);

                    do
                    {
                        rand3 = Random.Range(0, 8);
                    } while (rand3 == rand1 || rand3 == rand2);

                    do
                    {
                        rand4 = Random.Range(0, 8);
                    } while (rand4 == rand1 || rand4 == rand2 || rand4 == rand3);

                    do
                    {
                        rand5 = Random.Range(0, 8);
                    } while (rand5 == rand1 || rand5 == rand2 || rand5 == rand3 || rand5 == rand4);

                    do
                    {
                        rand6 = Random.Range(0, 8);
                    } while (rand6 == rand1 || rand6 == rand2 || rand6 == rand3 || rand6 == rand4 || rand6 == rand5);

                    do
                    {
                        rand7 = Random.Range(0, 8);
                    } while (rand7 == rand1 || rand7 == rand2 || rand7 == rand3 || rand7 == rand4 || rand7 == rand5 ||
                             rand7 == rand6);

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

                // answer_option_3 on the Four shapes, with a fresh random pattern.
                split = _currentQuestion.answer_option_3.Split(new char[] {' ', '/'});
                FourDivision2.SetActive(false);
                FourDivision3.SetActive(false);
                FourDivision4.SetActive(false);
                FourDivision6.SetActive(false);
                FourDivision8.SetActive(false);

                if (split[1][0].ToString() == "2")
                {
                    rand1 = Random.Range(0, 2);
                    do
                    {
                        rand2 = Random.Range(0, 2);
                    } while (rand1 == rand2);

                    FourDivision2.SetActive(true);
                    FourDivision2list[0].color = dark;
                    FourDivision2list[1].color = dark;
                    if (split[0][0].ToString() == "1")
                    {
                        FourDivision2list[rand1].color = white;
                    }
                }

                if (split[1][0].ToString() == "3")
                {
                    rand1 = Random.Range(0, 3);
                    do
                    {
                        rand2 = Random.Range(0, 3);
                    } while (rand1 == rand2);

                    do
                    {
                        rand3 = Random.Range(0, 3);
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

                // Denominator 4 for the fourth card.
                if (split[1][0].ToString() == "4")
                {
                    rand1 = Random.Range(0, 4);
                    do
                    {
                        rand2 = Random.Range(0, 4);
                    } while (rand1 == rand2);

                    do
                    {
                        rand3 = Random.Range(0, 4);
                    } while (rand3 == rand1 || rand3 == rand2);

                    do
                    {
                        rand4 = Random.Range(0, 4);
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

                if (split[1][0].ToString() == "6")
                {
                    rand1 = Random.Range(0, 6);
                    do
                    {
                        rand2 = Random.Range(0, 6);
                    } while (rand1 == rand2);

                    do
                    {
                        rand3 = Random.Range(0, 6);
                    } while (rand3 == rand1 || rand3 == rand2);

                    do
                    {
                        rand4 = Random.Range(0, 6);
                    } while (rand4 == rand1 || rand4 == rand2 || rand4 == rand3);

                    do
                    {
                        rand5 = Random.Range(0, 6);
                    } while (rand5 == rand1 || rand5 == rand2 || rand5 == rand3 || rand5 == rand4);

                    do
                    {
                        rand6 = Random.Range(0, 6);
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

                // Denominator 8 for the fourth card.
                if (split[1][0].ToString() == "8")
                {
                    rand1 = Random.Range(0, 8);
                    do
                    {
                        rand2 = Random.Range(0, 8);
                    } while (rand1 == rand2);

                    do
                    {
                        rand3 = Random.Range(0, 8);
                    } while (rand3 == rand1 || rand3 == rand2);

                    do
                    {
                        rand4 = Random.Range(0, 8);
                    } while (rand4 == rand1 || rand4 == rand2 || rand4 == rand3);

                    do
                    {
                        rand5 = Random.Range(0, 8);
                    } while (rand5 == rand1 || rand5 == rand2 || rand5 == rand3 || rand5 == rand4);

                    do
                    {
                        rand6 = Random.Range(0, 8);
                    } while (rand6 == rand1 || rand6 == rand2 || rand6 == rand3 || rand6 == rand4 || rand6 == rand5);

                    do
                    {
                        rand7 = Random.Range(0, 8);
                    } while (rand7 == rand1 || rand7 == rand2 || rand7 == rand3 || rand7 == rand4 || rand7 == rand5 ||
                             rand7 == rand6);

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

            // Question shading for both levels 2 and 3: the shape matches the denominator, and
            // which segments count toward the numerator is chosen at random. The correct-answer
            // labels get the two digits here and are written again at the end of the method.
            split = _currentQuestion.question.Split(new char[] {' ', '/'});
            showcorrecrtdenom.text = split[1][0].ToString();
            showcorrectdnumer.text = split[0][0].ToString();
            QuestionDivision2.SetActive(false);
            QuestionDivision3.SetActive(false);
            QuestionDivision4.SetActive(false);
            QuestionDivision6.SetActive(false);
            QuestionDivision8.SetActive(false);

            if (split[1][0].ToString() == "2")
            {
                // Denominator 2 for the question: numerator 1 lights a random one of the two
                // halves.
                rand1 = Random.Range(0, 2);
                do
                {
                    rand2 = Random.Range(0, 2);
                } while (rand1 == rand2);

                QuestionDivision2.SetActive(true);
                QuestionDivision2list[0].color = dark;
                QuestionDivision2list[1].color = dark;
                if (split[0][0].ToString() == "1")
                {
                    QuestionDivision2list[rand1].color = white;
                }
            }

            if (split[1][0].ToString() == "3")
            {
                // Denominator 3 for the question: with numerator 2, two of the three segments,
                // picked at random, turn white.
                rand1 = Random.Range(0, 3);
                do
                {
                    rand2 = Random.Range(0, 3);
                } while (rand1 == rand2);

                do
                {
                    rand3 = Random.Range(0, 3);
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

            if (split[1][0].ToString() == "4")
            {
                // Denominator 4 for the question: four shuffled indices, with the first n
                // whitened.
                rand1 = Random.Range(0, 4);
                do
                {
                    rand2 = Random.Range(0, 4);
                } while (rand1 == rand2);

                do
                {
                    rand3 = Random.Range(0, 4);
                } while (rand3 == rand1 || rand3 == rand2);

                do
                {
                    rand4 = Random.Range(0, 4);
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

            if (split[1][0].ToString() == "6")
            {
                // Denominator 6 for the question: a full shuffle of 0 to 5.
                rand1 = Random.Range(0, 6);
                do
                {
                    rand2 = Random.Range(0, 6);
                } while (rand1 == rand2);

                do
                {
                    rand3 = Random.Range(0, 6);
                } while (rand3 == rand1 || rand3 == rand2);

                do
                {
                    rand4 = Random.Range(0, 6);
                } while (rand4 == rand1 || rand4 == rand2 || rand4 == rand3);

                do
                {
                    rand5 = Random.Range(0, 6);
                } while (rand5 == rand1 || rand5 == rand2 || rand5 == rand3 || rand5 == rand4);

                do
                {
                    rand6 = Random.Range(0, 6);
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

            if (split[1][0].ToString() == "8")
            {
                // Denominator 8 for the question: seven distinct indices in 0 to 7.
                rand1 = Random.Range(0, 8);
                do
                {
                    rand2 = Random.Range(0, 8);
                } while (rand1 == rand2);

                do
                {
                    rand3 = Random.Range(0, 8);
                } while (rand3 == rand1 || rand3 == rand2);

                do
                {
                    rand4 = Random.Range(0, 8);
                } while (rand4 == rand1 || rand4 == rand2 || rand4 == rand3);

                do
                {
                    rand5 = Random.Range(0, 8);
                } while (rand5 == rand1 || rand5 == rand2 || rand5 == rand3 || rand5 == rand4);

                do
                {
                    rand6 = Random.Range(0, 8);
                } while (rand6 == rand1 || rand6 == rand2 || rand6 == rand3 || rand6 == rand4 || rand6 == rand5);

                do
                {
                    rand7 = Random.Range(0, 8);
                } while (rand7 == rand1 || rand7 == rand2 || rand7 == rand3 || rand7 == rand4 || rand7 == rand5 ||
                         rand7 == rand6);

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
        }
        // End of 2, 3

        if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 3)
        {

            // Level 3 prints each card's fraction as text and shows the four fraction bars. It
            // splits on slash only, so "5/6" gives the labels 5 and 6.
            split = _currentQuestion.answer.Split(new char[] {'/'});
            answer1numer.text = split[0][0].ToString();
            answer1denom.text = split[1][0].ToString();

            split = _currentQuestion.answer_option_1.Split(new char[] { '/' });
            answer2numer.text = split[0][0].ToString();
            answer2denom.text = split[1][0].ToString();
            
            split = _currentQuestion.answer_option_2.Split(new char[] { '/' });
            answer3numer.text = split[0][0].ToString();
            answer3denom.text = split[1][0].ToString();

            split = _currentQuestion.answer_option_3.Split(new char[] { '/' });
            answer4numer.text = split[0][0].ToString();
            answer4denom.text = split[1][0].ToString();


            divline1.SetActive(true);
            divline2.SetActive(true);
            divline3.SetActive(true);
            divline4.SetActive(true);

            // All answer shapes are hidden, including any left active by a previous question, so
            // at level 3 the cards show only numbers while the question keeps its shading.
            OneDivision2.SetActive(false);
            OneDivision3.SetActive(false);
            OneDivision4.SetActive(false);
            OneDivision6.SetActive(false);
            OneDivision8.SetActive(false);

            TwoDivision2.SetActive(false);
            TwoDivision3.SetActive(false);
            TwoDivision4.SetActive(false);
            TwoDivision6.SetActive(false);
            TwoDivision8.SetActive(false);

            ThreeDivision2.SetActive(false);
            ThreeDivision3.SetActive(false);
            ThreeDivision4.SetActive(false);
            ThreeDivision6.SetActive(false);
            ThreeDivision8.SetActive(false);

            FourDivision2.SetActive(false);
            FourDivision3.SetActive(false);
            FourDivision4.SetActive(false);
            FourDivision6.SetActive(false);
            FourDivision8.SetActive(false);

        }
        // End of 3

        if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 4 || AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 5)
        {
            //Question
            QuestionDivision2.SetActive(false);
            // Levels 4 and 5 show numbers only. Every question shape and bar is cleared, then each
            // value is printed as a whole number or a fraction.
            QuestionDivision3.SetActive(false);
            QuestionDivision4.SetActive(false);
            QuestionDivision6.SetActive(false);
            QuestionDivision8.SetActive(false);

            divline1.SetActive(false);
            divline2.SetActive(false);
            divline3.SetActive(false);
            divline4.SetActive(false);
            divlinequestion.SetActive(false);
            
            // The question is split on slash. The numerator label always gets the first character,
            // and the denominator starts empty.
            split = _currentQuestion.question.Split('/');
            questionnumer.text = split[0][0].ToString();
            questiondenom.text = "";

            // The numerator is set to y -7 first and raised to 24 only when a denominator is
            // shown.
            questionnumer.transform.localPosition = new Vector3(questionnumer.transform.localPosition.x, -7, 0);
            // A string of length 1, such as "3", counts as a whole number: only the numerator
            // label is used, with no denominator or bar. Anything longer, such as "3/4", gets the
            // denominator, y 24 and the bar.
            if (_currentQuestion.question.Length > 1)
            {
                questiondenom.text = split[1][0].ToString();
                questionnumer.transform.localPosition = new Vector3(questionnumer.transform.localPosition.x, 24, 0);
                divlinequestion.SetActive(true);
            }

            //Answer
            split = _currentQuestion.answer.Split('/');
            answer1numer.text = split[0][0].ToString();
            answer1denom.text = "";

            // Answer numerators take questionnumer's x, so every card shares the question's
            // column.
            answer1numer.transform.localPosition = new Vector3(questionnumer.transform.localPosition.x, -7, 0);
            // The same length rule decides whole number or fraction for the correct answer.
            if (_currentQuestion.answer.Length > 1)
            {
                answer1denom.text = split[1][0].ToString();
                answer1numer.transform.localPosition = new Vector3(questionnumer.transform.localPosition.x, 24, 0);
                divline1.SetActive(true);
            }

            //Answer_option_1
            split = _currentQuestion.answer_option_1.Split('/');
            answer2numer.text = split[0][0].ToString();
            answer2denom.text = "";

            answer2numer.transform.localPosition = new Vector3(questionnumer.transform.localPosition.x, -7, 0);
            // Same rule for answer_option_1, which shows its bar through divline2.
            if (_currentQuestion.answer_option_1.Length > 1)
            {
                answer2denom.text = split[1][0].ToString();
                answer2numer.transform.localPosition = new Vector3(questionnumer.transform.localPosition.x, 24, 0);
                divline2.SetActive(true);
            }

            //Answer_option_2
            split = _currentQuestion.answer_option_2.Split('/');
            answer3numer.text = split[0][0].ToString();
            answer3denom.text = "";

            answer3numer.transform.localPosition = new Vector3(questionnumer.transform.localPosition.x, -7, 0);
            // Same rule for answer_option_2, with divline3.
            if (_currentQuestion.answer_option_2.Length > 1)
            {
                answer3denom.text = split[1][0].ToString();
                answer3numer.transform.localPosition = new Vector3(questionnumer.transform.localPosition.x, 24, 0);
                divline3.SetActive(true);
            }

            //Answer_option_3
            split = _currentQuestion.answer_option_3.Split('/');
            answer4numer.text = split[0][0].ToString();
            answer4denom.text = "";

            answer4numer.transform.localPosition = new Vector3(questionnumer.transform.localPosition.x, -7, 0);
            // Same rule for answer_option_3, with divline4.
            if (_currentQuestion.answer_option_3.Length > 1)
            {
                answer4denom.text = split[1][0].ToString();
                answer4numer.transform.localPosition = new Vector3(questionnumer.transform.localPosition.x, 24, 0);
                divline4.SetActive(true);
            }

        }
        // Fills the correct-answer display from questionnumer and questiondenom as they stand now.
        // A fraction copies both with an underscore bar, and a single-character question goes into
        // the whole-number label. The top of the method empties those labels, and only the level 4
        // and 5 branch refills them.
        if(_currentQuestion.question.Length > 1)
        {
            showcorrectwhole.text = "";
            showcorrectdivider.text = "_";
            showcorrectdnumer.text = questionnumer.text;
            showcorrecrtdenom.text = questiondenom.text;
        }
        else
        {
            showcorrectwhole.text = questionnumer.text;
            showcorrectdivider.text = "";
            showcorrectdnumer.text = "";
            showcorrecrtdenom.text = "";
        }

        // Restarts the hint countdown for the new question.
        handtimer = 0f;
        handbool = true;
        hand.SetActive(false);
        // The adaptive manager is told only after the display has been fully built.
        if(GameSetting.IsAdaptiveLearningMode()) {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }
    }

    /// <summary>
    /// Draws the fixed tutorial question, then shows step 0; GoToNextTutorialStep leaves
    /// tutorialIndex at 1.
    /// </summary>
    protected override void ProceedToGameTutorial() {
        InitializeQuestion();
        tutorialIndex = 0;
        GoToNextTutorialStep();
    }

    /// <summary>
    /// Draws the current question before calling the base StartGame.
    /// </summary>
    protected override void ProceedToPlayingGame() {
        InitializeQuestion();
        StartGame();
    }

    /// <summary>
    /// No extra work is needed when an answer is submitted; the Run methods below handle the
    /// animations.
    /// </summary>
    protected override void OnAnswerSubmitted() { }

    protected override void RunSubmittingAnswer() {
        // Normal submissions play through the coroutine that scores, records and advances.
        StartCoroutine(RunAnimationOfSubmittingAnswer());
    }

    protected override void RunSubmittingAnswerForTutorial() {
        // Tutorial submissions use a separate coroutine that records nothing and steers
        // tutorialIndex instead.
        StartCoroutine(RunAnimationOfSubmittingAnswerDuringTutorial());
    }

    // Replay animation handler
    protected override void RunNextQuestionAnimation() {
        // Moving on just rebuilds the display for whatever question the base index or the adaptive
        // manager now points to.
        InitializeQuestion();
    }

    /// <summary>
    /// Builds five sample questions, levels 1 to 5, read by the base question index when
    /// useDummyData is set. Every fraction uses single digits and a denominator of 2, 3, 4, 6 or 8,
    /// which the drawing code expects.
    /// </summary>
    protected override void GenerateDummyQuestions() {
        this.dummyQuestionList = new List<ResponseQuestion_P209>();

        ResponseQuestion_P209 question1 = new ResponseQuestion_P209();
        question1.id = "1";
        question1.question = "1/2";
        question1.answer = "2/4";
        question1.answer_option_1 = "3/8";
        question1.answer_option_2 = "5/6";
        question1.answer_option_3 = "2/3";
        question1.difficulty = "1";
        // Questions are read back in the order they are added, so the base index 0 selects this
        // one.
        this.dummyQuestionList.Add(question1);

        ResponseQuestion_P209 question2 = new ResponseQuestion_P209();
        question2.id = "2";
        question2.question = "4/8";
        question2.answer = "2/4";
        question2.answer_option_1 = "1/4";
        question2.answer_option_2 = "2/8";
        question2.answer_option_3 = "2/3";
        question2.difficulty = "2";
        this.dummyQuestionList.Add(question2);

        ResponseQuestion_P209 question3 = new ResponseQuestion_P209();
        question3.id = "3";
        question3.question = "3/6";
        question3.answer = "1/2";
        question3.answer_option_1 = "2/3";
        question3.answer_option_2 = "5/6";
        question3.answer_option_3 = "2/3";
        question3.difficulty = "3";
        this.dummyQuestionList.Add(question3);

        ResponseQuestion_P209 question4 = new ResponseQuestion_P209();
        question4.id = "4";
        question4.question = "3/4";
        question4.answer = "6/8";
        question4.answer_option_1 = "1/2";
        question4.answer_option_2 = "3/6";
        question4.answer_option_3 = "2/3";
        question4.difficulty = "4";
        this.dummyQuestionList.Add(question4);

        ResponseQuestion_P209 question5 = new ResponseQuestion_P209();
        question5.id = "5";
        question5.question = "1/2";
        question5.answer = "2/4";
        question5.answer_option_1 = "3/4";
        question5.answer_option_2 = "6/8";
        question5.answer_option_3 = "1/3";
        question5.difficulty = "5";
        this.dummyQuestionList.Add(question5);
    }
    #endregion

    #region Custom Methods
    /// <summary>
    /// Yields one frame and does nothing else.
    /// </summary>
    private IEnumerator RunAnimationOfInitializingQuestion() {
        yield return null;
    }

    /// <summary>
    /// Judges the answer by where drag1 ended up, then plays the matching animations. A correct
    /// answer raises the count and sets the score; a wrong one shows the correct card beside the
    /// question and slides the correct-answer panel in and out. Either way the answer is recorded
    /// and the progress bar updated, and in normal mode the score is updated before the game ends
    /// or moves to the next question.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswer() {
        bool isAnswerCorrect = false;
        // Filled in by either branch below, then passed to the progress bar.
        JsonAnswer userAnswer = new JsonAnswer();

        // Stops the hint for the rest of this question.
        handbool = false;
        handtimer = 0f;
        hand.SetActive(false);

        darkenBG.SetActive(true);

        // Every tutorial overlay is hidden before any result is shown.
        foreach(GameObject tutorialstepobjects in tutorialStepObjectList)
        {
            tutorialstepobjects.SetActive(false);
        }

        ResponseQuestion_P209 _currentQuestion = GetCurrentQuestion();
        // Cards still in the tray, which sits at y -661 below the -600 cutoff, are hidden, leaving
        // only a card that was moved up out of the tray.
        if (drag1.transform.localPosition.y <= -600) {
            drag1.gameObject.SetActive(false);
        }
        if (drag2.transform.localPosition.y <= -600) {
            drag2.gameObject.SetActive(false);
        }
        if (drag3.transform.localPosition.y <= -600) {
            drag3.gameObject.SetActive(false);
        }
        if (drag4.transform.localPosition.y <= -600) {
            drag4.gameObject.SetActive(false);
        }

        tutorialitem2_1.SetActive(false);
        tutorialitem2_2.SetActive(false);
        tutorialitem2_3.SetActive(false);
        tutorialitem2_4.SetActive(false);
        characterspotlight.SetActive(true);
        // Card tweens stop and the scale is set to exactly 1, so the result is shown without any
        // pulsing.
        twscale1.enabled = false;
        twscale2.enabled = false;
        twscale3.enabled = false;
        twscale4.enabled = false;

        twscale1.transform.localScale = new Vector3(1, 1, 1);
        twscale2.transform.localScale = new Vector3(1, 1, 1);
        twscale3.transform.localScale = new Vector3(1, 1, 1);
        twscale4.transform.localScale = new Vector3(1, 1, 1);

        submit = true;
        // Correctness comes from position alone: drag1, the card showing answer, must sit at local
        // (215,0,0), opposite the question at x -215. Unity's Vector3 equality allows only a tiny
        // tolerance, so the card has to be placed on exactly that point.
        if (drag1.transform.localPosition == new Vector3(215, 0, 0))
        {
            isAnswerCorrect = true;
        }

        if (isAnswerCorrect) {
            GetSoundManager().PlaySoundEffect(winningSoundClip);

            // The score is the correct count times 1000, as text; the third correct answer sets
            // "3000".
            IncreaseUserCorrectCount();
            SetUserScore("" + (GetUserCorrectCount() * 1000));

            // The spotlight and performer play their success states first, and the audience
            // watches.
            spotlightanim.Play("SpotlightSuccess");
            tightropeanim.Play("MainCharacterWalkSuccess");

            melvinanim.Play("MelvinWatch");
            kiantoananim.Play("KianToanWatch");
            xiaomeiemianim.Play("XiaoMeiMeiWatch");
            punkanim.Play("PunkWatch");

            // The watching states run for two seconds before the happy states replace them.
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

            ShowCorrect();
            
            // A correct answer is recorded with the correct fraction as its answer text.
            userAnswer.correct = "1";
            userAnswer.question_id = _currentQuestion.id;
            userAnswer.answer = _currentQuestion.answer;
            AddUserAnswerIntoList(userAnswer);
        }
        else {
            // Wrong branch: losing sound and failure states, then a 2.75 s wait before the correct
            // card is shown.
            GetSoundManager().PlaySoundEffect(losingSoundClip);

            spotlightanim.Play("SpotlightFail");
            tightropeanim.Play("MainCharacterFail");

            melvinanim.Play("MelvinSad");
            kiantoananim.Play("KianToanSad");
            xiaomeiemianim.Play("XiaoMeiMeiSad");
            punkanim.Play("PunkSad");

            yield return new WaitForSeconds(2.75f);

            ShowWrong();

            // drag1 is moved into the correct-answer layout at (240,-160) and shown even if it was
            // hidden in the tray above. InitializeQuestion moves it back.
            drag1.transform.SetParent(showcorrectparent.transform);
            drag1.transform.localPosition = new Vector3(240, -160, 0);
            drag1.gameObject.SetActive(true);
            
            userAnswer.correct = "0";
            userAnswer.question_id = _currentQuestion.id;
            // postanswer "2", "3" and "4" stand for the cards carrying answer_option_1,
            // answer_option_2 and answer_option_3, whose fraction is recorded.
            userAnswer.answer = postanswer;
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
            AddUserAnswerIntoList(userAnswer);

            // The question display moves into the same layout at (-220,-160), scaled to 1.2, so
            // the two sit side by side.
            stickquestion.transform.SetParent(showcorrectparent.transform);
            stickquestion.transform.localPosition = new Vector3(-220, -160, 0);
            stickquestion.transform.localScale = new Vector3(1.2f, 1.2f, 1);
            yield return new WaitForSeconds(1.45f);


            // The panel slides in from x 2000 to 0, waits out the tween plus 0.25 s and two more
            // seconds, then slides to x -2000 and is hidden. The same tween is reused, so its from
            // and to are set and it is rewound before each PlayForward.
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

        // Both branches wait a further 0.5 s.
        yield return new WaitForSeconds(0.5f);

        // Normal mode waits a fixed 1.5 s. Adaptive mode checks every frame until the feedback
        // controller finishes its animation.
        if(GameSetting.IsNormalGameMode()) {
            yield return new WaitForSeconds(1.5f);
        }
        else if(GameSetting.IsAdaptiveLearningMode()) {
            do { yield return null; } 
            while(AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }

        // The progress bar gets the result in both modes. The scoring and the next-question or
        // end-game step below run only in normal mode.
        UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
        if(GameSetting.IsNormalGameMode()) {
            // The score update runs to completion before the game moves on or ends.
            yield return StartCoroutine(UpdateUserScore());
            // In accuracy mode a wrong answer resets the correct count and ends the game.
            // Any other case goes on to the next question.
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
    /// Runs the same position check as a normal submission but records nothing. A correct answer
    /// sends tutorialIndex to 8. A wrong one marks the correct card, jumps back to step 2 and
    /// rebuilds the question.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial() {
        bool isAnswerCorrect = false;
        // One frame passes before anything is hidden.
        yield return null;


        foreach (GameObject tutorialstepobjects in tutorialStepObjectList)
        {
            tutorialstepobjects.SetActive(false);
        }

        // As in normal play, cards left in the tray below y -600 are hidden.
        if (drag1.transform.localPosition.y <= -600) {
            drag1.gameObject.SetActive(false);
        }
        if (drag2.transform.localPosition.y <= -600) {
            drag2.gameObject.SetActive(false);
        }
        if (drag3.transform.localPosition.y <= -600) {
            drag3.gameObject.SetActive(false);
        }
        if (drag4.transform.localPosition.y <= -600) {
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


        // The same (215,0,0) target for drag1 decides correctness in the tutorial.
        if (drag1.transform.localPosition == new Vector3(215, 0, 0))
        {
            isAnswerCorrect = true;
        }

        if (isAnswerCorrect) {
            GetSoundManager().PlaySoundEffect(winningSoundClip);

            // The tutorial also counts a correct answer and sets the score.
            IncreaseUserCorrectCount();
            SetUserScore("" + (GetUserCorrectCount() * 1000));

            spotlightanim.Play("SpotlightSuccess");
            tightropeanim.Play("MainCharacterWalkSuccess");

            melvinanim.Play("MelvinWatch");
            kiantoananim.Play("KianToanWatch");
            xiaomeiemianim.Play("XiaoMeiMeiWatch");
            punkanim.Play("PunkWatch");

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

            ShowCorrect();

            // After 2.5 s, the transition is switched off and on to run again. After 0.3 s more,
            // the base NextQuestion runs.
            yield return new WaitForSeconds(2.5f);
            transition.SetActive(false);
            transition.SetActive(true);

            yield return new WaitForSeconds(0.3f);

            NextQuestion();

            // tutorialIndex 8 is passed to GoToNextTutorialStep. If the list has 8 or fewer steps,
            // that call ends the tutorial and starts the game; otherwise step 8 is shown.
            tutorialIndex = 8;
            tutorialsuccess.SetActive(true);

            GoToNextTutorialStep();

        }
        else {
            GetSoundManager().PlaySoundEffect(losingSoundClip);

            spotlightanim.Play("SpotlightFail");
            // The tutorial failure uses its own performer state rather than the one used in normal
            // play.
            tightropeanim.Play("MainCharacterFail1");

            melvinanim.Play("MelvinSad");
            kiantoananim.Play("KianToanSad");
            xiaomeiemianim.Play("XiaoMeiMeiSad");
            punkanim.Play("PunkSad");

            yield return new WaitForSeconds(2.75f);
            // Failure view: the ring leader appears, and twscale1's object is moved under its text
            // at (219,138), scaled to 0.833.
            ringmasteranim.Play("LeaderAppear");
            twscale1.transform.SetParent(ringleadertext.transform);
            twscale1.transform.localPosition = new Vector3(219, 138, 0);
            twscale1.transform.localScale = new Vector3(.833f, .833f, 0.833f);

            ShowWrong();

            drag1.gameObject.SetActive(true);

            // Every pure-white sprite on the correct card, that is each filled segment, is painted
            // red (1,0,0,1). Dark segments have r 0.235 and keep their colour. InitializeQuestion
            // turns them white again.
            foreach (UI2DSprite sprites in drag1allfraction)
            {
                if (sprites.color.r == 1)
                {
                    if (sprites.color.g == 1)
                    {
                        if (sprites.color.b == 1)
                        {
                            sprites.color = new Vector4(1, 0, 0, 1);
                        }
                    }
                }
            }

            // The blink tween is rewound and enabled so that it plays from the start.
            correctanswerblink.ResetToBeginning();
            correctanswerblink.enabled = true;

            yield return new WaitForSeconds(3f);
            // After 3 s, the transition runs again, then there is a 0.2 s wait.
            transition.SetActive(false);
            transition.SetActive(true);

            yield return new WaitForSeconds(0.2f);


            // Setting 2 and calling GoToNextTutorialStep shows step 2 and leaves the index at 3,
            // after which the question is rebuilt.
            tutorialIndex = 2;
            GoToNextTutorialStep();
            playedtutorial = true;
            RunNextQuestionAnimation();

        }
    }

     /// <summary>
     /// Yields one frame only.
     /// </summary>
     private IEnumerator RunAnimationOfShowingNextQuestion() {
        yield return null;
    }
    #endregion
    /// <summary>
    /// While handbool is set, the hand appears after 5 s at level 1 and after 10 s at any other
    /// level, and the timer restarts so the check repeats. At level 2, for example, it is shown at
    /// 10 s, 20 s and so on until an answer is submitted.
    /// </summary>
    private void Update() {
        if (handbool)
        {
            handtimer += Time.deltaTime;
            // The level is read from the adaptive manager even in normal mode. At level 1 the 5 s
            // test fires first, so the 10 s branch never runs there.
            if(handtimer >= 5 && AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 1)
            {
                handtimer = 0f;
                hand.SetActive(true);
            }
            else if(handtimer >= 10)
            {
                handtimer = 0f;
                hand.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Acts only in tutorial status. Hides every step and pointer, then shows the step at
    /// tutorialIndex, adding its pointers for steps 0 and 1. Once the index reaches the list count,
    /// it shows the success object, starts the game and draws a question instead. The index grows
    /// by one in either case.
    /// </summary>
    public void GoToNextTutorialStep() {
        if(GetCurrentGameStatus() == GameStatus.TUTORIAL) {
            // The pointer objects are hidden inside the loop, once per step. With an empty list
            // they keep whatever state they had.
            foreach (GameObject tutorialstepobjects in tutorialStepObjectList)
            {
                tutorialstepobjects.SetActive(false);

                tutorialitem1.SetActive(false);
                tutorialitem2_1.SetActive(false);
                tutorialitem2_2.SetActive(false);
                tutorialitem2_3.SetActive(false);
                tutorialitem2_4.SetActive(false);

            }

            // The index is checked against the list's Count, so any value from 0 to Count minus
            // one shows a step.
            if (tutorialIndex < tutorialStepObjectList.Count) {
                tutorialStepObjectList[tutorialIndex].SetActive(true);


                if(tutorialIndex == 0)
                {
                    tutorialitem1.SetActive(true);
                }


                // Step 1 shows all four tutorialitem2 pointers together.
                if(tutorialIndex == 1)
                {
                    tutorialitem2_1.SetActive(true);
                    tutorialitem2_2.SetActive(true);
                    tutorialitem2_4.SetActive(true);
                    tutorialitem2_3.SetActive(true);
                }
            }
            else {
                // Logs the index that ended the tutorial.
                Debug.Log(tutorialIndex.ToString() + "gg");
                tutorialsuccess.SetActive(true);
                // The game starts before InitializeQuestion runs, so the question is drawn after
                // StartGame.
                StartGame();
                InitializeQuestion();
            }

            // Incremented after the step is shown, so in tutorial status tutorialIndex names the
            // next step to show.
            tutorialIndex += 1;
        }
    }
}
