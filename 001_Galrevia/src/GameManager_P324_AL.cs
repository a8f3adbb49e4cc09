/*
 * Loads a question set from JSON, shows each question through the P324_Ui component, and grades
 * the player's pick against up to two accepted strings. After deserialization, PrepDataForUsage
 * builds each question's vars and possibleAnswers lists, and grading and the correct-answer
 * display both depend on them. In normal mode questions come from data.questions by the base
 * index. In adaptive learning mode they come from the all_questions group whose difficulty matches
 * the AdaptiveLearningManager's current level. A pick from the UI is cached and submitted, then a
 * coroutine plays the result, records the answer, and in normal mode updates the score and either
 * moves on or ends the game.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Events;

public class GameManager_P324_AL : GameManager_ZapZapMath
{
    #region "Data Structure and Classes"

    public class JsonResponse_P324 : JsonResponse
    {
        public ResponseData_P324 data { get; set; }
    }

    public class ResponseData_P324 : ResponseData
    {
        public List<ResponseQuestion_P324> questions { get; set; }
        public List<ResponseData_P324_Question> all_questions { get; set; }
    }

    /// <summary>
    /// One difficulty group in all_questions. difficulty stays a string: it is matched against the
    /// adaptive level's ToString() and parsed with int.Parse for counting.
    /// </summary>
    public class ResponseData_P324_Question
    {
        public string difficulty { get; set; }
        public List<ResponseQuestion_P324> questions { get; set; }
    }

    public class ResponseQuestion_P324 : ResponseQuestion
    {
        public string answer2 { get; set; }

        public string questionVar0 { get; set; }
        public string questionVar1 { get; set; }
        public string questionVar2 { get; set; }

        /// <summary>
        /// Both lists stay null until PrepDataForUsage runs, so the vars and possibleAnswers
        /// getters return null before then.
        /// </summary>
        private List<string> _vars;
        private List<string> _possibleAnswers;

        public List<string> vars
        {
            get
            {
                return _vars;
            }
        }

        public List<string> possibleAnswers
        {
            get
            {
                return _possibleAnswers;
            }
        }

        /// <summary>
        /// Rebuilds both lists from scratch, so calling it again does not duplicate entries. Only
        /// an exact empty string is skipped: with questionVar0 "3", questionVar1 "" and
        /// questionVar2 "7", vars becomes ["3","7"], so format placeholder {1} later receives "7".
        /// </summary>
        public void PrepDataForUsage()
        {
            //initialize here!
            _vars = new List<string>();
            _possibleAnswers = new List<string>();

            if (questionVar0 != "")
            {
                _vars.Add(questionVar0);
            }

            if (questionVar1 != "")
            {
                _vars.Add(questionVar1);
            }

            if (questionVar2 != "")
            {
                _vars.Add(questionVar2);
            }

            if (answer != "")
            {
                _possibleAnswers.Add(answer);
            }

            if (answer2 != "")
            {
                _possibleAnswers.Add(answer2);
            }


        }
    }

    #endregion

    #region "Fields/Properties"

    #region "Game Attributes"
    /// <summary>
    /// Deserialized payload, which is null until DeserializeObjectFromJson runs; every non-tutorial
    /// question lookup reads through it.
    /// </summary>
    JsonResponse_P324 questionData;
    /// <summary>
    /// Filled by GenerateDummyQuestions and read only by GetCurrentQuestion while the game status
    /// is TUTORIAL.
    /// </summary>
    List<ResponseQuestion_P324> dummyQuestionList;

    [Header("Game Attributes")]
    [SerializeField]
    P324_Ui gameUI;

    [SerializeField]
    CorrectAnswerDisplay correctAnswerUI;

    [SerializeField]
    UILabel questionLabel;

    [SerializeField]
    UIGrid correctAnswerGrid;

    [SerializeField]
    List<P324_TileDragDrop> tileSlots;

    /// <summary>
    /// First child of correctAnswerUI, cached in OnStart and switched on and off around the slide
    /// tween.
    /// </summary>
    GameObject correctAnsWindow;
    TweenPosition correctAnswerPosTweener;
    #endregion

    /// <summary>
    /// Last answer string received from the UI; CheckAnswer compares it and
    /// RunAnimationOfSubmittingAnswer records it.
    /// </summary>
    string cachedAnswer = "";
    #endregion

    #region "Sway Functions"

    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P324>(jsonString);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            if(AdaptiveLearningManager.Instance.GetIsOnline())
            {
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            }


            //Get total Questions in Advanced Learning
            //Count the questions in each Difficulty
            Dictionary<int, int> difficultyQuestionCount = new Dictionary<int, int>();

            // Each group's difficulty must be accepted by int.Parse and must be unique, because
            // Dictionary.Add throws on a repeated key. For example, groups "1" with 10 questions
            // and "2" with 8 give {1:10, 2:8}.
            for (int i = 0,questionCount = questionData.data.all_questions.Count;i < questionCount;i++)
            {
                difficultyQuestionCount.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
            }

            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(difficultyQuestionCount);

        }
    }

    /// <summary>
    /// Returns the first group whose difficulty string matches exactly, or null if none does. The
    /// caller passes currentDifficulty.ToString(), so a group stored as "01" would not match level
    /// 1.
    /// </summary>
    List<ResponseQuestion_P324> GetQuestions(string difficulty)
    {
        for (int i = 0,questionCount = questionData.data.all_questions.Count;i < questionCount;i++)
        {
            if(questionData.data.all_questions[i].difficulty == difficulty)
            {
                return questionData.data.all_questions[i].questions;
            }
        }
        return null;
    }

    #endregion

    #region "Over-ride Functions"

    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    #endregion

    #region "Function calls (From State Machine)"

    /// <summary>
    /// Falls through to a fresh empty question outside the tutorial when useDummyData is set, or
    /// when the mode is neither normal nor adaptive. In adaptive mode the index is relative to the
    /// matched difficulty group, not to data.questions.
    /// </summary>
    protected ResponseQuestion_P324 GetCurrentQuestion()
    {
        if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
        {
            //normal game mode
            if (!useDummyData)
            {
                if(GameSetting.IsNormalGameMode())
                    return questionData.data.questions[GetCurrentQuestionIndex()];
                else if(GameSetting.IsAdaptiveLearningMode())
                {
                    int currentDifficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    List<ResponseQuestion_P324> problemListByDifficulty = GetQuestions(currentDifficulty.ToString());
                    int currentQuestionIndexByDifficulty = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();

                    return problemListByDifficulty[currentQuestionIndexByDifficulty];
                }
            }
        }
        else
            return dummyQuestionList[GetCurrentQuestionIndex()];

        return new ResponseQuestion_P324();
    }

    /// <summary>
    /// The answer listener is registered before SetToDefaultState. MoveCorrectAnswerWindow relies
    /// on both references cached here: the window (first child) and the tweener.
    /// </summary>
    protected override void OnStart()
    {
        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();

        gameUI.Initialize();
        gameUI.onSelectedAnswer.AddListener(SetSelectedAnswer);
        gameUI.SetToDefaultState();
        correctAnsWindow = correctAnswerUI.transform.GetChild(0).gameObject;
        correctAnswerPosTweener = correctAnswerUI.UI.GetComponent<TweenPosition>();

        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
    }

    /// <summary>
    /// In adaptive mode, the manager's question-initialized and replay callbacks both route back
    /// into InitializeQuestion.
    /// </summary>
    protected override void SetUpGame()
    {
        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.onQuestionInitialized = InitializeQuestion;
            AdaptiveLearningManager.Instance.onQuestionReplayed = InitializeQuestion;
        }
    }

    /// <summary>
    /// This must finish before any question is shown or graded, since CheckAnswer and PrepareAnswer
    /// read the lists that PrepDataForUsage builds.
    /// </summary>
    protected override void OnJsonDataDeserialized()
    {
        // Both all_questions and data.questions are prepared; normal mode reads data.questions.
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
            ResponseData_P324_Question problemCategory = questionData.data.all_questions[i];
            for (int j = 0; j < problemCategory.questions.Count; j++)
            {
                problemCategory.questions[j].PrepDataForUsage();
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

    /// <summary>
    /// Two fixed placeholder questions for the tutorial path; their optional fields are left unset.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P324>();

        ResponseQuestion_P324 q;

        q = new ResponseQuestion_P324();
        q.id = "1";
        q.question = "1";
        q.answer = "1";
        q.difficulty = "1";
        dummyQuestionList.Add(q);

        q = new ResponseQuestion_P324();
        q.id = "2";
        q.question = "1";
        q.answer = "1";
        q.difficulty = "1";
        dummyQuestionList.Add(q);
    }

    #endregion

    /// <summary>
    /// Handler for gameUI.onSelectedAnswer. The answer is cached before SubmitAnswer so that
    /// grading sees the new value.
    /// </summary>
    void SetSelectedAnswer(string ansStr)
    {
        cachedAnswer = ansStr;
        SubmitAnswer();
    }

    #region "Coroutine functions"
    IEnumerator RunAnimationOfInitializingQuestion()
    {
        yield return null;  //wait for next update to get the current question, otherwise there'd be errors
        ResponseQuestion_P324 _currentQuestion = GetCurrentQuestion();

        yield return gameUI.PrepareUI(_currentQuestion);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }

    }

    /// <summary>
    /// Steps run in a fixed order: grade, await the UI result, play feedback, wait, show the
    /// correct answer on a miss, record, then advance. In adaptive mode the coroutine stops after
    /// recording and does not call NextQuestion.
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswer()
    { 
        bool isAnswerCorrect = false;
        JsonAnswer userAnswer = new JsonAnswer();

        ResponseQuestion_P324 _currentQuestion = GetCurrentQuestion();
        isAnswerCorrect = CheckAnswer(_currentQuestion);

        yield return gameUI.ShowResult(isAnswerCorrect);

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



        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(1.5f);
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            // The do-while yields at least one frame before polling, then keeps waiting while the
            // feedback controller reports an animation playing.
            do
            {
                yield return null;
            }
            while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }

        // On a miss, the correct answer is shown before the answer is recorded and the progress
        // bar updated.
        if (!isAnswerCorrect)
        {
            PrepareAnswer();
            yield return MoveCorrectAnswerWindow();
        }

        userAnswer.question_id = _currentQuestion.id;
        userAnswer.answer = cachedAnswer;

        AddUserAnswerIntoList(userAnswer);

        UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);

        // Waits 0.5 s, runs the score update to completion, then waits 0.2 s more before advancing
        // or ending.
        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(UpdateUserScore());
            yield return new WaitForSeconds(0.2f);

            // In accuracy mode one wrong answer resets the correct count and ends the game.
            if (!isAnswerCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
            {
                ResetUserCorrectCount();
                EndGame();
            }
            else
                NextQuestion();
        }
    }
    #endregion

    #region "Extension Functions (Custome to this Scene)"
    /// <summary>
    /// Exact, case-sensitive match against each accepted string. For example, possibleAnswers
    /// ["12","twelve"] accepts "12" but not " 12" or "Twelve". An empty list returns false.
    /// </summary>
    bool CheckAnswer(ResponseQuestion_P324 question)
    {
        for (int i = 0; i < question.possibleAnswers.Count; i++)
        {
            if (cachedAnswer.Equals(question.possibleAnswers[i]))
                return true;
        }

        return false;
    }

    /// <summary>
    /// Fills the label from the localized template keyed "324_" plus the question text, with vars
    /// as format arguments in order. It then shows one tile per character of answer: for answer
    /// "345" and five slots, slots 0 to 2 show '3', '4' and '5', and slots 3 and 4 are hidden.
    /// answer must not be longer than tileSlots, or indexing throws.
    /// </summary>
    void PrepareAnswer()
    {
        ResponseQuestion_P324 q = GetCurrentQuestion();

        questionLabel.text = string.Format(GameSetting.GetLocalizedString("324_" + q.question), q.vars.ToArray());

        int i = 0;
        for (; i < q.answer.Length; i++)
        {
            tileSlots[i].SetData(q.answer[i], false);
            tileSlots[i].gameObject.SetActive(true);
        }

        for (; i < tileSlots.Count; i++)
        {
            tileSlots[i].gameObject.SetActive(false);
        }

        correctAnswerGrid.Reposition();
    }

    /// <summary>
    /// Slides the window from x 2000 to 0, holds it, then slides it to x -2000 and hides it. With a
    /// tween duration of 0.5 s the whole run takes 0.5 + 0.25 + 2 + 0.5 = 3.25 s.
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
    #endregion
}
