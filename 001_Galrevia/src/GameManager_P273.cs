/*
 * Runs one fraction-multiplication mini-game in which a question such as "3 x 1/4" is shown and
 * the player builds the product by adding units of up to five fixed fractions. InitializeQuestion
 * parses the current question's strings into labels and resets counts, totals, glows and
 * power-line animators. The count labels are the only record of the player's input: increasecount
 * and resetcount edit them, and the submit coroutines parse them back to compute a float total.
 * That total is compared with the parsed answer, then the coroutine plays the success or explosion
 * sequence, records the answer and moves on. A tutorial path uses a fixed question and steps
 * through tutorialStepObjectList by tutorialIndex.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Newtonsoft.Json;

public class GameManager_P273 : GameManager_ZapZapMath {

    /// <summary>
    /// Filled by DeserializeObjectFromJson; GetCurrentQuestion indexes its data.questions by the
    /// current question index when useDummyData is false.
    /// </summary>
    private JsonResponse_P273 questionData;
    /// <summary>
    /// Built by GenerateDummyQuestions and read instead of questionData when useDummyData is true.
    /// </summary>
    private List<ResponseQuestion_P273> dummyQuestionList;
    /// <summary>
    /// Index of the next tutorial step object to show; GoToNextTutorialStep shows that entry and
    /// then increments it.
    /// </summary>
    private int tutorialIndex;

    public AudioClip powerup;
    public AudioClip powerdown;
    public AudioClip glassbreak;
    public AudioClip buttondownsound;

    /// <summary>
    /// Question display: basic holds the whole-number factor, top and bot hold the fraction's
    /// numerator and denominator, and q0X is the multiplication sign that is hidden for a bare
    /// fraction.
    /// </summary>
    public GameObject q0divideline;
    public UILabel q0toplabel;
    public UILabel q0botlabel;
    public UILabel q0basiclabel;
    public UILabel q0X;

    /// <summary>
    /// Allocation 1 labels: top and bot show a fraction parameter, basic shows a parameter shorter
    /// than three characters, and the count label holds the number of units the player added as
    /// integer text that increasecount and the submit coroutines parse.
    /// </summary>
    public UILabel q1toplabel;
    public UILabel q1botlabel;
    public UILabel q1basiclabel;
    public UILabel q1countlabel;

    public UILabel q2toplabel;
    public UILabel q2botlabel;
    public UILabel q2basiclabel;
    public UILabel q2countlabel;

    public UILabel q3toplabel;
    public UILabel q3botlabel;
    public UILabel q3basiclabel;
    public UILabel q3countlabel;

    public UILabel q4toplabel;
    public UILabel q4botlabel;
    public UILabel q4basiclabel;
    public UILabel q4countlabel;

    public UILabel q5toplabel;
    public UILabel q5botlabel;
    public UILabel q5basiclabel;
    public UILabel q5countlabel;

    /// <summary>
    /// The powerline animators are put back to "New State" for each question; the subpowerline
    /// animators play "resetanim" then, and play "submitN" on submit when allocation N has a count
    /// of at least 1.
    /// </summary>
    public Animator powerline1;
    public Animator powerline2;
    public Animator powerline3;
    public Animator powerline4;
    public Animator powerline5;

    public Animator subpowerline1;
    public Animator subpowerline2;
    public Animator subpowerline3;
    public Animator subpowerline4;
    public Animator subpowerline5;

    /// <summary>
    /// Plays "corelinereset" per question and "PowerToCore" a third of a second into a submission.
    /// </summary>
    public Animator Coreline;

    /// <summary>
    /// normalglow shows while a question is open; failglow replaces it and is replayed from the
    /// start on a wrong answer.
    /// </summary>
    public TweenAlpha failglow;
    public TweenAlpha normalglow;

    public GameObject explosionparticles;
    /// <summary>
    /// The wrong-answer sequence activates entries 0 through 19 by index, so the list needs at
    /// least 20 entries; every entry is deactivated again before the next question.
    /// </summary>
    public List<GameObject> explosions = new List<GameObject>();
    public GameObject successglow;

    /// <summary>
    /// Both are disabled as soon as a submission starts and only re-enabled by InitializeQuestion.
    /// </summary>
    public BoxCollider2D submitcollider;
    public BoxCollider2D resetcollider;

    public CircleCollider2D count1plus;
    public CircleCollider2D count2plus;
    public CircleCollider2D count3plus;
    public CircleCollider2D count4plus;
    public CircleCollider2D count5plus;

    /// <summary>
    /// Value each allocation contributes, its fraction times its count. InitializeQuestion zeroes
    /// them, and a submit only overwrites the total of a parameter at least three characters long,
    /// so shorter parameters add 0 to the sum.
    /// </summary>
    private float q1total;
    private float q2total;
    private float q3total;
    private float q4total;
    private float q5total;

    /// <summary>
    /// Switched off and straight back on after each answer so the object is re-activated even if it
    /// was already active.
    /// </summary>
    public GameObject transition;

    //for tutorial 
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();

    //popup
    public GameObject tutorialsuccess;


    // flags
    private bool submit = false;
    private bool input = false;

    // references
    private Vector3 submittextup;
    private Vector3 resettextup;

    // positions
    private Vector3 submittextdown = new Vector3();
    private Vector3 resettextdown = new Vector3();

    // Time-related
    public float timer;

    /// <summary>
    /// Scratch array shared by every Split in the class; it only ever holds the result of the
    /// latest parse.
    /// </summary>
    private string[] split;

    // ---------------- Overridden Functions ----------------------

    protected override void DeserializeObjectFromJson (string jsonString) {
        // Newtonsoft maps the JSON onto the nested JsonResponse_P273 shape, whose data.questions
        // list GetCurrentQuestion reads.
        questionData = JsonConvert.DeserializeObject<JsonResponse_P273>(jsonString);
    }

    protected override ResponseData GetQuestionResponseData () {
        return questionData.data;
    }

    /* Get the current question from the json object, if not using dummy data. */
    protected ResponseQuestion_P273 GetCurrentQuestion () {
        // While in the tutorial this fixed question is returned every time, whatever data was
        // loaded; its answer 0.75 can be reached with three quarters or with one half plus one
        // quarter.
        if (GetCurrentGameStatus () == GameStatus.TUTORIAL) {
            return new ResponseQuestion_P273 {
                question = "3 x 1/4",
                question_param_1 = "1/2",
                question_param_2 = "1/3",
                question_param_3 = "1/4",
                question_param_4 = "1/5",
                question_param_5 = "1/6",
                answer = "3/4",
                difficulty = "1"
            };
        }

        // Outside the tutorial the same current index selects from the server list or from the
        // dummy list.
        if (!useDummyData) {
            return questionData.data.questions[GetCurrentQuestionIndex ()];
        }
        return dummyQuestionList[GetCurrentQuestionIndex ()];
    }

    protected override void OnStart () {
        /* Only need to play background once at the very beginning. */
        GetSoundManager ().PlayBackgroundMusic (backgroundMusicClip);
    }

    protected override void SetUpGame () {

    }

    protected override void OnJsonDataDeserialized () {

    }

    protected override void OnGameStarted () {

    }

    protected override void OnGameEnded () {

    }

    protected override void InitializeQuestion () {
        // Restores the board for a new question: glows, animator states, colliders and totals
        // first, then the labels from the current question, then the counts.
        normalglow.gameObject.SetActive(true);
        failglow.gameObject.SetActive(false);

        powerline1.Play("New State");
        powerline2.Play("New State");
        powerline3.Play("New State");
        powerline4.Play("New State");
        powerline5.Play("New State");

        subpowerline1.Play("resetanim");
        subpowerline2.Play("resetanim");
        subpowerline3.Play("resetanim");
        subpowerline4.Play("resetanim");
        subpowerline5.Play("resetanim");

        Coreline.Play("corelinereset");

        successglow.SetActive(false);

        submitcollider.enabled = true;
        resetcollider.enabled = true;

        // These must be zeroed here because a submit leaves the total of a short parameter
        // untouched, and a value from the previous question would otherwise be summed again.
        q1total = 0;
        q2total = 0;
        q3total = 0;
        q4total = 0;
        q5total = 0;

        ResponseQuestion_P273 _currentQuestion = GetCurrentQuestion();
        //question
        if (_currentQuestion.question.Length >= 5)
        {
            // Form "a x b/c": splitting on '/', 'x' and space with empty entries removed turns "3
            // x 1/4" into ["3","1","4"]. Only the first character of each part is put on a label.
            split = _currentQuestion.question.Split(new char[] { '/', 'x', ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
            q0X.gameObject.SetActive(true);
            q0basiclabel.text = split[0][0].ToString();
            q0toplabel.text = split[1][0].ToString();
            q0botlabel.text = split[2][0].ToString();
        }
        else if (_currentQuestion.question.Length == 3)
        {
            // Form "b/c" with no whole number: "3/4" splits into ["3","4"]. The divide line is
            // centred at x 0, the basic label is cleared and the sign hidden. A question of length
            // 4, or shorter than 3, matches neither branch and leaves the question labels as they
            // were.
            split = _currentQuestion.question.Split(new char[] { '/', 'x', ' ' });
            Debug.Log(split.Length);
            q0divideline.transform.localPosition = new Vector3 (0, q0divideline.transform.localPosition.y, 0);
            q0basiclabel.text = string.Empty;
            q0X.gameObject.SetActive(false);
            q0toplabel.text = split[0][0].ToString();
            q0botlabel.text = split[1][0].ToString();
        }


        //allocation 1
        if (_currentQuestion.question_param_1.Length >= 3)
        {
            // A parameter of three or more characters is shown as a fraction, e.g. "1/6" splits
            // into ["1","6"] for top and bot. A shorter one is shown whole on the basic label. The
            // same rule is repeated for allocations 2 to 5 below.
            q1basiclabel.gameObject.SetActive(false);
            q1toplabel.gameObject.SetActive(true);
            q1botlabel.gameObject.SetActive(true);
            split = _currentQuestion.question_param_1.Split(new char[] { '/', 'x'});
            q1toplabel.text = split[0][0].ToString();
            q1botlabel.text = split[1][0].ToString();
        }
        else
        {
            q1basiclabel.gameObject.SetActive(true);
            q1toplabel.gameObject.SetActive(false);
            q1botlabel.gameObject.SetActive(false);
            q1basiclabel.text = _currentQuestion.question_param_1;
        }

        //allocation 2
        if (_currentQuestion.question_param_2.Length >= 3)
        {
            q2basiclabel.gameObject.SetActive(false);
            q2toplabel.gameObject.SetActive(true);
            q2botlabel.gameObject.SetActive(true);
            split = _currentQuestion.question_param_2.Split(new char[] { '/', 'x' });
            q2toplabel.text = split[0][0].ToString();
            q2botlabel.text = split[1][0].ToString();
        }
        else
        {
            q2basiclabel.gameObject.SetActive(true);
            q2toplabel.gameObject.SetActive(false);
            q2botlabel.gameObject.SetActive(false);
            q2basiclabel.text = _currentQuestion.question_param_2;
        }

        //allocation 3
        if (_currentQuestion.question_param_3.Length >= 3)
        {
            q3basiclabel.gameObject.SetActive(false);
            q3toplabel.gameObject.SetActive(true);
            q3botlabel.gameObject.SetActive(true);
            split = _currentQuestion.question_param_3.Split(new char[] { '/', 'x' });
            q3toplabel.text = split[0][0].ToString();
            q3botlabel.text = split[1][0].ToString();
        }
        else
        {
            q3basiclabel.gameObject.SetActive(true);
            q3toplabel.gameObject.SetActive(false);
            q3botlabel.gameObject.SetActive(false);
            q3basiclabel.text = _currentQuestion.question_param_3;
        }

        //allocation 4
        if (_currentQuestion.question_param_4.Length >= 3)
        {
            q4basiclabel.gameObject.SetActive(false);
            q4toplabel.gameObject.SetActive(true);
            q4botlabel.gameObject.SetActive(true);
            split = _currentQuestion.question_param_4.Split(new char[] { '/', 'x' });
            q4toplabel.text = split[0][0].ToString();
            q4botlabel.text = split[1][0].ToString();
        }
        else
        {
            q4basiclabel.gameObject.SetActive(true);
            q4toplabel.gameObject.SetActive(false);
            q4botlabel.gameObject.SetActive(false);
            q4basiclabel.text = _currentQuestion.question_param_4;
        }

        //allocation 5
        if (_currentQuestion.question_param_5.Length >= 3)
        {
            q5basiclabel.gameObject.SetActive(false);
            q5toplabel.gameObject.SetActive(true);
            q5botlabel.gameObject.SetActive(true);
            split = _currentQuestion.question_param_5.Split(new char[] { '/', 'x' });
            q5toplabel.text = split[0][0].ToString();
            q5botlabel.text = split[1][0].ToString();
        }
        else
        {
            q5basiclabel.gameObject.SetActive(true);
            q5toplabel.gameObject.SetActive(false);
            q5botlabel.gameObject.SetActive(false);
            q5basiclabel.text = _currentQuestion.question_param_5;
        }

        //changecountlabels back to 0
        q1countlabel.text = "0";
        // Counts restart at zero; the submit coroutines read these labels, so they define the
        // player's answer.
        q2countlabel.text = "0";
        q3countlabel.text = "0";
        q4countlabel.text = "0";
        q5countlabel.text = "0";

        // This coroutine only yields one frame.
        StartCoroutine(RunAnimationOfInitializingQuestion());
    }

    protected override void ProceedToGameTutorial () {
        // The board is set up before the first step appears. With tutorialIndex at 0,
        // GoToNextTutorialStep shows step 0 and leaves the index at 1.
        InitializeQuestion ();
        tutorialIndex = 0;
        GoToNextTutorialStep ();
    }

    protected override void ProceedToPlayingGame () {
        // Loads the first question's board and then hands over to the base class's StartGame.
        InitializeQuestion ();
        StartGame ();
    }

    protected override void OnAnswerSubmitted () {}

    protected override void RunSubmittingAnswer () {
        // The whole check and its feedback run inside the coroutine, spread over several frames.
        StartCoroutine (RunAnimationOfSubmittingAnswer ());
    }

    protected override void RunSubmittingAnswerForTutorial () {
        StartCoroutine (RunAnimationOfSubmittingAnswerDuringTutorial ());
    }

    protected override void RunNextQuestionAnimation () {
        // Moving to another question just rebuilds the board in place through InitializeQuestion.
        InitializeQuestion ();
    }

    protected override void GenerateDummyQuestions () {
        // Five questions, all offering halves to sixths. Their answers cover the three forms the
        // answer parser handles: a whole number ("2"), a one-digit numerator ("3/2") and a
        // two-digit numerator ("10/6").
        dummyQuestionList = new List<ResponseQuestion_P273>();

        ResponseQuestion_P273 question1 = new ResponseQuestion_P273();
        question1.id = "1";
        question1.question = "3 x 2/3";
        question1.question_param_1 = "1/2";
        question1.question_param_2 = "1/3";
        question1.question_param_3 = "1/4";
        question1.question_param_4 = "1/5";
        question1.question_param_5 = "1/6";
        question1.answer = "2";
        question1.difficulty = "2";
        dummyQuestionList.Add(question1);

        ResponseQuestion_P273 question2 = new ResponseQuestion_P273();
        question2.id = "2";
        question2.question = "2 x 5/6";
        question2.question_param_1 = "1/2";
        question2.question_param_2 = "1/3";
        question2.question_param_3 = "1/4";
        question2.question_param_4 = "1/5";
        question2.question_param_5 = "1/6";
        question2.answer = "10/6";
        question2.difficulty = "2";
        dummyQuestionList.Add(question2);

        ResponseQuestion_P273 question3 = new ResponseQuestion_P273();
        question3.id = "3";
        question3.question = "3 x 1/2";
        question3.question_param_1 = "1/2";
        question3.question_param_2 = "1/3";
        question3.question_param_3 = "1/4";
        question3.question_param_4 = "1/5";
        question3.question_param_5 = "1/6";
        question3.answer = "3/2";
        question3.difficulty = "2";
        dummyQuestionList.Add(question3);

        ResponseQuestion_P273 question4 = new ResponseQuestion_P273();
        question4.id = "4";
        question4.question = "3 x 2/5";
        question4.question_param_1 = "1/2";
        question4.question_param_2 = "1/3";
        question4.question_param_3 = "1/4";
        question4.question_param_4 = "1/5";
        question4.question_param_5 = "1/6";
        question4.answer = "6/5";
        question4.difficulty = "2";
        dummyQuestionList.Add(question4);

        ResponseQuestion_P273 question5 = new ResponseQuestion_P273();
        question5.id = "5";
        question5.question = "3 x 3/4";
        question5.question_param_1 = "1/2";
        question5.question_param_2 = "1/3";
        question5.question_param_3 = "1/4";
        question5.question_param_4 = "1/5";
        question5.question_param_5 = "1/6";
        question5.answer = "9/4";
        question5.difficulty = "2";
        dummyQuestionList.Add(question5);
    }

    // ------------------- MonoBehaviour -----------------------

    void Update () {

        // Any left click or tap hides the popup that GoToNextTutorialStep shows when the tutorial
        // ends.
        if(Input.GetMouseButtonDown(0))
        {
            tutorialsuccess.SetActive(false);
        }
        
    }


    // -------------------- User Interactions -------------------------

    public void submitpressed (GameObject theobject) {
        // Moves the given object to the stored pressed position, which is the zero vector as
        // initialized in this class.
        theobject.transform.localPosition = submittextdown;
    }

    public void resetpressed (GameObject theobject) {
        theobject.transform.localPosition = resettextdown;
    }

    public void increasecount(UILabel count, Animator anim)
    {
        GetSoundManager().PlaySoundEffect(buttondownsound, 1.0f);
        // The label text is parsed as an int, raised by one and written back; there is no upper
        // limit, and the count lasts until resetcount or the next InitializeQuestion.
        count.text = (int.Parse(count.text) + 1).ToString();

        anim.Play("CountIncrease");
    }

    public void resetcount()
    {
        // Only the labels are cleared; the totals need no reset here because a submit recomputes
        // each fraction parameter's total from these labels.
        GetSoundManager().PlaySoundEffect(buttondownsound, 1.0f);
        q1countlabel.text = "0";
        q2countlabel.text = "0";
        q3countlabel.text = "0";
        q4countlabel.text = "0";
        q5countlabel.text = "0";
    }

    // ---------------------- Animations -------------------------

    IEnumerator RunAnimationOfInitializingQuestion() {

        // Yields a single frame and does nothing else.
        yield return null;
    }

    IEnumerator RunAnimationOfSubmittingAnswer () {
        // Scores a real question. It lights the gauges, computes the player's total and the
        // expected value, then plays the matching feedback, records the answer and calls
        // NextQuestion.
        GetSoundManager().PlaySoundEffect(buttondownsound, 1.0f);

        bool isAnswerCorrect = false;

        JsonAnswer userAnswer = new JsonAnswer();
        // With both colliders off, neither can be used again until InitializeQuestion re-enables
        // them.
        submitcollider.enabled = false;
        resetcollider.enabled = false;
        // Waits one frame before the gauge animations start.
        yield return null;

        ResponseQuestion_P273 _currentQuestion = GetCurrentQuestion();


        //making energy gauges work

        if (int.Parse(q1countlabel.text) >= 1)
        {
            // Each allocation's gauge animates only if the player added at least one unit there;
            // an empty allocation stays dark.
            subpowerline1.Play("submit1");
        }

        if (int.Parse(q2countlabel.text) >= 1)
        {
            subpowerline2.Play("submit2");
        }

        if (int.Parse(q3countlabel.text) >= 1)
        {
            subpowerline3.Play("submit3");
        }

        if (int.Parse(q4countlabel.text) >= 1)
        {
            subpowerline4.Play("submit4");
        }

        if (int.Parse(q5countlabel.text) >= 1)
        {
            subpowerline5.Play("submit5");
        }

        //SECOND ANIMATION
        yield return new WaitForSeconds(0.333f);
        // The core line starts a third of a second after the sub lines, and the answer is checked
        // after another third of a second.
        Coreline.Play("PowerToCore");

        //ANSWER CHECK START
        yield return new WaitForSeconds(0.333f);
        // Each total is numerator divided by denominator times the count, using first characters
        // only. Example: "1/4" with a count of 3 gives 1 / 4 * 3 = 0.75.
        if (_currentQuestion.question_param_1.Length >= 3)
        {
            split = _currentQuestion.question_param_1.Split (new char[] { '/', 'x', ' ' });
            q1total = (float.Parse (split[0][0].ToString ()) / float.Parse (split[1][0].ToString ()) * float.Parse(q1countlabel.text));
        }
        if (_currentQuestion.question_param_2.Length >= 3)
        {
            split = _currentQuestion.question_param_2.Split(new char[] { '/', 'x', ' ' });
            q2total = (float.Parse(split[0][0].ToString()) / float.Parse(split[1][0].ToString()) * float.Parse(q2countlabel.text));
        }
        if (_currentQuestion.question_param_3.Length >= 3)
        {
            split = _currentQuestion.question_param_3.Split(new char[] { '/', 'x', ' ' });
            q3total = (float.Parse(split[0][0].ToString()) / float.Parse(split[1][0].ToString()) * float.Parse(q3countlabel.text));
        }
        if (_currentQuestion.question_param_4.Length >= 3)
        {
            split = _currentQuestion.question_param_4.Split(new char[] { '/', 'x', ' ' });
            q4total = (float.Parse(split[0][0].ToString()) / float.Parse(split[1][0].ToString()) * float.Parse(q4countlabel.text));
        }
        if (_currentQuestion.question_param_5.Length >= 3)
        {
            split = _currentQuestion.question_param_5.Split(new char[] { '/', 'x', ' ' });
            q5total = (float.Parse(split[0][0].ToString()) / float.Parse(split[1][0].ToString()) * float.Parse(q5countlabel.text));
        }

        //fix the answer
        float tempanswer;
        // The answer is read in three forms. Three characters such as "3/4" give 3/4 = 0.75. Four
        // characters such as "10/6" are read as a two-digit numerator over one digit, 10/6.
        // Anything else, e.g. "2", goes straight to float.Parse.
        if (_currentQuestion.answer.Length == 3)
        {
            split = _currentQuestion.answer.Split(new char[] { '/', 'x', ' ' });
            tempanswer = float.Parse (split[0][0].ToString ()) / float.Parse (split[1][0].ToString ());
        }
        else if (_currentQuestion.answer.Length == 4)
        {
            split = _currentQuestion.answer.Split(new char[] { '/', 'x', ' ' });
            string tempstring = split[0][0].ToString() + split[0][1].ToString();
            tempanswer = float.Parse(tempstring) / float.Parse(split[1][0].ToString());
        }
        else
        {
            tempanswer = float.Parse (_currentQuestion.answer);
        }
        
        Debug.Log((q1total + q2total + q3total + q4total + q5total).ToString());
        Debug.Log(tempanswer.ToString());

        // The sum and the expected value are compared as float strings, not numerically. For the
        // tutorial, 0.5 + 0.25 prints "0.75", which matches the "0.75" of 3/4.
        if (((q1total + q2total + q3total + q4total + q5total).ToString()) == tempanswer.ToString())
        {
            isAnswerCorrect = true;
        }
        else
        {
            isAnswerCorrect = false;
        }
        //ANSWER CHECK END

        if (isAnswerCorrect) {
            // Correct branch: score and sounds, success glow, ShowCorrect after 1 s, then after
            // 2.5 s the progress bar and the answer record, the transition, and NextQuestion 0.5 s
            // later.
            IncreaseUserCorrectCount ();
            GetSoundManager ().PlaySoundEffect (winningSoundClip, 1.0f);

            normalglow.gameObject.SetActive(false);
            successglow.SetActive(true);

            GetSoundManager ().PlaySoundEffect (powerup, 1.0f);

            yield return new WaitForSeconds(1.0f);

            ShowCorrect();

            yield return new WaitForSeconds(2.5f);

            UpdateCurrentQuestionInProgressBar (true, string.Empty, string.Empty);
            userAnswer.correct = "1";
            userAnswer.question_id = _currentQuestion.id;
            // For a correct answer the recorded value is the parsed expected value, not the
            // player's sum.
            userAnswer.answer = tempanswer.ToString ();
            AddUserAnswerIntoList (userAnswer);

            // Switching it off before on makes the transition activate again even when it is still
            // active from a previous question.
            transition.SetActive(false);
            transition.SetActive(true);

            yield return new WaitForSeconds(0.5f);

            NextQuestion ();

        } else {
            // Wrong branch: failglow replaces normalglow and replays from its start, followed by
            // powerdown and then glassbreak a second later, before the explosions begin.
            GetSoundManager ().PlaySoundEffect (losingSoundClip, 1.0f);

            normalglow.gameObject.SetActive(false);
            failglow.gameObject.SetActive(true);
            failglow.ResetToBeginning();
            failglow.PlayForward();


            GetSoundManager ().PlaySoundEffect (powerdown, 1.0f);

            yield return new WaitForSeconds(0.9f);

            GetSoundManager ().PlaySoundEffect (glassbreak, 1.0f);

            yield return new WaitForSeconds(0.1f);

            explosionparticles.SetActive(true);

            // Explosions switch on in pairs every 0.2 s, with ShowWrong appearing once the first
            // ten are active.
            explosions[0].SetActive(true);
            yield return new WaitForSeconds(0.2f);
            explosions[1].SetActive(true);
            explosions[2].SetActive(true);
            yield return new WaitForSeconds(0.2f);
            explosions[3].SetActive(true);
            explosions[4].SetActive(true);
            yield return new WaitForSeconds(0.2f);
            explosions[5].SetActive(true);
            explosions[6].SetActive(true);
            yield return new WaitForSeconds(0.2f);
            explosions[7].SetActive(true);
            explosions[8].SetActive(true);
            yield return new WaitForSeconds(0.2f);
            explosions[9].SetActive(true);

            ShowWrong();
            explosions[10].SetActive(true);
            explosions[11].SetActive(true);
            yield return new WaitForSeconds(0.2f);
            explosions[12].SetActive(true);
            explosions[13].SetActive(true);
            yield return new WaitForSeconds(0.2f);
            explosions[14].SetActive(true);
            explosions[15].SetActive(true);
            yield return new WaitForSeconds(0.2f);
            explosions[16].SetActive(true);
            explosions[17].SetActive(true);
            yield return new WaitForSeconds(0.2f);
            explosions[18].SetActive(true);
            explosions[19].SetActive(true);

            yield return new WaitForSeconds(2.5f);

            UpdateCurrentQuestionInProgressBar (false, string.Empty, string.Empty);
            userAnswer.correct = "0";
            userAnswer.question_id = _currentQuestion.id;
            // For a wrong answer the record holds the player's summed total rather than the
            // expected value.
            userAnswer.answer = (q1total + q2total + q3total + q4total + q5total).ToString ();
            AddUserAnswerIntoList (userAnswer);

            transition.SetActive(false);
            transition.SetActive(true);
            explosionparticles.SetActive(false);

            yield return new WaitForSeconds(0.5f);

            // Every explosion is switched off so the next wrong answer starts its sequence from
            // none active.
            foreach (GameObject explosion in explosions)
            {
                explosion.SetActive(false);
            }

            NextQuestion ();
        }
    }

    /// <summary>
    /// Tutorial submission follows the same check but records no answer. On success it ends the
    /// tutorial through step 4; on failure it sends the player back to step 1 with the board
    /// rebuilt.
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial () {

        bool isAnswerCorrect = false;

        submitcollider.enabled = false;
        resetcollider.enabled = false;
        yield return null;

        // Steps 0 and 1 are hidden while the result plays out.
        tutorialStepObjectList[0].gameObject.SetActive(false);
        tutorialStepObjectList[1].gameObject.SetActive(false);

        ResponseQuestion_P273 _currentQuestion = GetCurrentQuestion();

        //making energy gauges work

        if (int.Parse(q1countlabel.text) >= 1)
        {
            subpowerline1.Play("submit1");
        }

        if (int.Parse(q2countlabel.text) >= 1)
        {
            subpowerline2.Play("submit2");
        }

        if (int.Parse(q3countlabel.text) >= 1)
        {
            subpowerline3.Play("submit3");
        }

        if (int.Parse(q4countlabel.text) >= 1)
        {
            subpowerline4.Play("submit4");
        }

        if (int.Parse(q5countlabel.text) >= 1)
        {
            subpowerline5.Play("submit5");
        }

        //SECOND ANIMATION
        yield return new WaitForSeconds(0.333f);
        Coreline.Play("PowerToCore");


        //ANSWER CHECK START
        yield return new WaitForSeconds(0.333f);
        if (_currentQuestion.question_param_1.Length >= 3)
        {
            split = _currentQuestion.question_param_1.Split(new char[] { '/', 'x', ' ' });
            q1total = (float.Parse(split[0][0].ToString()) / float.Parse(split[1][0].ToString()) * float.Parse(q1countlabel.text));
        }
        if (_currentQuestion.question_param_2.Length >= 3)
        {
            split = _currentQuestion.question_param_2.Split(new char[] { '/', 'x', ' ' });
            q2total = (float.Parse(split[0][0].ToString()) / float.Parse(split[1][0].ToString()) * float.Parse(q2countlabel.text));
        }
        if (_currentQuestion.question_param_3.Length >= 3)
        {
            split = _currentQuestion.question_param_3.Split(new char[] { '/', 'x', ' ' });
            q3total = (float.Parse(split[0][0].ToString()) / float.Parse(split[1][0].ToString()) * float.Parse(q3countlabel.text));
        }
        if (_currentQuestion.question_param_4.Length >= 3)
        {
            split = _currentQuestion.question_param_4.Split(new char[] { '/', 'x', ' ' });
            q4total = (float.Parse(split[0][0].ToString()) / float.Parse(split[1][0].ToString()) * float.Parse(q4countlabel.text));
        }
        if (_currentQuestion.question_param_5.Length >= 3)
        {
            split = _currentQuestion.question_param_5.Split(new char[] { '/', 'x', ' ' });
            q5total = (float.Parse(split[0][0].ToString()) / float.Parse(split[1][0].ToString()) * float.Parse(q5countlabel.text));
        }

        //fix the answer
        float tempanswer;
        if (_currentQuestion.answer.Length == 3)
        {
            split = _currentQuestion.answer.Split(new char[] { '/', 'x', ' ' });
            tempanswer = float.Parse(split[0][0].ToString()) / float.Parse(split[1][0].ToString());
        }
        else if (_currentQuestion.answer.Length == 4)
        {
            split = _currentQuestion.answer.Split(new char[] { '/', 'x', ' ' });
            string tempstring = split[0][0].ToString() + split[0][1].ToString();
            tempanswer = float.Parse(tempstring) / float.Parse(split[1][0].ToString());
        }
        else
        {
            tempanswer = float.Parse(_currentQuestion.answer);
        }

        Debug.Log((q1total + q2total + q3total + q4total + q5total).ToString());
        Debug.Log(tempanswer.ToString());

        if (((q1total + q2total + q3total + q4total + q5total).ToString()) == tempanswer.ToString())
        {
            isAnswerCorrect = true;
        }
        else
        {
            isAnswerCorrect = false;
        }
        //ANSWER CHECK END

        if (isAnswerCorrect) {
            // The progress bar is not updated on this path; the base class's NextQuestion runs and
            // then the tutorial moves on.
            IncreaseUserCorrectCount();
            GetSoundManager ().PlaySoundEffect (winningSoundClip, 1.0f);

            normalglow.gameObject.SetActive(false);
            successglow.SetActive(true);

            yield return new WaitForSeconds(1.0f);

            ShowCorrect ();

            yield return new WaitForSeconds(2.5f);

            transition.SetActive(false);
            transition.SetActive(true);

            yield return new WaitForSeconds(0.5f);

            NextQuestion ();

            // Jumping to index 4 shows step 4 if the list has more than four entries. Otherwise
            // GoToNextTutorialStep takes its end branch and starts the real game.
            tutorialIndex = 4;
            GoToNextTutorialStep ();

        } else {
            // Shorter failure feedback than in the game: no sounds beyond the losing clip and no
            // explosion list, only the particle object.
            GetSoundManager ().PlaySoundEffect (losingSoundClip, 1.0f);

            failglow.gameObject.SetActive(true);
            failglow.ResetToBeginning();
            failglow.PlayForward();

            normalglow.gameObject.SetActive(false);

            yield return new WaitForSeconds(1.0f);

            explosionparticles.SetActive(true);

            yield return new WaitForSeconds(1.0f);

            ShowWrong ();

            yield return new WaitForSeconds(2.5f);

            UpdateCurrentQuestionInProgressBar (false, string.Empty, string.Empty);

            transition.SetActive(false);
            transition.SetActive(true);
            explosionparticles.SetActive(false);

            yield return new WaitForSeconds(0.5f);

            // Order matters: GoToNextTutorialStep runs with the index as it stands and increments
            // it. The index is then forced to 1, so the next call shows step 1 again.
            // RunNextQuestionAnimation rebuilds the board with the counts reset.
            GoToNextTutorialStep ();
            tutorialIndex = 1;
            RunNextQuestionAnimation ();
        }
    }

    IEnumerator RunAnimationOfShowingNextQuestion () {

        yield return null;
    }

    // ------------------ For Tutorial ------------------
    public void GoToNextTutorialStep () {
        // Does nothing outside the tutorial. Otherwise it hides every step, then shows the step at
        // tutorialIndex while one exists, or shows the success popup and starts the game once the
        // index passes the end of the list.
        if (GetCurrentGameStatus () == GameStatus.TUTORIAL) {
            foreach (GameObject stepObject in tutorialStepObjectList) {
                stepObject.SetActive (false);
            }

            if (tutorialIndex < tutorialStepObjectList.Count) {
                tutorialStepObjectList[tutorialIndex].SetActive (true);
            } else {
                Debug.Log(tutorialIndex.ToString() + "gg");
                tutorialsuccess.SetActive(true);
                // StartGame runs before InitializeQuestion, so the board is rebuilt from whatever
                // question GetCurrentQuestion returns under the status StartGame leaves.
                StartGame();
                InitializeQuestion();
            }

            tutorialIndex++;
            // The index advances after every call that runs in the tutorial, including the call
            // that ends it.
            Debug.Log(tutorialIndex.ToString() + "ll");
        }
    }

    /// <summary>
    /// JSON shape read by DeserializeObjectFromJson: a data object holding the questions list.
    /// </summary>
    public class JsonResponse_P273 : JsonResponse {
        public ResponseData_P273 data { get; set; }
    }
    
    public class ResponseData_P273 : ResponseData {
        public List<ResponseQuestion_P273> questions { get; set; }
    }
    
    /// <summary>
    /// Each question adds five parameter strings to the base question fields: fractions of the form
    /// "a/b", or text shorter than three characters that is shown as is and adds nothing to the
    /// total.
    /// </summary>
    public class ResponseQuestion_P273 : ResponseQuestion {
        public string question_param_1 { get; set; }
        public string question_param_2 { get; set; }
        public string question_param_3 { get; set; }
        public string question_param_4 { get; set; }
        public string question_param_5 { get; set; }
    }

}
