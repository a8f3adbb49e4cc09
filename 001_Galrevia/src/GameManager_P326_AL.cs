/*
 * Runs a multiple-choice question game on top of GameManager_ZapZapMath. It reads the question
 * JSON into questionData and, in adaptive-learning mode, gives AdaptiveLearningManager the number
 * of questions at each difficulty. Before play, every question's qVar and answer choices are
 * prepared. The current question comes from the dummy list during the tutorial, from the flat list
 * in normal mode, or from the difficulty bucket the manager picks in adaptive mode. A choice from
 * P326_Ui is cached in cachedSelectedAnswer, and the submit coroutine grades it, plays feedback,
 * records it, and in normal mode either ends the game or moves on.
 */
using NM;
using UnityEngine;
using UnityEngine.Events;
using Newtonsoft.Json;

using System;
using System.Collections;
using System.Collections.Generic;


public class GameManager_P326_AL : GameManager_ZapZapMath
{
    /// <summary>
    /// Envelope whose data property is typed to this game's response data, so deserializing into it
    /// fills the P326 question lists.
    /// </summary>
    public class JsonResponse_P326 : JsonResponse {
        
        public ResponseData_P326 data { get; set; }
    }

   
    /// <summary>
    /// GetCurrentQuestion reads questions in normal mode and all_questions in adaptive mode, and
    /// OnJsonDataDeserialized prepares whichever of the two lists is non-null.
    /// </summary>
    public class ResponseData_P326 : ResponseData
    {
        public List<ResponseQuestion_P326> questions { get; set; } // Only for Practice Mode
        public List<ResponseData_P326_Question> all_questions { get; set; } // Only for Adaptive Learning Mode
    }

   
    /// <summary>
    /// One difficulty bucket. difficulty stays a string: GetQuestions matches it by string
    /// equality, and DeserializeObjectFromJson parses it with int.Parse, which throws unless it is
    /// a plain integer such as "2".
    /// </summary>
    public class ResponseData_P326_Question
    {
        public string difficulty { get; set; } // Only for Adaptive Learning Mode
        public List<ResponseQuestion_P326> questions { get; set; } // Only for Adaptive Learning Mode
    }

 
    public class ResponseQuestion_P326 : ResponseQuestion
    {
        /// <summary>
        /// The JsonProperty attributes let Newtonsoft fill these private setters and map
        /// answerOption1 through answerOption4 onto option1 through option4.
        /// </summary>
        [JsonProperty("qVar")]
        public string qVar { get; private set; }
        [JsonProperty("answerOption1")]
        public string option1 { get; private set; }
        [JsonProperty("answerOption2")]
        public string option2 { get; private set; }
        [JsonProperty("answerOption3")]
        public string option3 { get; private set; }
        [JsonProperty("answerOption4")]
        public string option4 { get; private set; }
        
        /// <summary>
        /// Stays null until PrepDataForUsage runs, so ToString must come after preparation.
        /// </summary>
        public List<string> answerChoices;
        
        /// <summary>
        /// Rebuilds answerChoices from scratch, so it resets the list if called again. The bracket
        /// swap gives the same result on a second call.
        /// </summary>
        public void PrepDataForUsage()
        {
            answerChoices = new List<string>();

            // Swaps square brackets for curly ones, e.g. "[a]+[b]" becomes "{a}+{b}".
            qVar = qVar.Replace('[', '{');
            qVar = qVar.Replace(']', '}');

            answerChoices.Add(option1);
            answerChoices.Add(option2);
            answerChoices.Add(option3);

            // The fourth option is optional: when it is an empty string, the list keeps three
            // choices.
            if (option4 != string.Empty)
                answerChoices.Add(option4);
        }

        /// <summary>
        /// Used for logging. The choice list ends with a trailing ", ".
        /// </summary>
        public override string ToString()
        {
            String data = "id: " + id;
            data += " question: " + question;
            data += " qVar: " + qVar;
            data += " answer choices: ";

            foreach (string i in answerChoices)
                data += i + ", ";

            return data;
        }
    }


    /// <summary>
    /// Assigned in DeserializeObjectFromJson. Every later question lookup reads through it, so it
    /// must be set before OnJsonDataDeserialized or any question coroutine runs.
    /// </summary>
    private JsonResponse_P326 questionData;
    /// <summary>
    /// Built by GenerateDummyQuestions and read by GetCurrentQuestion only while the game status is
    /// TUTORIAL.
    /// </summary>
    private List<ResponseQuestion_P326> dummyQuestionList;


    [SerializeField]
    private P326_Ui gameUI;


    [SerializeField]
    private CorrectAnswerDisplay correctAnswerUI;
    /// <summary>
    /// Cached in OnStart as the first child of correctAnswerUI. MoveCorrectAnswerWindow shows and
    /// hides it.
    /// </summary>
    private GameObject correctAnsWindow;
    private TweenPosition correctAnswerPosTweener;

    [SerializeField]
    private UILabel questionLabel;
    [SerializeField]
    private UILabel answerLabel;




    //-----PUBLIC-FUNCTIONS-----//

    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P326>(jsonString);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            }
            
            // Maps each difficulty to its question count. For example, buckets "1" with 5
            // questions and "2" with 3 give {1:5, 2:3}. Dictionary.Add throws if two buckets share
            // a difficulty.
            Dictionary<int, int> totalQuestionForEachDifficulties = new Dictionary<int, int>();
            int totalDifferentDifficultiesNumber = questionData.data.all_questions.Count;
            for (int i = 0; i < totalDifferentDifficultiesNumber; i++)
            {
                totalQuestionForEachDifficulties.Add(int.Parse(questionData.data.all_questions[i].difficulty),questionData.data.all_questions[i].questions.Count);
            }
            
            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionForEachDifficulties);
        }
    }

    /// <summary>
    /// Linear search by exact string match. It returns null when no bucket has the given
    /// difficulty.
    /// </summary>
    private List<ResponseQuestion_P326> GetQuestions(string difficulty)
    {
        int totalDifferentDifficultiesNumber = questionData.data.all_questions.Count;
        for (int i = 0; i < totalDifferentDifficultiesNumber; i++)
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
    /// Resolution order: tutorial uses the dummy list at the base index. With real data, normal
    /// mode uses the base index, and adaptive mode uses the manager's difficulty level (as a
    /// string) and the manager's own index. Any other case falls through to a new empty question.
    /// </summary>
    protected ResponseQuestion_P326 GetCurrentQuestion()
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
                    int currentDifficultyLevel = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    List<ResponseQuestion_P326> currentQuestions = GetQuestions(currentDifficultyLevel.ToString());
                    int currentIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    return currentQuestions[currentIndex];
                }
            }
        }
        else
        {
            return dummyQuestionList[GetCurrentQuestionIndex()];
        }
        
        return new ResponseQuestion_P326();
    }

    //-----CALLBACK-FUNCTIONS-----//

    protected override void OnStart()
    {
        VoiceOverAssetBundleManager.Instance.Initialize();

        // Chosen answers reach SetSelectedAnswer through this listener.
        gameUI.onSelectedAnswer.AddListener(SetSelectedAnswer);

        gameUI.SetToDefaultState();

        // Assumes the window is the first child of correctAnswerUI and that the TweenPosition sits
        // on correctAnswerUI.UI.
        correctAnsWindow = correctAnswerUI.transform.GetChild(0).gameObject;
        correctAnswerPosTweener = correctAnswerUI.UI.GetComponent<TweenPosition>();
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
    }

    protected override void SetUpGame()
    {
        if (GameSetting.IsAdaptiveLearningMode())
        {
            // The manager calls InitializeQuestion both for a new question and for a replay, so
            // both run the same display coroutine.
            AdaptiveLearningManager.Instance.onQuestionInitialized = InitializeQuestion;
            AdaptiveLearningManager.Instance.onQuestionReplayed = InitializeQuestion;
        }
    }

    protected override void OnJsonDataDeserialized()
    {
        // Prepping the question answer choices and replacing square brackets with curly brackets
        if (questionData.data.questions != null)
        {
            for (int k = 0; k < questionData.data.questions.Count; k++)
            {
                questionData.data.questions[k].PrepDataForUsage();
            }
        }

        if (questionData.data.all_questions != null)
        for (int i = 0; i < questionData.data.all_questions.Count; i++)
        {
            ResponseData_P326_Question question = questionData.data.all_questions[i];
            for (int j = 0; j < question.questions.Count; j++)
            {
                question.questions[j].PrepDataForUsage();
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
    /// Runs as a coroutine so the UI preparation can span several frames.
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

    protected override void RunNextQuestionAnimation() { /*intentionally empty*/ }

    /// <summary>
    /// Two placeholder questions, both with answer "1". PrepDataForUsage is not run on them, so
    /// their answerChoices stays null.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P326>();

        ResponseQuestion_P326 question = new ResponseQuestion_P326();

        question.id = "1";
        question.question = "1";
        question.answer = "1";
        question.difficulty = "1";
        dummyQuestionList.Add(question);

        question = new ResponseQuestion_P326();
        question.id = "2";
        question.question = "1";
        question.answer = "1";
        question.difficulty = "1";
        dummyQuestionList.Add(question);
    }


    //-----PRIVATE-FUNCTIONS-----//
    string cachedSelectedAnswer = string.Empty;

    /// <summary>
    /// The answer id must be cached before SubmitAnswer, because RunAnimationOfSubmittingAnswer
    /// reads cachedSelectedAnswer to grade and record it.
    /// </summary>
    private void SetSelectedAnswer(string answerId)
    {
        cachedSelectedAnswer = answerId;
        SubmitAnswer();
    }

    private IEnumerator RunAnimationOfInitializingQuestion()
    {
        // Waits one frame, so the current question is read on the frame after InitializeQuestion.
        yield return null;

        ResponseQuestion_P326 _currentQuestion = GetCurrentQuestion();

        yield return gameUI.PrepareUI(_currentQuestion);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            // The manager is told only after the PrepareUI coroutine has finished.
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }
    }

    private IEnumerator RunAnimationOfSubmittingAnswer()
    {
        bool isAnswerCorrect = false;
        JsonAnswer userAnswer = new JsonAnswer();
        ResponseQuestion_P326 _currentQuestion = GetCurrentQuestion();

        Debug.Log(cachedSelectedAnswer + " " + _currentQuestion.answer);

        // Grading is exact string equality between the UI's answer id and the question's answer:
        // "2" against "2" is correct, but "2" against " 2" is wrong.
        if (cachedSelectedAnswer == _currentQuestion.answer)
        {
            isAnswerCorrect = true;
        }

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

        // Normal mode waits a fixed 1.5 s. Adaptive mode polls every frame until the feedback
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

        // Only a wrong answer shows the correct-answer window, which adds about twice the tween
        // duration plus 2.25 s.
        if (!isAnswerCorrect)
        {
            PrepareAnswer(_currentQuestion);
            yield return MoveCorrectAnswerWindow();
        }

        userAnswer.question_id = _currentQuestion.id;
        userAnswer.answer = cachedSelectedAnswer;
        
        AddUserAnswerIntoList(userAnswer);
        UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);

        // Only normal mode scores and advances here. In adaptive mode this coroutine ends, and the
        // next question comes through the manager callbacks hooked to InitializeQuestion in
        // SetUpGame.
        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(UpdateUserScore());
            yield return new WaitForSeconds(0.2f);

            // In accuracy mode one wrong answer ends the game and clears the streak.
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
    /// The answer label shows numeric answers as they are. Non-numeric answers are looked up under
    /// "326_" plus the upper-cased answer, e.g. "abc" becomes key "326_ABC".
    /// </summary>
    private void PrepareAnswer(ResponseQuestion_P326 question)
    {
        questionLabel.text = GameSetting.GetLocalizedString(question.question);
        answerLabel.text = GameSetting.GetLocalizedString(question.answer);

        int t;
        bool isNumeric = int.TryParse(question.answer, out t);

        if (!isNumeric)
            answerLabel.text = GameSetting.GetLocalizedString("326_" + question.answer.ToUpper());
        else
            answerLabel.text = question.answer;
    }

    /// <summary>
    /// Slides the window in from x=2000 to 0, holds it, slides it out to x=-2000, then hides it.
    /// With a 0.5 s tween, it stays centred about 2.75 s and the whole sequence takes about 3.25 s.
    /// </summary>
    private IEnumerator MoveCorrectAnswerWindow()
    {
        correctAnsWindow.SetActive(true);

        correctAnswerPosTweener.from = new Vector3(2000, 0, 0);
        correctAnswerPosTweener.to = new Vector3(0, 0, 0);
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
