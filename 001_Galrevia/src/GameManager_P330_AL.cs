/*
 * Reads the P330 question JSON, selects the current question, and runs the coroutines that set up
 * each question and score each answer. The question comes from one of three places. Normal mode
 * uses the flat `questions` list at the base index. Adaptive mode uses the per-difficulty list
 * chosen by the adaptive manager. The tutorial uses a locally built dummy list. `OnStart` routes
 * the UI's selected number into `cachedAnswer` before `SubmitAnswer` is called, and the submit
 * coroutine reads that field back. It compares the field with the current question, plays
 * feedback, shows the correct area when the answer is wrong and records the answer. In normal mode
 * it then also scores the answer and either advances or ends.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using TMPro;
using TMPro.Examples;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GameManager_P330_AL : GameManager_ZapZapMath
{
    /// <summary>
    /// Replaces the base response's payload type so Newtonsoft fills `data` with the P330 question
    /// lists.
    /// </summary>
    public class JsonResponse_P330 : JsonResponse
    {
        public ResponseData_P330 data { get; set; }
    }

    public class ResponseData_P330 : ResponseData
    {
        /// <summary>
        /// Normal mode indexes this flat list with `GetCurrentQuestionIndex`, while adaptive mode
        /// ignores it and reads `all_questions` instead.
        /// </summary>
        public List<ResponseQuestion_P330> questions { get; set; }
        public List<ResponseData_P330_Question> all_questions { get; set; }
    }

    public class ResponseData_P330_Question
    {
        /// <summary>
        /// Kept as text. `DeserializeObjectFromJson` runs it through `int.Parse`, so non-numeric
        /// text throws. `GetQuestions` matches it against an int's `ToString`, so level 3 finds "3"
        /// but not "03".
        /// </summary>
        public string difficulty { get; set; }
        public List<ResponseQuestion_P330> questions { get; set; }
    }

    public class ResponseQuestion_P330 : ResponseQuestion
    {
        public string hVar1 { get; set; }
        public string wVar1 { get; set; }

        public string hVar2 { get; set; }
        public string wVar2 { get; set; }

        /// <summary>
        /// Builds readable text: the question, then the first pair, and the second pair only when
        /// `hVar2` is not the empty string.
        /// </summary>
        public override string ToString()
        {
            string result = question;
            result += "\nhVar1: " + hVar1 + "\nwVar1: " + wVar1;
            if (hVar2 != string.Empty)
            {
                result += "\n\nhVar2: " + hVar2 + "\nwVar2: " + wVar2;
            }

            return result;
        }
    }

    // CLASS PROPERTIES
    private JsonResponse_P330             questionData;
    /// <summary>
    /// Filled by `GenerateDummyQuestions` and read only by the tutorial branch of
    /// `GetCurrentQuestion`.
    /// </summary>
    private List<ResponseQuestion_P330>   dummyQuestionList;

    // UI
    [SerializeField] private P330_Ui      gameUI;
    [SerializeField] private CorrectAnswerDisplay correctAnswerUI;
    [SerializeField] private UILabel answerLabel;
    /// <summary>
    /// Both are looked up in `OnStart`, so `MoveCorrectAnswerWindow` depends on `OnStart` having
    /// run first.
    /// </summary>
    private GameObject correctAnsWindow;
    private TweenPosition correctAnswerPosTweener;

    /// <summary>
    /// Last number picked in the UI. It is written before `SubmitAnswer` so the submit coroutine
    /// compares this value.
    /// </summary>
    private int cachedAnswer;

    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P330>(jsonString);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                // Online setup gets the whole payload plus `totalGameTime` before the
                // per-difficulty counts are built.
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            }

            // Maps each parsed difficulty to its question count. `Dictionary.Add` throws if two
            // groups share a difficulty.
            Dictionary<int, int> dictionaryCount = new Dictionary<int, int>();
            for (int i = 0, n = questionData.data.all_questions.Count; i < n; i++)
            {
                dictionaryCount.Add(int.Parse(questionData.data.all_questions[i].difficulty),
                    questionData.data.all_questions[i].questions.Count);
            }

            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(dictionaryCount);
        }
    }

    /// <summary>
    /// Linear scan that returns the first group whose difficulty text equals the argument, or null
    /// when none matches.
    /// </summary>
    List<ResponseQuestion_P330> GetQuestions(string difficulty)
    {
        for (int i = 0, n = questionData.data.all_questions.Count; i < n; i++)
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

    protected ResponseQuestion_P330 GetCurrentQuestion()
    {
        // Tutorial reads the dummy list. Otherwise it reads real data unless `useDummyData` is
        // set, choosing the normal or adaptive source by mode.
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
                    // The adaptive manager chooses both the difficulty group and the index inside
                    // it, so the base question index plays no part here.
                    int currentDifficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    List<ResponseQuestion_P330> questions = GetQuestions(currentDifficulty.ToString());
                    int currentIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();

                    return questions[currentIndex];
                }
            }
        }
        else
        {
            return dummyQuestionList[GetCurrentQuestionIndex()];
        }

        // Fallback: an empty question, reached when dummy data is on outside the tutorial or when
        // the mode is neither normal nor adaptive.
        return new ResponseQuestion_P330();
    }

    protected override void OnStart()
    {
        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();

        gameUI.onSelectedAnswer.AddListener(SetSelectedAnswer);
        gameUI.SetToDefaultState();
        // Requires `correctAnswerUI` to have at least one child. Its first child is the window
        // that gets shown and hidden.
        correctAnsWindow = correctAnswerUI.transform.GetChild(0).gameObject;
        correctAnswerPosTweener = correctAnswerUI.UI.GetComponent<TweenPosition>();

        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
    }

    protected override void SetUpGame()
    {
        if (GameSetting.IsAdaptiveLearningMode())
        {
            // New and replayed questions take the same path, so a replay rebuilds the UI from
            // whatever `GetCurrentQuestion` returns at that moment.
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

    //--------------------------------
    // GAME INSTRUCTIONS RELATED
    //--------------------------------
    protected override void InitializeQuestion() { StartCoroutine(RunAnimationOfInitializingQuestion()); }

    //--------------------------------
    // GAME TUTORIAL INSTRUCTIONS RELATED
    //--------------------------------

    protected override void ProceedToGameTutorial() { InitializeQuestion(); }

    protected override void ProceedToPlayingGame() { StartGame(); }

    //--------------------------------
    // GAME PLAY RELATED
    //--------------------------------
    protected override void OnAnswerSubmitted() {}

    /// <summary>
    /// Submission runs as a coroutine because the result display and the waits yield across frames.
    /// </summary>
    protected override void RunSubmittingAnswer() { StartCoroutine(RunAnimationOfSubmittingAnswer()); }

    protected override void RunSubmittingAnswerForTutorial() {}

    protected override void RunNextQuestionAnimation()
    {
    }

    //--------------------------------
    // QUESTION GENERATION FOR LOCAL ONLY
    //--------------------------------
    protected override void GenerateDummyQuestions()
    {
        // Each call starts a fresh list, replacing any earlier dummy questions.
        dummyQuestionList = new List<ResponseQuestion_P330>();

        //--------------------------------
        // QUESTION 1
        //--------------------------------
        ResponseQuestion_P330 question_1_data = new ResponseQuestion_P330();
        {
            question_1_data.id = "1";
        }
        
        question_1_data.question = "1";
        question_1_data.answer = "1";
        question_1_data.difficulty = "1";

        dummyQuestionList.Add(question_1_data);


        ResponseQuestion_P330 question_2_data = new ResponseQuestion_P330();
        {
            question_2_data.id = "2";
        }
        
        question_2_data.question = "1";
        question_2_data.answer = "1";
        question_2_data.difficulty = "1";
        dummyQuestionList.Add(question_2_data);
    }

    /// <summary>
    /// Called by the UI event that `OnStart` hooks up. The number must be stored before
    /// `SubmitAnswer`.
    /// </summary>
    void SetSelectedAnswer(int number)
    {
        cachedAnswer = number;
        SubmitAnswer();
    }

    IEnumerator RunAnimationOfInitializingQuestion()
    {
        // Waits one frame before reading the current question.
        yield return null;
        ResponseQuestion_P330 _currentQuestion = GetCurrentQuestion();
        yield return gameUI.PrepareUI(_currentQuestion);
        
        if (GameSetting.IsAdaptiveLearningMode())
        {
            // The adaptive manager is told only after `PrepareUI` has finished yielding.
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }
    }

    IEnumerator RunAnimationOfSubmittingAnswer()
    {
        bool isAnswerCorrect = false;

        JsonAnswer userAnswer = new JsonAnswer();

        ResponseQuestion_P330 _currentQuestion = GetCurrentQuestion();

        // Compared as text: a cached 12 becomes "12", which matches an answer of "12" but not
        // "12.0" or " 12".
        isAnswerCorrect = cachedAnswer.ToString() == _currentQuestion.answer;

        yield return gameUI.ShowResult(isAnswerCorrect);

        Debug.Log(isAnswerCorrect + " " + cachedAnswer + " " + _currentQuestion.answer);

        if (isAnswerCorrect)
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

        // Normal mode waits a fixed 1.5 seconds. Adaptive mode polls every frame until the
        // feedback animation stops, and the do-while form always waits at least one frame.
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

        // On a wrong answer the correct area slides in and out before the answer is recorded.
        if (!isAnswerCorrect)
        {
            PrepareAnswer(_currentQuestion);
            yield return MoveCorrectAnswerWindow();
        }

        userAnswer.question_id = _currentQuestion.id;

        userAnswer.answer = cachedAnswer.ToString();
        // The stored answer gets a prefix, so 12 is recorded as "Area = 12".
        userAnswer.answer = "Area = " + userAnswer.answer;

        AddUserAnswerIntoList(userAnswer);

        UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
        
        // Only normal mode scores and moves on here. In adaptive mode the coroutine ends after
        // recording the answer.
        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(UpdateUserScore());
            yield return new WaitForSeconds(0.2f);
            
            // In accuracy mode a wrong answer resets the correct count and ends the game instead
            // of continuing.
            if (!isAnswerCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY) { 
                ResetUserCorrectCount();
                EndGame();            
            }
            else
            {
                NextQuestion();                
            }
        }
    }
    
    void PrepareAnswer(ResponseQuestion_P330 question)
    {
        // Writes the answer followed by the unit, so "12" shows as "12 cm[sup]2[/sup]", where the
        // bracket tags are label markup for a superscript.
        answerLabel.text = question.answer + " cm[sup]2[/sup]";
    }

    /// <summary>
    /// The window slides in from x=2000 to 0 and stays up for the tween duration plus 2.25 seconds.
    /// It then slides from 0 to -2000 and is hidden. `ResetToBeginning` is needed before each play
    /// because `from` and `to` change between the two moves.
    /// </summary>
    IEnumerator MoveCorrectAnswerWindow()
    {
        correctAnsWindow.SetActive(true);

        correctAnswerPosTweener.from = new Vector3(2000, 0f, 0f);
        correctAnswerPosTweener.to = Vector3.zero;
        correctAnswerPosTweener.ResetToBeginning();
        correctAnswerPosTweener.PlayForward();
        yield return new WaitForSeconds(correctAnswerPosTweener.duration + .25f);
        yield return new WaitForSeconds(2f);
        correctAnswerPosTweener.from = Vector3.zero;
        correctAnswerPosTweener.to = new Vector3(-2000f, 0f, 0f);
        correctAnswerPosTweener.ResetToBeginning();
        correctAnswerPosTweener.PlayForward();
        yield return new WaitForSeconds(correctAnswerPosTweener.duration);
        correctAnsWindow.SetActive(false);
    }
}
