/*
 * Runs a fraction-comparison shooting round on top of GameManager_ZapZapMath. Questions come from
 * JSON or from a built-in dummy list, and InitializeQuestion lays out the left and right
 * expressions according to the player's difficulty. The player answers by shooting one of three
 * targets tied to "<", "=" or ">". Update turns left clicks below world height 0.8 into shots that
 * spend ammo, and submits an empty answer half a second after ammo runs out. Answering latches a
 * submit flag that only InitializeQuestion clears, and the submit coroutines play the win or lose
 * sequence, record the result and then move on with NextQuestion or the tutorial step counter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Newtonsoft.Json;

/// <summary>
/// Game manager for this mode. The nested classes mirror the JSON shape that
/// DeserializeObjectFromJson reads, and the other members take one question at a time through
/// layout, shooting and the result animation.
/// </summary>
public class GameManager_P256 : GameManager_ZapZapMath
{
    #region "Custom Game Classes"

    /// <summary>
    /// Typed wrapper whose data property hides the base one, so Newtonsoft.Json fills a
    /// ResponseData_P256 with the mode-specific question list.
    /// </summary>
    public new class JsonResponse_P256 : JsonResponse
    {
        public ResponseData_P256 data { get; set; }
    }

    /// <summary>
    /// Holds the question list. GetCurrentQuestion indexes it by the current question index, or at
    /// the fixed index 6 during the tutorial, so the tutorial needs at least seven entries.
    /// </summary>
    public new class ResponseData_P256 : ResponseData
    {
        public List<ResponseQuestion_P256> questions { get; set; }
    }

    public new class ResponseQuestion_P256 : ResponseQuestion
    {
        /// <summary>
        /// Creates the nested questions and answers objects up front, so GenerateDummyQuestions can
        /// assign their fields directly.
        /// </summary>
        public ResponseQuestion_P256()
        {
            questions = new questions();
            answers = new answers();
        }

        public questions questions { get; set; }
        public answers answers { get; set; }
    }

    /// <summary>
    /// Expression strings for each side. Only left_question_1 and right_question_1 are read here;
    /// each is split on '/' and 'x', so "1/3x2" becomes the pieces "1", "3" and "2".
    /// </summary>
    public class questions
    {
        public string left_question_1 { get; set; }
        public string left_question_2 { get; set; }
        public string left_question_3 { get; set; }
        public string right_question_1 { get; set; }
        public string right_question_2 { get; set; }
        public string right_question_3 { get; set; }
        
    }

    /// <summary>
    /// Expected comparison symbol, compared as a string with the symbol passed to Answering:
    /// "&lt;", "=" or "&gt;".
    /// </summary>
    public class answers
    {
        public string answer { get; set; }
    }

    #endregion

    /// <summary>
    /// Filled by DeserializeObjectFromJson and read by GetQuestionResponseData and
    /// GetCurrentQuestion.
    /// </summary>
    JsonResponse_P256 questionData;
    /// <summary>
    /// Built by GenerateDummyQuestions and used instead of questionData when useDummyData is set,
    /// outside the tutorial only.
    /// </summary>
    List<ResponseQuestion_P256> dummyQuestionList;

    #region GameObjects

    public Camera cam;
    public AudioSource sfxaudiosource;
    public AudioClip shootaudio;
    public AudioClip monstergrowlaudio;
    /// <summary>
    /// World-space position of the latest click, reused by Update.
    /// </summary>
    private Vector3 vec;

    /// <summary>
    /// The q1 labels show the left expression and the q2 labels the right one. InitializeQuestion
    /// switches the top, bot and mid labels, the second-fraction labels ending in 2, and the basic
    /// labels on or off per difficulty. symbol1 to symbol3 are shown, hidden and recoloured
    /// together with target1 to target3.
    /// </summary>
    public UILabel myscore, q1toplabel, q1midlabel, q1botlabel, q2toplabel, q2midlabel, q2botlabel, q1basiclabel, q2basiclabel, q1divideline, q2divideline, q1X, q2X, questionmark, ammocountlabel, q1toplabel2, q1botlabel2, q1divideline2, q2toplabel2, q2botlabel2, q2divideline2, symbol1, symbol2, symbol3;
    public TweenAlpha symbol1twalpha, symbol2twalpha, symbol3twalpha;
    /// <summary>
    /// Last symbol passed to Answering; it is empty when the out-of-ammo timer in Update submits.
    /// </summary>
    public string chosenanswer;
    public TweenPosition shoottween;
    public UI2DSprite boom, mathling, target1, target2, target3;
    public Sprite mathlingnormal, mathlingshoot;
    public TweenRotation tentacleLRotation, tentacleMRotation, tentacleRRotation;
    /// <summary>
    /// Down1 to Down3 are position tweens paired by number with target1 to target3;
    /// InitializeQuestion and the submit coroutines set their targets and durations before each
    /// use.
    /// </summary>
    public TweenPosition unusedtentacleL, unusedtentacleR, Down1, Down2, Down3;
    public Animator explosion1, explosion2, explosion3, monsteranim, smashtentacle, cowboyanim, downtentacle;
    /// <summary>
    /// bullet1 to bullet5 mirror AmmoCount in Update. transition is toggled off and on to replay it
    /// between questions. While tutorialsucess is active, it swallows the next click.
    /// </summary>
    public GameObject EyeL, EyeR, EyeRCrylid, EyeLCrylid, EyeLTear, EyeRTear, Eyemid, EyeX, EyeCloseLid, EyeCloseL, EyeCloseR, bullet1, bullet2, bullet3, bullet4, bullet5, transition, tutorialsucess, sweat, pulse1, pulse2, pulse3;
    /// <summary>
    /// One object per tutorial step. GoToNextTutorialStep shows them one at a time by
    /// tutorialIndex, so the list order is the tutorial order.
    /// </summary>
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();
    public TweenScale impact, backgroundfire;

    #endregion

    /// <summary>
    /// Keeps the parsed response in questionData; GetQuestionResponseData hands its data back to
    /// the base class.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P256>(jsonString);
    }

    protected override ResponseData GetQuestionResponseData()
    {
        return this.questionData.data;
    }

    /// <summary>
    /// Picks the question to show or grade. Outside the tutorial it indexes the dummy list or the
    /// parsed list with the current question index. During the tutorial it always returns element 6
    /// of the parsed list and ignores useDummyData.
    /// </summary>
    protected ResponseQuestion_P256 GetCurrentQuestion()
    {
        if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
        {
            if (useDummyData)
            {
                return dummyQuestionList[this.GetCurrentQuestionIndex()];
            }
            else
            {
                return questionData.data.questions[this.GetCurrentQuestionIndex()];
            }
        }
        else
        {
            return this.questionData.data.questions[6];
        }
    }

    /// <summary>
    /// Starts the background music when the game manager starts.
    /// </summary>
    protected override void OnStart()
    {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
    }

    protected override void SetUpGame()
    {
    }

    protected override void OnJsonDataDeserialized()
    {
    }

    /// <summary>
    /// Every game starts with five shots, and the bullet icons in Update expect values from 0 to 5.
    /// </summary>
    protected override void OnGameStarted()
    {
        AmmoCount = 5;
    }

    protected override void OnGameEnded()
    {
    }

    /// <summary>
    /// Resets the scene for the current question and fills the expression labels. It clears the eye
    /// timers, re-enables input and sets submit to false, so Answering accepts one new answer. It
    /// restores targets, colours, tentacles and animations, and then parses left_question_1 and
    /// right_question_1 according to the player's difficulty. It also runs after an empty answer
    /// with ammo left, which redraws the same question.
    /// </summary>
    protected override void InitializeQuestion()
    {
        // Clears the eye-lid flags and timers that Update counts toward reopening.
        closemid = false;
        closemidtime = 0;
        closeR = false;
        closeRtime = 0;
        closeL = false;
        closeLtime = 0;
        // Lets Update turn clicks into shots again; the submit coroutines set input to false while
        // their animations run.
        input = true;

        // Gives the mathling back its height, and brings back the normal eyes in place of the
        // crying ones that a correct answer shows.
        mathling.height = 228;
        EyeL.SetActive(true);
        EyeR.SetActive(true);
        EyeLCrylid.SetActive(false);
        EyeRCrylid.SetActive(false);
        EyeLTear.SetActive(false);
        EyeRTear.SetActive(false);
        Eyemid.SetActive(true);
        EyeX.SetActive(false);

        // Hides the explosions from the last correct answer and brings back all three targets with
        // their symbols.
        explosion1.gameObject.SetActive(false);
        explosion2.gameObject.SetActive(false);
        explosion3.gameObject.SetActive(false);
        target1.gameObject.SetActive (true);
        symbol1.gameObject.SetActive (true);
        target2.gameObject.SetActive(true);
        symbol2.gameObject.SetActive(true);
        target3.gameObject.SetActive(true);
        symbol3.gameObject.SetActive(true);
        // A correct answer uses the Down tweens from y -120 toward -1000 over 4 seconds, while the
        // wrong-answer path shortens them to 1 second and a target of -276. Both values are
        // therefore reset here.
        Down1.transform.localPosition = new Vector3(0, -120, 0);
        Down2.transform.localPosition = new Vector3(0, -120, 0);
        Down3.transform.localPosition = new Vector3(0, -120, 0);
        ResponseQuestion_P256 currentQuestion = GetCurrentQuestion();
        symbol1twalpha.enabled = false;
        symbol2twalpha.enabled = false;
        symbol3twalpha.enabled = false;
        // Targets and symbols return to the normal colour (0.36, 1, 1, 1), undoing the red,
        // transparent and pulsing state left by a wrong answer.
        symbol1.color = new Vector4(0.36f, 1, 1, 1);
        symbol2.color = new Vector4(0.36f, 1, 1, 1);
        symbol3.color = new Vector4(0.36f, 1, 1, 1);
        target1.color = new Vector4(0.36f, 1, 1, 1);
        target2.color = new Vector4(0.36f, 1, 1, 1);
        target3.color = new Vector4(0.36f, 1, 1, 1);
        // The background fire ping-pongs between its start scale and 0.8; a correct answer later
        // reconfigures it to shrink once to zero over 3 seconds.
        backgroundfire.to = new Vector3(0.8f, 0.8f, 0.8f);
        backgroundfire.duration = 0.8f;
        backgroundfire.style = UITweener.Style.PingPong;
        backgroundfire.enabled = true;
        Down1.to = new Vector3 (0, -1000, 0);
        Down2.to = new Vector3 (0, -1000, 0);
        Down3.to = new Vector3 (0, -1000, 0);
        Down1.duration = 4;
        Down2.duration = 4;
        Down3.duration = 4;
        // The spare tentacles jump back to their tween start positions, since a correct answer
        // plays them forward.
        unusedtentacleL.transform.localPosition = unusedtentacleL.from;
        unusedtentacleR.transform.localPosition = unusedtentacleR.from;
        tentacleLRotation.enabled = true;
        tentacleRRotation.enabled = true;
        tentacleMRotation.enabled = true;
        // Reopens the one-shot gate in Answering.
        submit = false;
        monsteranim.Play("Monster");
        smashtentacle.Play("BotLTentacle");
        downtentacle.Play("BotRTentacle");
        cowboyanim.Play("CowboyIdle");
        // ammocountlabel shows AmmoCount as it is at this moment.
        ammocountlabel.text = AmmoCount.ToString();
        // The answer slot between the two expressions returns to "?" until Answering writes the
        // chosen symbol there.
        questionmark.text = "?";
        // Keeps the out-of-ammo countdown in Update from carrying over into this question.
        timer = 0;
        // The tutorial compares the shot against correctans, which is filled only here while in
        // TUTORIAL; outside the tutorial it keeps the last tutorial value.
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL) { correctans = currentQuestion.answers.answer; }


        // Default layout before the difficulty branches: pieces 0, 1 and 2 go to the mid, top and
        // bottom labels. For "1/3x2", the mid label gets "1" and the top gets "3"; the string has
        // only 5 characters, so the bottom label keeps its old text. A label takes a piece only if
        // it is one or two characters long, so a longer piece leaves the label unchanged.
        split = currentQuestion.questions.left_question_1.Split('/', 'x');
        Debug.Log(currentQuestion.questions.left_question_1);
        //numer <-- toplabel
        //pinunsum<-- botlabel

        if (split[0].Length == 1) { q1midlabel.text = split[0][0].ToString(); }
        else if (split[0].Length == 2) { q1midlabel.text = (split[0][0].ToString() + split[0][1].ToString()); }
        if (split[1].Length == 1) { q1toplabel.text = split[1][0].ToString(); }
        else if (split[1].Length == 2) { q1toplabel.text = (split[1][0].ToString() + split[1][1].ToString()); }
        if (split[1].Length == 1) { q1toplabel.text = split[1][0].ToString(); }
        // The third piece is read only when the expression has at least six characters, as
        // "12/3x4" does.
        if (currentQuestion.questions.left_question_1.Length >= 6)
        {
            if (split[2].Length == 1) { q1botlabel.text = split[2][0].ToString(); }
            if (split[2].Length == 2) { q1botlabel.text = (split[2][0].ToString() + split[2][1].ToString()); }

        }

        // The right expression is split here, but each difficulty branch below either splits again
        // from the string it needs or shows the raw string.
        split = currentQuestion.questions.right_question_1.Split('/', 'x');
        // Difficulty 1: the left side is laid out as a fraction with a whole-number multiplier,
        // and the right side appears as raw text in q2basiclabel. All q2 fraction parts and every
        // second fraction are hidden.
        if (GetPlayerCurrentDifficulty() == "1")
        {
            q1toplabel2.gameObject.SetActive(false);
            q1botlabel2.gameObject.SetActive(false);
            q2toplabel2.gameObject.SetActive(false);
            q2botlabel2.gameObject.SetActive(false);
            q1divideline2.gameObject.SetActive(false);
            q2divideline2.gameObject.SetActive(false);
            q1basiclabel.gameObject.SetActive(false);
            q2toplabel.gameObject.SetActive(false);
            q2midlabel.gameObject.SetActive(false);
            q2botlabel.gameObject.SetActive(false);
            q2divideline.gameObject.SetActive(false);
            q2X.gameObject.SetActive(false);
            q2basiclabel.gameObject.SetActive(true);
            q1toplabel.gameObject.SetActive(true);
            q1divideline.gameObject.SetActive(true);
            q1botlabel.gameObject.SetActive(true);
            q1X.gameObject.SetActive(true);
            q1midlabel.gameObject.SetActive(true);
            q2basiclabel.text = currentQuestion.questions.right_question_1;

            // The pieces map differently here: for "1/3x2", the top label gets "1", the bottom "3"
            // and the mid "2". The first three assignments read the first character of each piece,
            // so all three pieces must exist and be non-empty. The length checks after them then
            // write two-character pieces in full.
            split = currentQuestion.questions.left_question_1.Split('/', 'x');
            q1toplabel.text = split[0][0].ToString();
            q1botlabel.text = split[1][0].ToString();
            q1midlabel.text = split[2][0].ToString();
            if (split[0].Length == 1) { q1toplabel.text = split[0][0].ToString(); }
            else if (split[0].Length == 2) { q1toplabel.text = (split[0][0].ToString() + split[0][1].ToString()); }
            if (split[1].Length == 1) { q1botlabel.text = split[1][0].ToString(); }
            else if (split[1].Length == 2) { q1botlabel.text = (split[1][0].ToString() + split[1][1].ToString()); }
            if (split[2].Length == 1) { q1midlabel.text = split[2][0].ToString(); }
            else if (split[2].Length == 2) { q1midlabel.text = (split[2][0].ToString() + split[2][1].ToString()); }
        }
        // Difficulty 2: both expressions appear as raw strings in the basic labels, and every
        // fraction part is hidden.
        if (GetPlayerCurrentDifficulty() == "2")
        {
            q1toplabel.gameObject.SetActive(false);
            q1midlabel.gameObject.SetActive(false);
            q1botlabel.gameObject.SetActive(false);
            q1divideline.gameObject.SetActive(false);
            q1X.gameObject.SetActive(false);
            q1basiclabel.gameObject.SetActive(true);
            q2toplabel.gameObject.SetActive(false);
            q2midlabel.gameObject.SetActive(false);
            q2botlabel.gameObject.SetActive(false);
            q2divideline.gameObject.SetActive(false);
            q2X.gameObject.SetActive(false);
            q1toplabel2.gameObject.SetActive(false);
            q1botlabel2.gameObject.SetActive(false);
            q1divideline2.gameObject.SetActive(false);
            q2toplabel2.gameObject.SetActive(false);
            q2botlabel2.gameObject.SetActive(false);
            q2divideline2.gameObject.SetActive(false);
            q2basiclabel.gameObject.SetActive(true);
            q1basiclabel.gameObject.SetActive(true);
            q1basiclabel.enabled = true;
            q2basiclabel.enabled = true;
            q1basiclabel.text = currentQuestion.questions.left_question_1;
            q2basiclabel.text = currentQuestion.questions.right_question_1;

        }
        // Difficulty 3 expects up to four pieces, as in "a/bxc/d": pieces 0 and 1 form the first
        // fraction and pieces 2 and 3 the second. The left expression goes into the q1 labels and
        // the right one into the q2 labels.
        if (GetPlayerCurrentDifficulty() == "3")
        {
            q1toplabel.gameObject.SetActive(true);
            q1botlabel.gameObject.SetActive(true);
            q1divideline.gameObject.SetActive(true);
            q1toplabel2.gameObject.SetActive(true);
            q1divideline2.gameObject.SetActive(true);
            q1botlabel2.gameObject.SetActive(true);
            q1X.gameObject.SetActive(true);
            q2toplabel.gameObject.SetActive(true);
            q2botlabel.gameObject.SetActive(true);
            q2divideline.gameObject.SetActive(true);
            q2toplabel2.gameObject.SetActive(true);
            q2divideline2.gameObject.SetActive(true);
            q2botlabel2.gameObject.SetActive(true);
            q2X.gameObject.SetActive(true);
            q1midlabel.gameObject.SetActive(false);
            q2midlabel.gameObject.SetActive(false);
            q1basiclabel.gameObject.SetActive(false);
            q2basiclabel.gameObject.SetActive(false);
            split = currentQuestion.questions.left_question_1.Split('/', 'x');
            if (split[0].Length == 1) { q1toplabel.text = split[0][0].ToString(); }
            else if (split[0].Length == 2) { q1toplabel.text = (split[0][0].ToString() + split[0][1].ToString()); }
            if (split[1].Length == 1) { q1botlabel.text = split[1][0].ToString(); }
            if (split[1].Length == 2) { q1botlabel.text = (split[1][0].ToString() + split[1][1].ToString()); }
            // The second fraction is read only for strings of six or more characters. For
            // "1/2x3/4" (seven characters), the labels get top "1", bottom "2", second top "3" and
            // second bottom "4". "1/2x3" has five characters, so the second-fraction labels keep
            // their earlier text.
            if (currentQuestion.questions.left_question_1.Length >= 6)
            {
                if (split[2].Length == 1) { q1toplabel2.text = split[2][0].ToString(); }
                if (split[2].Length == 2) { q1toplabel2.text = (split[2][0].ToString() + split[2][1].ToString()); }
                if (split[3].Length == 1) { q1botlabel2.text = split[3][0].ToString(); }
                if (split[3].Length == 2) { q1botlabel2.text = (split[3][0].ToString() + split[3][1].ToString()); }

            }
            split = currentQuestion.questions.right_question_1.Split('/', 'x');
            if (split[0].Length == 1) { q2toplabel.text = split[0][0].ToString(); }
            else if (split[0].Length == 2) { q2toplabel.text = (split[0][0].ToString() + split[0][1].ToString()); }
            if (split[1].Length == 1) { q2botlabel.text = split[1][0].ToString(); }
            if (split[1].Length == 2) { q2botlabel.text = (split[1][0].ToString() + split[1][1].ToString()); }
            if (currentQuestion.questions.right_question_1.Length >= 6)
            {
                if (split[2].Length == 1) { q2toplabel2.text = split[2][0].ToString(); }
                if (split[2].Length == 2) { q2toplabel2.text = (split[2][0].ToString() + split[2][1].ToString()); }
                if (split[3].Length == 1) { q2botlabel2.text = split[3][0].ToString(); }
                if (split[3].Length == 2) { q2botlabel2.text = (split[3][0].ToString() + split[3][1].ToString()); }

            }
        }
        // Difficulties 4 and 5: both sides use one fraction plus a mid label, but the piece order
        // differs by side. Left "1/3x2" gives top "1", bottom "3" and mid "2". Right "4x2/3" gives
        // mid "4", top "2" and bottom "3".
        if(GetPlayerCurrentDifficulty() == "4" || GetPlayerCurrentDifficulty() == "5")
        {
            q2toplabel2.gameObject.SetActive(false);
            q2botlabel2.gameObject.SetActive(false);
            q2divideline2.gameObject.SetActive(false);
            q1toplabel2.gameObject.SetActive(false);
            q1botlabel2.gameObject.SetActive(false);
            q1divideline2.gameObject.SetActive(false);
            q1basiclabel.gameObject.SetActive(false);
            q2basiclabel.gameObject.SetActive(false);
            q1toplabel.gameObject.SetActive(true);
            q1midlabel.gameObject.SetActive(true);
            q1botlabel.gameObject.SetActive(true);
            q1divideline.gameObject.SetActive(true);
            q1X.gameObject.SetActive(true);
            q2toplabel.gameObject.SetActive(true);
            q2midlabel.gameObject.SetActive(true);
            q2botlabel.gameObject.SetActive(true);
            q2divideline.gameObject.SetActive(true);
            q2X.gameObject.SetActive(true);
            q1midlabel.gameObject.SetActive(true);
            q2midlabel.gameObject.SetActive(true);
            split = currentQuestion.questions.left_question_1.Split('/', 'x');
            if (split[0].Length == 1) { q1toplabel.text = split[0][0].ToString(); }
            else if (split[0].Length == 2) { q1toplabel.text = (split[0][0].ToString() + split[0][1].ToString()); }
            if (split[1].Length == 1) { q1botlabel.text = split[1][0].ToString(); }
            if (split[1].Length == 2) { q1botlabel.text = (split[1][0].ToString() + split[1][1].ToString()); }
            if (split[2].Length == 1) { q1midlabel.text = split[2][0].ToString(); }
            if (split[2].Length == 2) { q1midlabel.text = (split[2][0].ToString() + split[2][1].ToString()); }

            split = currentQuestion.questions.right_question_1.Split('/', 'x');
            if (split[0].Length == 1) { q2midlabel.text = split[0][0].ToString(); }
            else if (split[0].Length == 2) { q2midlabel.text = (split[0][0].ToString() + split[0][1].ToString()); }
            if (split[1].Length == 1) { q2toplabel.text = split[1][0].ToString(); }
            if (split[1].Length == 2) { q2toplabel.text = (split[1][0].ToString() + split[1][1].ToString()); }
            if (split[2].Length == 1) { q2botlabel.text = split[2][0].ToString(); }
            if (split[2].Length == 2) { q2botlabel.text = (split[2][0].ToString() + split[2][1].ToString()); }
        }

        // The started coroutine waits one frame and ends.
        StartCoroutine(RunAnimationOfInitializingQuestion());
    }

    /// <summary>
    /// Lays out the current question, shows the step at tutorialIndex and sets ammo to five.
    /// </summary>
    protected override void ProceedToGameTutorial()
    {
        this.InitializeQuestion();
        this.GoToNextTutorialStep();
        AmmoCount = 5;
    }

    /// <summary>
    /// Lays out the first question, then calls StartGame.
    /// </summary>
    protected override void ProceedToPlayingGame()
    {
        this.InitializeQuestion();
        this.StartGame();
    }

    protected override void OnAnswerSubmitted()
    {
    }

    /// <summary>
    /// Grading and the win or lose sequence run as a coroutine, so they can wait between animation
    /// stages.
    /// </summary>
    protected override void RunSubmittingAnswer()
    {
        this.StartCoroutine(RunAnimationOfSubmittingAnswer());
    }

    protected override void RunSubmittingAnswerForTutorial()
    {
        this.StartCoroutine(RunAnimationOfSubmittingAnswerDuringTutorial());
    }

    /// <summary>
    /// Re-runs InitializeQuestion, which reads whatever question index is current.
    /// </summary>
    protected override void RunNextQuestionAnimation()
    {
        InitializeQuestion();
    }

    /// <summary>
    /// Builds five difficulty-1 questions with the left side as "a/bxc", the right side as "cxa/b"
    /// and the expected symbol in answers.answer. For "1/3x2" against "4x2/3", 2/3 is less than
    /// 8/3, so the answer is "&lt;"; "2/3x3" and "4x2/4" both equal 2, so the answer is "=".
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P256>();

        ResponseQuestion_P256 newQuestion1 = new ResponseQuestion_P256();
        newQuestion1.id = "1";
        newQuestion1.questions.left_question_2 = string.Empty;
        newQuestion1.questions.left_question_1 = "1/3x2";
        newQuestion1.questions.right_question_1 = "4x2/3";
        newQuestion1.difficulty = "1";
        newQuestion1.answers.answer = "<";
        dummyQuestionList.Add(newQuestion1);

        ResponseQuestion_P256 newQuestion2 = new ResponseQuestion_P256();
        newQuestion2.id = "2";
        newQuestion2.questions.left_question_1 = "2/3x3";
        newQuestion2.questions.right_question_1 = "4x2/4";
        newQuestion2.answers.answer = "=";
        newQuestion2.difficulty = "1";
        dummyQuestionList.Add(newQuestion2);

        ResponseQuestion_P256 newQuestion3 = new ResponseQuestion_P256();
        newQuestion3.id = "3";
        newQuestion3.questions.left_question_1 = "5/9x9";
        newQuestion3.questions.right_question_1 = "7x1/7";
        newQuestion3.difficulty = "1";
        newQuestion3.answers.answer = ">";
        dummyQuestionList.Add(newQuestion3);

        ResponseQuestion_P256 newQuestion4 = new ResponseQuestion_P256();
        newQuestion4.id = "4";
        newQuestion4.questions.left_question_1 = "6/7x7";
        newQuestion4.questions.right_question_1 = "8x3/9";
        newQuestion4.difficulty = "1";
        newQuestion4.answers.answer = ">";
        dummyQuestionList.Add(newQuestion4);

        ResponseQuestion_P256 newQuestion5 = new ResponseQuestion_P256();
        newQuestion5.id = "5";
        newQuestion5.questions.left_question_1 = "1/9x9";
        newQuestion5.questions.right_question_1 = "4x1/2";
        newQuestion5.difficulty = "1";
        newQuestion5.answers.answer = "<";
        dummyQuestionList.Add(newQuestion5);
     }

    /// <summary>
    /// Index of the next tutorial step to show. GoToNextTutorialStep increments it after each step,
    /// and the tutorial coroutine sets it to 5 on success or 1 on failure.
    /// </summary>
    private int tutorialIndex = 0;
    /// <summary>
    /// Shots left, from 0 to 5. Update decrements it per shot and redraws the bullet icons from it,
    /// and the submit coroutines refill it to 5.
    /// </summary>
    public int AmmoCount;
    
    /// <summary>
    /// Set by Answering and cleared only by InitializeQuestion, so at most one answer is submitted
    /// per layout.
    /// </summary>
    bool submit;
    /// <summary>
    /// Gates click handling in Update; it is off while result animations play.
    /// </summary>
    bool input;
    /// <summary>
    /// Eye-lid flags set by CloseEyeMid, CloseEyeR and CloseEyeL. Update counts time for each set
    /// flag and reopens that lid after 2 seconds.
    /// </summary>
    bool closemid = false;
    bool closeR = false;
    bool closeL = false;
    /// <summary>
    /// timer counts seconds since ammo ran out and triggers an empty submission at 0.5.
    /// </summary>
    public float timer, timer2, closemidtime = 0, closeRtime = 0, closeLtime = 0;
    private string correctans;
    /// <summary>
    /// Scratch array of expression pieces, overwritten by each Split in InitializeQuestion.
    /// </summary>
    private string[] split;

    /// <summary>
    /// Each frame it handles shots, mirrors AmmoCount on the bullet icons, submits an empty answer
    /// half a second after ammo runs out, and reopens eye lids 2 seconds after they close.
    /// </summary>
    void Update()
    {
        // The normal sprite comes back only when the mathling's local y is exactly -871, using an
        // exact float comparison.
        if (mathling.gameObject.transform.localPosition.y == -871f)
        {
            mathling.sprite2D = mathlingnormal;
        }

        // A shot needs a fresh left click, input enabled, and a game that is not paused with
        // Time.timeScale at 0.
        if (Input.GetMouseButtonDown(0) && input == true && Time.timeScale != 0)
        {

            vec = Input.mousePosition;

            // Moves the click into world space, so the effect sprite can be placed there and the
            // height limit checked in world units.
            vec = cam.ScreenToWorldPoint(vec);
            // While the tutorial success panel is up, a click only closes it and costs no ammo.
            if (tutorialsucess.activeInHierarchy == true)
            {
                tutorialsucess.SetActive(false);
            }
            else if (vec.y <= 0.8f)
            {

                // Clicks at world y 0.8 or below fire, and higher clicks are ignored. Ammo drops
                // by one per shot, and the answer itself goes through Answering.
                AmmoCount--;
                boom.transform.position = vec;
                Debug.Log(vec.y);
                // Turning boom off and on again restarts whatever it plays on enable at the new
                // spot, even if it was still active from the last shot.
                boom.gameObject.SetActive(false);
                boom.gameObject.SetActive(true);
                sfxaudiosource.clip = shootaudio;
                sfxaudiosource.Play();
                // The shot tween rewinds before playing, so rapid shots each play from the start.
                shoottween.ResetToBeginning();
                shoottween.PlayForward();
                cowboyanim.Play("CowboyShoot");
            }


        }
        // Bullet icons hide from bullet1 upward as ammo drops: at 3, bullet1 and bullet2 are
        // hidden and bullet3 to bullet5 are shown. A value above 5 leaves the icons as they were.
        if (AmmoCount == 5)
        {
            bullet1.SetActive(true);
            bullet2.SetActive(true);
            bullet3.SetActive(true);
            bullet4.SetActive(true);
            bullet5.SetActive(true);
        }
        if (AmmoCount == 4)
        {
            bullet1.SetActive(false);
            bullet2.SetActive(true);
            bullet3.SetActive(true);
            bullet4.SetActive(true);
            bullet5.SetActive(true);
        }
        if (AmmoCount == 3)
        {
            bullet1.SetActive(false);
            bullet2.SetActive(false);
            bullet3.SetActive(true);
            bullet4.SetActive(true);
            bullet5.SetActive(true);
        }
        if (AmmoCount == 2)
        {
            bullet1.SetActive(false);
            bullet2.SetActive(false);
            bullet3.SetActive(false);
            bullet4.SetActive(true);
            bullet5.SetActive(true);
        }
        if (AmmoCount == 1)
        {
            bullet1.SetActive(false);
            bullet2.SetActive(false);
            bullet3.SetActive(false);
            bullet4.SetActive(false);
            bullet5.SetActive(true);
        }
        // With no ammo left, all icons hide and timer starts adding frame time.
        if (AmmoCount <=0)
        {
            bullet1.SetActive(false);
            bullet2.SetActive(false);
            bullet3.SetActive(false);
            bullet4.SetActive(false);
            bullet5.SetActive(false);
            timer += Time.deltaTime;
        }
        // After 0.5 seconds an empty answer is submitted. This check runs every frame while timer
        // stays at or above 0.5, but Answering lets only the first call through until submit is
        // cleared again.
        if (timer >= 0.5f)
        {
            Answering("");
        }
        // Each closed lid reopens 2 seconds after its flag was set. Its scale returns to 1 over 1
        // second, and the side lids also move back to their resting positions.
        if (closemid)
        {
            closemidtime += Time.deltaTime;
            if (closemidtime >= 2)
            {
                closemid = false;
                TweenScale.Begin(EyeCloseLid, 1, new Vector3(1, 1, 1));
                closemidtime = 0;
            }
        }
        if (closeR)
        {
            closeRtime += Time.deltaTime;
            if (closeRtime >= 2)
            {
                closeR = false;
                TweenScale.Begin(EyeCloseR, 1, new Vector3(1, 1, 1));
                TweenPosition.Begin(EyeCloseR, 1, new Vector3(265f, 178.9f, 0));
                closeRtime = 0;
            }
        }
        if (closeL)
        {
            closeLtime += Time.deltaTime;
            if (closeLtime >= 2)
            {
                closeL = false;
                TweenScale.Begin(EyeCloseL, 1, new Vector3(1, 1, 1));
                TweenPosition.Begin(EyeCloseL, 1, new Vector3(-267.7f, 178.9f, 0));
                closeLtime = 0;
            }
        }
    }
    
    /// <summary>
    /// Yields one frame and does nothing else.
    /// </summary>
    private IEnumerator RunAnimationOfInitializingQuestion()
    {
        yield return null;
    }

    /// <summary>
    /// Waits one frame, then grades the submitted symbol against the current question's answer. A
    /// correct answer blows up all three targets, plays the monster's defeat, records correct "1"
    /// with 1000 points, and reaches NextQuestion after about 5.7 seconds. A wrong symbol, or an
    /// empty answer with no ammo left, highlights the expected target in red, records "0" and
    /// reaches NextQuestion after about 4.85 seconds. An empty answer with ammo left only redraws
    /// the question.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswer()
    {
        bool isAnswerCorrect = false;
        JsonAnswer userAnswer = new JsonAnswer();
        yield return null;
        ResponseQuestion_P256 _currentQuestion = GetCurrentQuestion();
   
        if (chosenanswer == _currentQuestion.answers.answer)
        {
            isAnswerCorrect = true;
        }
        else
        {
            isAnswerCorrect = false;
        }

        // Cancels the middle-lid countdown and forces that lid back to its open scale.
        if (isAnswerCorrect)
        {
            this.closemid = false;
            this.closemidtime = 0;
            this.EyeCloseLid.transform.localScale = new Vector3(1f, 1f, 1f);
            
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1.0f);
            IncreaseUserCorrectCount();
            input = false;
            userAnswer.correct = "1";
            // The Down tweens still hold the 4-second run to -1000 set by InitializeQuestion, so
            // they replay from the start toward that target.
            Down1.ResetToBeginning();
            Down1.enabled = true;
            Down2.ResetToBeginning();
            Down2.enabled = true;
            Down3.ResetToBeginning();
            Down3.enabled = true;
            unusedtentacleL.enabled = true;
            unusedtentacleR.enabled = true;
            
            // The chosen symbol only decides which tentacle stops rotating; all three targets
            // explode and hide in every case.
            if (chosenanswer == "<")
            {
                tentacleLRotation.enabled = false;
                explosion1.gameObject.SetActive(true);
                explosion1.Play("LowerExplosion", 0, 0f);
                target1.gameObject.SetActive(false);
                symbol1.gameObject.SetActive(false);
                explosion2.gameObject.SetActive(true);
                explosion2.Play("LowerExplosion", 0, 0f);
                target2.gameObject.SetActive(false);
                symbol2.gameObject.SetActive(false);
                explosion3.gameObject.SetActive(true);
                explosion3.Play("LowerExplosion", 0, 0f);
                target3.gameObject.SetActive(false);
                symbol3.gameObject.SetActive(false);
            }
            if (chosenanswer == "=")
            {
                tentacleMRotation.enabled = false;
                explosion2.gameObject.SetActive(true);
                explosion2.Play("LowerExplosion", 0, 0f);
                target2.gameObject.SetActive(false);
                symbol2.gameObject.SetActive(false);
                explosion1.gameObject.SetActive(true);
                explosion1.Play("LowerExplosion", 0, 0f);
                target1.gameObject.SetActive(false);
                symbol1.gameObject.SetActive(false);
                explosion3.gameObject.SetActive(true);
                explosion3.Play("LowerExplosion", 0, 0f);
                target3.gameObject.SetActive(false);
                symbol3.gameObject.SetActive(false);
            }
            if (chosenanswer == ">")
            {
                tentacleRRotation.enabled = false;
                explosion3.gameObject.SetActive(true);
                explosion3.Play("LowerExplosion", 0, 0f);
                target3.gameObject.SetActive(false);
                symbol3.gameObject.SetActive(false);
                explosion1.gameObject.SetActive(true);
                explosion1.Play("LowerExplosion", 0, 0f);
                target1.gameObject.SetActive(false);
                symbol1.gameObject.SetActive(false);
                explosion2.gameObject.SetActive(true);
                explosion2.Play("LowerExplosion", 0, 0f);
                target2.gameObject.SetActive(false);
                symbol2.gameObject.SetActive(false);
            }
            // Switches to the crying eyes; InitializeQuestion switches them back for the next
            // question.
            EyeL.SetActive(false);
            EyeR.SetActive(false);
            EyeLCrylid.SetActive(true);
            EyeRCrylid.SetActive(true);
            EyeLTear.SetActive(true);
            EyeRTear.SetActive(true);
            Eyemid.SetActive(false);
            EyeX.SetActive(true);
            yield return new WaitForSeconds(1);
            monsteranim.Play("MonsterDown");
            smashtentacle.Play("TentacleExit");
            downtentacle.Play("TentacleGone");
            cowboyanim.Play("CowboyWin");
            yield return new WaitForSeconds(1.5f);
            // The fire stops ping-ponging and shrinks once to zero over 3 seconds.
            backgroundfire.to = new Vector3(0, 0, 0);
            backgroundfire.style = UITweener.Style.Once;
            backgroundfire.duration = 3f;
            backgroundfire.ResetToBeginning();
            backgroundfire.enabled = true;
            backgroundfire.PlayForward();
            // ShowCorrect runs 2.5 seconds into the sequence, after the defeat animations have
            // started.
            ShowCorrect();
            yield return new WaitForSeconds(2.5f);
            UpdateCurrentQuestionInProgressBar(true, string.Empty, string.Empty);
            // The score label must hold an integer, since int.Parse reads it back before adding
            // 1000.
            myscore.text = (int.Parse(myscore.text) + 1000).ToString();
            // The recorded answer carries the question id and correctness only; its answer text
            // stays empty.
            userAnswer.question_id = _currentQuestion.id;
            userAnswer.answer = string.Empty;
            this.AddUserAnswerIntoList(userAnswer);

            yield return new WaitForSeconds(0.2f);
            // Ammo refills before NextQuestion, so the next question starts with five shots, and
            // toggling transition replays it.
            AmmoCount = 5;
            transition.SetActive(false);
            transition.SetActive(true);
           
            
            yield return new WaitForSeconds(0.5f);
            NextQuestion();
            
        }
        else
        {
          // Any submission that does not match arrives here, whether a wrong symbol or the empty
          // answer.
          ammocountlabel.text = AmmoCount.ToString();
            // An empty answer with ammo left does not count as a miss: the same question is laid
            // out again and submit reopens. A wrong symbol, or the empty answer sent after ammo
            // runs out, falls through to the losing sequence.
            if (AmmoCount > 0 && chosenanswer == string.Empty)
            {
                InitializeQuestion();
            }
            else
            {
                // Input stops for the animation, and timer restarts from zero.
                input = false;
                timer = 0;

                // sweat shows for 0.4 seconds before the tentacle smash, and the losing sound
                // follows 0.4 seconds later.
                sweat.SetActive(true);
                yield return new WaitForSeconds(0.4f);
                userAnswer.correct = "0";
                smashtentacle.Play("BotLTentacleSmash");
                yield return new WaitForSeconds(0.4f);
                GetSoundManager().PlaySoundEffect(losingSoundClip, 1.0f);
                sweat.SetActive(false);
                impact.ResetToBeginning();
                impact.enabled = true;
                cowboyanim.Play("CowboyLose");
                yield return new WaitForSeconds(1);
                // The wrong-answer Down tweens run in 1 second instead of 4.
                Down1.duration = 1;
                Down2.duration = 1;
                Down3.duration = 1;

                // The expected target turns opaque red and pulses through its alpha tween. The
                // other two go fully transparent and their Down tweens drop to y -276. For answer
                // "<", target1 stays, and Down2 and Down3 run.
                if (_currentQuestion.answers.answer == "<")
                {
                    symbol1.color = new Vector4(1, 0, 0, 1);
                    target1.color = new Vector4(1, 0, 0, 1);
                    symbol2.color = new Vector4(1, 0, 0, 0);
                    target2.color = new Vector4(1, 0, 0, 0);
                    symbol3.color = new Vector4(1, 0, 0, 0);
                    target3.color = new Vector4(1, 0, 0, 0);
                    symbol1twalpha.enabled = true;
                    Down2.to = new Vector3(0, -276, 0);
                    Down2.ResetToBeginning();
                    Down2.enabled = true;
                    Down3.to = new Vector3(0, -276, 0);
                    Down3.ResetToBeginning(); 
                    Down3.enabled = true;
                    
                }
                if (_currentQuestion.answers.answer == "=")
                {
                    symbol2.color = new Vector4(1, 0, 0, 1);
                    target2.color = new Vector4(1, 0, 0, 1);
                    symbol1.color = new Vector4(1, 0, 0, 0);
                    target1.color = new Vector4(1, 0, 0, 0);
                    symbol3.color = new Vector4(1, 0, 0, 0);
                    target3.color = new Vector4(1, 0, 0, 0);
                    symbol2twalpha.enabled = true;               
                    Down1.to = new Vector3(0, -276, 0);
                    Down1.ResetToBeginning();
                    Down1.enabled = true;
                    Down3.to = new Vector3(0, -276, 0);
                    Down3.ResetToBeginning();
                    Down3.enabled = true;
                }
                if (_currentQuestion.answers.answer == ">")
                {
                    symbol3.color = new Vector4(1, 0, 0, 1);
                    target3.color = new Vector4(1, 0, 0, 1);
                    symbol2.color = new Vector4(1, 0, 0, 0);
                    target2.color = new Vector4(1, 0, 0, 0);
                    symbol1.color = new Vector4(1, 0, 0, 0);
                    target1.color = new Vector4(1, 0, 0, 0);
                    symbol3twalpha.enabled = true;
                    Down2.to = new Vector3(0, -276, 0);
                    Down2.ResetToBeginning(); 
                    Down2.enabled = true;
                    Down1.to = new Vector3(0, -276, 0);
                    Down1.ResetToBeginning(); 
                    Down1.enabled = true;
                    
                }
                ShowWrong();
                yield return new WaitForSeconds(2.5f);
                // Progress and the answer record are written only after the 2.5-second ShowWrong
                // pause; userAnswer.correct was set to "0" earlier.
                UpdateCurrentQuestionInProgressBar(false, string.Empty, string.Empty);
                userAnswer.question_id = _currentQuestion.id;
                userAnswer.answer = string.Empty;
                this.AddUserAnswerIntoList(userAnswer);

                yield return new WaitForSeconds(0.05f);
                // Refills ammo and replays transition as in the correct branch, then moves to
                // NextQuestion.
                AmmoCount = 5;
                transition.SetActive(false);
                transition.SetActive(true);

                yield return new WaitForSeconds(0.5f);
                NextQuestion();
            }
          
        }
    }

    /// <summary>
    /// Tutorial counterpart of RunAnimationOfSubmittingAnswer. It plays the same win and lose
    /// animations but writes no progress bar, score or answer record. The outcome moves
    /// tutorialIndex instead of calling NextQuestion.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        bool isAnswerCorrect = false;
        JsonAnswer userAnswer = new JsonAnswer();
        yield return null;
        ResponseQuestion_P256 _currentQuestion = GetCurrentQuestion();
        // Tutorial answers are checked against correctans, which is set only while in TUTORIAL, not
        // against the current question's answer field.
        if (chosenanswer == correctans)
        {
            isAnswerCorrect = true;
        }
        // Every tutorial step and the three pulses are hidden before the result plays; the pulse
        // calls repeat once per step object.
        foreach (GameObject gameObject in this.tutorialStepObjectList)
        {
            gameObject.SetActive(false);
            pulse1.SetActive(false);
            pulse2.SetActive(false);
            pulse3.SetActive(false);
        }

        if (isAnswerCorrect)
        {
            this.closemid = false;
            this.closemidtime = 0;
            this.EyeCloseLid.transform.localScale = new Vector3(1f, 1f, 1f);

          
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1.0f);
            IncreaseUserCorrectCount();
            input = false;

            Down1.ResetToBeginning();
            Down1.enabled = true;
            Down2.ResetToBeginning();
            Down2.enabled = true;
            Down3.ResetToBeginning();
            Down3.enabled = true;
            unusedtentacleL.enabled = true;
            unusedtentacleR.enabled = true;
            // Unlike the main game, the fire starts shrinking right away rather than after the
            // defeat animations.
            backgroundfire.to = new Vector3(0, 0, 0);
            backgroundfire.style = UITweener.Style.Once;
            backgroundfire.duration = 3f;
            backgroundfire.ResetToBeginning();
            backgroundfire.enabled = true;
            backgroundfire.PlayForward();
            if (chosenanswer == "<")
            {
                tentacleLRotation.enabled = false;
                explosion1.gameObject.SetActive(true);
                explosion1.Play("LowerExplosion", 0, 0f);
                target1.gameObject.SetActive(false);
                symbol1.gameObject.SetActive(false);
                explosion2.gameObject.SetActive(true);
                explosion2.Play("LowerExplosion", 0, 0f);
                target2.gameObject.SetActive(false);
                symbol2.gameObject.SetActive(false);
                explosion3.gameObject.SetActive(true);
                explosion3.Play("LowerExplosion", 0, 0f);
                target3.gameObject.SetActive(false);
                symbol3.gameObject.SetActive(false);
            }
            if (chosenanswer == "=")
            {
                tentacleMRotation.enabled = false;
                explosion2.gameObject.SetActive(true);
                explosion2.Play("LowerExplosion", 0, 0f);
                target2.gameObject.SetActive(false);
                symbol2.gameObject.SetActive(false);
                explosion1.gameObject.SetActive(true);
                explosion1.Play("LowerExplosion", 0, 0f);
                target1.gameObject.SetActive(false);
                symbol1.gameObject.SetActive(false);
                explosion3.gameObject.SetActive(true);
                explosion3.Play("LowerExplosion", 0, 0f);
                target3.gameObject.SetActive(false);
                symbol3.gameObject.SetActive(false);
            }
            if (chosenanswer == ">")
            {
                tentacleRRotation.enabled = false;
                explosion3.gameObject.SetActive(true);
                explosion3.Play("LowerExplosion", 0, 0f);
                target3.gameObject.SetActive(false);
                symbol3.gameObject.SetActive(false);
                explosion1.gameObject.SetActive(true);
                explosion1.Play("LowerExplosion", 0, 0f);
                target1.gameObject.SetActive(false);
                symbol1.gameObject.SetActive(false);
                explosion2.gameObject.SetActive(true);
                explosion2.Play("LowerExplosion", 0, 0f);
                target2.gameObject.SetActive(false);
                symbol2.gameObject.SetActive(false);
            }
            EyeL.SetActive(false);
            EyeR.SetActive(false);
            EyeLCrylid.SetActive(true);
            EyeRCrylid.SetActive(true);
            EyeLTear.SetActive(true);
            EyeRTear.SetActive(true);
            Eyemid.SetActive(false);
            EyeX.SetActive(true);
            yield return new WaitForSeconds(1);
            monsteranim.Play("MonsterDown");
            smashtentacle.Play("TentacleExit");
            downtentacle.Play("TentacleGone");
            cowboyanim.Play("CowboyWin");
            yield return new WaitForSeconds(1.5f);
            ShowCorrect();
            yield return new WaitForSeconds(2.5f);
          
            yield return new WaitForSeconds(0.2f);
            AmmoCount = 5;
            transition.SetActive(false);
            transition.SetActive(true);
            
            yield return new WaitForSeconds(0.5f);
            // Success sets the counter to 5. GoToNextTutorialStep then shows step 5 if the list
            // has more than five entries, and otherwise starts the game.
            tutorialIndex = 5;
            GoToNextTutorialStep();

        }
        else
        {
            ammocountlabel.text = AmmoCount.ToString();
            // Same split as the main game: an empty answer with ammo left redraws the question,
            // and anything else plays the losing sequence.
            if (AmmoCount > 0 && chosenanswer == string.Empty)
            {
                InitializeQuestion();
            }
            else
            {
                input = false;
                timer = 0;

                sweat.SetActive(true);
                yield return new WaitForSeconds(0.4f);
                userAnswer.correct = "0";
                smashtentacle.Play("BotLTentacleSmash");
                yield return new WaitForSeconds(0.4f);
                GetSoundManager().PlaySoundEffect(losingSoundClip, 1.0f);
                sweat.SetActive(false);
                impact.ResetToBeginning();
                impact.enabled = true;
                cowboyanim.Play("CowboyLose");
                yield return new WaitForSeconds(1);
                Down1.duration = 1;
                Down2.duration = 1;
                Down3.duration = 1;

                // Highlighting uses the tutorial question's own answer field, with the same
                // colours and drops as the main game.
                if (_currentQuestion.answers.answer == "<")
                {
                    symbol1.color = new Vector4(1, 0, 0, 1);
                    target1.color = new Vector4(1, 0, 0, 1);
                    symbol2.color = new Vector4(1, 0, 0, 0);
                    target2.color = new Vector4(1, 0, 0, 0);
                    symbol3.color = new Vector4(1, 0, 0, 0);
                    target3.color = new Vector4(1, 0, 0, 0);
                    symbol1twalpha.enabled = true;
                    Down2.to = new Vector3(0, -276, 0);
                    Down2.ResetToBeginning();
                    Down2.enabled = true;
                    Down3.to = new Vector3(0, -276, 0);
                    Down3.ResetToBeginning();
                    Down3.enabled = true;

                }
                if (_currentQuestion.answers.answer == "=")
                {
                    symbol2.color = new Vector4(1, 0, 0, 1);
                    target2.color = new Vector4(1, 0, 0, 1);
                    symbol1.color = new Vector4(1, 0, 0, 0);
                    target1.color = new Vector4(1, 0, 0, 0);
                    symbol3.color = new Vector4(1, 0, 0, 0);
                    target3.color = new Vector4(1, 0, 0, 0);
                    symbol2twalpha.enabled = true;
                    Down1.to = new Vector3(0, -276, 0);
                    Down1.ResetToBeginning();
                    Down1.enabled = true;
                    Down3.to = new Vector3(0, -276, 0);
                    Down3.ResetToBeginning();
                    Down3.enabled = true;
                }
                if (_currentQuestion.answers.answer == ">")
                {
                    symbol3.color = new Vector4(1, 0, 0, 1);
                    target3.color = new Vector4(1, 0, 0, 1);
                    symbol2.color = new Vector4(1, 0, 0, 0);
                    target2.color = new Vector4(1, 0, 0, 0);
                    symbol1.color = new Vector4(1, 0, 0, 0);
                    target1.color = new Vector4(1, 0, 0, 0);
                    symbol3twalpha.enabled = true;
                    Down2.to = new Vector3(0, -276, 0);
                    Down2.ResetToBeginning();
                    Down2.enabled = true;
                    Down1.to = new Vector3(0, -276, 0);
                    Down1.ResetToBeginning();
                    Down1.enabled = true;

                }
                ShowWrong();
                yield return new WaitForSeconds(2.5f);
               
                yield return new WaitForSeconds(0.05f);
                AmmoCount = 5;
                transition.SetActive(false);
                transition.SetActive(true);

                yield return new WaitForSeconds(0.5f);
                // Failure sends the tutorial back to step 1 and lays the question out again for
                // another attempt.
                tutorialIndex = 1;
                GoToNextTutorialStep();
                RunNextQuestionAnimation();
            }
        }
    }

    private IEnumerator RunAnimationOfShowingNextQuestion()
    {
        yield return null;
    }

    /// <summary>
    /// Shows exactly one tutorial step, or ends the tutorial once the counter passes the last step.
    /// With six step objects, tutorialIndex 5 shows the last step and becomes 6. The next call then
    /// runs StartGame, opens the success panel and lays out a question.
    /// </summary>
    public void GoToNextTutorialStep()
    {
        foreach (GameObject gameObject in this.tutorialStepObjectList)
        {
            gameObject.SetActive(false);
            pulse1.SetActive(false);
            pulse2.SetActive(false);
            pulse3.SetActive(false);
        }

        // Turn on the tutorial step based on the current step counter
        if (this.tutorialIndex < this.tutorialStepObjectList.Count)
        {
            this.tutorialStepObjectList[this.tutorialIndex].SetActive(true);
        }
        else
        {
            this.StartGame();
            tutorialsucess.SetActive(true);
            InitializeQuestion();
        }

        // Step 0 also shows the three pulses.
        if (tutorialIndex == 0)
        {
            pulse1.SetActive(true);
            pulse2.SetActive(true);
            pulse3.SetActive(true);
        }
        // Increment the counter so next time it shows the next tutorial step
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            tutorialIndex++;
        }
        else
        {
            // Outside the tutorial the counter goes back to 0, so a later tutorial starts from the
            // first step.
            tutorialIndex = 0;
        }
    }

    /// <summary>
    /// Single entry for submitting an answer. The first call after InitializeQuestion stores the
    /// symbol, shows it in place of the "?" and calls SubmitAnswer. Further calls do nothing until
    /// the next layout.
    /// </summary>
    public void Answering(string answer)
    {
        if (this.submit == false)
        {
            this.chosenanswer = answer;
            this.questionmark.text = answer;
            this.submit = true;
            SubmitAnswer();
        }
    }

    /// <summary>
    /// Closes the middle lid over 0.2 seconds and starts its 2-second reopen count in Update. It
    /// acts only while AmmoCount is zero or more, and calling it again before the lid reopens does
    /// not restart the count.
    /// </summary>
    public void CloseEyeMid()
    {
        if (AmmoCount >= 0)
        {
            TweenScale.Begin(EyeCloseLid, 0.2f, new Vector3(1, 2.16f, 0));
            closemid = true;
        }
    }

    /// <summary>
    /// Left-lid version: scales and moves the lid closed, and Update returns it to scale 1 and x
    /// -267.7 after 2 seconds.
    /// </summary>
    public void CloseEyeL()
    {
        if (AmmoCount >= 0)
        {
            TweenScale.Begin(EyeCloseL, 0.2f, new Vector3(1.1f, 3.64f, 1));
            TweenPosition.Begin(EyeCloseL, 0.2f, new Vector3(-266.2f, 178.4f, 0));
            closeL = true;
        }
    }
    /// <summary>
    /// Right-lid version: Update returns the lid to scale 1 and x 265 after 2 seconds.
    /// </summary>
    public void CloseEyeR()
    {
        if (AmmoCount >= 0)
        {
            TweenScale.Begin(EyeCloseR, 0.2f, new Vector3(1.06f, 3.46f, 1));
            TweenPosition.Begin(EyeCloseR, 0.2f, new Vector3(261.3f, 177.7f, 0));
            closeR = true;
        }
    }
}
