/*
 * Runs the P331 comparison game. JSON is deserialized into questions that each hold one or two
 * sub-questions, and OnJsonDataDeserialized splits them into P331_Question objects.
 * GetCurrentQuestion then picks one from the dummy list in tutorial, from the flat list in normal
 * mode, or from the per-difficulty lists chosen by AdaptiveLearningManager. Each question is shown
 * through P331_Ui, and the player's strings come back through SetSelectedAnswer to be cached and
 * checked in the submit coroutine. That coroutine plays feedback, slides in the correct answers
 * after a wrong reply, records the answer and, in normal mode only, updates the score and moves on
 * or ends the game.
 */
using Newtonsoft.Json;
using QuaraRex.Adventure.Tools;
using QuaraRex.FractionGame;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameManager_P331_AL : GameManager_ZapZapMath
{
    #region Data Related Classes
    /// <summary>
    /// Top-level shape of the JSON reply; only its data member is read, by the deserialize and
    /// getter methods.
    /// </summary>
    public class JsonResponse_P331 : GameManager_ZapZapMath.JsonResponse
    {
        public ResponseData_P331 data { get; set; }
    }

    public class ResponseData_P331 : GameManager_ZapZapMath.ResponseData
    {
        /// <summary>
        /// Flat question list read by index in normal mode; it may be null, which
        /// OnJsonDataDeserialized allows for.
        /// </summary>
        public List<ResponseQuestion_P331> questions { get; set; }
        /// <summary>
        /// Questions grouped by difficulty for adaptive learning; it must be present in the JSON,
        /// since DeserializeObjectFromJson (in adaptive learning mode), GetQuestions and
        /// OnJsonDataDeserialized read its Count directly.
        /// </summary>
        public List<ResponseData_P331_Question> all_questions { get; set; }
    }

    public class ResponseData_P331_Question
    {
        /// <summary>
        /// Kept as text but must be a plain integer: DeserializeObjectFromJson parses it with
        /// int.Parse, and GetQuestions matches it against an int's ToString, so "2" is found while
        /// "02" parses yet never matches.
        /// </summary>
        public string difficulty { get; set; }
        public List<ResponseQuestion_P331> questions { get; set; }
    }

    public class ResponseQuestion_P331 : GameManager_ZapZapMath.ResponseQuestion
    {
        /// <summary>
        /// Required: it becomes the first sub-question, and its third character must be '&lt;' or
        /// '&gt;'.
        /// </summary>
        public string question1 { get; set; }
        public string question2 { get; set; }
        public string answer1 { get; set; }
        public string answer2 { get; set; }
        public P331_SymbolType question1Symbol { get; private set; }
        public P331_SymbolType question2Symbol { get; private set; }
        /// <summary>
        /// Built by PrepDataForUsage with one or two entries in question1, question2 order;
        /// CheckAnswers compares it position by position with the player's list.
        /// </summary>
        public List<P331_Question> questions { get; private set; }

        public enum P331_SymbolType
        {
            NULL = 0,
            GREATER,
            LESSER
        }

        /// <summary>
        /// A null or empty question2 counts as absent.
        /// </summary>
        public bool HasQuestion2()
        {
            return !String.IsNullOrEmpty(question2);
        }

        /// <summary>
        /// Must run before answers are checked. OnJsonDataDeserialized calls it for questions in
        /// the flat list and inside all_questions.
        /// </summary>
        public void PrepDataForUsage()
        {
            // A fresh list on each call, so running PrepDataForUsage again does not duplicate
            // entries.
            questions = new List<P331_Question>();

            // question1 is always added; the constructor reads its third character, so a null
            // value or one shorter than three characters throws here.
            questions.Add(new P331_Question(question1, answer1, id));

            if (!String.IsNullOrEmpty(question2))
            {
                questions.Add(new P331_Question(question2, answer2, id));
            }
        }

        /// <summary>
        /// One comparison; answer is stored with its symbol in front so it can be compared directly
        /// to the strings the player submits.
        /// </summary>
        public class P331_Question
        {
            public string id;
            public string question;
            public string answer;
            public string answerNumber;
            public P331_SymbolType symbol;

            public P331_Question(string question, string answer, string id)
            {
                this.id = id;
                this.question = question;
                // Char plus string concatenates: a third character '>' and answer "7" give answer
                // ">7", while answerNumber keeps "7".
                this.answer = question[2] + answer;
                this.answerNumber = answer;

                switch (question[2])
                {
                    case '<':
                        symbol = P331_SymbolType.LESSER;
                        break;
                    case '>':
                        symbol = P331_SymbolType.GREATER;
                        break;
                    // Any other character only logs an error; answer still gets that character as
                    // its prefix, and symbol stays NULL.
                    default:
                        Debug.LogError("Question id:"+id+", '"+question+"' requires either '<' or '>' as the third character of the string. Yes, this is a hackjob.");
                        symbol = P331_SymbolType.NULL;
                        break;
                }
            }
        }
    }
    #endregion

    #region P331 Private Properties
    /// <summary>
    /// Set by DeserializeObjectFromJson and read by every getter, so that call must come before
    /// OnJsonDataDeserialized and GetCurrentQuestion.
    /// </summary>
    private JsonResponse_P331         questionData;
    /// <summary>
    /// Filled by GenerateDummyQuestions and indexed by GetCurrentQuestion only while the game
    /// status is TUTORIAL.
    /// </summary>
    private List<ResponseQuestion_P331> dummyQuestionList;
    #endregion

    #region P331 Serialized Fields
    [SerializeField] private P331_Ui gameUI;
    
    [Header("Correct Answer Display")]
    [SerializeField] private CorrectAnswerDisplay correctAnswerUI;
    /// <summary>
    /// Shows the single correct answer when a question has no question2.
    /// </summary>
    [SerializeField] private P331_CorrectAnswerDisplayDevice oneDevice;
    /// <summary>
    /// One device per sub-question when question2 is present; PrepareAnswers indexes entries 0 and
    /// 1, so at least two are needed.
    /// </summary>
    [SerializeField] private P331_CorrectAnswerDisplayDevice[] twoDevices;
    #endregion

    #region P331 UI Properties
    /// <summary>
    /// First child of correctAnswerUI, found in OnStart and shown only while
    /// MoveCorrectAnswerWindow runs.
    /// </summary>
    private GameObject correctAnsWindow;
    private TweenPosition correctAnswerPosTweener;
    #endregion

    //Cache for FinalizingSubmit
    private List<string> cachedAnswer;

    #region P331 - Serialize Functions
    /// <summary>
    /// Stores the parsed reply. In adaptive learning mode it also hands the data to the manager
    /// when online and reports how many questions each difficulty has.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P331>(jsonString);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            //#AL - setup adaptive learning required data.
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            }
            Dictionary<int, int> AL_numOfQns = new Dictionary<int, int>();
            var companions = questionData.data.all_questions;
            var companionCount = companions.Count;
            for (int i = 0; i < companionCount; i++)
            {
                // Example: difficulty "1" with 4 questions and "2" with 6 give {1: 4, 2: 6}. A
                // repeated difficulty makes Dictionary.Add throw ArgumentException, and a
                // non-numeric one makes int.Parse throw FormatException.
                AL_numOfQns.Add(int.Parse(questionData.data.all_questions[i].difficulty),
                     questionData.data.all_questions[i].questions.Count);
            }
            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(AL_numOfQns);
        }
    }

    /// <summary>
    /// Linear search returning the first group whose difficulty text matches, or null when none
    /// does.
    /// </summary>
    private List<ResponseQuestion_P331> GetQuestions(string difficulty)
    {
        var companions = questionData.data.all_questions;
        var companionCount = companions.Count;

        for (int i = 0; i < companionCount; i++)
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
    /// Picks the question from the source that matches the mode. When not in tutorial and
    /// useDummyData is set, or when no mode matches, it returns a new empty question whose
    /// questions list is null.
    /// </summary>
    protected ResponseQuestion_P331 GetCurrentQuestion()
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
                    var difficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    var qlist = GetQuestions(difficulty.ToString());
                    var index = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    // The current adaptive difficulty must exist in all_questions, since qlist is
                    // indexed directly, and the manager's index must lie inside that group.
                    return qlist[index];
                }
            }
        }
        else
        {
            return dummyQuestionList[GetCurrentQuestionIndex()];
        }
        return new ResponseQuestion_P331();
    }

    #endregion

    #region P331 - Set Data Functions
    /// <summary>
    /// Wires the answer event, puts the UI in its idle state, and caches the window and tweener
    /// that MoveCorrectAnswerWindow relies on.
    /// </summary>
    protected override void OnStart()
    {
        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();

        gameUI.onSelectedAnswer.AddListener(SetSelectedAnswer);
        gameUI.SetToDefaultState();

        correctAnsWindow = correctAnswerUI.transform.GetChild(0).gameObject;
        correctAnswerPosTweener = correctAnswerUI.UI.GetComponent<TweenPosition>();

        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
    }

    protected override void SetUpGame()
    {
        if(GameSetting.IsAdaptiveLearningMode())
        {
            // Both delegates are replaced, not added to, so the manager triggers
            // InitializeQuestion for a new question and for a replayed one.
            AdaptiveLearningManager.Instance.onQuestionInitialized = this.InitializeQuestion;
            AdaptiveLearningManager.Instance.onQuestionReplayed = this.InitializeQuestion;
        }
    }

    /// <summary>
    /// Turns every question into its P331_Question list; this must happen before CheckAnswers reads
    /// questions, which is null until then.
    /// </summary>
    protected override void OnJsonDataDeserialized()
    {
        //Prepare getters
        if (questionData.data.questions != null)
        {
            for (int k = 0; k < questionData.data.questions.Count; k++)
            {
                questionData.data.questions[k].PrepDataForUsage();
            }
        }
        int companionCount = questionData.data.all_questions.Count;
        for (int i = 0; i < companionCount; i++)
        {
            ResponseData_P331_Question comp = questionData.data.all_questions[i];
            int questionCount = comp.questions.Count;
            for (int j = 0; j < questionCount; j++)
            {
                comp.questions[j].PrepDataForUsage();
            }
        }
    }

    protected override void OnGameStarted()
    {
        InitializeQuestion();
    }

    protected override void OnGameEnded()
    {
        
    }

    /// <summary>
    /// Runs as a coroutine because PrepareUI is awaited before the adaptive learning manager is
    /// told the question is ready.
    /// </summary>
    protected override void InitializeQuestion()
    {
        StartCoroutine(RunAnimationOfInitializingQuestion());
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
        StartCoroutine(RunAnimationOfSubmittingAnswer());
    }

    protected override void RunSubmittingAnswerForTutorial()
    {
    }

    protected override void RunNextQuestionAnimation()
    {
    }

    /// <summary>
    /// These set only the base fields; question1 stays null and PrepDataForUsage is not run on
    /// them.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P331>
        {
            new ResponseQuestion_P331
            {
                id = "1",
                question = "1",
                answer = "1",
                difficulty = "1"
            },
            new ResponseQuestion_P331
            {
                id = "2",
                question = "1",
                answer = "1",
                difficulty = "1"
            }
        };
    }
    #endregion

    #region P331 - Answer Selection
    /// <summary>
    /// Listener for gameUI.onSelectedAnswer; the list is cached before SubmitAnswer because
    /// RunAnimationOfSubmittingAnswer reads cachedAnswer rather than taking it as a parameter.
    /// </summary>
    private void SetSelectedAnswer(List<string> answers)
    {
        cachedAnswer = answers;
        SubmitAnswer();
    }
    #endregion
    #region P331 - Coroutines (foreground)
    private IEnumerator RunAnimationOfInitializingQuestion()
    {
        // Waits one frame before reading the current question.
        yield return null;


        ResponseQuestion_P331 _currentQuestion = GetCurrentQuestion();

        yield return gameUI.PrepareUI(_currentQuestion);
        
        
        // Reached only after PrepareUI has finished, so the manager is told only once the question
        // is on screen.
        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }
    }

    /// <summary>
    /// Order: check the cached answer, show the result, play sound and feedback, and wait. Then
    /// slide in the correct answer if the reply was wrong, record the answer, update progress and,
    /// in normal mode, score and move on.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswer()
    {
        bool isAnswerCorrect = false;
        JsonAnswer userAnswer = new JsonAnswer();

        ResponseQuestion_P331 _currentQuestion = GetCurrentQuestion();

        isAnswerCorrect = CheckAnswers(_currentQuestion.questions, cachedAnswer);
        yield return gameUI.ShowResult(isAnswerCorrect);
       
        //Update UI according to correctness;
        if (isAnswerCorrect)
        {
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);
            // Only correct answers add to the correct count.
            IncreaseUserCorrectCount();

            userAnswer.correct = "1";
            ShowCorrect();
        }
        else
        {
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);
            userAnswer.correct = "0";
            ShowWrong();
        }
        //Run a wait time

        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(1.5f);
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            // The do-while waits at least one frame, then keeps waiting until the feedback
            // controller's animation stops.
            do
            {
                yield return null;
            } while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }

        if (!isAnswerCorrect)
        {
            PrepareAnswers(_currentQuestion);
            yield return MoveCorrectAnswerWindow();
        }
        

        // Prefixes every entry with X: ["<5", ">3"] gives "X<5, X>3", a single "<5" gives "X<5",
        // and an empty list gives "X".
        string userAnswerString = string.Join(", X", cachedAnswer.ToArray());
        userAnswerString = "X" + userAnswerString;


        //Update use answers
        userAnswer.question_id = _currentQuestion.id;
        userAnswer.answer = userAnswerString;
        AddUserAnswerIntoList(userAnswer);

        //Update Progress bar
        UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);

        // Only normal mode scores and advances here; in adaptive learning mode the coroutine ends
        // after recording the answer.
        if (GameSetting.IsNormalGameMode())
        {
            //Set up for next Question or End Game
            yield return new WaitForSeconds(0.5f);

            yield return StartCoroutine(UpdateUserScore());
            yield return new WaitForSeconds(0.2f);

            // In accuracy mode a wrong answer ends the game and clears the correct count.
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
    /// Chooses one or two display devices by HasQuestion2 and fills each with its sub-question; the
    /// unused devices are hidden.
    /// </summary>
    private void PrepareAnswers(ResponseQuestion_P331 question)
    {
        if (question.HasQuestion2())
        {
            oneDevice.gameObject.SetActive(false);

            for (int i = 0; i < question.questions.Count; i++)
            {
                twoDevices[i].gameObject.SetActive(true);
                twoDevices[i].SetAnswer(question.questions[i]);
            }
        }
        else
        {
            oneDevice.gameObject.SetActive(true);
            oneDevice.SetAnswer(question.questions[0]);

            twoDevices[0].gameObject.SetActive(false);
            twoDevices[1].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Slides the window in from x 2000 to 0 and holds for the tween duration plus 0.25 s, then 2 s
    /// more. It then slides out to x -2000 and hides; with a 0.5 s tween the whole run takes about
    /// 3.25 s.
    /// </summary>
    private IEnumerator MoveCorrectAnswerWindow()
    {
        correctAnsWindow.SetActive(true);

        correctAnswerPosTweener.from = new Vector3(2000, 0,0);
        correctAnswerPosTweener.to = Vector3.zero;

        // ResetToBeginning before PlayForward restarts the tween from the newly set from value.
        correctAnswerPosTweener.ResetToBeginning();
        correctAnswerPosTweener.PlayForward();
        yield return new WaitForSeconds( correctAnswerPosTweener.duration + 0.25f);

        yield return new WaitForSeconds(2.0f);

        correctAnswerPosTweener.from = Vector3.zero;
        correctAnswerPosTweener.to = new Vector3(-2000, 0, 0);

        correctAnswerPosTweener.ResetToBeginning();
        correctAnswerPosTweener.PlayForward();
        yield return new WaitForSeconds(correctAnswerPosTweener.duration);

        correctAnsWindow.SetActive(false);
    }

    /// <summary>
    /// Exact, order-sensitive string match: counts must agree and each player string must equal the
    /// stored symbol-plus-number answer. So "&gt;7" matches but "&gt; 7" or a swapped order fails,
    /// and two empty lists return true.
    /// </summary>
    private bool CheckAnswers(List<ResponseQuestion_P331.P331_Question> questions, List<string> playerAnswers)
    {
        if (questions.Count != playerAnswers.Count)
        {
            Debug.Log("False, Question count: " + questions.Count + ", player Answer count: " + playerAnswers.Count);
            return false;
        }
        
        for (int i = 0; i < questions.Count; i++)
        {
            Debug.Log(questions[i].answer + " " + playerAnswers[i]);

            if (questions[i].answer != playerAnswers[i])
            {
                Debug.Log("False, Question " + (i + 1) + "'s Answer: " + questions[i].answer +
                    ", player's Answer: " + playerAnswers[i]);

                return false;
            }
        }
        
        Debug.Log("True, all equal");
        return true;
    }
    #endregion
}
