/*
 * Runs a minigame on the GameManager_ZapZapMath lifecycle in which the player picks the sign (<,
 * =, >) comparing two multiplication expressions. DeserializeObjectFromJson parses the question
 * JSON and GetCurrentQuestion picks the item for the current mode. InitializeQuestion resets the
 * scene and splits each expression on '/' and 'x' into label sets whose layout depends on the
 * adaptive difficulty level. Update reads mouse shots, keeps the bullet icons in step with
 * AmmoCount and submits an empty answer once ammo runs out. Answering allows one submission per
 * question, and the submit coroutine plays the win or lose sequence, records the answer, refills
 * ammo and moves on. Flags and timers such as submit, input, timer and AmmoCount are shared by
 * Update, the coroutine and InitializeQuestion, which resets them for each question.
 */
using System.Collections.Generic;
using System.Collections;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager_P256_AL : GameManager_ZapZapMath
{
    /// <summary>
    /// Root type for the question JSON; data holds the typed payload declared below.
    /// </summary>
    public class JsonResponse_P256 : JsonResponse { public ResponseData_P256 data { get; set; } }

    /// <summary>
    /// questions is the flat list indexed in normal mode (and at index 6 in the tutorial);
    /// all_questions groups items by difficulty for adaptive mode.
    /// </summary>
    public class ResponseData_P256 : ResponseData
    {
        public List<ResponseQuestion_P256> questions { get; set; }
        public List<ResponseQuestion_P256_Question> all_questions { get; set; }
    }

    /// <summary>
    /// One difficulty group. DeserializeObjectFromJson int.Parses difficulty, and GetQuestions
    /// matches it against a level's ToString, so "3" matches level 3, while "03" parses as 3 but
    /// never matches in GetQuestions.
    /// </summary>
    public class ResponseQuestion_P256_Question
    {
        public string difficulty { get; set; }
        public List<ResponseQuestion_P256> questions { get; set; }
    }

    /// <summary>
    /// A question item. The expression strings are read from the top-level
    /// left_question_1/right_question_1 properties and the sign from answer, which the dummy data
    /// fills too. The nested questions and answers objects are not read.
    /// </summary>
    public class ResponseQuestion_P256 : ResponseQuestion { public questions questions { get; set; } public answers answers { get; set; } public string left_question_1 { get; set; } public string left_question_2 { get; set; } public string left_question_3 { get; set; } public string right_question_1 { get; set; } public string right_question_2 { get; set; } public string right_question_3 { get; set; } }

    public class questions
    {
        public string left_question_1 { get; set; }
        public string left_question_2 { get; set; }
        public string left_question_3 { get; set; }
        public string right_question_1 { get; set; }
        public string right_question_2 { get; set; }
        public string right_question_3 { get; set; }
    }

    public class answers
    {
        public string answer { get; set; }
    }

    /// <summary>
    /// Set by DeserializeObjectFromJson; GetQuestions, GetCurrentQuestion and
    /// GetQuestionResponseData all read from it.
    /// </summary>
    private JsonResponse_P256 questionData;
    /// <summary>
    /// Five hard-coded items from GenerateDummyQuestions, indexed by GetCurrentQuestion in place of
    /// questionData when useDummyData is set outside the tutorial.
    /// </summary>
    private List<ResponseQuestion_P256> dummyQuestionList;

    /// <summary>
    /// Step objects shown one at a time by GoToNextTutorialStep, indexed by tutorialIndex.
    /// </summary>
    [SerializeField]
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();
    /// <summary>
    /// Next step to show; it advances only while the game status is TUTORIAL and returns to 0
    /// otherwise.
    /// </summary>
    private int tutorialIndex;
    /// <summary>
    /// Camera used by Update to turn the mouse position into a world point for each shot.
    /// </summary>
    [SerializeField]

    public Camera cam;


    public AudioSource sfxaudiosource;
    public AudioClip shootaudio;
    public AudioClip monstergrowlaudio;
    /// <summary>
    /// Hint objects, hidden on start and on submit and shown by Update after 5 or 10 seconds
    /// without an answer.
    /// </summary>
    public List<GameObject> hand = new List<GameObject>();
    Vector3 vec;
    public UILabel myscore;
    /// <summary>
    /// Label set for each expression. Top and bottom hold fraction parts, mid another piece, and
    /// basic the raw string; which labels are filled and shown depends on the difficulty branch in
    /// InitializeQuestion.
    /// </summary>
    public UILabel q1toplabel, q1midlabel, q1botlabel;
    public UILabel q2toplabel, q2midlabel, q2botlabel;
    public UILabel q1basiclabel, q2basiclabel;
    public UILabel q1divideline, q2divideline;
    public UILabel q1X, q2X;
    public UILabel questionmark;
    public UILabel ammocountlabel;

    /// <summary>
    /// Second fraction of each side, filled and shown only by the difficulty 3 layout; the other
    /// branches hide them.
    /// </summary>
    public UILabel q1toplabel2, q1botlabel2, q1divideline2;
    public UILabel q2toplabel2, q2botlabel2, q2divideline2;

    public UILabel symbol1, symbol2, symbol3;
    public TweenAlpha symbol1twalpha, symbol2twalpha, symbol3twalpha;
    /// <summary>
    /// Sign passed to Answering and compared by exact string match with the question's answer; it
    /// is empty when the answer came from running out of ammo.
    /// </summary>
    public string chosenanswer;

    public TweenPosition shoottween;
    public UI2DSprite boom;
    public UI2DSprite mathling;
    public UI2DSprite target1, target2, target3;
    public Sprite mathlingnormal;
    public Sprite mathlingshoot;

    //tentacle
    public TweenRotation tentacleLRotation, tentacleMRotation, tentacleRRotation;
    public TweenPosition unusedtentacleL;
    public TweenPosition unusedtentacleR;
    /// <summary>
    /// InitializeQuestion places these at local (0,-120,0) and gives them a target of (0,-1000,0)
    /// over 4 s; the correct-answer path restarts them.
    /// </summary>
    public TweenPosition Down1, Down2, Down3;
    public Animator explosion1, explosion2, explosion3;
    public Animator monsteranim;
    public Animator smashtentacle;
    public Animator cowboyanim;
    public Animator downtentacle;


    //Eye
    public GameObject EyeL;
    public GameObject EyeR;
    public GameObject EyeRCrylid;
    public GameObject EyeLCrylid;
    public GameObject EyeLTear;
    public GameObject EyeRTear;
    public GameObject Eyemid;
    public GameObject EyeX;

    public GameObject EyeCloseLid;
    public GameObject EyeCloseL;
    public GameObject EyeCloseR;

    //Bullet
    public GameObject bullet1, bullet2, bullet3, bullet4, bullet5;
    public GameObject transition;

    public GameObject sweat;

    public GameObject pulse1, pulse2, pulse3;

    public TweenScale impact;

    public TweenScale backgroundfire;

    /// <summary>
    /// Shots left for the current question. Update decrements it per shot and mirrors it on
    /// bullet1..bullet5, and the submit coroutine sets it back to 5 after every answer.
    /// </summary>
    public int AmmoCount;

    /// <summary>
    /// Seconds spent at zero ammo; at 0.5 Update submits an empty answer. InitializeQuestion and
    /// the lose sequence set it back to 0.
    /// </summary>
    public float timer;
    public float timer2;
    /// <summary>
    /// Each close flag keeps its eye shut. Update adds frame time to the matching time field and
    /// reopens the eye once it reaches 2 seconds.
    /// </summary>
    public float closemidtime, closeRtime, closeLtime;
    bool closemid, closeR, closeL;

    /// <summary>
    /// submit turns true in Answering and blocks further answers until InitializeQuestion clears
    /// it. input gates shooting in Update and is turned off during the win and lose sequences.
    /// </summary>
    bool submit;
    bool input;

    /// <summary>
    /// Hint countdown that runs while handbool is true; InitializeQuestion sets handbool and the
    /// submit coroutine clears it.
    /// </summary>
    public float handtimer;
    public bool handbool;

    /// <summary>
    /// Scratch result of splitting an expression on '/' and 'x', reused by each branch of
    /// InitializeQuestion.
    /// </summary>
    private string[] split;

    /// <summary>
    /// Panel slid in and out by the lose sequence to show the correct answer.
    /// </summary>
    public CorrectAnswerDisplay correctAnsDisplay;




    /// <summary>
    /// Copies of the question labels. The end of InitializeQuestion copies each q label's text and
    /// active state to its cq counterpart.
    /// </summary>
    public UILabel cq1toplabel, cq1midlabel, cq1botlabel;
    public UILabel cq2toplabel, cq2midlabel, cq2botlabel;
    public UILabel cq1basiclabel, cq2basiclabel;
    public UILabel cq1divideline, cq2divideline;
    public UILabel cq1X, cq2X;

    public UILabel cq1toplabel2, cq1botlabel2, cq1divideline2;
    public UILabel cq2toplabel2, cq2botlabel2, cq2divideline2;
    /// <summary>
    /// Receives the correct sign in the lose sequence before the correct-answer panel slides in.
    /// </summary>
    public UILabel ctarget;

    /// <summary>
    /// Parses the response. In adaptive mode it hands the data to AdaptiveLearningManager when that
    /// manager reports online, and in either case tells it how many questions each difficulty has.
    /// Example: groups "1" with 5 items and "2" with 8 give {1:5, 2:8}. int.Parse throws on a
    /// non-numeric difficulty, and Dictionary.Add throws when two groups share a level.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P256>(jsonString);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                AdaptiveLearningManager.Instance.SetUpForOnline(
                    this, questionData.data, totalGameTime);
            }

            Dictionary<int, int> totalQuestionDictionary = new Dictionary<int, int>();
            for (int i = 0; i < questionData.data.all_questions.Count; i++)
            {
                totalQuestionDictionary.Add(int.Parse(questionData.data.all_questions[i].difficulty),
                    questionData.data.all_questions[i].questions.Count);
            }
            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionDictionary);
        }

    }

    /// <summary>
    /// Returns the question list of the first group whose difficulty string equals the argument
    /// exactly, or null when no group matches.
    /// </summary>
    List<ResponseQuestion_P256> GetQuestions(string difficulty)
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

    /// <summary>
    /// Gives the base class the parsed payload.
    /// </summary>
    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// Outside the tutorial with dummy data, it indexes dummyQuestionList by the base question
    /// index. With real data, normal mode indexes questions the same way, while adaptive mode asks
    /// AdaptiveLearningManager for the level and index and looks them up through GetQuestions. The
    /// tutorial, and a real-data game in neither mode, fall through to the item at index 6 of
    /// questions.
    /// </summary>
    protected ResponseQuestion_P256 GetCurrentQuestion()
    {
        if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
        {
            if (!useDummyData)
            {
                if (GameSetting.IsNormalGameMode()) return questionData.data.questions[GetCurrentQuestionIndex()];
                if (GameSetting.IsAdaptiveLearningMode())
                {
                    int currentDifficultyLevel = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    // Level 2 becomes the key "2"; GetQuestions returns null for a level that has
                    // no group.
                    List<ResponseQuestion_P256> currentDifficultyLevelQuestions = GetQuestions(currentDifficultyLevel.ToString());

                    int currentQuestionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    return currentDifficultyLevelQuestions[currentQuestionIndex];
                }
            }
            else return dummyQuestionList[GetCurrentQuestionIndex()];
        }
        return questionData.data.questions[6];

    }

    /// <summary>
    /// Starts the music, hides the hint hands and initializes the voice-over bundles before any
    /// question is built.
    /// </summary>
    protected override void OnStart()
    {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
        foreach (var i in hand)
        {
            i.SetActive(false);
        }
        VoiceOverAssetBundleManager.Instance.Initialize();
    }

    /// <summary>
    /// In adaptive mode the manager calls InitializeQuestion both for a new question and for a
    /// replay, so that method has to be able to run again on the same scene.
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
    /// Ammo is filled before the first question is built so the label shows 5.
    /// </summary>
    protected override void OnGameStarted()
    {
        AmmoCount = 5;
        InitializeQuestion();
    }

    protected override void OnGameEnded()
    {
    }

    /// <summary>
    /// Rebuilds the whole scene for the current question. It resets eye, explosion, target,
    /// tentacle and tween state, reopens answering, then fills the expression labels and mirrors
    /// them. It runs for the first question, each next question, adaptive replays, tutorial steps
    /// and an empty answer with ammo left, so every field it touches is reset here rather than
    /// assumed.
    /// </summary>
    protected override void InitializeQuestion()
    {
        Debug.Log("WHF");
        // Clears any eye-close countdown left over from the previous question.
        closemid = false; closemidtime = 0f;
        closeR = false; closeRtime = 0f;
        closeL = false; closeLtime = 0f;
        input = true;

        mathling.height = 228;

        EyeL.SetActive(true);
        EyeR.SetActive(true);
        EyeLCrylid.SetActive(false);
        EyeRCrylid.SetActive(false);
        EyeLTear.SetActive(false);
        EyeRTear.SetActive(false);
        Eyemid.SetActive(true);
        EyeX.SetActive(false);

        explosion1.gameObject.SetActive(false);
        explosion2.gameObject.SetActive(false);
        explosion3.gameObject.SetActive(false);

        target1.gameObject.SetActive(true);
        symbol1.gameObject.SetActive(true);
        target2.gameObject.SetActive(true);
        symbol2.gameObject.SetActive(true);
        target3.gameObject.SetActive(true);
        symbol3.gameObject.SetActive(true);

        // Everything below reads left_question_1 and right_question_1 from this item.
        ResponseQuestion_P256 _currentQuestion = GetCurrentQuestion();

        // The Down tweens are placed and given their target and 4 s duration here; the lose
        // sequence shortens the duration to 1 s, and this resets it.
        Down1.transform.localPosition = new Vector3(0, -120, 0);
        Down2.transform.localPosition = new Vector3(0, -120, 0);
        Down3.transform.localPosition = new Vector3(0, -120, 0);

        symbol1twalpha.enabled = false;
        symbol2twalpha.enabled = false;
        symbol3twalpha.enabled = false;

        symbol1.color = new Vector4(.36f, 1, 1, 1);
        symbol2.color = new Vector4(.36f, 1, 1, 1);
        symbol3.color = new Vector4(.36f, 1, 1, 1);

        target1.color = new Vector4(.36f, 1, 1, 1);
        target2.color = new Vector4(.36f, 1, 1, 1);
        target3.color = new Vector4(.36f, 1, 1, 1);

        // The background fire pulses toward 0.8 scale over 0.8 s until a correct answer shrinks it
        // to zero once.
        backgroundfire.to = new Vector3(.8f, .8f, .8f);
        backgroundfire.duration = .8f;
        backgroundfire.style = UITweener.Style.PingPong;
        backgroundfire.enabled = true;

        Down1.to = new Vector3(0, -1000, 0);
        Down2.to = new Vector3(0, -1000, 0);
        Down3.to = new Vector3(0, -1000, 0);

        Down1.duration = 4;
        Down2.duration = 4;
        Down3.duration = 4;

        //RetractTentacles
        unusedtentacleL.transform.localPosition = unusedtentacleL.from;
        unusedtentacleR.transform.localPosition = unusedtentacleR.from;

        // All three tentacle rotations run again; a correct answer stops the one that matches the
        // chosen sign.
        tentacleLRotation.enabled = true;
        tentacleRRotation.enabled = true;
        tentacleMRotation.enabled = true;

        // Reopens Answering for this question.
        submit = false;

        monsteranim.Play("Monster");
        smashtentacle.Play("BotLTentacle");
        downtentacle.Play("BotRTentacle");
        cowboyanim.Play("CowboyIdle");


        // Shows AmmoCount as it stands; the submit coroutine refills it to 5 after each answer.
        ammocountlabel.text = AmmoCount.ToString();

        questionmark.text = "?";

        timer = 0;

       


        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
        }

        Debug.Log(_currentQuestion.left_question_1);

        // Default layout: "1/3x2" splits into "1","3","2". Piece 0 goes to mid and piece 1 to top,
        // and piece 2 goes to bottom only when the string has at least 6 characters. Only one- or
        // two-character pieces are copied, so a longer piece leaves the label's old text. Each
        // difficulty branch from 1 to 5 then refills or hides these labels.
        split = _currentQuestion.left_question_1.Split(new char[] { '/', 'x' });
        if (split[0].Length == 1)
        {
            q1midlabel.text = split[0][0].ToString();
        }
        else if (split[0].Length == 2)
        {
            q1midlabel.text = split[0][0].ToString() + split[0][1].ToString();
        }

        if (split[1].Length == 1)
        {
            q1toplabel.text = split[1][0].ToString();
        }
        else if (split[1].Length == 2)
        {
            q1toplabel.text = split[1][0].ToString() + split[1][1].ToString();
        }


        if (split[1].Length == 1)
        {
            q1toplabel.text = split[1][0].ToString();
        }
        // A literal "NULL" expression clears the top label.
        if (_currentQuestion.left_question_1 == "NULL") q1toplabel.text = string.Empty;

        if (_currentQuestion.left_question_1.Length >= 6)
        {
            if (split[2].Length == 1)
            {
                q1botlabel.text = split[2][0].ToString();
            }
            if (split[2].Length == 2)
            {
                q1botlabel.text = split[2][0].ToString() + split[2][1].ToString();
            }
        }

        //right

        split = _currentQuestion.right_question_1.Split(new char[] { '/', 'x' });



        // Difficulty 1: the right expression is shown unsplit in q2basiclabel, and left pieces 0,
        // 1 and 2 go to top, bottom and mid. Example: "1/3x2" gives top "1", bottom "3", mid "2".
        // The first character of each piece is read before the length checks, so three non-empty
        // pieces are needed. The level comes from AdaptiveLearningManager in every game mode.
        if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 1)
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

            q2basiclabel.text = _currentQuestion.right_question_1;

            split = _currentQuestion.left_question_1.Split(new char[] { '/', 'x' });
            q1toplabel.text = split[0][0].ToString();
            q1botlabel.text = split[1][0].ToString();
            q1midlabel.text = split[2][0].ToString();

            if (split[0].Length == 1)
            {
                q1toplabel.text = split[0][0].ToString();
            }
            else if (split[0].Length == 2)
            {
                q1toplabel.text = split[0][0].ToString() + split[0][1].ToString();
            }

            if (split[1].Length == 1)
            {
                q1botlabel.text = split[1][0].ToString();
            }
            else if (split[1].Length == 2)
            {
                q1botlabel.text = split[1][0].ToString() + split[1][1].ToString();
            }

            if (split[2].Length == 1)
            {
                q1midlabel.text = split[2][0].ToString();
            }
            else if (split[2].Length == 2)
            {
                q1midlabel.text = split[2][0].ToString() + split[2][1].ToString();
            }

            if (_currentQuestion.left_question_1 == "NULL") q1botlabel.text = string.Empty;

        }

        // Difficulty 2 shows both expressions unsplit in the basic labels and hides every fraction
        // label.
        if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 2)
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

            q1basiclabel.text = _currentQuestion.left_question_1;
            q2basiclabel.text = _currentQuestion.right_question_1;

        }

        else if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 3)
        {
            // Difficulty 3 shows two fractions per side and no mid label. Example: "1/2x3/4" (7
            // characters) gives top "1", bottom "2", top2 "3", bottom2 "4". A string shorter than
            // 6 characters leaves top2 and bottom2 with their old text.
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

            split = _currentQuestion.left_question_1.Split(new char[] { '/', 'x' });
            if (split[0].Length == 1)
            {
                q1toplabel.text = split[0][0].ToString();
            }
            else if (split[0].Length == 2)
            {
                q1toplabel.text = split[0][0].ToString() + split[0][1].ToString();
            }

            if (split[1].Length == 1)
            {
                q1botlabel.text = split[1][0].ToString();
            }
            if (split[1].Length == 2)
            {
                q1botlabel.text = split[1][0].ToString() + split[1][1].ToString();
            }

            if (_currentQuestion.left_question_1 == "NULL") q1botlabel.text = string.Empty;

            if (_currentQuestion.left_question_1.Length >= 6)
            {
                if (split[2].Length == 1)
                {
                    q1toplabel2.text = split[2][0].ToString();
                }
                if (split[2].Length == 2)
                {
                    q1toplabel2.text = split[2][0].ToString() + split[2][1].ToString();
                }

                if (split[3].Length == 1)
                {
                    q1botlabel2.text = split[3][0].ToString();
                }
                if (split[3].Length == 2)
                {
                    q1botlabel2.text = split[3][0].ToString() + split[3][1].ToString();
                }
            }

            // The right expression fills the q2 labels with the same mapping as the left side.
            split = _currentQuestion.right_question_1.Split(new char[] { '/', 'x' });
            if (split[0].Length == 1)
            {
                q2toplabel.text = split[0][0].ToString();
            }
            else if (split[0].Length == 2)
            {
                q2toplabel.text = split[0][0].ToString() + split[0][1].ToString();
            }

            if (split[1].Length == 1)
            {
                q2botlabel.text = split[1][0].ToString();
            }
            if (split[1].Length == 2)
            {
                q2botlabel.text = split[1][0].ToString() + split[1][1].ToString();
            }

            if (_currentQuestion.right_question_1 == "NULL") q2botlabel.text = string.Empty;

            //right2
            if(_currentQuestion.right_question_1.Length >= 6)
            {
                if (split[2].Length == 1)
                {
                    q2toplabel2.text = split[2][0].ToString();
                }
                if (split[2].Length == 2)
                {
                    q2toplabel2.text = split[2][0].ToString() + split[2][1].ToString();
                }

                if (split[3].Length == 1)
                {
                    q2botlabel2.text = split[3][0].ToString();
                }
                if (split[3].Length == 2)
                {
                    q2botlabel2.text = split[3][0].ToString() + split[3][1].ToString();
                }
            }
            
        }

        else if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 4 || AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 5)
        {
            // Difficulties 4 and 5: the left pieces go to top, bottom and mid as in level 1. The
            // right expression is read whole number first, so "4x2/3" puts "4" in mid, "2" in top
            // and "3" in bottom.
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

            split = _currentQuestion.left_question_1.Split(new char[] { '/', 'x' });
            if (split[0].Length == 1)
            {
                q1toplabel.text = split[0][0].ToString();
            }
            else if (split[0].Length == 2)
            {
                q1toplabel.text = split[0][0].ToString() + split[0][1].ToString();
            }

            if (split[1].Length == 1)
            {
                q1botlabel.text = split[1][0].ToString();
            }
            if (split[1].Length == 2)
            {
                q1botlabel.text = split[1][0].ToString() + split[1][1].ToString();
            }

            if (split[2].Length == 1)
            {
                q1midlabel.text = split[2][0].ToString();
            }
            if (split[2].Length == 2)
            {
                q1midlabel.text = split[2][0].ToString() + split[2][1].ToString();
            }

            if (_currentQuestion.left_question_1 == "NULL") q1botlabel.text = string.Empty;

            //right
            split = _currentQuestion.right_question_1.Split(new char[] { '/', 'x' });

            if (split[0].Length == 1)
            {
                q2midlabel.text = split[0][0].ToString();
            }
            else if (split[0].Length == 2)
            {
                q2midlabel.text = split[0][0].ToString() + split[0][1].ToString();
            }

            if (split[1].Length == 1)
            {
                q2toplabel.text = split[1][0].ToString();
            }
            if (split[1].Length == 2)
            {
                q2toplabel.text = split[1][0].ToString() + split[1][1].ToString();
            }

            if (split[2].Length == 1)
            {
                q2botlabel.text = split[2][0].ToString();
            }
            if (split[2].Length == 2)
            {
                q2botlabel.text = split[2][0].ToString() + split[2][1].ToString();
            }

            if (_currentQuestion.right_question_1 == "NULL") q2botlabel.text = string.Empty;

            
        }

       

        // Runs after every branch so the cq copies match whichever layout was chosen; placed
        // before the branches, it would copy the previous question's labels.
        cq1toplabel2.gameObject.SetActive(q1toplabel2.gameObject.activeSelf);
        cq1botlabel2.gameObject.SetActive(q1botlabel2.gameObject.activeSelf);
        cq2toplabel2.gameObject.SetActive(q2toplabel2.gameObject.activeSelf);
        cq2botlabel2.gameObject.SetActive(q2botlabel2.gameObject.activeSelf);
        cq1divideline2.gameObject.SetActive(q1divideline2.gameObject.activeSelf);
        cq2divideline2.gameObject.SetActive(q2divideline2.gameObject.activeSelf);

        cq1basiclabel.gameObject.SetActive(q1basiclabel.gameObject.activeSelf);

        cq2toplabel.gameObject.SetActive(q2toplabel.gameObject.activeSelf);
        cq2midlabel.gameObject.SetActive(q2midlabel.gameObject.activeSelf);
        cq2botlabel.gameObject.SetActive(q2botlabel.gameObject.activeSelf);
        cq2divideline.gameObject.SetActive(q2divideline.gameObject.activeSelf);
        cq2X.gameObject.SetActive(q2X.gameObject.activeSelf);
        cq2basiclabel.gameObject.SetActive(q2basiclabel.gameObject.activeSelf);

        cq1toplabel.gameObject.SetActive(q1toplabel.gameObject.activeSelf);
        cq1divideline.gameObject.SetActive(q1divideline.gameObject.activeSelf);
        cq1botlabel.gameObject.SetActive(q1botlabel.gameObject.activeSelf);
        cq1X.gameObject.SetActive(q1X.gameObject.activeSelf);
        cq1midlabel.gameObject.SetActive(q1midlabel.gameObject.activeSelf);

        cq2toplabel2.text = q2toplabel2.text;
        cq2botlabel2.text = q2botlabel2.text;

        cq1toplabel2.text = q1toplabel2.text;
        cq1botlabel2.text = q1botlabel2.text;

        cq1basiclabel.text = q1basiclabel.text;

        cq2basiclabel.text = q2basiclabel.text;

        cq1toplabel.text = q1toplabel.text;
        cq1midlabel.text = q1midlabel.text;
        cq1botlabel.text = q1botlabel.text;

        cq2toplabel.text = q2toplabel.text;
        cq2midlabel.text = q2midlabel.text;
        cq2botlabel.text = q2botlabel.text;

        cq1midlabel.text = q1midlabel.text;
        cq2midlabel.text = q2midlabel.text;

        // Restarts the hint countdown for the new question.
        handtimer = 0;

        handbool = true;


        // The manager is told only after labels and state are fully set.
        if (GameSetting.IsAdaptiveLearningMode())
        {
            //All question data initialized
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }
        StartCoroutine(RunAnimationOfInitializingQuestion());
    }

    /// <summary>
    /// Builds the question the tutorial runs on, then shows the next tutorial step and refills
    /// ammo.
    /// </summary>
    protected override void ProceedToGameTutorial()
    {
        InitializeQuestion();
        GoToNextTutorialStep();
        AmmoCount = 5;
    }

    protected override void ProceedToPlayingGame()
    {
        InitializeQuestion();
        StartGame();
    }

    protected override void OnAnswerSubmitted()
    {

    }

    /// <summary>
    /// Both submit paths run as coroutines so their waits can span frames.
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
    /// No transition: the scene is rebuilt at once for the next question.
    /// </summary>
    protected override void RunNextQuestionAnimation()
    {
        InitializeQuestion();
    }

    /// <summary>
    /// Builds five difficulty 1 items with left strings of the form a/bxc and right strings of the
    /// form axb/c, matching the splits InitializeQuestion expects. The answer is the sign comparing
    /// left to right: 1/3×2 = 2/3 against 4×2/3 = 8/3 gives "&lt;".
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P256>();

        ResponseQuestion_P256 p256_1 = new ResponseQuestion_P256();

        p256_1.id = "1";
        p256_1.left_question_2 = string.Empty;
        p256_1.left_question_1 = "1/3x2";
        p256_1.right_question_1 = "4x2/3";
        p256_1.difficulty = "1";
        p256_1.answer = "<";

        dummyQuestionList.Add(p256_1);

        ResponseQuestion_P256 p256_2 = new ResponseQuestion_P256();
        p256_2.id = "2";
        p256_2.left_question_1 = "2/3x3";
        p256_2.right_question_1 = "4x2/4";
        p256_2.answer = "=";
        p256_2.difficulty = "1";
        dummyQuestionList.Add(p256_2);

        ResponseQuestion_P256 p256_3 = new ResponseQuestion_P256();
        p256_3.id = "3";
        p256_3.left_question_1 = "5/9x9";
        p256_3.right_question_1 = "7x1/7";
        p256_3.difficulty = "1";
        p256_3.answer = ">";
        dummyQuestionList.Add(p256_3);

        ResponseQuestion_P256 p256_4 = new ResponseQuestion_P256();
        p256_4.id = "4";
        p256_4.left_question_1 = "6/7x7";
        p256_4.right_question_1 = "8x3/9";
        p256_4.difficulty = "1";
        p256_4.answer = ">";
        dummyQuestionList.Add(p256_4);

        ResponseQuestion_P256 p256_5 = new ResponseQuestion_P256();
        p256_5.id = "5";
        p256_5.left_question_1 = "1/9x9";
        p256_5.right_question_1 = "4x1/2";
        p256_5.difficulty = "1";
        p256_5.answer = "<";

        dummyQuestionList.Add(p256_5);

    }

    /// <summary>
    /// Per-frame work: shot input, bullet icons, the out-of-ammo submit, eye reopening and the hint
    /// countdown.
    /// </summary>
    private void Update()
    {

        // The sprite switches back only when local y equals this value exactly, not when it is
        // merely close.
        if (mathling.gameObject.transform.localPosition.y == -871f)
        {
            mathling.sprite2D = mathlingnormal;

        }

        // A shot needs a fresh left-click press, input open and a nonzero timeScale.
        if (Input.GetMouseButtonDown(0) && input == true)
        {
            if (Time.timeScale != 0)
            {
                vec = Input.mousePosition;
                vec = cam.ScreenToWorldPoint(vec);
                // Only clicks at world y 0.8 or lower use ammo; for example, y 0.5 fires and y 1.2
                // does nothing.
                if (vec.y <= .8f)
                {
                    AmmoCount--;
                    boom.transform.position = vec;
                    Debug.Log(vec.y);
                    // Deactivating then activating boom re-enables it at the new point on every
                    // shot, even when it was already active.
                    boom.gameObject.SetActive(false);
                    boom.gameObject.SetActive(true);
                    sfxaudiosource.clip = shootaudio;
                    sfxaudiosource.Play();
                    shoottween.ResetToBeginning();
                    shoottween.PlayForward();

                    cowboyanim.Play("CowboyShoot");
                }
            }
        }

        // Bullet icons hide from bullet1 upward as ammo drops, so 3 shows bullet3 to bullet5.
        // Values above 5 leave the icons as they were.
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

        // At zero or below, all icons hide and timer accumulates frame time.
        if (AmmoCount <= 0)
        {
            bullet1.SetActive(false);
            bullet2.SetActive(false);
            bullet3.SetActive(false);
            bullet4.SetActive(false);
            bullet5.SetActive(false);

            timer += Time.deltaTime;
        }
        // After 0.5 s at zero ammo an empty answer is submitted. Calls on later frames do nothing
        // in Answering because submit stays true.
        if (timer >= .5f)
        {
            Answering(string.Empty);
        }

        // Each closed eye reopens 2 s after its Close call. Its scale returns to 1 over 1 s, and
        // the side eyes also move back to their open positions.
        if (closemid)
        {
            closemidtime += Time.deltaTime;
            if (closemidtime >= 2)
            {
                closemid = false;
                TweenScale.Begin(EyeCloseLid, 1f, new Vector3(1, 1, 1));
                closemidtime = 0;

            }
        }

        if (closeR)
        {
            closeRtime += Time.deltaTime;
            if (closeRtime >= 2)
            {
                closeR = false;
                TweenScale.Begin(EyeCloseR, 1f, new Vector3(1, 1, 1));

                TweenPosition.Begin(EyeCloseR, 1f, new Vector3(265, 178.9f, 0f));
                closeRtime = 0;

            }
        }

        if (closeL)
        {
            closeLtime += Time.deltaTime;
            if (closeLtime >= 2)
            {
                closeL = false;
                TweenScale.Begin(EyeCloseL, 1f, new Vector3(1, 1, 1));

                TweenPosition.Begin(EyeCloseL, 1f, new Vector3(-267.7f, 178.9f, 0f));
                closeLtime = 0;

            }
        }

        // At difficulty 1 the hands appear every 5 s, otherwise every 10 s. The timer restarts
        // after each showing, so at level 1 the 10 s branch is never reached. The hands stay shown
        // until the submit coroutine hides them.
        if (handbool == true)
        {
            handtimer += Time.deltaTime;
            if (handtimer >= 5 && AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 1)
            {
                handtimer = 0;
                foreach (var i in hand)
                {
                    i.SetActive(true);
                }
            }
            else if (handtimer >= 10)
            {
                handtimer = 0;

                foreach (var i in hand)
                {
                    i.SetActive(true);
                }
            }
        }

    }

    /// <summary>
    /// Waits one frame and does nothing else; InitializeQuestion starts it after each question is
    /// built.
    /// </summary>
    private IEnumerator RunAnimationOfInitializingQuestion()
    {
        yield return null;
    }

    /// <summary>
    /// Waits a frame, then judges chosenanswer by exact string match with the question's answer and
    /// plays the win or lose sequence. It then records the answer, refills ammo, waits for
    /// feedback, updates the progress bar, and in normal mode scores and advances.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswer()
    {
        bool isAnswerCorrect = false;
        JsonAnswer userAnswer = new JsonAnswer();

        yield return null;

        ResponseQuestion_P256 _currentQuestion = GetCurrentQuestion();

        // Stops the hint countdown and hides the hands.
        handbool = false;
        handtimer = 0;

        foreach (var i in hand)
        {
            i.SetActive(false);
        }

        if (chosenanswer == _currentQuestion.answer)
        {
            isAnswerCorrect = true;
        }
        else
        {
            isAnswerCorrect = false;
        }

        if (isAnswerCorrect)
        {

            // Cancels a pending mid-eye reopen and forces the lid back to scale 1 before the win
            // sequence.
            closemid = false; closemidtime = 0;
            EyeCloseLid.transform.localScale = new Vector3(1, 1, 1);
            GetSoundManager().PlaySoundEffect(winningSoundClip);
            IncreaseUserCorrectCount();

            // Shooting stays off until InitializeQuestion reopens input.
            input = false;
            userAnswer.correct = "1";

            Down1.ResetToBeginning();
            Down1.enabled = true;

            Down2.ResetToBeginning();
            Down2.enabled = true;

            Down3.ResetToBeginning();
            Down3.enabled = true;

            unusedtentacleL.enabled = true;
            unusedtentacleR.enabled = true;

            // Every correct sign explodes all three targets. The sign only picks which tentacle
            // rotation stops: "<" left, "=" middle, ">" right.
            if (chosenanswer == "<")
            {
                tentacleLRotation.enabled = false;
                explosion1.gameObject.SetActive(true);
                explosion1.Play("LowerExplosion", 0, 0);
                target1.gameObject.SetActive(false);
                symbol1.gameObject.SetActive(false);

                explosion2.gameObject.SetActive(true);
                explosion2.Play("LowerExplosion", 0, 0);
                target2.gameObject.SetActive(false);
                symbol2.gameObject.SetActive(false);

                explosion3.gameObject.SetActive(true);
                explosion3.Play("LowerExplosion", 0, 0);
                target3.gameObject.SetActive(false);
                symbol3.gameObject.SetActive(false);
            }
            if (chosenanswer == "=")
            {
                tentacleMRotation.enabled = false;
                explosion2.gameObject.SetActive(true);
                explosion2.Play("LowerExplosion", 0, 0);
                target2.gameObject.SetActive(false);
                symbol2.gameObject.SetActive(false);

                explosion1.gameObject.SetActive(true);
                explosion1.Play("LowerExplosion", 0, 0);
                target1.gameObject.SetActive(false);
                symbol1.gameObject.SetActive(false);

                explosion3.gameObject.SetActive(true);
                explosion3.Play("LowerExplosion", 0, 0);
                target3.gameObject.SetActive(false);
                symbol3.gameObject.SetActive(false);
            }
            if (chosenanswer == ">")
            {

                tentacleRRotation.enabled = false;
                explosion3.gameObject.SetActive(true);
                explosion3.Play("LowerExplosion", 0, 0);
                target3.gameObject.SetActive(false);
                symbol3.gameObject.SetActive(false);

                explosion1.gameObject.SetActive(true);
                explosion1.Play("LowerExplosion", 0, 0);
                target1.gameObject.SetActive(false);
                symbol1.gameObject.SetActive(false);

                explosion2.gameObject.SetActive(true);
                explosion2.Play("LowerExplosion", 0, 0);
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

            // Timing: explosions, then 1 s, then the monster and tentacle exit animations, then
            // 1.5 s, then the background fire shrinks to zero once over 3 s.
            yield return new WaitForSeconds(1f);
            monsteranim.Play("MonsterDown");
            smashtentacle.Play("TentacleExit");
            downtentacle.Play("TentacleGone");
            cowboyanim.Play("CowboyWin");
            yield return new WaitForSeconds(1.5f);
            backgroundfire.to = new Vector3(0f, 0f, 0f);
            backgroundfire.style = UITweener.Style.Once;
            backgroundfire.duration = 3f;
            backgroundfire.ResetToBeginning();
            backgroundfire.enabled = true;
            backgroundfire.PlayForward();

            ShowCorrect();

            // The record carries the question id, an empty answer string and correct "1".
            userAnswer.question_id = _currentQuestion.id;
            userAnswer.answer = string.Empty;
            AddUserAnswerIntoList(userAnswer);

        }
        else
        {
            ammocountlabel.text = AmmoCount.ToString();

            // A wrong sign, or any submit with no ammo left, runs the lose sequence. An empty
            // answer while ammo remains skips it and rebuilds the question without recording an
            // answer, and the code after this branch still runs.
            if (AmmoCount <= 0 || chosenanswer != string.Empty)
            {
                input = false;
                timer = 0;

                sweat.SetActive(true);
                yield return new WaitForSeconds(.4f);

                userAnswer.correct = "0";
                smashtentacle.Play("BotLTentacleSmash");
                yield return new WaitForSeconds(.4f);
                GetSoundManager().PlaySoundEffect(losingSoundClip);
                sweat.SetActive(false);
                impact.ResetToBeginning();
                impact.enabled = true;
                cowboyanim.Play("CowboyLose");
                yield return new WaitForSeconds(1);

                // Shortened to 1 s here; InitializeQuestion sets them back to 4.
                Down1.duration = 1f;
                Down2.duration = 1f;
                Down3.duration = 1f;

                // ctarget gets the correct sign for the correct-answer panel.
                ctarget.text = _currentQuestion.answer;

                ShowWrong();

                userAnswer.question_id = _currentQuestion.id;
                userAnswer.answer = string.Empty;
                AddUserAnswerIntoList(userAnswer);

                // Panel sequence: wait 1.45 s, then slide in from x 2000 to 0. Wait for the slide
                // plus 0.25 s, hold 2 s, slide out to x -2000 and hide. The same tween is reused,
                // so from and to are rewritten before each ResetToBeginning.
                yield return new WaitForSeconds(1.45f);
                correctAnsDisplay.panel.gameObject.SetActive(true);

                correctAnsDisplay.corrAnsUi_TweenPos().from = new Vector2(2000, 0);

                correctAnsDisplay.corrAnsUi_TweenPos().to = Vector2.zero;

                correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
                correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();

                yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration + 0.25f);

                yield return new WaitForSeconds(2);

                correctAnsDisplay.corrAnsUi_TweenPos().from = Vector2.zero;

                correctAnsDisplay.corrAnsUi_TweenPos().to = new Vector2(-2000, 0);

                correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
                correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();

                yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration);
                correctAnsDisplay.panel.gameObject.SetActive(false);
            }
            else
            {
                InitializeQuestion();
            }
        }

        // Refilled for the next question whatever the outcome.
        AmmoCount = 5;

        yield return new WaitForSeconds(.5f);
        // Normal mode waits 2 s in total here. Adaptive mode polls each frame, at least once,
        // until the feedback animation stops.
        if (GameSetting.IsNormalGameMode()) yield return new WaitForSeconds(1.5f);
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            do
            {
                yield return null;
            }
            while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }

        // End question answering process
        UpdateCurrentQuestionInProgressBar(isAnswerCorrect, string.Empty, string.Empty);
        // In adaptive mode the coroutine ends here without starting the next question itself.
        if (GameSetting.IsNormalGameMode())
        {
            yield return StartCoroutine(UpdateUserScore());
            // In normal mode a wrong answer in accuracy mode resets the streak and ends the
            // game. Any other result moves on.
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
    /// Waits one frame; the tutorial submit has no animation of its own.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        yield return null;
    }

    private IEnumerator RunAnimationOfShowingNextQuestion()
    {
        yield return null;
    }

    /// <summary>
    /// Hides every step object, and the pulses inside the same loop, so an empty list leaves the
    /// pulses as they are. It then shows the step at tutorialIndex, or past the last step starts
    /// the game and builds a question. With 3 steps, calls show steps 0, 1 and 2, and the fourth
    /// call starts the game. The pulses show only on step 0.
    /// </summary>
    public void GoToNextTutorialStep()
    {
        foreach (GameObject obj in tutorialStepObjectList)
        {
            obj.SetActive(false);
            pulse1.SetActive(false);
            pulse2.SetActive(false);
            pulse3.SetActive(false);
        }
        if (tutorialIndex < tutorialStepObjectList.Count)
        {
            tutorialStepObjectList[tutorialIndex].SetActive(true);
        }
        else
        {
            // If the game has no further tutorial steps
            StartGame();
            InitializeQuestion();
        }
        if (tutorialIndex == 0)
        {
            pulse1.SetActive(true);
            pulse2.SetActive(true);
            pulse3.SetActive(true);
        }

        // The index moves on only while the status is TUTORIAL; any other status resets it to 0
        // for the next tutorial.
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL) tutorialIndex++;
        else tutorialIndex = 0;
    }

    /// <summary>
    /// Accepts one answer per question. The first call stores the sign, shows it in place of the
    /// "?" and calls the base SubmitAnswer; later calls do nothing until InitializeQuestion clears
    /// submit.
    /// </summary>
    public void Answering(string answer)
    {
        {
            if (submit == false)
            {
                chosenanswer = answer;
                questionmark.text = answer;

                submit = true;

                SubmitAnswer();
            }
        }
    }

    /// <summary>
    /// Squashes the middle lid over 0.2 s and starts its 2 s countdown in Update. It is ignored at
    /// negative ammo. A second call before the eye reopens does not restart the countdown, because
    /// the time keeps running while the flag stays set.
    /// </summary>
    public void CloseEyeMid()
    {
        if (AmmoCount >= 0)
        {
            TweenScale.Begin(EyeCloseLid, .2f, new Vector3(1, 2.16f, 0));
            closemid = true;
        }
    }

    /// <summary>
    /// Left-eye counterpart of CloseEyeMid: it also moves the eye while squashing it, and Update
    /// restores both position and scale.
    /// </summary>
    public void CloseEyeL()
    {
        if (AmmoCount >= 0)
        {
            TweenScale.Begin(EyeCloseL, .2f, new Vector3(1.1f, 3.64f, 1f));
            TweenPosition.Begin(EyeCloseL, .2f, new Vector3(-266.2f, 178.4f, 0));
            closeL = true;
        }
    }

    /// <summary>
    /// Right-eye counterpart, with the same 2 s countdown and restore in Update.
    /// </summary>
    public void CloseEyeR()
    {
        if (AmmoCount >= 0)
        {
            TweenScale.Begin(EyeCloseR, .2f, new Vector3(1.06f, 3.46f, 1f));
            TweenPosition.Begin(EyeCloseR, .2f, new Vector3(261.3f, 177.7f, 0));
            closeR = true;
        }
    }
}
