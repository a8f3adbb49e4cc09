/*
 * Runs one equation-building puzzle: each question is an "expression=answer" string whose left
 * side is split into single-character tablets, shuffled, and laid out so the player can swap pairs
 * until the expression produces the shown answer. On submit, the tablet labels are joined in child
 * order. Calculate reduces the () groups, then [], then {} through BracketEvaluate and evaluates
 * what is left with XPath arithmetic in Evaluate; the resulting string is compared with the
 * answer. Coroutines chain the presentation: Question_SetUp builds the board and starts
 * Anim_Start, and Anim_Submit plays the door outcome and then hands off to Question_Submit, which
 * records the answer and advances. The shared flag bool_Submitting locks out submit and swap while
 * any of these sequences runs, and isValidEquation carries parse failures from the helpers back to
 * Calculate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Xml.XPath;
using System.IO;
public class GameManager_P211_AL : GameManager_ZapZapMath
{
    /// <summary>
    /// Holds the question's left side with one non-space character per entry. It is used in order
    /// to label the correct-answer display, then shuffled in place to label the tablets; its count
    /// also drives the correct-answer reveal.
    /// </summary>
    private System.Collections.Generic.List<string> list_QuestionStr = new System.Collections.Generic.List<string>();

    /// <summary>
    /// Retypes data as ResponseData_P211 so the JSON deserializer fills in this game's question
    /// lists.
    /// </summary>
    public class JsonResponse_P211 : GameManager_ZapZapMath.JsonResponse
    {
        public ResponseData_P211 data { get; set; }
    }

    /// <summary>
    /// questions is the flat list read in normal mode; all_questions groups questions by difficulty
    /// and is read in adaptive mode.
    /// </summary>
    public class ResponseData_P211 : GameManager_ZapZapMath.ResponseData
    {
        public List<ResponseQuestion_P211> questions { get; set; }

        public List<ResponseData_P211_Question> all_questions { get; set; }
    }

    public class ResponseData_P211_Question
    {
        /// <summary>
        /// Kept as a string: DeserializeObjectFromJson parses it with int.Parse, and GetQuestions
        /// matches it by string equality against an int's ToString, so "03" would never match level
        /// 3.
        /// </summary>
        public string difficulty { get; set; }
        public List<ResponseQuestion_P211> questions { get; set; }
    }

    public class ResponseQuestion_P211 : GameManager_ZapZapMath.ResponseQuestion
    {
    }

    /// <summary>
    /// Stays null until DeserializeObjectFromJson runs; Question_SetUp treats null as having no
    /// server data and switches to the generated dummy questions.
    /// </summary>
    private GameManager_P211_AL.JsonResponse_P211 questionData;
    private List<GameManager_P211_AL.ResponseQuestion_P211> dummyQuestionList;
    /// <summary>
    /// Starts as the full "left=right" string and is cut down to the left side by Question_SetUp;
    /// its length then sizes and spaces the tablets.
    /// </summary>
    private string question;
    /// <summary>
    /// Set from the question data, but Question_SetUp then overwrites it with the text after '=';
    /// Anim_Submit compares Calculate's output with it as a plain string.
    /// </summary>
    private string answer;
    /// <summary>
    /// The raw tablet text at submit time, such as "2x(1+1)"; Question_Submit reports this text,
    /// not its computed value.
    /// </summary>
    private string submission;
    private string difficulty;

    private bool bool_QuestionCorrect;
    /// <summary>
    /// True while the intro, submit or swap sequence runs, and Anim_Submit and Anim_TabletSwap do
    /// nothing while it is set. OnStart sets it to true and Anim_Start clears it, so no input is
    /// taken before the tablets are shown.
    /// </summary>
    public bool bool_Submitting;

    private AudioSource audioSource;
    public GameObject mainChar;
    public GameObject door;
    public GameObject treasure;
    public GameObject monster;
    public GameObject a_Label;

    public GameObject tablet_Parent;
    public GameObject tablet;
    public GameObject button_Submit;

    /// <summary>
    /// Assigned from outside this class. Anim_TabletSwap needs both set, exchanges their labels and
    /// then sets both back to null, so every swap needs a fresh pair.
    /// </summary>
    public GameObject tabletToSwap1;
    public GameObject tabletToSwap2;

    public AudioClip audio_Yay;
    public AudioClip audio_Nay;
    public AudioClip audio_Slotting;
    public AudioClip audio_DoorOpening;
    public AudioClip audio_Thump;
    public AudioClip audio_Tap;

    /// <summary>
    /// Divisor factor that makes each tablet narrower than its slot. With a 990-wide parent and a
    /// 9-character question, the width is (int)(990/9.9)=100, while slots sit 990/9=110 apart.
    /// </summary>
    private float tabletOffset;
    private int totalTabletWidth;
    /// <summary>
    /// Calculate sets this to true. Evaluate clears it when XPath throws; BracketEvaluate clears it
    /// on empty brackets or on a closing sign that comes before any opening one. Once it is false,
    /// the remaining bracket passes and the final evaluation are skipped.
    /// </summary>
    private bool isValidEquation;

    private UILabel aLabelUILabel;

    private Animator mainCharAnimator;
    private Animator doorAnimator;
    private Animator monsterAnimator;

    private TweenPosition mainCharTweenPos;
    private TweenScale aLabelTweenScale;
    private TweenAlpha aLabelTweenAlpha;

    public CorrectAnswerDisplay correctAnsDisplay;

    /// <summary>
    /// Guards the question-audio buttons so a new voice-over coroutine is not started while one is
    /// running.
    /// </summary>
    private bool isPlayingVO;
    public VoiceOverAssetBundleHandler gameVoiceOverHandler;
    public VoiceOverAssetBundleHandler numberVoiceOverHandler;
    public NumberStatementVoiceOver numberStatementVO;

    /// <summary>
    /// Deserializes first, because both the online setup and the per-difficulty counts read
    /// questionData.data.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P211>(jsonString);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            }

            // Maps each difficulty number to its question count, for example {1:10, 2:10, 3:8}.
            // int.Parse throws on a non-numeric difficulty, and Dictionary.Add throws if two
            // groups share a difficulty.
            Dictionary<int, int> totalQNum = new Dictionary<int, int>();
            for (int i = 0, length = questionData.data.all_questions.Count; i < length; i++)
            {
                totalQNum.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
            }

            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQNum);
        }

    }

    /// <summary>
    /// Linear search that returns the first group whose difficulty string matches exactly, or null
    /// when no group does.
    /// </summary>
    private List<GameManager_P211_AL.ResponseQuestion_P211> GetQuestions(string difficulty)
    {
        for (int i = questionData.data.all_questions.Count, j = 0; j < i; j++)
        {
            if (questionData.data.all_questions[j].difficulty == difficulty)
            {
                return questionData.data.all_questions[j].questions;
            }
        }

        return null;
    }

    /// <summary>
    /// Gives the base class the deserialized data block, whose type it knows only as the base
    /// ResponseData.
    /// </summary>
    protected override GameManager_ZapZapMath.ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// Normal mode indexes the flat questions list, adaptive mode the set for the current
    /// difficulty; tutorial and dummy modes read dummyQuestionList.
    /// </summary>
    protected GameManager_P211_AL.ResponseQuestion_P211 GetCurrentQuestion()
    {
        // The tutorial always reads the dummy list. Outside the tutorial, the dummy list is also
        // the fallback when useDummyData is set or when the mode is neither normal nor adaptive.
        if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
        {
            if (!useDummyData)
            {
                if (GameSetting.IsNormalGameMode())
                {
                    return questionData.data.questions[GetCurrentQuestionIndex()];

                }

                if (GameSetting.IsAdaptiveLearningMode())
                {
                    // In adaptive mode both the level and the index come from
                    // AdaptiveLearningManager, not from the base class's question index.
                    int currDifficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();

                    List<GameManager_P211_AL.ResponseQuestion_P211> allQuestions = GetQuestions(currDifficulty.ToString());

                    int currQuestionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();

                    return allQuestions[currQuestionIndex];
                }
            }

            else
            {
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
        }

        return dummyQuestionList[GetCurrentQuestionIndex()];
    }

    // Use this for initialization
    protected override void OnStart()
    {
        // bool_Submitting starts true so the player cannot submit or swap until Anim_Start has
        // revealed the first board.
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
        bool_Submitting = true;
        audioSource = GetComponent<AudioSource>();

        numberStatementVO.Initialize();

        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();

        isPlayingVO = false;

        treasure.SetActive(false);
        monster.SetActive(false);

        //Assigning some Oject and Components
        mainCharAnimator = mainChar.transform.GetChild(0).GetComponent<Animator>();
        // Each animator is put in its "Null" state so no character, door or monster pose shows
        // before the first intro.
        mainCharAnimator.Play("Null");
        doorAnimator = door.transform.GetChild(0).GetComponent<Animator>();
        doorAnimator.Play("Null");

        monsterAnimator = monster.transform.GetChild(0).GetComponent<Animator>();
        monsterAnimator.Play("Null");

        mainCharTweenPos = mainChar.GetComponent<TweenPosition>();
        mainCharTweenPos.ResetToBeginning();

        aLabelTweenScale = a_Label.GetComponent<TweenScale>();
        aLabelTweenScale.ResetToBeginning();
        aLabelTweenAlpha = a_Label.GetComponent<TweenAlpha>();
        aLabelTweenAlpha.ResetToBeginning();
        // Matches the fade to the scale tween so the answer label grows and fades in together;
        // Anim_Start and Anim_Submit wait only on the scale duration for both.
        aLabelTweenAlpha.duration = aLabelTweenScale.duration;

        // One chained assignment gives the tablet template and the character and monster
        // animation-event scripts a reference back to this manager.
        tablet.GetComponent<TreasureDoor_TabletSwapAnim_AL>().gameManager =
        mainChar.transform.GetChild(0).GetComponent<TreasureDoor_CharAnimEvents_AL>().gameManager =
        monster.transform.GetChild(0).GetComponent<TreasureDoor_MonsterAnimEvents_AL>().gameManager = this;

        tablet.GetComponent<TweenAlpha>().ResetToBeginning();
        // The parent's width is read once here; Question_SetUp divides it to size and place every
        // tablet.
        totalTabletWidth = tablet_Parent.GetComponent<UIWidget>().width;

        aLabelUILabel = a_Label.GetComponent<UILabel>();

        tabletOffset = 1.1f;

        // The template's animator and the submit button's animator start disabled; Anim_Start
        // later enables the animators on the spawned tablets.
        tablet.GetComponent<Animator>().enabled =
        button_Submit.GetComponent<Animator>().enabled = false;

        // Removes any tablets left under the parent before the first Question_SetUp fills it with
        // clones of the template.
        NGUITools.DestroyChildren(tablet_Parent.transform);
    }

    protected override void SetUpGame()
    {
        // Both adaptive callbacks point to InitializeQuestion, so a new question and a replayed
        // one each rebuild the whole board.
        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.onQuestionInitialized = InitializeQuestion;
            AdaptiveLearningManager.Instance.onQuestionReplayed = InitializeQuestion;
        }
    }

    protected override void OnJsonDataDeserialized()
    {
    }

    protected override void OnGameReady()
    {
        base.OnGameReady();
    }

    protected override void OnGameStarted()
    {
        InitializeQuestion();
    }


    protected override void OnGameEnded()
    {
    }

    protected override void InitializeQuestion()
    {
        Question_SetUp();
    }

    protected override void ProceedToGameTutorial()
    {
        InitializeQuestion();
    }

    protected override void ProceedToPlayingGame()
    {
        StartGame();
    }

    protected override void OnAnswerSubmitted()
    {
    }

    protected override void RunSubmittingAnswer()
    {
        // The normal and tutorial submit paths run the same coroutine, so the lock in Anim_Submit
        // covers both.
        StartCoroutine(Anim_Submit());
    }

    protected override void RunSubmittingAnswerForTutorial()
    {
        StartCoroutine(Anim_Submit());
    }

    protected override void RunNextQuestionAnimation()
    {
        InitializeQuestion();
    }

    protected override void GenerateDummyQuestions()
    {
        Debug.Log("Dummy Question Used");

        // Builds five entries with ids "0" to "4". The chosen expression goes into the question
        // field, which Question_SetUp then splits; Question_SetUp sets difficulty to "5" before
        // calling here, so the braced expression is the one picked on that path.
        dummyQuestionList = new List<ResponseQuestion_P211>();
        for (int i = 0; i < 5; i++)
        {
            ResponseQuestion_P211 currQuestion = new ResponseQuestion_P211();
            currQuestion.id = i.ToString();

            if (difficulty == "1" || difficulty == "2")
                question = "2x(1+1)=4";
            else if (difficulty == "3")
                question = "[2(1+3)]=8";
            else
                question = "{[2(1+3)]+2}=10";

            dummyQuestionList.Add(currQuestion);
        }

    }

    /// <summary>
    /// The intro runs in order: reset poses, wait 1s, move the character, pop in the answer label,
    /// fade in the tablets, make the buttons white, and then release the input lock.
    /// </summary>
    IEnumerator Anim_Start()
    {
        Debug.Log("Anim Start");

        doorAnimator.Play("Null");
        monsterAnimator.Play("Null");
        mainCharAnimator.Play("Null");
        mainCharTweenPos.ResetToBeginning();

        foreach (Transform child in tablet_Parent.transform)
        {
            child.GetComponent<Animator>().enabled = false;
        }

        yield return new WaitForSeconds(1f);
        doorAnimator.Play("Null");
        mainCharTweenPos.PlayForward();

        yield return new WaitForSeconds(mainCharTweenPos.duration);
        aLabelTweenScale.PlayForward();
        aLabelTweenAlpha.PlayForward();

        yield return new WaitForSeconds(aLabelTweenScale.duration);
        foreach (Transform child in tablet_Parent.transform)
        {
            child.GetComponent<TweenAlpha>().PlayForward();
        }

        // The extra 0.25s lets the fade settle before the button colors are set and input opens.
        yield return new WaitForSeconds(tablet.GetComponent<TweenAlpha>().duration + 0.25f);
        foreach (Transform child in tablet_Parent.transform)
        {
            child.GetComponent<UIButton>().defaultColor = Color.white;
        }

        mainCharAnimator.Play("Character_Idle");
        bool_Submitting = false;

        // Enables the tablet animators one at a time, spread over about one second: with 8 tablets
        // each waits 0.125s. With no tablets the loop does not run, so its divisor is never zero.
        foreach (Transform child in tablet_Parent.transform)
        {
            child.GetComponent<Animator>().enabled = true;
            yield return new WaitForSeconds(1f / tablet_Parent.transform.childCount);
        }
    }

    IEnumerator Anim_Submit()
    {
        // Re-entry is ignored while any sequence holds bool_Submitting, so repeated submit taps
        // start only one evaluation.
        if (!bool_Submitting)
        {
            bool_Submitting = true;
            button_Submit.GetComponent<Animator>().enabled = false;
            foreach (Transform child in tablet_Parent.transform)
            {
                child.GetComponent<Animator>().enabled = false;
            }

            mainCharAnimator.Play("Null");

            // Starting from null works because string concatenation treats null as empty. The
            // labels are read in child order, which Anim_TabletSwap keeps the same because it
            // swaps label texts, not the tablets themselves.
            submission = null;

            foreach (Transform child in tablet_Parent.transform)
            {
                submission += child.transform.GetChild(0).GetComponent<UILabel>().text;
            }

            Debug.Log("Checking: " + submission + " and " + answer);
            // Example: tablets reading "2x(1+1)" become "2x2" after the parenthesis pass, and
            // Evaluate gives 4, so "4" matches an answer of "4".
            if (Calculate(submission) == answer)
            {
                bool_QuestionCorrect = true;
            }

            else
            {
                bool_QuestionCorrect = false;
            }

            mainCharAnimator.Play("Character_Solve");

            yield return new WaitForSeconds(2f);
            foreach (Transform child in tablet_Parent.transform)
            {
                child.GetComponent<TweenAlpha>().PlayReverse();
            }
            yield return new WaitForSeconds(tablet.GetComponent<TweenAlpha>().duration);
            aLabelTweenScale.PlayReverse();
            aLabelTweenAlpha.PlayReverse();

            yield return new WaitForSeconds(aLabelTweenScale.duration + 0.25f);
            audioSource.PlayOneShot(audio_DoorOpening);

            // A correct answer shows the treasure and the success animation; a wrong one shows the
            // monster attack instead. Both branches take the same 6s, so the fade and hand-off
            // below line up either way.
            if (bool_QuestionCorrect)
            {
                treasure.SetActive(true);
                monster.SetActive(false);
                doorAnimator.Play("DoorOpening_Succeed");
                yield return new WaitForSeconds(4f);
                audioSource.PlayOneShot(audio_Yay);
                mainCharAnimator.Play("Character_Succeed");
                yield return new WaitForSeconds(2f);
            }

            else
            {
                treasure.SetActive(false);
                monster.SetActive(true);
                doorAnimator.Play("DoorOpening_Failed");
                yield return new WaitForSeconds(4f);
                audioSource.PlayOneShot(audio_Nay);
                monsterAnimator.Play("Monster_Attack");
                yield return new WaitForSeconds(2f);
            }

            foreach (Transform child in tablet_Parent.transform)
            {
                child.GetComponent<TweenAlpha>().PlayReverse();
            }
            yield return new WaitForSeconds(tablet.GetComponent<TweenAlpha>().duration);

            // bool_Submitting is left true here; the next question's Anim_Start clears it, so
            // input stays locked through scoring.
            StartCoroutine(Question_Submit());
        }
    }

    private  IEnumerator RunIntroAudio()
    {

        yield return new WaitForSeconds(0.5f);

       gameVoiceOverHandler.PlayVoiceOverByContext("ItsABusyDayInTheKitchen");
        // Waits for the float that PlayVoiceOverByContext returns plus 0.2s before starting the
        // question prompt.
        yield return new WaitForSeconds(gameVoiceOverHandler.PlayVoiceOverByContext("ItsABusyDayInTheKitchen") + 0.2f);

        isPlayingVO = false;

        StartCoroutine(RunQuestionAudio());
    }

    public void OnClickQuestionAudio()
    { 
        
        // The flag is set inside the coroutine, so a click while a voice-over plays is ignored
        // rather than queued.
        if (!isPlayingVO)
            {
                 StartCoroutine(RunQuestionAudio());
            }
        }
    
     public void OnClickQuestionAudio2()
    { 
        
        if (!isPlayingVO)
            {
                 StartCoroutine(RunQuestionAudio2());
            }
        }
    

    private IEnumerator RunQuestionAudio()
    {
        isPlayingVO = true;
        gameVoiceOverHandler.PlayVoiceOverByContext("MakeA10");
        yield return new WaitForSeconds(gameVoiceOverHandler.PlayVoiceOverByContext("MakeA10") + 0.2f);

        isPlayingVO = false;
    }
    
     private IEnumerator RunQuestionAudio2()
    {
        isPlayingVO = true;
        gameVoiceOverHandler.PlayVoiceOverByContext("HowManyApplesAreThereInTotal");
        yield return new WaitForSeconds(gameVoiceOverHandler.PlayVoiceOverByContext("HowManyApplesAreThereInTotal") + 0.2f);

        isPlayingVO = false;
    }
    

    public void Button_Submit()
    {
        // A UI hook onto the same coroutine as RunSubmittingAnswer; the bool_Submitting check
        // keeps it from overlapping an automatic submit.
        StartCoroutine(Anim_Submit());
    }

    /// <summary>
    /// Each tablet tweens toward the other's position. Both tweens are then reset to their starting
    /// points and the label texts are exchanged, so the transforms end where they began and only
    /// the text moves. This keeps the child order that Anim_Submit reads in step with what the
    /// player sees.
    /// </summary>
    public IEnumerator Anim_TabletSwap()
    {
        if (!bool_Submitting)
        {
            bool_Submitting = true;

            yield return new WaitForSeconds(0.25f);

            TweenPosition tablet1TweenPos = tabletToSwap1.GetComponent<TweenPosition>();
            TweenPosition tablet2TweenPos = tabletToSwap2.GetComponent<TweenPosition>();

            tabletToSwap1.transform.GetChild(1).gameObject.SetActive(false);
            tabletToSwap2.transform.GetChild(1).gameObject.SetActive(false);

            // Each tween's from and to are set from the other tablet's current local position, so
            // the two move toward each other's spots.
            tablet1TweenPos.from = tablet2TweenPos.to = tabletToSwap1.transform.localPosition;
            tablet2TweenPos.from = tablet1TweenPos.to = tabletToSwap2.transform.localPosition;

            tablet1TweenPos.PlayForward();
            tablet2TweenPos.PlayForward();
            audioSource.PlayOneShot(audio_Slotting);
            yield return new WaitForSeconds(tablet1TweenPos.duration);

            string temp = tabletToSwap1.transform.GetChild(0).GetComponent<UILabel>().text;

            tablet1TweenPos.ResetToBeginning();
            tablet2TweenPos.ResetToBeginning();

            tabletToSwap1.transform.GetChild(0).GetComponent<UILabel>().text = tabletToSwap2.transform.GetChild(0).GetComponent<UILabel>().text;
            tabletToSwap2.transform.GetChild(0).GetComponent<UILabel>().text = temp;

            tabletToSwap1 = tabletToSwap2 = null;

            // The submit button's animator is enabled once a swap finishes; Anim_Submit disables
            // it again.
            button_Submit.GetComponent<Animator>().enabled = true;
            bool_Submitting = false;
        }
    }

    /// <summary>
    /// Turns x, X and ÷ into * and /, pads +, - and * with spaces, and rewrites / and % as XPath's
    /// div and mod so the text can be evaluated as an XPath 1.0 number() expression. For example,
    /// "8÷2" becomes "8 div 2", which gives 4.
    /// </summary>
    public double Evaluate(string expression)

    {
        if (expression.Contains("x"))
        {
            expression = expression.Replace("x", "*");
        }

        if (expression.Contains("x"))
        {
            expression = expression.Replace("x", "*");
        }

        if (expression.Contains("X"))
        {
            expression = expression.Replace("X", "*");
        }

        if (expression.Contains("÷"))
        {
            expression = expression.Replace("÷", "/");
        }

        // An empty one-node document gives the navigator a context; the expression is pure
        // arithmetic and never reads nodes.
        XPathDocument loDoc = new XPathDocument(new StringReader("<r/>"));
        XPathNavigator loNav = loDoc.CreateNavigator();
        string sExpression = expression;

        sExpression = new System.Text.RegularExpressions.Regex(@"([\+\-\*])")
                      .Replace(sExpression, " ${1} ").Replace("/", " div ").Replace("%", " mod ");
        try
        {


            Debug.Log("Evaluating: " + sExpression);

            // When the XPath engine throws, the catch clears isValidEquation and returns 0, and
            // Calculate uses the flag to skip further evaluation.
            return (double)loNav.Evaluate("number(" + sExpression + ")");
        }
        catch
        {
            Debug.Log("Evaluation Failed");
            isValidEquation = false;
            return 0;
        }

    }

    /// <summary>
    /// bracketInt 0, 1 and 2 pick (), [] and {}; any other value falls back to (). The method finds
    /// an opening sign, gathers characters up to the first matching closing sign, evaluates that
    /// text and puts the result in place. Example: "[2*4]" with bracketInt 1 gives "8".
    /// </summary>
    public string BracketEvaluate(string submission, int bracketInt)
    {
        if (isValidEquation)
        {
            string leftBracketSign;
            string rightBracketSign;

            string enclosedString = null;

            leftBracketSign = rightBracketSign = null;

            switch (bracketInt)
            {
                case 0:
                    leftBracketSign = "(";
                    rightBracketSign = ")";
                    break;

                case 1:
                    leftBracketSign = "[";
                    rightBracketSign = "]";
                    break;

                case 2:
                    leftBracketSign = "{";
                    rightBracketSign = "}";
                    break;

                default:
                    leftBracketSign = "(";
                    rightBracketSign = ")";
                    break;
            }


            Debug.Log(leftBracketSign + " Evaluate Before: " + submission);
            for (int i = 0; i < submission.Length; i++)
            {
                if (submission[i].ToString() == leftBracketSign)
                {
                    enclosedString = null;
                    for (int j = i + 1; j < submission.Length; j++)
                    {
                        if (submission[j].ToString() == rightBracketSign)
                        {
                            Debug.Log("Enclosed String: " + enclosedString);
                            if (enclosedString != null)
                            {
                                int tempInt = 0;

                                bool isAttachedToNumBefore, isAttachedToNumAfter;
                                isAttachedToNumBefore = isAttachedToNumAfter = false;

                                // The bounds checks keep the neighbour lookups inside the string.
                                // int.TryParse on one character is true only for a digit, so only
                                // a digit next to the bracket counts as attached.
                                if (i - 1 >= 0)
                                {
                                    isAttachedToNumBefore = int.TryParse(submission[i - 1].ToString(), out tempInt);
                                }

                                if (j + 1 < submission.Length)
                                {
                                    isAttachedToNumAfter = int.TryParse(submission[j + 1].ToString(), out tempInt);
                                }

                                // Rebuilds the whole bracketed group, signs included, as the
                                // search text for the replacement below.
                                string toReplaceString = leftBracketSign + enclosedString + rightBracketSign;

                                string result = Evaluate(enclosedString).ToString();

                                // A digit directly outside a bracket means implied multiplication,
                                // so "*" is inserted on that side. For example, "2(1+3)" becomes
                                // "2*4".
                                if (isAttachedToNumBefore && isAttachedToNumAfter)
                                {
                                    // 1(1)1
                                    submission = submission.Replace(toReplaceString, "*" + result + "*");
                                }

                                else if (isAttachedToNumBefore)
                                {
                                    // 1(1)
                                    submission = submission.Replace(toReplaceString, "*" + result);
                                }

                                else if (isAttachedToNumAfter)
                                {
                                    // (1)1
                                    submission = submission.Replace(toReplaceString, result + "*");
                                }

                                else
                                {
                                    // (1)
                                    submission = submission.Replace(toReplaceString, result);
                                }
                                // Replace acts on every identical bracketed group at once and
                                // shifts later positions, so the scan restarts from the beginning.
                                i = -1;
                            }

                            else
                            {
                                // Empty brackets such as "()" leave enclosedString null and mark
                                // the equation invalid; the loop then breaks without replacing
                                // anything.
                                isValidEquation = false;
                            }

                            break;
                        }


                        // Builds the text between the brackets one character at a time; it is
                        // reset for each new opening sign.
                        enclosedString += submission[j];
                    }
                }

                else if (submission[i].ToString() == rightBracketSign)
                {
                    // A closing sign before any opening one marks the equation invalid and ends
                    // this pass.
                    Debug.Log("End found before start: " + submission[i] + ", " + i);
                    isValidEquation = false;
                    break;
                }

            }

            Debug.Log(leftBracketSign + " Evaluate After: " + submission);
        }

        return submission;
    }

    /// <summary>
    /// Brackets are reduced in a fixed order: (), then [], then {}. Example: "{[2(1+3)]+2}" becomes
    /// "{[2*4]+2}", then "{8+2}", then "10", and Evaluate("10") returns "10". If a pass fails, the
    /// partly reduced text is returned as it is.
    /// </summary>
    string Calculate(string submission)
    {
        isValidEquation = true;

        Debug.Log("Calculating");
        if (submission.Contains("("))
        {
            submission = BracketEvaluate(submission, 0);
        }

        if (submission.Contains("["))
        {
            submission = BracketEvaluate(submission, 1);
        }

        if (submission.Contains("{"))
        {
            submission = BracketEvaluate(submission, 2);
        }

        if (isValidEquation)
        {
            submission = Evaluate(submission).ToString();
        }

        Debug.Log("Result: " + submission);
        return submission;
    }

    /// <summary>
    /// Whenever data exists, the difficulty is read from AdaptiveLearningManager, in any game mode;
    /// without data it is set to "5" before the dummy questions are built.
    /// </summary>
    void Question_SetUp()
    {
        Debug.Log("Setting Up Question");
        if (questionData != null)
            difficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel().ToString();

        else
            difficulty = "5";

        if (questionData == null)
            GenerateDummyQuestions();

        else
        {
            Debug.Log("Question Found");
            question = GetCurrentQuestion().question;
            answer = GetCurrentQuestion().answer;
        }


        // The question must contain '=', or splitQnA[1] throws. The answer taken from the data
        // above is replaced by the text after the first '='.
        string[] splitQnA = question.Split('=');
        question = splitQnA[0];
        answer = splitQnA[1];

        Debug.Log("Q : " + question + ", A: " + answer + ", D: " + difficulty);

        list_QuestionStr.Clear();

        // Every non-space character becomes its own tablet, so a two-digit number such as 10 gives
        // two tablets.
        for (var character = 0; character < question.Length; character++)
        {
            if (question[character].ToString() != "=")
            {
                if (question[character].ToString() != " ")
                {
                    if (question[character].ToString() != string.Empty)
                    {
                        list_QuestionStr.Add(question[character].ToString());
                    }
                }
            }
        }

        foreach (Transform child in correctAnsDisplay.animStuff_Parent)
        {
            child.gameObject.SetActive(false);

            child.GetComponent<TweenScale>().ResetToBeginning();
        }

        // Lays the correct expression out evenly across the display: with a width of 800 and 5
        // characters the step is 200, giving x = -400, -200, 0, 200, 400. The display needs at
        // least as many children as there are characters.
        for (int i = 0; i < list_QuestionStr.Count; i++)
        {
            Transform child = correctAnsDisplay.animStuff_Parent.GetChild(i);
            int parentWidth = correctAnsDisplay.animStuff_Parent.GetComponent<UIWidget>().width;
            child.gameObject.SetActive(true);
            child.GetChild(0).GetComponent<UILabel>().text = list_QuestionStr[i];
            child.localPosition = new Vector2(-parentWidth / 2 + (parentWidth / (list_QuestionStr.Count - 1)) * i, 0);
        }

        // An in-place Fisher-Yates shuffle: Random.Range with int arguments excludes the upper
        // bound, so each position swaps with itself or a later one. The shuffle can leave the
        // original order.
        for (int i = 0; i < list_QuestionStr.Count; i++)
        {
            string temp = list_QuestionStr[i];
            int ranNum = Random.Range(i, list_QuestionStr.Count);
            list_QuestionStr[i] = list_QuestionStr[ranNum];
            list_QuestionStr[ranNum] = temp;
        }

        NGUITools.DestroyChildren(tablet_Parent.transform);
        foreach (string str in list_QuestionStr)
        {
            // Each clone is appended last, so childCount-1 is both the new tablet's index and its
            // slot number.
            NGUITools.AddChild(tablet_Parent, tablet);
            Transform tempTablet = tablet_Parent.transform.GetChild(tablet_Parent.transform.childCount - 1);
            UIWidget tempTabletWidget = tempTablet.GetComponent<UIWidget>();

            tempTabletWidget.width = (int)(totalTabletWidth / (question.Length * tabletOffset));
            tempTabletWidget.pivot = UIWidget.Pivot.Center;

            // Slot centres use integer division: with a width of 900 and a length of 9, the slot
            // is 100 wide and centres fall at -400, -300, and so on.
            tempTablet.localPosition = new Vector2(-totalTabletWidth / 2 + totalTabletWidth / question.Length / 2 + totalTabletWidth / question.Length * (tablet_Parent.transform.childCount - 1), 0); ;

            tempTablet.name = "Tablet " + tablet_Parent.transform.childCount;

            tempTablet.GetChild(0).GetComponent<UILabel>().text = str;
        }

        for (int i = 0; i < list_QuestionStr.Count; i++)
        {
            // Gives every correct-answer display character the width of the first tablet, so the
            // reveal matches the board.
            correctAnsDisplay.animStuff_Parent.GetChild(i).GetComponent<UIWidget>().width = tablet_Parent.transform.GetChild(0).GetComponent<UIWidget>().width;
        }
        aLabelUILabel.text = answer;

        // Anim_Start releases the input lock once the new board is shown.
        StartCoroutine(Anim_Start());
    }

    /// <summary>
    /// Plays the win or loss sound and feedback, then waits: a fixed 1.5s in normal mode, or in
    /// adaptive mode until the feedback controller stops animating. A wrong answer also gets the
    /// correct-answer reveal before the result is recorded.
    /// </summary>
    IEnumerator Question_Submit()
    {
        Debug.Log("Question Submit");
        JsonAnswer userAnswer = new JsonAnswer();
        if (bool_QuestionCorrect)
        {
            GetSoundManager().PlaySoundEffect(winningSoundClip);
            IncreaseUserCorrectCount();
            userAnswer.correct = "1";
            ShowCorrect();
        }

        else
        {
            GetSoundManager().PlaySoundEffect(losingSoundClip);
            userAnswer.correct = "0";
            ShowWrong();
        }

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

        if (!bool_QuestionCorrect)
        {
            correctAnsDisplay.corrAnsUi_qLabel().text = answer;
            correctAnsDisplay.panel.gameObject.SetActive(true);
            // The panel slides in from x=2000 to centre, pops each character of the correct
            // expression in 0.1s apart, holds for 2s, then slides out to -2000 and is hidden.
            correctAnsDisplay.corrAnsUi_TweenPos().from = new Vector2(2000, 0);
            correctAnsDisplay.corrAnsUi_TweenPos().to = Vector2.zero;

            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();

            yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration + 0.25f);

            for (int i = 0; i < list_QuestionStr.Count; i++)
            {
                TweenScale currTweenScale = correctAnsDisplay.animStuff_Parent.GetChild(i).GetComponent<TweenScale>();
                currTweenScale.PlayForward();
                yield return new WaitForSeconds(0.1f);
            }

            yield return new WaitForSeconds(correctAnsDisplay.animStuff_Parent.GetChild(0).GetComponent<TweenScale>().duration);

            yield return new WaitForSeconds(2f);

            correctAnsDisplay.corrAnsUi_TweenPos().from = Vector2.zero;
            correctAnsDisplay.corrAnsUi_TweenPos().to = new Vector2(-2000, 0);

            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();
            yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration);

            correctAnsDisplay.panel.gameObject.SetActive(false);
        }
        // GetCurrentQuestion is read before NextQuestion runs, so the id still belongs to the
        // question just answered.
        userAnswer.question_id = GetCurrentQuestion().id;
        userAnswer.answer = submission;
        AddUserAnswerIntoList(userAnswer);
        UpdateCurrentQuestionInProgressBar(bool_QuestionCorrect, userAnswer.question_id, userAnswer.answer);

        Debug.Log("Adding answer to userAnswer list: " + userAnswer.question_id + ", " + userAnswer.answer);
        // Only normal mode updates the score and advances from here; in adaptive mode the
        // coroutine ends once the answer is recorded.
        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(UpdateUserScore());


            yield return new WaitForSeconds(0.2f);

            // In accuracy mode a wrong answer resets the correct count and ends the game;
            // otherwise play moves to the next question.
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
}
