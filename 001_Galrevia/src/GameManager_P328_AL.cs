/*
 * Runs an equation-building game. Question JSON is deserialized into a flat normal-mode list and
 * sets grouped by difficulty. Each question's text, such as y=x*3, is split into tokens and into
 * the equation strings that count as correct. InitializeQuestion fetches the current question and
 * waits for the UI to prepare it. Equations built in the UI are cached and submitted, and
 * RunSubmittingAnswer starts a coroutine that compares the cached equation with the accepted
 * forms, plays feedback, slides in the correct equation on a miss and records the answer. In
 * normal mode it then updates the score and either moves on or ends the run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using System;
using System.Text.RegularExpressions;

public class GameManager_P328_AL : GameManager_ZapZapMath
{
    /// <summary>
    /// Deserialized payload; every question lookup in this class reads from it.
    /// </summary>
    private JsonResponse_P328 questionData;
    [SerializeField]
    private P328_Ui gameUI;
    [SerializeField]
    private CorrectAnswerDisplay correctAnswerUI;
    [SerializeField]
    private UILabel firstVarXLabel;
    [SerializeField]
    private UILabel firstVarNumberLabel;
    /// <summary>
    /// Tutorial questions built by GenerateDummyQuestions and indexed by the current question
    /// index.
    /// </summary>
    private List<ResponseQuestion_P328> dummyQuestionList;
    private GameObject correctAnsWindow;
    private TweenPosition correctAnswerPosTweener;

    /// <summary>
    /// Equation string last reported by the UI; SetSelectedAnswer stores it just before
    /// SubmitAnswer, and the submit coroutine reads it to check and record the answer.
    /// </summary>
    private string cachedAnswer;

    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P328>(jsonString);
        if (GameSetting.IsAdaptiveLearningMode())
        {
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            }

            // Maps each difficulty, parsed from its string, to the size of its question set; sets
            // "1" with 10 questions and "2" with 8 give {1: 10, 2: 8}. int.Parse throws on a
            // non-numeric difficulty and Dictionary.Add throws on a repeated one.
            Dictionary<int, int> totalQuestionsPerDifficulties = new Dictionary<int, int>();
            int difficultyCount = questionData.data.all_questions.Count;
            for (int i = 0; i < difficultyCount; i++)
            {
                totalQuestionsPerDifficulties.Add(int.Parse(questionData.data.all_questions[i].difficulty),
                    questionData.data.all_questions[i].questions.Count);
            }

            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionsPerDifficulties);
        }
    }
    
    /// <summary>
    /// Get subset of questions with the specified difficulty
    /// </summary>
    /// <param name="difficulty"></param>
    /// <returns>Null if difficulty doesnt exist in questions</returns>
    private List<ResponseQuestion_P328> GetQuestions(string difficulty)
    {
        // Linear scan using exact string comparison on difficulty; the first matching set is
        // returned.
        int length = questionData.data.all_questions.Count;
        for (int i = 0; i < length; i++)
        {
            if (questionData.data.all_questions[i].difficulty == difficulty)
            {
                return questionData.data.all_questions[i].questions;
            }
        }

        return null;
    }
    
    //Get question response data
    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    //Get the current question according to the game mode and difficulty
    protected ResponseQuestion_P328 GetCurrentQuestion()
    {
        // During the tutorial the dummy list is used whatever the mode or the useDummyData flag.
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
                    int difficultyLevel = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    // The level is matched as its decimal string, so level 2 must appear as "2" in
                    // the JSON; a level with no set gives a null list, and indexing it then
                    // throws.
                    var list = GetQuestions(difficultyLevel.ToString());
                    int currentQuestionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    return list[currentQuestionIndex];
                }
            }
        }
        else
        {
            return dummyQuestionList[GetCurrentQuestionIndex()];
        }

        // Reached outside the tutorial when useDummyData is set or neither mode applies; the blank
        // question has no staticVars or possibleAnswers.
        return new ResponseQuestion_P328();

    }

    protected override void OnStart()
    {
        VoiceOverAssetBundleManager.Instance.Initialize();
        // Every equation the player builds in the UI is routed through SetSelectedAnswer.
        gameUI.onSelectedAnswer.AddListener(SetSelectedAnswer);

        gameUI.SetToDefaultState();
        // The first child is the panel shown and hidden by MoveCorrectAnswerWindow, and the
        // tweener on correctAnswerUI.UI slides it.
        correctAnsWindow = correctAnswerUI.transform.GetChild(0).gameObject;
        correctAnswerPosTweener = correctAnswerUI.UI.GetComponent<TweenPosition>();
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
    }

    protected override void SetUpGame()
    {
        if (GameSetting.IsAdaptiveLearningMode())
        {
            // The adaptive manager triggers both a new question and a replay through the same
            // preparation coroutine.
            AdaptiveLearningManager.Instance.onQuestionInitialized = InitializeQuestion;
            AdaptiveLearningManager.Instance.onQuestionReplayed = InitializeQuestion;
        }
    }
    /// <summary>
    /// Prepares the sets in all_questions and the questions in the flat normal-mode list.
    /// </summary>
    protected override void OnJsonDataDeserialized()
    {
        // PrepDataForUsage overwrites each question's answer field with its question text, so it
        // must run exactly once per question. questions may be absent from the JSON, but
        // all_questions is iterated without a null check and must be present.
        if (questionData.data.questions != null)
        {
            for (int i = 0; i < questionData.data.questions.Count; i++)
            {
                questionData.data.questions[i].PrepDataForUsage();
            }
        }
        for (int i = 0; i < questionData.data.all_questions.Count; i++)
        {
            ResponseData_PP328_Question difficulty = questionData.data.all_questions[i];
            for (int j = 0; j < difficulty.questions.Count; j++)
            {
                difficulty.questions[j].PrepDataForUsage();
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
        // Two placeholder questions for the tutorial; they are not passed through
        // PrepDataForUsage, so their staticVars and possibleAnswers stay null.
        dummyQuestionList = new List<ResponseQuestion_P328>();
        var dummyQuestion = new ResponseQuestion_P328();
        dummyQuestion.id = "1";
        dummyQuestion.question = "1";
        dummyQuestion.answer = "1";
        dummyQuestion.difficulty = "1";
        dummyQuestionList.Add(dummyQuestion);

        var dummyQuestion2 = new ResponseQuestion_P328();
        dummyQuestion2.id = "2";
        dummyQuestion2.question = "1";
        dummyQuestion2.answer = "1";
        dummyQuestion2.difficulty = "1";
        dummyQuestionList.Add(dummyQuestion2);
    }

    private void SetSelectedAnswer(string equation)
    {
        // The answer must be cached before SubmitAnswer, because the submit coroutine reads
        // cachedAnswer instead of taking a parameter.
        cachedAnswer = equation;
        SubmitAnswer();
    }

    private IEnumerator RunAnimationOfInitializingQuestion()
    {
        // Waits one frame, then waits for the UI to finish preparing; only after that is the
        // adaptive manager told that the question can be answered.
        yield return null;
        var _currentQuestion = GetCurrentQuestion();
        yield return gameUI.PrepareUI(_currentQuestion);
        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }
    }

    private IEnumerator RunAnimationOfSubmittingAnswer()
    {
        bool isAnswerCorrect = false;
        JsonAnswer userAnswer = new JsonAnswer();

        ResponseQuestion_P328 _currentQuestion = GetCurrentQuestion();

        // The question is fetched once and reused below, so the recorded id matches the question
        // that was checked.
        isAnswerCorrect = CheckAnswer(cachedAnswer, _currentQuestion);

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

        // Normal mode pauses a fixed 1.5 s. Adaptive mode polls every frame until the feedback
        // animation stops, and the do-while always yields at least one frame.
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

        if (!isAnswerCorrect)
        {
            // Builds the correct equation for display. staticVars[2] is the operator, shown as x
            // for * and ÷ for /, while + and - are shown as they are.
            string opType = _currentQuestion.staticVars[2];
            switch (opType)
            {
                case "*":
                    opType = "x";
                    break;
                case "/":
                    opType = "÷";
                    break;
            }

            // For y=x*3, staticVars[1] is "x", so the x label reads "     =      x 3". For y=12/x
            // the number label reads "= 12 ÷ ".
            if (_currentQuestion.staticVars[1] == "x")
            {
                firstVarXLabel.gameObject.SetActive(true);
                firstVarNumberLabel.gameObject.SetActive(false);
                firstVarXLabel.text = "     =      " + opType + " " + _currentQuestion.staticVars[3];
            }
            else
            {
                firstVarXLabel.gameObject.SetActive(false);
                firstVarNumberLabel.gameObject.SetActive(true);
                firstVarNumberLabel.text = "= " + _currentQuestion.staticVars[1] + " " + opType + " ";
            }


            yield return MoveCorrectAnswerWindow();
        }

        // The answer is recorded in both modes and for both outcomes, after any correct-answer
        // display has finished.
        userAnswer.question_id = _currentQuestion.id;
        userAnswer.answer = cachedAnswer;
        AddUserAnswerIntoList(userAnswer);
        UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);

        // Only normal mode advances from here; in adaptive mode the coroutine ends once the answer
        // is recorded.
        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(UpdateUserScore());
            yield return new WaitForSeconds(0.2f);

            // In accuracy mode a wrong answer ends the run and resets the streak.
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

    private IEnumerator MoveCorrectAnswerWindow()
    {
        // Slides the panel in from x=2000 to 0, waits the tween duration plus 0.25 s and then 2 s
        // more, slides it out to -2000, and hides it. With a 0.5 s tween the whole call takes 3.25
        // s.
        correctAnsWindow.SetActive(true);
        correctAnswerPosTweener.from = new Vector3(2000f, 0f, 0f);
        correctAnswerPosTweener.to = Vector3.zero;
        correctAnswerPosTweener.ResetToBeginning();
        correctAnswerPosTweener.PlayForward();

        yield return new WaitForSeconds(correctAnswerPosTweener.duration + 0.25f);

        yield return new WaitForSeconds(2f);

        correctAnswerPosTweener.from = Vector3.zero;
        correctAnswerPosTweener.to = new Vector3(-2000f, 0f, 0f);
        correctAnswerPosTweener.ResetToBeginning();
        correctAnswerPosTweener.PlayForward();

        yield return new WaitForSeconds(correctAnswerPosTweener.duration);
        correctAnsWindow.SetActive(false);
    }
    
    private bool CheckAnswer(string answer, ResponseQuestion_P328 question)
    {
        // Exact, case-sensitive match against the forms built by PrepDataForUsage. For y=x*3, both
        // "y=x*3" and "y=3*x" pass, while subtraction and division accept only the order given.
        int length = question.possibleAnswers.Count;
        for (int i = 0; i < length; i++)
        {
            if (answer.Equals(question.possibleAnswers[i]))
            {
                return true;
            }
        }

        return false;
    }

    public class JsonResponse_P328 : JsonResponse
    {
        /// <summary>
        /// new hides the base data property, so code typed as JsonResponse_P328 reads the
        /// P328-specific data with both question lists.
        /// </summary>
        public new ResponseData_P328 data { get; set; }
    }
        
    public class ResponseData_P328 : ResponseData
    {
        /// <summary>
        /// Flat list used in normal mode, indexed by the current question index.
        /// </summary>
        public List<ResponseQuestion_P328> questions { get; set; }
        /// <summary>
        /// Question sets grouped by difficulty string, used in adaptive mode.
        /// </summary>
        public List<ResponseData_PP328_Question> all_questions { get; set; }
    }
        
    public class ResponseData_PP328_Question
    {
        public string difficulty { get; set; }
        public List<ResponseQuestion_P328> questions { get; set; }
    }

    public class ResponseQuestion_P328 : ResponseQuestion
    {
        /// <summary>
        /// 4 staticVars in the array:
        /// y (equation result) | first variable (x or constant) | operator | second variable (x or constant)
        /// </summary>
        public List<string> staticVars;
        /// <summary>
        /// Equation strings accepted as correct, filled by PrepDataForUsage.
        /// </summary>
        public List<string> possibleAnswers;

        /// <summary>
        /// By the parsing below, SUBTRACTR is set when the left operand is a constant (y=10-x), and
        /// SUBTRACTL when the right operand is (y=x-4).
        /// </summary>
        public enum P328Operator
        {
            ADDITION,
            SUBTRACTL,
            SUBTRACTR,
            MULTIPLY,
            DIVISION
        }

        /// <summary>
        /// Integers that PrepDataForUsage parses from the JSON answer field.
        /// </summary>
        public List<int> range { get; set; }

        /// <summary>
        /// Last integer token found in the question; when both operands are numbers it holds the
        /// second one.
        /// </summary>
        public int constant { get; private set; }

        public P328Operator operatorType { get; private set; }

        /// <summary>
        /// ONLY CALL ON DESERIALIZATION. ASSIGNS STATIC VARS FOR GAME DATA
        /// </summary>
        public void PrepDataForUsage()
        {
            // On arrival the answer field holds a JSON integer array. After parsing, answer is
            // replaced with the question text as it is before backslashes are removed below.
            range = JsonConvert.DeserializeObject<List<int>>(answer);
            answer = question;
            staticVars = new List<string>();

            question = question.Replace("\\", string.Empty);
            // Capturing groups make Split return the captured pieces: "y=x*3" yields "", "y", "=",
            // "x", "*", "3", "". Skipping the empty strings and "=" leaves staticVars = [y, x, *,
            // 3]. Operands must be x or unsigned integers; text that does not match leaves a
            // single element, and staticVars[2] then throws.
            var tmpStrings = Regex.Split(question, @"(y)(=)(\d+|x)([\+\-\*\/])(\d+|x)");
            possibleAnswers = new List<string>();
            for (var i = 0; i < tmpStrings.Length; i++)
            {
                if (tmpStrings[i] == string.Empty || tmpStrings[i] == "=")
                {
                    continue;
                }

                int dummy;
                if (int.TryParse(tmpStrings[i], out dummy))
                {
                    constant = Convert.ToInt32(tmpStrings[i]);
                }

                staticVars.Add(tmpStrings[i]);
            }

            // Addition and multiplication also accept the operands swapped, for example y=3+x for
            // y=x+3.
            switch (staticVars[2])
            {
                case "+":
                    possibleAnswers.Add("y=" + staticVars[1] + "+" + staticVars[3]);
                    possibleAnswers.Add("y=" + staticVars[3] + "+" + staticVars[1]);
                    operatorType = P328Operator.ADDITION;
                    break;
                case "-":
                    // When both sides of - are x, no accepted form is added and operatorType is
                    // not assigned.
                    int some;
                    if (int.TryParse(staticVars[1], out some))
                    {
                        possibleAnswers.Add("y=" + staticVars[1] + "-" + staticVars[3]);
                        operatorType = P328Operator.SUBTRACTR;
                    }
                    else if (int.TryParse(staticVars[3], out some))
                    {
                        possibleAnswers.Add("y=" + staticVars[1] + "-" + staticVars[3]);
                        operatorType = P328Operator.SUBTRACTL;
                    }
                    else
                    {
                        Debug.LogError("Error parsing question, operator is '-' but neither left or right var is a constant");
                    }
                    break;
                case "*":
                    possibleAnswers.Add("y=" + staticVars[1] + "*" + staticVars[3]);
                    possibleAnswers.Add("y=" + staticVars[3] + "*" + staticVars[1]);
                    operatorType = P328Operator.MULTIPLY;
                    break;
                case "/":
                    possibleAnswers.Add("y=" + staticVars[1] + "/" + staticVars[3]);
                    operatorType = P328Operator.DIVISION;
                    break;
            }
        }
    }


}
