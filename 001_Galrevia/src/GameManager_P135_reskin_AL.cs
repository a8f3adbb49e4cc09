/*
 * Runs one round of a fraction-adding game built from two fraction "batteries" and four
 * answer-option batteries. The JSON answer is kept in questionData: a flat list for normal mode,
 * or lists grouped by difficulty for adaptive mode. GetCurrentQuestion picks from these by mode,
 * or falls back to dummy or built-in sample data. InitializeQuestion resets the board and starts a
 * coroutine that, 1.5 s later, parses each "n/d" string into battery labels and fill heights and
 * then enables dragging. Submission compares the public answernumer and answerdenom fields against
 * the question's answer, plays feedback and records a JsonAnswer. In normal mode it then advances
 * or ends the game, while the tutorial follows its own path of steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public class GameManager_P135_reskin_AL : GameManager_ZapZapMath
{
    //vvvvv Json variables
    //These "Response Class" is local that over ride with the base response data. As the child inherit from base.
    public class JsonResponse_P135 : JsonResponse
    {
        public new ResponseData_P135 data { get; set; } //over ride with new data. So original call will access to new data.
    }
    public class ResponseData_P135 : ResponseData
    {
        public List<ResponseQuestion_P135> questions { get; set; }
        /// <summary>
        /// Questions grouped by difficulty string; only adaptive mode reads this, through
        /// GetQuestions and the count dictionary built at deserialization.
        /// </summary>
        public List<ResponseQuestion_P135_Question> all_questions { get; set; }
    }
    public class ResponseQuestion_P135_Question
    {
        public string difficulty { get; set; }
        public List<ResponseQuestion_P135> questions { get; set; }
    }
    public class ResponseQuestion_P135 : ResponseQuestion
    {
        /// <summary>
        /// Question fractions are strings such as "1/4", split on space or slash; the multiplier
        /// scales both parts shown on the matching battery.
        /// </summary>
        public string number1 { get; set; }
        public int number1_multiplier { get; set; }
        public string number2 { get; set; }
        public int number2_multiplier { get; set; }
        public string number3 { get; set; }
        public int number3_multiplier { get; set; }
        /// <summary>
        /// Each option uses the same "n/d" form and fills one of the four option batteries.
        /// </summary>
        public string answer_option_1 { get; set; }
        public string answer_option_2 { get; set; }
        public string answer_option_3 { get; set; }
        public string answer_option_4 { get; set; }
    }
    private JsonResponse_P135 questionData; //original is "jsonResponse", we want to re-declare and locate new class to get access
    private List<ResponseQuestion_P135> dummyQuestionList;

    protected override void DeserializeObjectFromJson(string jsonString)
    {
        // Every question lookup in this class reads from this field rather than from the base
        // response.
        questionData = JsonConvert.DeserializeObject<JsonResponse_P135>(jsonString);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            if (AdaptiveLearningManager.Instance.GetIsOnline()) AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);

            // Maps each difficulty, parsed as an int, to its question count. A repeated difficulty
            // makes Dictionary.Add throw, and a non-numeric one makes int.Parse throw.
            Dictionary<int, int> dict = new Dictionary<int, int>();
            for (int i = 0, iLen = questionData.data.all_questions.Count; i < iLen; i++)
            {
                dict.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
            }

            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(dict);

        }
    }

    /// <summary>
    /// Exact string match against each group's difficulty. It returns null when no group matches,
    /// and GetCurrentQuestion's indexing then throws.
    /// </summary>
    List<ResponseQuestion_P135> GetQuestions(string difficulty)
    {
        for (int i = 0, iLen = questionData.data.all_questions.Count; i < iLen; i++)
        {
            if (questionData.data.all_questions[i].difficulty == difficulty) return questionData.data.all_questions[i].questions;
        }
        return null;
    }
    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data; //return the existing one. No reassign the data type.

    }
    protected ResponseQuestion_P135 GetCurrentQuestion()
    {
        // The tutorial skips every branch below and gets the built-in sample question.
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
                    // The adaptive level is turned into a string (3 → "3") to match the difficulty
                    // keys in all_questions; the manager's own index then picks within that group.
                    int difficultyLevel = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    List<ResponseQuestion_P135> questions = GetQuestions(difficultyLevel.ToString());
                    int questionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    return questions[questionIndex];
                }
            }
            else
            {
                // Dummy questions share the base question index, so only indexes 0–4 exist.
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
        }

        // Reached in tutorial, or when neither normal nor adaptive mode is set: 1/4 + 2/4 with its
        // four answer options.
        return WithSampleFractions(new ResponseQuestion_P135() { question = "3,1+2", answer = "3/4", difficulty = "5" });
    }

    /// <summary>Gives a built-in question 1/4 + 2/4 with its four answer options.</summary>
    static ResponseQuestion_P135 WithSampleFractions(ResponseQuestion_P135 question)
    {
        // Mutates and returns the same instance, so it can wrap an object initializer; number3 and
        // its multiplier stay unset.
        question.number1 = "1/4";
        question.number1_multiplier = 1;
        question.number2 = "2/4";
        question.number2_multiplier = 1;
        question.answer_option_1 = "3/4";
        question.answer_option_2 = "3/8";
        question.answer_option_3 = "1/4";
        question.answer_option_4 = "2/4";
        return question;
    }
    //^^^^^

    //vvvvv Your variable (UI/SR...)
    public AudioClip clicksound;

    /// <summary>
    /// Turns on the 45-second countdown in Update.
    /// </summary>
    public bool timegame;
    public UI2DSprite timefiller;

    public List<GameObject> tutorialStepObjectList = new List<GameObject>();

    /// <summary>
    /// Index of the tutorial step GoToNextTutorialStep will show next; that method increments it
    /// after each call.
    /// </summary>
    private int tutorialIndex = 0;

    public GameObject q1battery, q2battery;
    public GameObject option1battery, option2battery, option3battery, option4battery;

    public GameObject q1buttonleft, q1buttonright, q2buttonleft, q2buttonright;

    public GameObject batteryparent;
    public GameObject batteryholder;

    public GameObject sparkparticle;

    public UILabel ansnumer, ansdenom;

    public UILabel bat1numer, bat1denom, bat2numer, bat2denom;

    public TweenAlpha lightsouttween;
    public Animator WiperLeft, WiperRight;
    /// <summary>
    /// Draggable option batteries; they are returned to their start by RestartPos and locked by
    /// turning off their UIDragObject.
    /// </summary>
    public ChargeUpDragReskin bat1, bat2, bat3, bat4;

    public List<UILabel> DenomAndNumer = new List<UILabel>();

    /// <summary>
    /// The player's chosen fraction, compared part by part with the question's answer at submit.
    /// </summary>
    public int answernumer;
    public int answerdenom;

    /// <summary>
    /// Current multipliers of question batteries 1 and 2. They are seeded from number1_multiplier
    /// and number2_multiplier, and chargeup and chargedown keep them within 1–10.
    /// </summary>
    public int counter1 = 1, counter2 = 1;

    public BoxCollider2D submitcollider, resetcollider;

    public GameObject transition, tutorialsuccess;
    /// <summary>
    /// submit is true from the start of answer checking until the next question's batteries are
    /// ready.
    /// </summary>
    public bool submit, input, playedtutorial;

    private Vector3 submittextup, resettextup;

    public float timer;
    /// <summary>
    /// True only while the countdown runs: set once dragging is enabled, cleared on submit or
    /// timeout.
    /// </summary>
    bool runtime;

    public CorrectAnswerDisplay correctAnsDisplay;

    public UILabel numer1, denom1, numer2, denom2, numer3, denom3;

    public TweenScale showcorrecttwscale;

    public GameObject hand;
    /// <summary>
    /// Seconds since the last interaction. FrankenLabDrag_AL zeroes it on each press, and Update
    /// shows the hand once it passes the threshold.
    /// </summary>
    public float handtimer;
    public bool handbool;

    /// <summary>
    /// Scratch array reused by every fraction parse in this class.
    /// </summary>
    private string[] split;

    protected override void OnStart()
    {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);

        // handbool stays false until a question is ready, so the hand timer does not count during
        // start-up.
        handbool=false;
        hand.SetActive(false);

        //vvvvv This few line is compulsory for the audio to work
        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
    }
    protected override void SetUpGame()
    {
        //you must call this in SetUpGame() if use Adaptive Learning. 
        if (GameSetting.IsAdaptiveLearningMode())
        {
            // Both callbacks rebuild the board, so a new or replayed adaptive question resets it
            // the same way.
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
    protected override void InitializeQuestion()
    {
        ansnumer.text = string.Empty;
        ansdenom.text = string.Empty;
        // Positions and fills are cleared at once; the new values arrive only after the 1.5 s
        // delay in RunAnimationOfInitializingQuestion.
        bat1.RestartPos();
        bat2.RestartPos();
        bat3.RestartPos();
        bat4.RestartPos();
        resetbattery(q1battery);
        resetbattery(q2battery);
        resetbattery(option1battery);
        resetbattery(option2battery);
        resetbattery(option3battery);
        resetbattery(option4battery);
        // Fades the overlay back only if the last submit dimmed it (to 0.2 or 0.65 alpha); a clear
        // overlay is left alone.
        if (lightsouttween.GetComponent<UI2DSprite>().color.a > 0.1f)
        {
            lightsouttween.PlayReverse();
        }
        foreach (UILabel label in DenomAndNumer)
        {
            label.text = string.Empty;
        }

        // The scaling buttons are shown only at levels 3 and 4, the level being played.
        if (GetPlayingDifficultyLevel() == 3 || GetPlayingDifficultyLevel() == 4)
        {
            // Levels 3 and 4 show the left and right buttons on both question batteries; every
            // other level hides them.
            q1buttonleft.SetActive(true);
            q1buttonright.SetActive(true);
            q2buttonleft.SetActive(true);
            q2buttonright.SetActive(true);
        }
        else
        {
            q1buttonleft.SetActive(false);
            q1buttonright.SetActive(false);
            q2buttonleft.SetActive(false);
            q2buttonright.SetActive(false);
        }

        // The adaptive manager is told the question is ready before the coroutine fills in the
        // batteries.
        if (GameSetting.IsAdaptiveLearningMode()) AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();

        // A wiper still turned past 90° from a correct or wrong animation is played back through
        // "WiperReset" from its first frame.
        if (WiperLeft.transform.transform.localRotation.eulerAngles.z > 90)
        {
            WiperLeft.Play("WiperReset", 0, 0f);
        }
        if (WiperRight.transform.transform.localRotation.eulerAngles.z > 90)
        {
            WiperRight.Play("WiperReset", 0, 0f);
        }
        StartCoroutine(RunAnimationOfInitializingQuestion());
    }
    protected override void ProceedToGameTutorial()
    {
        // The board reset runs first so that tutorial step 0 opens on cleared batteries.
        InitializeQuestion(); //Reset dragging position on this    
        // Starting at 0 makes GoToNextTutorialStep show step 0 and leave the index at 1.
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
        // Moving on to the next question uses the same full reset as the first question.
        InitializeQuestion();
    }
    protected override void GenerateDummyQuestions()
    {
        // Five dummy questions, difficulties 1 to 5, all built on the sample 1/4 + 2/4 with answer
        // 3/4; only id, question and difficulty differ.
        dummyQuestionList = new List<ResponseQuestion_P135>();
        ResponseQuestion_P135 dummyQuestion = WithSampleFractions(new ResponseQuestion_P135() { answer = "3/4" });
        //refer to m_gameData.questions:
        //1) not many, so we add one by one manually.
        //2) more than certain amount, we can add in through loading
        dummyQuestion.id = "1";
        dummyQuestion.question = "3";
        dummyQuestion.difficulty = "1";
        dummyQuestionList.Add(dummyQuestion);

        ResponseQuestion_P135 dummyQuestion2 = WithSampleFractions(new ResponseQuestion_P135() { answer = "3/4" });
        dummyQuestion2.id = "2";
        dummyQuestion2.question = "6";
        dummyQuestion2.difficulty = "2";
        dummyQuestionList.Add(dummyQuestion2);

        ResponseQuestion_P135 dummyQuestion3 = WithSampleFractions(new ResponseQuestion_P135() { answer = "3/4" });
        dummyQuestion3.id = "3";
        dummyQuestion3.question = "2";
        dummyQuestion3.difficulty = "3";
        dummyQuestionList.Add(dummyQuestion3);

        ResponseQuestion_P135 dummyQuestion4 = WithSampleFractions(new ResponseQuestion_P135() { answer = "3/4" });
        dummyQuestion4.id = "4";
        dummyQuestion4.question = "7";
        dummyQuestion4.difficulty = "4";
        dummyQuestionList.Add(dummyQuestion4);

        ResponseQuestion_P135 dummyQuestion5 = WithSampleFractions(new ResponseQuestion_P135() { answer = "3/4" });
        dummyQuestion5.id = "5";
        dummyQuestion5.question = "5";
        dummyQuestion5.difficulty = "5";
        dummyQuestionList.Add(dummyQuestion5);
    }



    // Update is called once per frame
    void Update()
    {
        // At difficulty 1 the hand appears after 5 idle seconds; at other levels it appears after
        // 10. The timer restarts each time, so the hand is shown again every interval.
        if (handbool)
        {
            handtimer += Time.deltaTime;
            if (handtimer >= 5 && GetPlayingDifficultyLevel() == 1)
            {
                handtimer = 0;
                hand.SetActive(true);
            }
            else if (handtimer >= 10)
            {
                handtimer = 0;
                hand.SetActive(true);
            }
        }

        if (timegame && runtime)
        {
            timer += Time.deltaTime;
            // The bar drains from 1 to 0 over 45 s; at timer 9 it shows (45 − 9) / 45 = 0.8.
            timefiller.fillAmount = (45f - timer) / 45f;
            if (timer >= 45f)
            {
                // runtime is cleared before submitting so the timeout fires only once, with
                // whatever answer fields are set at that moment.
                runtime = false;
                SubmitAnswer();
            }
        }
    }

    /// <summary>
    /// Divides each label by the current multiplier to get the base value, then multiplies by
    /// counter + 1. With 2/6 and counter 2 this gives 2/2·3 = 3 and 6/2·3 = 9, so 3/9. This uses
    /// integer division, and it only runs for counter 1–9.
    /// </summary>
    public void chargeup(UILabel nominator, UILabel denominator, int counter)
    {
        if (counter + 1 <= 10 && counter >= 1)
        {
            int numervalue = int.Parse(nominator.text);
            nominator.text = ((numervalue / (counter)) * (counter + 1)).ToString();

            numervalue = int.Parse(denominator.text);
            denominator.text = ((numervalue / (counter)) * (counter + 1)).ToString();

            // The label name decides which field grows; the counter argument is a copy, so the
            // field has to be changed directly.
            if (nominator.name.Contains("tor1"))
            {
                counter1++;
            }
            else
            {
                counter2++;
            }
        }
    }

    /// <summary>
    /// The reverse of chargeup, used only when counter is 2–10: 3/9 with counter 3 becomes 1·2 = 2
    /// and 3·2 = 6, so 2/6.
    /// </summary>
    public void chargedown(UILabel nominator, UILabel denominator, int counter)
    { 
        if (counter - 1 >= 1 && counter <= 10)
        {
            int numervalue = int.Parse(nominator.text);
            nominator.text = ((numervalue / (counter)) * (counter - 1)).ToString();

            numervalue = int.Parse(denominator.text);
            denominator.text = ((numervalue / (counter)) * (counter - 1)).ToString();

            if (nominator.name.Contains("tor1"))
            {
                counter1--;
            }
            else
            {
                counter2--;
            }
        }
    }

    /// <summary>
    /// The labels show the scaled values, but the fill height uses the unscaled ratio. For 1/4 with
    /// multiplier 2 the labels read 2/8 and the fill reaches 0.25.
    /// </summary>
    public void SetBattery(GameObject temp, int nominator, int denominator, int multiplier)
    {
        temp.transform.GetChild(0).GetComponent<UILabel>().text = (nominator * multiplier).ToString();
        temp.transform.GetChild(1).GetComponent<UILabel>().text = (denominator * multiplier).ToString();

        // Converting to float first keeps 1/4 from becoming 0 under integer division; a zero
        // denominator gives an infinite or NaN height.
        float y1 = nominator;
        float y2 = denominator;

        temp.transform.GetComponentInChildren<TweenScale>().to = new Vector3(1f, y1 / y2, 1f);

        temp.transform.GetComponentInChildren<TweenScale>().ResetToBeginning();
        temp.transform.GetComponentInChildren<TweenScale>().PlayForward();
    }

    public void resetbattery(GameObject temp)
    {
        // A y scale of 0 empties the fill so nothing from the last question shows during the
        // delay.
        temp.transform.GetComponentInChildren<TweenScale>().gameObject.transform.localScale = new Vector3(1, 0, 1);
    }
    IEnumerator RunAnimationOfInitializingQuestion()
    {
        // The 1.5 s wait gives the wiper and lights reset animations started in InitializeQuestion
        // time to play.
        yield return new WaitForSeconds(1.5f);
        ResponseQuestion_P135 _currentQuestion = GetCurrentQuestion();


        // "1/4" splits into ["1", "4"]; only the first two pieces are used, copied character by
        // character into numerator and denominator.
        split = _currentQuestion.number1.Split(' ', '/');
        string nominatorstr = string.Empty, denominatorstr = string.Empty;
        for (int i = 0; i < split[0].Length; i++)
        {
            nominatorstr += split[0][i];
        }
        for (int i = 0; i < split[1].Length; i++)
        {
            denominatorstr += split[1][i];
        }
        SetBattery(q1battery, int.Parse(nominatorstr), int.Parse(denominatorstr), _currentQuestion.number1_multiplier);


        split = _currentQuestion.number2.Split(' ', '/');
        nominatorstr = string.Empty; denominatorstr = string.Empty;
        for (int i = 0; i < split[0].Length; i++)
        {
            nominatorstr += split[0][i];
        }
        for (int i = 0; i < split[1].Length; i++)
        {
            denominatorstr += split[1][i];
        }
        SetBattery(q2battery, int.Parse(nominatorstr), int.Parse(denominatorstr), _currentQuestion.number2_multiplier);

        // Seeded after the labels show the scaled values, so chargeup and chargedown divide by the
        // multiplier the labels already carry.
        counter1 = _currentQuestion.number1_multiplier;
        counter2 = _currentQuestion.number2_multiplier;

        // Ten times, one of the first three entries (Random.Range's int maximum is exclusive, so
        // 0–2) is moved to the end. This varies which battery gets each answer option.
        List<GameObject> battery = new List<GameObject>();
        battery.Add(option1battery);
        battery.Add(option2battery);
        battery.Add(option3battery);
        battery.Add(option4battery);

        for (int i = 0; i < 10; i++)
        {
            int rand = Random.Range(0, 3);
            GameObject tempswap = battery[rand];
            battery.RemoveAt(rand);
            battery.Add(tempswap);
        }

        // Options are shown unscaled, with multiplier 1.
        split = _currentQuestion.answer_option_1.Split(' ', '/');
        nominatorstr = string.Empty; denominatorstr = string.Empty;
        for (int i = 0; i < split[0].Length; i++)
        {
            nominatorstr += split[0][i];
        }
        for (int i = 0; i < split[1].Length; i++)
        {
            denominatorstr += split[1][i];
        }
        SetBattery(battery[0], int.Parse(nominatorstr), int.Parse(denominatorstr), 1);

        split = _currentQuestion.answer_option_2.Split(' ', '/');
        nominatorstr = string.Empty; denominatorstr = string.Empty;
        for (int i = 0; i < split[0].Length; i++)
        {
            nominatorstr += split[0][i];
        }
        for (int i = 0; i < split[1].Length; i++)
        {
            denominatorstr += split[1][i];
        }
        SetBattery(battery[1], int.Parse(nominatorstr), int.Parse(denominatorstr), 1);

        split = _currentQuestion.answer_option_3.Split(' ', '/');
        nominatorstr = string.Empty; denominatorstr = string.Empty;
        for (int i = 0; i < split[0].Length; i++)
        {
            nominatorstr += split[0][i];
        }
        for (int i = 0; i < split[1].Length; i++)
        {
            denominatorstr += split[1][i];
        }
        SetBattery(battery[2], int.Parse(nominatorstr), int.Parse(denominatorstr), 1);

        split = _currentQuestion.answer_option_4.Split(' ', '/');
        nominatorstr = string.Empty; denominatorstr = string.Empty;
        for (int i = 0; i < split[0].Length; i++)
        {
            nominatorstr += split[0][i];
        }
        for (int i = 0; i < split[1].Length; i++)
        {
            denominatorstr += split[1][i];
        }
        SetBattery(battery[3], int.Parse(nominatorstr), int.Parse(denominatorstr), 1);

        option1battery.SetActive(true);
        option2battery.SetActive(true);
        option3battery.SetActive(true);
        option4battery.SetActive(true);

        // Dragging is enabled 0.5 s after the options appear.
        yield return new WaitForSeconds(0.5f);
        bat1.GetComponent<UIDragObject>().enabled = true;
        bat2.GetComponent<UIDragObject>().enabled = true;
        bat3.GetComponent<UIDragObject>().enabled = true;
        bat4.GetComponent<UIDragObject>().enabled = true;

        // The countdown restarts only in a timed game.
        if (timegame)
        {
            runtime = true;
            timer = 0;
        }
        submit = false;
        handtimer = 0;
        // Turns on the hint-hand timer in Update.
        handbool = true;
    }

    IEnumerator RunAnimationOfSubmittingAnswer()
    {
        bool isAnswerCorrect = false;
        JsonAnswer userAnswer = new JsonAnswer();
        ResponseQuestion_P135 _currentQuestion = GetCurrentQuestion();

        submit = true;

        // Turning the particle off then on restarts its effect.
        sparkparticle.SetActive(false);
        sparkparticle.SetActive(true);

        // Dragging is locked so the answer cannot change during feedback.
        bat1.GetComponent<UIDragObject>().enabled = false;
        bat2.GetComponent<UIDragObject>().enabled = false;
        bat3.GetComponent<UIDragObject>().enabled = false;
        bat4.GetComponent<UIDragObject>().enabled = false;

        runtime = false;

        ansnumer.text = answernumer.ToString();
        ansdenom.text = answerdenom.ToString();

        string truedenom = string.Empty, truenumer = string.Empty;

        split = _currentQuestion.answer.Split(' ', '/');
        for (int i = 0; i < split[0].Length; i++)
        {
            truenumer += split[0][i];
        }
        for (int i = 0; i < split[1].Length; i++)
        {
            truedenom += split[1][i];
        }

        Debug.Log(truenumer.ToString() + " + " + truedenom.ToString());

        // Both parts must match exactly, so an equivalent form is judged wrong: answer "3/4"
        // against 6/8 gives false.
        if (int.Parse(truedenom) == answerdenom && int.Parse(truenumer) == answernumer)
        {
            isAnswerCorrect = true;
        }
        handbool = false;
        hand.SetActive(false);

        yield return new WaitForSeconds(0.5f);

        if (isAnswerCorrect)
        {
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1);

            WiperLeft.Play("WiperCorrect", 0, 0f);
            WiperRight.Play("WiperCorrect", 0, 0f);
            // A correct answer brightens a white overlay to 0.2 alpha; a wrong answer, below,
            // darkens a black one to 0.65. InitializeQuestion later fades back either one.
            lightsouttween.GetComponent<UI2DSprite>().color = new Vector4(1, 1, 1, 0);
            lightsouttween.to = 0.2f;
            lightsouttween.PlayForward();
            yield return new WaitForSeconds(1.5f);

            IncreaseUserCorrectCount();
            // Score is the correct count times 1000, so 3 correct shows "3000".
            SetUserScore((GetUserCorrectCount() * 1000).ToString());

            ShowCorrect();

            userAnswer.correct = "1";
            userAnswer.question_id = _currentQuestion.id;
            userAnswer.answer = answernumer.ToString() + "/" + answerdenom.ToString();
            AddUserAnswerIntoList(userAnswer);
        }
        else
        {
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1);

            WiperLeft.Play("WiperWrong", 0, 0f);
            WiperRight.Play("WiperWrong", 0, 0f);
            lightsouttween.GetComponent<UI2DSprite>().color = new Vector4(0, 0, 0, 0);
            lightsouttween.to = 0.65f;
            lightsouttween.PlayForward();
            yield return new WaitForSeconds(1.5f);

            ShowWrong();
            yield return new WaitForSeconds(1.5f);

            userAnswer.correct = "0";
            userAnswer.question_id = _currentQuestion.id;
            userAnswer.answer = answernumer.ToString() + "/" + answerdenom.ToString();
            AddUserAnswerIntoList(userAnswer);


            // The correct-answer display repeats both question fractions from the battery labels
            // and the true answer, with its fill scaled to truenumer / truedenom.
            numer1.text = bat1numer.text;
            denom1.text = bat1denom.text;
            numer2.text = bat2numer.text;
            denom2.text = bat2denom.text;
            numer3.text = truenumer;
            denom3.text = truedenom;
            showcorrecttwscale.to = new Vector3(1, float.Parse(truenumer) / float.Parse(truedenom), 1);
            showcorrecttwscale.enabled = true;
            showcorrecttwscale.ResetToBeginning();
            showcorrecttwscale.PlayForward();

            yield return new WaitForSeconds(1.45f);

            //vvvvv
            correctAnsDisplay.panel.gameObject.SetActive(true);

            // The panel slides in from x 2000, stays 2 s, slides out to -2000 and is then hidden.
            correctAnsDisplay.corrAnsUi_TweenPos().from = new Vector2(2000, 0);
            correctAnsDisplay.corrAnsUi_TweenPos().to = Vector2.zero;
            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();//play animation

            yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration + 0.25f); //play animation
            yield return new WaitForSeconds(2f);//wait

            correctAnsDisplay.corrAnsUi_TweenPos().from = Vector2.zero;
            correctAnsDisplay.corrAnsUi_TweenPos().to = new Vector2(-2000, 0);

            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward(); // play animation

            yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration); //play animation
            correctAnsDisplay.panel.gameObject.SetActive(false);
            //^^^^^
        }

        yield return new WaitForSeconds(0.5f);

        // Normal mode waits a fixed 1.5 s; adaptive mode checks every frame until the feedback
        // animation stops.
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

        // The progress bar is updated in both modes, but only normal mode goes on to the next
        // question or ends the game below.
        UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);

        if (GameSetting.IsNormalGameMode())
        {
            yield return StartCoroutine(UpdateUserScore());

            // In an accuracy game the first wrong answer resets the correct count and ends the
            // game.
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
    IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        // The battery plugged in is judged against the tutorial's answer as in
        // RunAnimationOfSubmittingAnswer: a right one ends the tutorial, a wrong one goes back to
        // tutorial step 1 and reloads the question.
        split = GetCurrentQuestion().answer.Split(' ', '/');
        // Uses the same space-or-slash split, parsing the pieces directly.
        bool isAnswerCorrect = int.Parse(split[1]) == answerdenom && int.Parse(split[0]) == answernumer;
        yield return null;
        yield return new WaitForSeconds(0.1f);

        submit = true;
        // Turning off the submit collider blocks repeat submits while the tutorial feedback plays.
        submitcollider.enabled = false;
        if (isAnswerCorrect)
        {
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1);
            yield return new WaitForSeconds(3f);

            ShowCorrect();

            yield return new WaitForSeconds(2.5f);

            Debug.Log("tutorialcomplete");

            transition.SetActive(false);
            transition.SetActive(true);

            yield return new WaitForSeconds(0.5f);

            NextQuestion();

            // Setting the index to 8 makes GoToNextTutorialStep show step 8 if the list is that
            // long, and otherwise start the game; either happens only while the status is still
            // TUTORIAL.
            tutorialIndex = 8;
            tutorialsuccess.SetActive(true);
            GoToNextTutorialStep();
        }
        else
        {
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1);
            yield return new WaitForSeconds(3f);

            ShowWrong();

            yield return new WaitForSeconds(2.5f);

            transition.SetActive(false);
            transition.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            // A wrong tutorial answer shows step 1 again (leaving the index at 2), marks the
            // tutorial as played and resets the board.
            tutorialIndex = 1;
            GoToNextTutorialStep();
            playedtutorial = true;

            RunNextQuestionAnimation();
        }
    }
    IEnumerator RunAnimationOfShowingNextQuestion()
    {
        yield return null;
    }
    public void GoToNextTutorialStep()
    {
        // Does nothing outside the tutorial, so a call after the game has started has no effect.
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            foreach (GameObject go in tutorialStepObjectList)
            {
                go.SetActive(false);
            }

            // Running past the last step ends the tutorial: the success object is shown, the game
            // starts and the first real question is set up.
            if (tutorialIndex < tutorialStepObjectList.Count)
            {
                tutorialStepObjectList[tutorialIndex].SetActive(true);
            }
            else
            {
                Debug.Log(tutorialIndex.ToString()+"gg");
                tutorialsuccess.SetActive(true);
                StartGame();
                InitializeQuestion();
            }
            // Incremented after showing, so the index always points at the step to show next.
            tutorialIndex++;
        }
    }
}
