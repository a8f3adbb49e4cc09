/*
 * Runs a box-plot question game: it deserializes question JSON, works out each question's five
 * expected statistics (min, first quartile, median, third quartile, max) and compares the player's
 * submitted string with them. The current question comes from the normal question list, from the
 * adaptive-learning group for the current difficulty, or from a dummy list during the tutorial.
 * The UI's answer event goes to SetSelectedAnswer, which caches the answer before SubmitAnswer,
 * and RunAnimationOfSubmittingAnswer then scores it, shows feedback and the correct-answer window,
 * logs it and, in normal mode, moves on or ends the game. Questions in all_questions are ready for
 * use only after OnJsonDataDeserialized has copied each group's difficulty into them and called
 * PrepDataForUsage.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameManager_P335_AL : GameManager_ZapZapMath
{
    /// <summary>
    /// Top-level shape of the JSON payload, with data typed to this game's response data.
    /// </summary>
    public class JsonResponse_P335 : JsonResponse
    {
        public ResponseData_P335 data { get; set; }
    }

    /// <summary>
    /// Holds a flat question list, read in normal mode, and questions grouped by difficulty, read
    /// in adaptive mode.
    /// </summary>
    public class ResponseData_P335 : ResponseData
    {
        public List<ResponseQuestion_P335> questions { get; set; }
        public List<ResponseData_P335_Question> all_questions { get; set; }
    }

    /// <summary>
    /// One difficulty group; difficulty is a numeric string such as "3", matched as text by
    /// GetQuestions and parsed as an int for the adaptive question counts.
    /// </summary>
    public class ResponseData_P335_Question
    {
        public string difficulty { get; set; }
        public List<ResponseQuestion_P335> questions { get; set; }
    }

    /// <summary>
    /// One question whose question text is a comma-separated list of integers; PrepDataForUsage
    /// turns it into numbers, a question type and the expected answer string.
    /// </summary>
    public class ResponseQuestion_P335 : ResponseQuestion
    {
        //data for easier implementation
        public P335_QuestionType questionType;
        /// <summary>
        /// Numbers in their original order; sortedNumberList is an ascending copy that all the
        /// statistic getters index into.
        /// </summary>
        public List<int> numberList;
        private List<int> sortedNumberList;

        public string answer1 { get; set; }
        public string answer2 { get; set; }
        public string answer3 { get; set; }
        public string answer4 { get; set; }
        public string answer5 { get; set; }

        public string qDifficulty { get; set; }

        /// <summary>
        /// Must be called after qDifficulty is set, because the switch below reads it. int.Parse
        /// throws on any entry that is not an integer, including an empty entry from a trailing
        /// comma.
        /// </summary>
        public void PrepDataForUsage()
        {
            string[] question_split = question.Split(',');
            numberList = new List<int>();
            for (int i = 0; i < question_split.Length; i++)
                numberList.Add(int.Parse(question_split[i]));
            sortedNumberList = new List<int>(numberList);
            // The getters use fixed positions, so the list needs at least nine numbers. Example:
            // "3,1,4,1,5,9,2,6,5" sorts to 1,1,2,3,4,5,5,6,9.
            sortedNumberList.Sort((a, b) => a.CompareTo(b));

            //decode difficulty
            switch (qDifficulty)
            {
                case "1":
                    questionType = P335_QuestionType.MINMAX;
                    break;
                case "2":
                    questionType = P335_QuestionType.MEDIAN;
                    break;
                case "3":
                    questionType = P335_QuestionType.FIRSTQUARTILE;
                    break;
                case "4":
                    questionType = P335_QuestionType.BOTHQUARTILE;
                    break;
                case "5":
                    questionType = P335_QuestionType.ALL;
                    break;
                // An unmatched difficulty leaves questionType at its default, UNKNOWN, which
                // PrepareAnswer has no case for.
                default:
                    Debug.LogError("Question id: " + id + " has no difficulty, therefore unknown questionType");
                    break;
            }

            //auto-calculate answers that were not filled in
            if (answer1 == string.Empty)
                answer1 = (GetMin()).ToString();
            if (answer2 == string.Empty)
                answer2 = (GetFirstQuartile()).ToString();
            if (answer3 == string.Empty)
                answer3 = (GetMedian()).ToString();
            if (answer4 == string.Empty)
                answer4 = (GetThirdQuartile()).ToString();
            if (answer5 == string.Empty)
                answer5 = (GetMax()).ToString();

            // Always five fields in min, Q1, median, Q3, max order. For the example list: min 1,
            // Q1 (1+2)/2 = 1, median 4, Q3 (5+6)/2 = 5, max 9, giving "1,1,4,5,9".
            answer = string.Join(",", answer1, answer2, answer3, answer4, answer5);
        }

        /// <summary>
        /// Exact, case-sensitive string comparison, so the UI must send the same comma-joined
        /// format with no spaces.
        /// </summary>
        public bool ValidateAnswer(string userAnswer)
        {
            return userAnswer.Equals(answer);
        }

        private int GetMin()
        {
            return sortedNumberList[0];
        }

        private int GetFirstQuartile()
        {
            // Averages the second and third sorted values with integer division, so a half is
            // dropped: 1 and 2 give 1.
            return (sortedNumberList[1] + sortedNumberList[2]) / 2;
        }

        private int GetMedian()
        {
            // The fifth sorted value, the middle of nine numbers.
            return sortedNumberList[4];
        }

        private int GetThirdQuartile()
        {
            // Averages the seventh and eighth sorted values, truncating like the first quartile.
            return (sortedNumberList[6] + sortedNumberList[7]) / 2;
        }

        private int GetMax()
        {
            return sortedNumberList[sortedNumberList.Count - 1];
        }

        /// <summary>
        /// Values 1 to 5 match the difficulty strings "1" to "5"; UNKNOWN is the default when no
        /// difficulty matches.
        /// </summary>
        public enum P335_QuestionType
        {
            UNKNOWN,
            MINMAX,
            MEDIAN,
            FIRSTQUARTILE,
            BOTHQUARTILE,
            ALL
        }
    }
    /// <summary>
    /// Deserialized payload, shared by every lookup of the current question.
    /// </summary>
    JsonResponse_P335 questionData;
    List<ResponseQuestion_P335> dummyQuestionList;

    [SerializeField]
    private P335_Ui gameUI;

    [Header("Correct Answer Display")]
    [SerializeField]
    private CorrectAnswerDisplay correctAnswerUI;
    [SerializeField]
    private UILabel questionLabel;
    [SerializeField]
    private UIGrid grid;
    [SerializeField]
    private UILabel[] labels;
    /// <summary>
    /// Parents of each label in labels, in the same order, so PrepareAnswer can show or hide a
    /// whole row.
    /// </summary>
    private List<Transform> labelsParent;

    GameObject correctAnsWindow;
    TweenPosition correctAnswerPosTweener;

    /// <summary>
    /// Last answer string from the UI, set before SubmitAnswer and read when checking and logging.
    /// </summary>
    string cachedAnswer;
    string postanswer;

    /// <summary>
    /// In adaptive mode, also tells the adaptive manager how many questions each difficulty has.
    /// int.Parse throws on a non-numeric difficulty, and Dictionary.Add throws if two groups share
    /// one.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P335>(jsonString);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            if (AdaptiveLearningManager.Instance.GetIsOnline())
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);

            Dictionary<int, int> diffQuestionCountDict = new Dictionary<int, int>();
            int count = questionData.data.all_questions.Count;
            for (int i = 0; i < count; i++)
                diffQuestionCountDict.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);

            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(diffQuestionCountDict);
        }

    }

    /// <summary>
    /// Returns the first group whose difficulty text matches exactly, or null if none does.
    /// </summary>
    List<ResponseQuestion_P335> GetQuestions(string difficulty)
    {
        int count = questionData.data.all_questions.Count;
        for (int i = 0; i < count; i++)
        {
            if (questionData.data.all_questions[i].difficulty == difficulty)
                return questionData.data.all_questions[i].questions;
        }

        return null;
    }

    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// The tutorial always uses the dummy list. Outside it, questions with dummy data on, or with
    /// neither game mode active, fall through to a new empty question.
    /// </summary>
    protected ResponseQuestion_P335 GetCurrentQuestion()
    {
        if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
        {
            if (!useDummyData)
            {
                if (GameSetting.IsNormalGameMode())
                    return questionData.data.questions[GetCurrentQuestionIndex()];

                else if (GameSetting.IsAdaptiveLearningMode())
                {
                    int difficultyLevel = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    List<ResponseQuestion_P335> questions = GetQuestions(difficultyLevel.ToString());
                    int currentQuestionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();

                    // The adaptive manager's index is used without a range check against this
                    // difficulty's list.
                    return questions[currentQuestionIndex];
                }

            }
        }
        else
            return dummyQuestionList[GetCurrentQuestionIndex()];

        return new ResponseQuestion_P335();
    }

    protected override void OnStart()
    {
        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();

        gameUI.onSelectedAnswer.AddListener(SetSelectedAnswer);
        gameUI.SetToDefaultState();

        // Built once here and later used by PrepareAnswer, so OnStart must run before any wrong
        // answer is shown.
        labelsParent = new List<Transform>();
        for (int i = 0; i < labels.Length; i++)
            labelsParent.Add(labels[i].transform.parent);

        // The first child is the window that MoveCorrectAnswerWindow shows and hides.
        correctAnsWindow = correctAnswerUI.transform.GetChild(0).gameObject;
        correctAnswerPosTweener = correctAnswerUI.UI.GetComponent<TweenPosition>();

        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
    }

    protected override void SetUpGame()
    {
        if (GameSetting.IsAdaptiveLearningMode())
        {
            // Both new and replayed adaptive questions start the same UI setup coroutine.
            AdaptiveLearningManager.Instance.onQuestionInitialized = InitializeQuestion;
            AdaptiveLearningManager.Instance.onQuestionReplayed = InitializeQuestion;
        }
    }

    protected override void OnJsonDataDeserialized()
    {
        int allQuestionsCount = questionData.data.all_questions.Count;
        for (int all_question = 0; all_question < allQuestionsCount; all_question++)
        {
            ResponseData_P335_Question questionList = questionData.data.all_questions[all_question];
            int questionCount = questionList.questions.Count;
            for (int question = 0; question < questionCount; question++)
            {
                // Each question inherits its group's difficulty before preparation, since
                // PrepDataForUsage picks the question type from it.
                questionList.questions[question].qDifficulty = questionList.difficulty;
                questionList.questions[question].PrepDataForUsage();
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

    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P335>();

        ResponseQuestion_P335 dummyQuestion = new ResponseQuestion_P335();
        dummyQuestion.id = "1";
        dummyQuestion.question = "1";
        dummyQuestion.answer = "1";
        dummyQuestion.difficulty = "1";
        dummyQuestionList.Add(dummyQuestion);

        dummyQuestion = new ResponseQuestion_P335();
        dummyQuestion.id = "2";
        dummyQuestion.question = "1";
        dummyQuestion.answer = "1";
        dummyQuestion.difficulty = "1";
        dummyQuestionList.Add(dummyQuestion);
    }

    /// <summary>
    /// Listener for the UI's answer event, added in OnStart.
    /// </summary>
    void SetSelectedAnswer(string answer)

    {
        cachedAnswer = answer;
        SubmitAnswer();
    }

    IEnumerator RunAnimationOfInitializingQuestion()
    {
        // Waits one frame before reading the current question and building the UI.
        yield return null;
        ResponseQuestion_P335 _currentQuestion = GetCurrentQuestion();

        yield return gameUI.PrepareUI(_currentQuestion);

        // Tells the adaptive manager to continue only after PrepareUI has finished.
        if (GameSetting.IsAdaptiveLearningMode())
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
    }

    IEnumerator RunAnimationOfSubmittingAnswer()
    {
        bool isAnswerCorrect = false;
        JsonAnswer userAnswer = new JsonAnswer();

        ResponseQuestion_P335 _currentQuestion = GetCurrentQuestion();

        isAnswerCorrect = CheckAnswer(_currentQuestion);

        // The result animation finishes before sounds, counters and the feedback wait run.
        yield return gameUI.ShowResult(isAnswerCorrect);

        if (isAnswerCorrect)
        {
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);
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

        // Normal mode waits a fixed 1.5 s; adaptive mode polls each frame until its feedback
        // animation stops.
        if (GameSetting.IsNormalGameMode())
            yield return new WaitForSeconds(1.5f);
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            do
            {
                yield return null;
            } while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }

        // Only wrong answers show the correct values, before the answer is logged.
        if (!isAnswerCorrect)
        {
            PrepareAnswer(_currentQuestion);
            yield return MoveCorrectAnswerWindow();
        }

        userAnswer.question_id = _currentQuestion.id;
        userAnswer.answer = cachedAnswer;

        // The logged answer is rebuilt from the box plot's pip labels by the adaptive difficulty
        // level, with pips 0 to 4 read as min, Q1, median, Q3 and max. Level 1, for example, logs
        // "min - max". For any other level the cached answer stays.
        if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 1)
        {
            userAnswer.answer = gameUI.boxPlotController.pips[0].label.text + " - " + gameUI.boxPlotController.pips[4].label.text;
        }
        else if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 2)
        {
            userAnswer.answer = gameUI.boxPlotController.pips[2].label.text;
        }
        else if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 3)
        {
            userAnswer.answer = gameUI.boxPlotController.pips[1].label.text;
        }
        else if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 4)
        {
            userAnswer.answer = gameUI.boxPlotController.pips[1].label.text + " & " + gameUI.boxPlotController.pips[3].label.text;
        }
        else if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 5)
        {
            userAnswer.answer =
                "Q1 : " + gameUI.boxPlotController.pips[1].label.text + ", " +
                "Q3 : " + gameUI.boxPlotController.pips[3].label.text + ", " +
                "Median : " + gameUI.boxPlotController.pips[2].label.text + ", " +
                "Min: " + gameUI.boxPlotController.pips[0].label.text + ", " +
                "Max : " + gameUI.boxPlotController.pips[4].label.text;
        }

        // Records the answer and updates the progress bar for both modes; only normal mode
        // continues below, and in adaptive mode the coroutine ends here.
        AddUserAnswerIntoList(userAnswer);
        UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);

        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(0.5f);

            yield return StartCoroutine(UpdateUserScore());
            yield return new WaitForSeconds(0.2f);

            // In accuracy mode, the first wrong answer ends the game and resets the correct
            // streak.
            if (!isAnswerCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
            {
                ResetUserCorrectCount();
                EndGame();
            }
            else
                NextQuestion();
        }
    }

    bool CheckAnswer(ResponseQuestion_P335 question)
    {
        return question.ValidateAnswer(cachedAnswer);
    }

    /// <summary>
    /// Sets the instruction text with a key built from the type name, such as
    /// "335_INSTRUCTION_MEDIAN", then shows only the rows that type asks for. Rows 0 to 4 hold
    /// answer1 to answer5. An UNKNOWN type matches no case, so the rows stay as they were.
    /// </summary>
    void PrepareAnswer(ResponseQuestion_P335 question)
    {
        questionLabel.text = GameSetting.GetLocalizedString("335_INSTRUCTION_" + question.questionType.ToString());
        switch (question.questionType)
        {
            case ResponseQuestion_P335.P335_QuestionType.MINMAX:
                labelsParent[0].gameObject.SetActive(true);
                labelsParent[1].gameObject.SetActive(false);
                labelsParent[2].gameObject.SetActive(false);
                labelsParent[3].gameObject.SetActive(false);
                labelsParent[4].gameObject.SetActive(true);

                labels[0].text = ": " + question.answer1;
                labels[4].text = ": " + question.answer5;
                break;
            case ResponseQuestion_P335.P335_QuestionType.MEDIAN:
                labelsParent[0].gameObject.SetActive(false);
                labelsParent[1].gameObject.SetActive(false);
                labelsParent[2].gameObject.SetActive(true);
                labelsParent[3].gameObject.SetActive(false);
                labelsParent[4].gameObject.SetActive(false);

                labels[2].text = ": " + question.answer3;
                break;
            case ResponseQuestion_P335.P335_QuestionType.FIRSTQUARTILE:
                labelsParent[0].gameObject.SetActive(false);
                labelsParent[1].gameObject.SetActive(true);
                labelsParent[2].gameObject.SetActive(false);
                labelsParent[3].gameObject.SetActive(false);
                labelsParent[4].gameObject.SetActive(false);

                labels[1].text = ": " + question.answer2;
                break;
            case ResponseQuestion_P335.P335_QuestionType.BOTHQUARTILE:
                labelsParent[0].gameObject.SetActive(false);
                labelsParent[1].gameObject.SetActive(true);
                labelsParent[2].gameObject.SetActive(false);
                labelsParent[3].gameObject.SetActive(true);
                labelsParent[4].gameObject.SetActive(false);

                labels[1].text = ": " + question.answer2;
                labels[3].text = ": " + question.answer4;
                break;
            case ResponseQuestion_P335.P335_QuestionType.ALL:
                labelsParent[0].gameObject.SetActive(true);
                labelsParent[1].gameObject.SetActive(true);
                labelsParent[2].gameObject.SetActive(true);
                labelsParent[3].gameObject.SetActive(true);
                labelsParent[4].gameObject.SetActive(true);

                labels[0].text = ": " + question.answer1;
                labels[1].text = ": " + question.answer2;
                labels[2].text = ": " + question.answer3;
                labels[3].text = ": " + question.answer4;
                labels[4].text = ": " + question.answer5;
                break;
        }

        // Re-lays out the grid after rows were shown or hidden.
        grid.Reposition();
    }

    /// <summary>
    /// Slides the window in from x 2000 to 0, holds it, then slides it out to -2000 and hides it.
    /// With a 0.5 s tween it takes 0.75 + 2 + 0.5 = 3.25 s.
    /// </summary>
    IEnumerator MoveCorrectAnswerWindow()
    {
        correctAnsWindow.SetActive(true);

        correctAnswerPosTweener.from = new Vector3(2000, 0, 0);
        correctAnswerPosTweener.to = new Vector3(0, 0, 0);
        // The same tweener runs both slides, so it is reset after each change of from and to
        // before playing forward again.
        correctAnswerPosTweener.ResetToBeginning();
        correctAnswerPosTweener.PlayForward();
        yield return new WaitForSeconds(correctAnswerPosTweener.duration + 0.25f);

        yield return new WaitForSeconds(2f);

        correctAnswerPosTweener.from = new Vector3(0, 0, 0);
        correctAnswerPosTweener.to = new Vector3(-2000, 0, 0);
        correctAnswerPosTweener.ResetToBeginning();
        correctAnswerPosTweener.PlayForward();
        yield return new WaitForSeconds(correctAnswerPosTweener.duration);

        correctAnsWindow.SetActive(false);
    }
}
