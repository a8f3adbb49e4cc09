/*
 * Runs the number-line question game on top of the shared base manager. Parsed JSON supplies
 * questions; each round ResetInitialize loads the current question into the current_* fields and
 * questionInteger, picks an environment, places characters and indicators and labels the buttons.
 * RunAnimationOfInitializingQuestion teleports the characters in and slides the UI in. A button
 * click goes to SubmitUserAnswer, which records the choice and starts
 * RunAnimationOfSubmittingAnswer: it hides the UI, plays feedback, shows the correct answer after
 * a miss, records the answer and, in normal mode, scores and moves on or ends the game.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using System.Linq;
using System;

namespace TeleporterZ.Manager
{
    public class GameManager_TeleporterZ : GameManager_ZapZapMath
    {
        /// <summary>
        /// Filled by DeserializeObjectFromJson and read by every question lookup.
        /// </summary>
        JsonResponse_P75_New questionData = null;

        /// <summary>
        /// Filled only by GenerateDummyQuestions; GetCurrentQuestion reads it during the tutorial.
        /// </summary>
        List<ResponseQuestion_P75_New> dummyQuestionList;

        public QuestionUI_TeleporterZ questionUI;
        public Environment_TeleporterZ[] environments;
        public Environment_TeleporterZ current_environment;

        /// <summary>
        /// Copies of the current question, set by ResetInitialize: current_text is localized with
        /// its placeholders filled, current_type chooses the environment ("1" to "3") and
        /// current_range is the comma-separated list of number-line labels.
        /// </summary>
        public string
            current_text,
            current_value1,
            current_value2,
            current_question,
            current_range,
            current_type,
            current_answer,
            current_difficulty;
        /// <summary>
        /// Position of the answer within current_range; if the answer is absent, the value from an
        /// earlier question stays.
        /// </summary>
        public int currentAnswerIndex;

        /// <summary>
        /// Count of comma-separated values in the question; this many buttons and indicators are
        /// shown.
        /// </summary>
        public int activeIndicatorsAndButtons = 0;

        /// <summary>
        /// True only when the clicked button's value string equals the answer string exactly.
        /// </summary>
        public bool isUserInput;
        public string userSubmitAnswer;

        /// <summary>
        /// When true, isDummyInput decides correctness in place of the player's click.
        /// </summary>
        public bool isDummyPass;
        public bool isDummyInput;

        /// <summary>
        /// Number-line positions of the question values; used as indexes into the environment's
        /// characters and into indicatorPosition.
        /// </summary>
        public List<int> questionInteger = new List<int>();

        [Header("Correct Answer Feedback")]
        public CorrectAnswerDisplay correctAnsDisplay;
        /// <summary>
        /// Cached from correctAnsDisplay in OnStart.
        /// </summary>
        GameObject corr_Panel;
        public UILabel
            correctQuestionLabel,
            correctAnswerLabel,
            correctIndicatorLabel;
        TweenPosition ui_TweenPos;
        public CorrectAnswer_TeleporterZ correctAnswerObject;

        [Header("Voice Over")]
        public VoiceOverAssetBundleHandler gameVoiceOverHandler;
        public VoiceOverAssetBundleHandler numberVoiceOverHandler;
        public NumberStatementVoiceOver numberStatementVO;

        VoiceOverAssetBundleHandler.AudioClipData questionAudioClipData = null;

        /// <summary>
        /// In adaptive mode this also builds a map from difficulty to question count; for example,
        /// groups "1" with 5 questions and "2" with 8 give {1: 5, 2: 8}. int.Parse throws on a
        /// non-numeric difficulty, and Dictionary.Add throws if two groups share one.
        /// </summary>
        protected override void DeserializeObjectFromJson(string jsonString)
        {
            questionData = JsonConvert.DeserializeObject<JsonResponse_P75_New>(jsonString);
            if (GameSetting.IsAdaptiveLearningMode())
            {
                if (AdaptiveLearningManager.Instance.GetIsOnline())
                    AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);

                Dictionary<int, int> _difAndQuestionAmount = new Dictionary<int, int>();
                int _difCount = questionData.data.all_questions.Count;
                for (int _temp = 0; _temp < _difCount; ++_temp)
                {
                    _difAndQuestionAmount.Add(int.Parse(questionData.data.all_questions[_temp].difficulty), questionData.data.all_questions[_temp].questions.Count);
                }

                AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(_difAndQuestionAmount);
            }
        }

        /// <summary>
        /// Finds the group by exact string match on difficulty and returns null when no group
        /// matches.
        /// </summary>
        List<ResponseQuestion_P75_New> GetQuestions(string difficulty)
        {
            int _difCount = questionData.data.all_questions.Count;
            for (int _temp = 0; _temp < _difCount; ++_temp)
            {
                if (questionData.data.all_questions[_temp].difficulty == difficulty)
                    return questionData.data.all_questions[_temp].questions;
            }

            return null;
        }

        protected override ResponseData GetQuestionResponseData()
        {
            return questionData.data;
        }

        /// <summary>
        /// Returns a dummy question only while the status is TUTORIAL. Otherwise it returns a real
        /// question, unless useDummyData is set or the mode is neither normal nor adaptive, in
        /// which case it returns an empty record whose fields are all null.
        /// </summary>
        protected ResponseQuestion_P75_New GetCurrentQuestion()
        {
            if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
            {
                if (!useDummyData)
                {
                    if (GameSetting.IsNormalGameMode())
                    {
                        return questionData.data.questions[GetCurrentQuestionIndex()];
                    }
                    else
                    {
                        if (GameSetting.IsAdaptiveLearningMode())
                        {
                            // The adaptive difficulty number is turned into a string to match the
                            // group's key, for example 2 becomes "2", and the adaptive manager's
                            // index is then used inside that group.
                            int _cDif = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                            var _data = GetQuestions(_cDif.ToString());

                            int _currentIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                            return _data[_currentIndex];
                        }
                    }
                }
            }
            else
                return dummyQuestionList[GetCurrentQuestionIndex()];

            ResponseQuestion_P75_New _default = new ResponseQuestion_P75_New();
            return _default;
        }

        protected override void OnStart()
        {
            SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();

            GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);

            //Environment init
            List<Environment_TeleporterZ> _enviList = environments.ToList();
            // Every environment starts hidden; one is shown later from the question's type.
            _enviList.ForEach(x => x.gameObject.SetActive(false));

            foreach (Button_TeleporterZ _button in questionUI.buttons)
            {
                // NGUI's EventDelegate finds the method by its name on this manager, so renaming
                // SubmitUserAnswer would break every button's binding.
                EventDelegate _delegate = new EventDelegate(this, "SubmitUserAnswer");
                _button.Initialize(_delegate);
            }

            corr_Panel = correctAnsDisplay.panel.gameObject;
            ui_TweenPos = correctAnsDisplay.UI.GetComponent<TweenPosition>();
        }

        protected override void SetUpGame()
        {
            if (GameSetting.IsAdaptiveLearningMode())
            {
                // New and replayed questions both rebuild the round through InitializeQuestion.
                AdaptiveLearningManager.Instance.onQuestionInitialized = InitializeQuestion;
                AdaptiveLearningManager.Instance.onQuestionReplayed = InitializeQuestion;
            }
        }

        protected override void OnJsonDataDeserialized()
        {
            // Shows the environment for the first question; a type other than "1" to "3" leaves
            // them all hidden.
            ResponseQuestion_P75_New _question = GetCurrentQuestion();
            if (_question.questionparam_4 == "1")
            {
                environments[0].gameObject.SetActive(true);
                current_environment = environments[0];
            }
            else if (_question.questionparam_4 == "2")
            {
                environments[1].gameObject.SetActive(true);
                current_environment = environments[1];
            }
            else if (_question.questionparam_4 == "3")
            {
                environments[2].gameObject.SetActive(true);
                current_environment = environments[2];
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
            // Starts the same coroutine a button click starts.
            StartCoroutine(RunAnimationOfSubmittingAnswer());
        }

        protected override void RunSubmittingAnswerForTutorial()
        {
        }

        protected override void RunNextQuestionAnimation()
        {
            InitializeQuestion();
        }

        protected override void GenerateDummyQuestions()
        {
            // Only id, question, answer and difficulty are set, so every questionparam field of
            // these records is null.
            dummyQuestionList = new List<ResponseQuestion_P75_New>();
            ResponseQuestion_P75_New _1 = new ResponseQuestion_P75_New
            {
                id = "1",
                question = "1",
                answer = "1",
                difficulty = "1"
            };
            dummyQuestionList.Add(_1);
            ResponseQuestion_P75_New _2 = new ResponseQuestion_P75_New
            {
                id = "2",
                question = "1",
                answer = "1",
                difficulty = "1"
            };
            dummyQuestionList.Add(_2);
        }

        void ResetInitialize()
        {
            ResponseQuestion_P75_New _question = GetCurrentQuestion();
            // questionparam_1 is a localization key, not the text itself.
            current_text = GameSetting.GetLocalizedString(_question.questionparam_1);
            current_value1 = _question.questionparam_2;
            current_value2 = _question.questionparam_3;
            current_question = _question.question;
            current_range = _question.questionparam_5;
            current_type = _question.questionparam_4;
            current_answer = _question.answer;
            current_difficulty = GetPlayingDifficulty();

            //Environment init
            List<Environment_TeleporterZ> _enviList = environments.ToList();
            _enviList.ForEach(x => x.gameObject.SetActive(false));

            questionUI.ResetUI();
            userSubmitAnswer = string.Empty;
            questionInteger = new List<int>();
            //Do Every question
            string[] _stringValue = current_question.Split(',');
            string[] _rangeValue = current_range.Split(',');

            // "@" takes value1 and "#" takes value2, but "#" is filled only when "@" is also
            // present; for example "Find @ and #" with "3" and "7" becomes "Find 3 and 7".
            if (current_text.Contains("@") && !current_text.Contains("#"))
            {
                current_text = current_text.Replace("@", current_value1);
            }
            else if (current_text.Contains("@") && current_text.Contains("#"))
            {
                current_text = current_text.Replace("@", current_value1).Replace("#", current_value2);
            }
            // Collects the number-line positions of the question values, in the question's order.
            // For example, range "0,1,2,3" with question "3,1" gives positions [3,1]; a duplicate
            // point in the range adds its position twice.
            for (int _strIndex = 0; _strIndex < _stringValue.Length; ++_strIndex)
            {
                for (int _index = 0; _index < _rangeValue.Length; ++_index)
                {
                    if (_rangeValue[_index] == _stringValue[_strIndex])
                    {
                        questionInteger.Add(_index);
                    }
                }
            }
            // The last matching position wins; for example, range "0,1,2,3" and answer "2" give 2.
            for (int _rngIndex = 0; _rngIndex < _rangeValue.Length; ++_rngIndex)
            {
                if (_rangeValue[_rngIndex] == current_answer)
                {
                    currentAnswerIndex = _rngIndex;
                }
            }

            // Counts question values, not matches, so it can differ from questionInteger.Count
            // when a value is missing from the range or repeats in it.
            activeIndicatorsAndButtons = _stringValue.Length;

            // A type other than "1" to "3" keeps the previous current_environment.
            if (current_type == "1")
            {
                environments[0].gameObject.SetActive(true);
                current_environment = environments[0];
            }
            else if (current_type == "2")
            {
                environments[1].gameObject.SetActive(true);
                current_environment = environments[1];
            }
            else if (current_type == "3")
            {
                environments[2].gameObject.SetActive(true);
                current_environment = environments[2];
            }
            current_environment.Initialize();

            //Mathling setup
            current_environment.ResetMathling();
            // All characters are hidden first, then each one at a question position is passed to
            // SetUpMathling.
            current_environment.SetActiveMathlings(false);

            for (int _mathIndex = 0; _mathIndex < questionInteger.Count; ++_mathIndex)
            {
                current_environment.SetUpMathling(questionInteger[_mathIndex], true);
            }

            //UI_Assets setup
            questionUI.SetUpNumberLineLabels(current_range.Split(','));
            questionUI.questionLabel.text = current_text;

            // Button i takes question value i, so for question "3,1" button 0 holds "3" and button
            // 1 holds "1".
            for (int _indexButton = 0; _indexButton < activeIndicatorsAndButtons; ++_indexButton)
            {
                questionUI.buttons[_indexButton].currentValue = _stringValue[_indexButton];
            }

            // Indicator i moves to slot questionInteger[i]; with range "0,1,2,3" and question
            // "3,1", indicator 0 sits at slot 3, beside the value on button 0.
            for (int _indicatorIndex = 0; _indicatorIndex < questionInteger.Count; ++_indicatorIndex)
            {
                questionUI.SetIndicatorsPosition(_indicatorIndex, questionInteger[_indicatorIndex]);
            }
        }

        IEnumerator RunAnimationOfInitializingQuestion()
        {
            ResetInitialize();

            for (int _mathling_Index = 0; _mathling_Index < questionInteger.Count; ++_mathling_Index)
            {
                // Teleports run side by side, and the 1 s wait below covers their 0.4 s reveal.
                StartCoroutine(current_environment.mathlings[questionInteger[_mathling_Index]].RunTeleport());
            }
            yield return new WaitForSeconds(1f);
            // Waits for the UI to finish, so the adaptive manager hears the question is ready only
            // once the buttons can be clicked.
            yield return questionUI.PlayUIAnimation(activeIndicatorsAndButtons);

            if (GameSetting.IsAdaptiveLearningMode())
                AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }

        public void SubmitUserAnswer(Button_TeleporterZ button)
        {
            // Buttons stay disabled until the next PlayUIAnimation, so further clicks are ignored
            // while the answer plays out.
            questionUI.SetButtonsClickableStatus(false);

            isUserInput = button.currentValue == current_answer;
            userSubmitAnswer = button.currentValue;

            StartCoroutine(RunAnimationOfSubmittingAnswer());
        }

        IEnumerator RunAnimationOfSubmittingAnswer()
        {
            bool isAnswerCorrect = false;
            JsonAnswer userAnswer = new JsonAnswer();

            ResponseQuestion_P75_New _currentQuestion = GetCurrentQuestion();

            // isUserInput and userSubmitAnswer come from the last click, so this path expects
            // SubmitUserAnswer to have run unless dummy input is used.
            if (isDummyPass)
                isAnswerCorrect = isDummyInput;
            else
                isAnswerCorrect = isUserInput;

            //Hide UI
            yield return questionUI.HideUIAnimation();

            if (isAnswerCorrect)
            {
                //Play Correct Environment
                for (int _mathling_Index = 0; _mathling_Index < questionInteger.Count; ++_mathling_Index)
                {
                    StartCoroutine(current_environment.mathlings[questionInteger[_mathling_Index]].PlayHappy());
                }
                // 2.3 s equals PlayHappy's full length of 0.3 s plus 2 s.
                yield return new WaitForSeconds(2.3f);

            }
            else
            {
                //Play Wrong Environment
                for (int _mathling_Index = 0; _mathling_Index < questionInteger.Count; ++_mathling_Index)
                {
                    StartCoroutine(current_environment.mathlings[questionInteger[_mathling_Index]].PlayFailed());
                }
                // A fixed wait; PlayFailed's own length depends on the fail clip.
                yield return new WaitForSeconds(2f);
            }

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

            // Normal mode waits 1.5 s. Adaptive mode checks every frame until its feedback
            // animation ends. Any other mode goes on at once.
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

            //Play Correct Answer
            if (!isAnswerCorrect)
            {
                //Set to painel
                corr_Panel.SetActive(true);
                correctQuestionLabel.text = current_text;
                // Finds the button holding the answer and copies the label on the second child of
                // the indicator with that same index; if none matches, the label keeps its earlier
                // text.
                for (int _index = 0; _index < activeIndicatorsAndButtons; ++_index)
                {
                    if (questionUI.buttons[_index].currentValue == current_answer)
                    {
                        UILabel _indicatorLabel = questionUI.indicators[_index].transform.GetChild(1).GetComponent<UILabel>();
                        correctIndicatorLabel.text = _indicatorLabel.text;
                    }
                }
                correctAnswerLabel.text = current_answer;
                correctAnswerObject.SetUp(current_type, currentAnswerIndex);

                // The panel slides in from x = 2000 to 0, stays for the tween's duration plus 2.25
                // s, then slides out to x = -2000 before it is hidden.
                ui_TweenPos.from = new Vector3(2000f, 0f, 0f);
                ui_TweenPos.to = Vector3.zero;
                ui_TweenPos.ResetToBeginning();
                ui_TweenPos.PlayForward();
                yield return null;

                yield return new WaitForSeconds(ui_TweenPos.duration + 0.25f);

                yield return new WaitForSeconds(2f);

                ui_TweenPos.from = Vector3.zero;
                ui_TweenPos.to = new Vector3(-2000f, 0f, 0f);
                ui_TweenPos.ResetToBeginning();
                ui_TweenPos.PlayForward();
                yield return new WaitForSeconds(ui_TweenPos.duration);
                corr_Panel.SetActive(false);
            }

            // The id comes from the question read at the start of this coroutine; the answer is
            // the clicked button's value.
            userAnswer.question_id = _currentQuestion.id;
            userAnswer.answer = userSubmitAnswer;

            AddUserAnswerIntoList(userAnswer);
            UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);

            // Only normal mode moves on from here; adaptive mode waits for its manager's
            // callbacks.
            if (GameSetting.IsNormalGameMode())
            {
                yield return new WaitForSeconds(0.5f);

                yield return StartCoroutine(UpdateUserScore());

                yield return new WaitForSeconds(0.2f);

                // In accuracy mode a single miss ends the game.
                if (!isAnswerCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
                {
                    ResetUserCorrectCount();
                    EndGame();
                }
                else
                    NextQuestion();
            }
        }

        /// <summary>
        /// data.questions is indexed by question number in normal mode; data.all_questions groups
        /// questions by difficulty string for adaptive mode.
        /// </summary>
        public class JsonResponse_P75_New : JsonResponse
        {
            public ResponseData_P75_New data { get; set; }
        }

        public class ResponseData_P75_New : ResponseData
        {
            public List<ResponseQuestion_P75_New> questions { get; set; }
            public List<ResponseData_P75_New_Question> all_questions { get; set; }
        }

        public class ResponseData_P75_New_Question
        {
            public string difficulty { get; set; }
            public List<ResponseQuestion_P75_New> questions { get; set; }
        }

        /// <summary>
        /// As ResetInitialize reads them: param 1 is the text's localization key, 2 and 3 fill "@"
        /// and "#", 4 is the environment type and 5 is the comma-separated number-line range.
        /// </summary>
        public class ResponseQuestion_P75_New : ResponseQuestion
        {
            public string questionparam_1 { get; set; }
            public string questionparam_2 { get; set; }
            public string questionparam_3 { get; set; }
            public string questionparam_5 { get; set; }
            public string questionparam_4 { get; set; }
        }
    }
}
