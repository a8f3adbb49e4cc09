/*
 * Runs a round where one value from a data set is shown and the player says whether it is the
 * mean, median or mode. The parsed JSON questions are prepared once. Each question then draws one
 * of the three at random and writes it into the question's question and answer fields. The UI
 * reports the chosen button through SetSelectedAnswer, and the submit coroutine judges it against
 * that answer, gives feedback, shows the right answer on a miss and records the result. Normal
 * mode then scores and advances or ends; in adaptive mode AdaptiveLearningManager picks difficulty
 * buckets and calls InitializeQuestion back.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameManager_P325_AL : GameManager_ZapZapMath
{
    /// <summary>
    /// Holds the parsed response that every lookup below reads, so it stays null until
    /// DeserializeObjectFromJson runs.
    /// </summary>
    JsonResponse_P325 questionData = null;
    List<ResponseQuestion_P325> dummyQuestionList = null;

    [Header("Game Attributes")]
    [SerializeField] P325_Ui gameUI;
    [SerializeField] CorrectAnswerDisplay correctAnswerUI;
    [SerializeField] UILabel questionLabel, answerLabel;
    GameObject correctAnsWindow;
    TweenPosition correctAnswerPosTweener;
    /// <summary>
    /// Button id of the player's last choice, where 0 is mean, 1 median and 2 mode, matching the
    /// answer ids set when a question starts; it is -1 before any choice.
    /// </summary>
    int cachedSelectedAnswer = -1;

    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P325>(jsonString);
        if (GameSetting.IsAdaptiveLearningMode())
        {
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            }

            // Maps each difficulty, parsed as an integer, to its question count, e.g. buckets "1"
            // with 10 questions and "2" with 8 give {1:10, 2:8}. int.Parse throws on a non-numeric
            // difficulty, and Add throws if two buckets share one.
            Dictionary<int, int> dict = new Dictionary<int, int>();
            for (int i = 0, count = questionData.data.all_questions.Count; i < count; i++)
            {
                dict.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
            }
            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(dict);
        }
    }

    /// <summary>
    /// Linear search over the difficulty buckets by exact string match; returns null when no bucket
    /// has that difficulty.
    /// </summary>
    List<ResponseQuestion_P325> GetQuestions(string difficulty)
    {
        for (int i = 0, count = questionData.data.all_questions.Count; i < count; i++)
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
    /// Picks the live question. Normal mode takes the flat list at the game's index. Adaptive mode
    /// takes the bucket for the manager's current difficulty at the manager's own index. The
    /// tutorial reads the generated list. Any other case, including useDummyData outside the
    /// tutorial, gets a new empty question.
    /// </summary>
    protected ResponseQuestion_P325 GetCurrentQuestion()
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
                    int difficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    // The difficulty goes back to text because buckets are matched on their JSON
                    // difficulty string, so "1" matches but "01" would not.
                    List<ResponseQuestion_P325> list = GetQuestions(difficulty.ToString());
                    int qIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    return list[qIndex];
                }
            }
        }
        else
        {
            return dummyQuestionList[GetCurrentQuestionIndex()];
        }
        return new ResponseQuestion_P325();
    }

    protected override void OnStart()
    {
        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
        gameUI.onSelectedAnswer.AddListener(SetSelectedAnswer);
        gameUI.SetToDefaultState();
        // The first child of the correct-answer display is the window that MoveCorrectAnswerWindow
        // shows and hides.
        correctAnsWindow = correctAnswerUI.transform.GetChild(0).gameObject;
        correctAnswerPosTweener = correctAnswerUI.UI.GetComponent<TweenPosition>();

        // bg music
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
    }

    protected override void SetUpGame()
    {
        if (GameSetting.IsAdaptiveLearningMode())
        {
            // In adaptive mode the manager decides when a question starts or replays, so both of
            // its callbacks point at InitializeQuestion.
            AdaptiveLearningManager.Instance.onQuestionInitialized = InitializeQuestion;
            AdaptiveLearningManager.Instance.onQuestionReplayed = InitializeQuestion;
        }
    }

    protected override void OnJsonDataDeserialized()
    {
        // Parses every question's qVar once, both in the flat list and in each difficulty bucket,
        // so GetQuestionString is ready before any question is shown.
        if (questionData.data.questions != null)
        {
            for (int i = 0; i < questionData.data.questions.Count; i++)
            {
                questionData.data.questions[i].PrepDataForUsage();
            }
        }
        if (questionData.data.all_questions != null)
        for (int i = 0; i < questionData.data.all_questions.Count; i++)
        {
            ResponseData_P325_Question x = questionData.data.all_questions[i];
            for (int j = 0; j < x.questions.Count; j++)
            {
                x.questions[j].PrepDataForUsage();
            }
        }
    }

    protected override void OnGameStarted()
    {
        SoundManager_ZapZapMath.Instance.PlayBackgroundMusic(backgroundMusicClip);
        Debug.Log("OnGameStarted");
        InitializeQuestion();
    }

    protected override void OnGameReady()
    {
        Debug.Log("OnGameReady");
    }

    protected override void OnGameEnded()
    {
    }

    protected override void InitializeQuestion()
    {
        Debug.Log("InitializeQuestion");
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
    /// Fills the list that GetCurrentQuestion reads during the tutorial with two fixed entries,
    /// indexed by the game's current question index.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P325>();
        ResponseQuestion_P325 dummyQuestion;

        dummyQuestion = new ResponseQuestion_P325();
        dummyQuestion.id = "1";
        dummyQuestion.question = "1";
        dummyQuestion.answer = "1";
        dummyQuestion.difficulty = "1";
        dummyQuestionList.Add(dummyQuestion);

        dummyQuestion = new ResponseQuestion_P325();
        dummyQuestion.id = "2";
        dummyQuestion.question = "1";
        dummyQuestion.answer = "1";
        dummyQuestion.difficulty = "1";
        dummyQuestionList.Add(dummyQuestion);
    }

    /// <summary>
    /// Stores the button id before SubmitAnswer so the submit coroutine can compare it with the
    /// answer.
    /// </summary>
    private void SetSelectedAnswer(int buttonId)
    {
        cachedSelectedAnswer = buttonId;
        SubmitAnswer();
    }

    IEnumerator RunAnimationOfInitializingQuestion()
    {
        yield return null;

        ResponseQuestion_P325 _currentQuestion = GetCurrentQuestion();

        // Random.Range with integer bounds excludes the maximum, so 0, 1 or 2 is drawn. The shown
        // value becomes the mean, median or mode, and answer stores the matching id. Both are
        // written into the shared question object, so a replay rolls again and overwrites them.
        switch (UnityEngine.Random.Range(0, 3))
        {
            case 0:
                _currentQuestion.question = _currentQuestion.mean;
                _currentQuestion.answer = "0";
                break;
            case 1:
                _currentQuestion.question = _currentQuestion.median;
                _currentQuestion.answer = "1";
                break;
            case 2:
                _currentQuestion.question = _currentQuestion.mode;
                _currentQuestion.answer = "2";
                break;
        }

        // PrepareUI finishes before the adaptive manager is told the question can be answered.
        yield return gameUI.PrepareUI(_currentQuestion);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }
    }

    IEnumerator RunAnimationOfSubmittingAnswer()
    {
        bool isAnswerCorrect = false;

        JsonAnswer userAnswer = new JsonAnswer();

        ResponseQuestion_P325 _currentQuestion = GetCurrentQuestion();
        // The choice is correct only if the button id's text equals the stored answer, e.g. button
        // 1 against answer "1" after a median roll.
        isAnswerCorrect = cachedSelectedAnswer.ToString() == _currentQuestion.answer;
        yield return gameUI.PlaySubmitAnimation(isAnswerCorrect);

        if (isAnswerCorrect)
        {
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1.0f);
            IncreaseUserCorrectCount();
            userAnswer.correct = "1";
            ShowCorrect();
        }
        else
        {
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1.0f);
            userAnswer.correct = "0";
            ShowWrong();
        }

        // Normal mode waits a fixed 1.5 s. Adaptive mode polls every frame, at least once, until
        // the feedback controller's animation ends.
        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(1.5f);
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            do
            {
                yield return null;
            } while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }

        // Maps the answer id to a localization key: "0" gives MEAN, "1" gives MEDIAN and anything
        // else gives MODE.
        string mmm = _currentQuestion.answer == "0" ? "MEAN" : _currentQuestion.answer == "1" ? "MEDIAN" : "MODE";
        string userMMM = cachedSelectedAnswer.ToString() == "0" ? "MEAN" : cachedSelectedAnswer.ToString() == "1" ? "MEDIAN" : "MODE";

        // On a miss, shows the whole data set and the right statistic, e.g. "[ 2, 4, 4 ]" with "4
        // = " plus the localized MODE text, then waits for the window to slide in and out.
        if (!isAnswerCorrect)
        {
            questionLabel.text = _currentQuestion.GetQuestionString();
            answerLabel.text = _currentQuestion.question + " = " + GameSetting.GetLocalizedString(mmm);

            yield return MoveCorrectAnswerWindow();
        }

        // The id carries the statistic asked, e.g. question "12" asked for its median is recorded
        // as "12_MEDIAN", since one question can be asked three ways.
        userAnswer.question_id = _currentQuestion.id + "_" + mmm;
        // Appends the statistic's name and the value shown on the game UI's question label to the
        // recorded answer.
        if (_currentQuestion.answer == "0")
        {
            userAnswer.answer += "mean : " + gameUI.questionLabel.text;
        }
        if (_currentQuestion.answer == "1")
        {
            userAnswer.answer += "median : " + gameUI.questionLabel.text;
        }
        if (_currentQuestion.answer == "2")
        {
            userAnswer.answer += "mode : " + gameUI.questionLabel.text;
        }
        AddUserAnswerIntoList(userAnswer);
        UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);

        // Only normal mode scores and moves on here; in adaptive mode the manager starts the next
        // step through the callbacks set in SetUpGame.
        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(UpdateUserScore());

            yield return new WaitForSeconds(0.2f);

            // In accuracy mode a wrong answer ends the game; in every other case play goes on to the
            // next question.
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
    /// Slides the window in from x 2000 to 0, holds it for the tween duration plus 2.25 s, then
    /// slides it out to -2000 and hides it. With a 0.5 s tween that takes 3.25 s in all.
    /// </summary>
    IEnumerator MoveCorrectAnswerWindow()
    {
        correctAnsWindow.SetActive(true);
        correctAnswerPosTweener.from = new Vector3(2000, 0, 0);
        correctAnswerPosTweener.to = Vector3.zero;
        correctAnswerPosTweener.ResetToBeginning();
        correctAnswerPosTweener.PlayForward();
        yield return new WaitForSeconds(correctAnswerPosTweener.duration + 0.25f);
        yield return new WaitForSeconds(2f);
        correctAnswerPosTweener.from = Vector3.zero;
        correctAnswerPosTweener.to = new Vector3(-2000, 0, 0);
        correctAnswerPosTweener.ResetToBeginning();
        correctAnswerPosTweener.PlayForward();
        yield return new WaitForSeconds(correctAnswerPosTweener.duration);
        correctAnsWindow.SetActive(false);

    }

    /// <summary>
    /// Hides the base data property with new, so Json.NET fills the P325 shape that
    /// GetQuestionResponseData returns.
    /// </summary>
    public class JsonResponse_P325 : JsonResponse
    {
        public new ResponseData_P325 data { get; set; }
    }

    /// <summary>
    /// questions is the flat list used in normal mode; all_questions groups questions by difficulty
    /// for adaptive mode.
    /// </summary>
    public class ResponseData_P325 : ResponseData
    {
        public List<ResponseQuestion_P325> questions { get; set; }
        public List<ResponseData_P325_Question> all_questions { get; set; }
    }
    public class ResponseData_P325_Question
    {
        public string difficulty { get; set; }
        public List<ResponseQuestion_P325> questions { get; set; }
    }

    public class ResponseQuestion_P325 : ResponseQuestion
    {
        /// <summary>
        /// qVar holds the data set as a JSON array of strings, which PrepDataForUsage parses.
        /// </summary>
        public string qVar { get; set; }
        public string mean { get; set; }
        public string median { get; set; }
        public string mode { get; set; }

        public List<string> quest_data { get; private set; }

        string questionString = string.Empty;

        public string GetQuestionString()
        {
            return questionString;
        }

        /// <summary>
        /// Parses qVar and formats the values as a bracketed list, e.g. ["3","5","5"] gives "[ 3,
        /// 5, 5 ]". The closing bracket comes with the last value, so an empty array leaves "[ ".
        /// This must run before GetQuestionString is used.
        /// </summary>
        public void PrepDataForUsage()
        {
            quest_data = JsonConvert.DeserializeObject<List<string>>(qVar);
            questionString = "[ ";
            for (int i = 0; i < quest_data.Count; i++)
            {
                questionString += quest_data[i] + (i + 1 < quest_data.Count ? ", " : " ]");
            }
        }
    }
}
