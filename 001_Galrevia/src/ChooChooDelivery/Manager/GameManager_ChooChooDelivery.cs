/*
 * Runs a train-themed exponent puzzle: each question such as "2^3" is split into base, exponent
 * and result, one part is hidden behind "?", and a row of numbered answer boxes scrolls past to be
 * dragged onto the train. The question comes from the deserialized JSON, the dummy tutorial list
 * or the adaptive-learning manager. InitializeQuestion starts a coroutine that first rebuilds the
 * train, the stations and the box labels in ResetInitialize. A box dropped on a submit area calls
 * back into CheckAnswer, which grades it and stops the train. RunAnimationOfSubmittingAnswer then
 * scores the answer, shows the worked solution when it is wrong, records it and, in normal mode,
 * advances or ends the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Galrevia.Extension;
using System.Linq;

namespace ChooChooDelivery.Manager
{
    /// <summary>
    /// Base-class overrides supply this game's question data and animations. Update drives
    /// per-frame movement and the idle-hint timer, and fields such as currentTrain and
    /// correct_answer carry one question's state from set-up through grading to submission.
    /// </summary>
    public class GameManager_ChooChooDelivery : GameManager_ZapZapMath
    {
        /// <summary>
        /// Holds the whole parsed JSON response. Normal mode reads its flat questions list, and
        /// adaptive mode reads all_questions grouped by difficulty.
        /// </summary>
        private JsonResponse_P24_New questionData;
        /// <summary>
        /// Filled only by GenerateDummyQuestions and read only while the game status is TUTORIAL.
        /// </summary>
        private List<ResponseQuestion_P24_New> dummyQuestionList;

        [SerializeField] private bool isWebGLPlatform = false;

        [Header("Train")]
        [SerializeField] private Train_ChooChooDelivery shortTrain;
        [SerializeField] private Train_ChooChooDelivery longTrain;
        /// <summary>
        /// Set in ResetInitialize to shortTrain for difficulties 1 to 3 and to longTrain for 4 and
        /// 5. CheckAnswer and TriggerHighlight do nothing while it is null.
        /// </summary>
        [SerializeField] private Train_ChooChooDelivery currentTrain;

        [Header("Answer Box")]
        [SerializeField] private Transform answerBoxGroup;
        /// <summary>
        /// OnStart replaces any list assigned in the inspector with the boxes found under
        /// answerBoxGroup, so the number of child boxes sets how many answer options are generated.
        /// </summary>
        [SerializeField] private List<AnswerBox_ChooChooDelivery> answerBoxList;
        [SerializeField] private Vector3 answerBoxStartPos;
        /// <summary>
        /// Added to the x position before each box is placed. With a start x of 0 and a spacing of
        /// 300, the boxes sit at 300, 600 and 900.
        /// </summary>
        [SerializeField] private float distanceBetweenAnswerBox = 0;

        [Header("Background")]
        [SerializeField] private List<BackgroundController_ChooChooDelivery> backgroundControllers;


        [Header("Station")]
        [SerializeField] private Station_ChooChooDelivery StartStation;
        [SerializeField] private Station_ChooChooDelivery EndStation;

        [Header("Zoom Panel")]
        [SerializeField] private ZoomPanel_ChooChooDelivery zoomPanel;

        [Header("Question Variable")]
        [SerializeField] private string current_question;
        [SerializeField] private string current_answer;
        [SerializeField] private int current_difficulty;
        [SerializeField] private string correct_answer;
        [SerializeField] private string user_answer;
        /// <summary>
        /// Result of comparing the dropped box's label with correct_answer as text.
        /// RunAnimationOfSubmittingAnswer reads it later.
        /// </summary>
        [SerializeField] private bool isUserInputCorrect;

        /// <summary>
        /// When set, CheckAnswer takes the result from isDummyCorrect instead of comparing the
        /// label with the expected answer.
        /// </summary>
        [SerializeField] private bool isUseDummyPass = false;
        [SerializeField] private bool isDummyCorrect = false;

        [Header("Correct Answer Feedback")]
        public CorrectAnswerDisplay correctAnsDisplay;
        private GameObject corr_Panel;
        private UILabel solutionLabel;
        private UILabel answerLabel;
        private TweenPosition ui_TweenPos;
        public GameObject[] questionNumbers;

        [Header("Feedback")]
        public PremotionFeedbackController feedbackController = null;
        public float timeToTriggerFeedback;

        [Header("Audio")]
        [SerializeField] private AudioClip s_Happy;
        [SerializeField] private AudioClip s_Angry;
        [SerializeField] private AudioClip s_TrainHorn;


        [Header("Voice Over")]
        [SerializeField] private VoiceOverAssetBundleHandler gameVoiceOverHandler;
        [SerializeField] private VoiceOverAssetBundleHandler numberVoiceOverHandler;
        [SerializeField] private NumberStatementVoiceOver numberStatementVO;
        private VoiceOverAssetBundleHandler.AudioClipData questionAudioClipData;

        /// <summary>
        /// Operators that split a two-term question such as "2^3+4" into its power term and its
        /// plain number. GetOperator tests them in this order, so '+' wins if a question holds
        /// both.
        /// </summary>
        private char[] delimeters = new char[] { '+', '-' };

        /// <summary>
        /// Shared by UniqueRandomInt, which avoids every value already in it, and by
        /// ResetInitialize, which then uses the same list, after Shuffle, as the box labels.
        /// </summary>
        private List<int> usedValues = new List<int>();

        /// <summary>
        /// Records that a touch began, so that only a touch end following a seen touch begin
        /// restarts the feedback timer.
        /// </summary>
        private bool isTouch = false;
        private bool isMousePress = false;

        /// <summary>
        /// Parses the JSON into questionData. In adaptive mode it also reports to the adaptive
        /// manager how many questions each difficulty holds.
        /// </summary>
        protected override void DeserializeObjectFromJson(string jsonString)
        {
            questionData = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonResponse_P24_New>(jsonString);

            // Normal mode needs nothing beyond the parse, because GetCurrentQuestion indexes
            // questionData.data.questions directly.
            if (GameSetting.IsAdaptiveLearningMode())
            {
                if (AdaptiveLearningManager.Instance.GetIsOnline())
                {
                    AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
                }

                // Difficulty strings become integer keys. A non-numeric difficulty makes int.Parse
                // throw, and a difficulty listed twice makes Add throw.
                Dictionary<int, int> difficultyToTotalQuestionsDictionary = new Dictionary<int, int>();
                int allQuestionsCount = questionData.data.all_questions.Count;

                for (int i = 0; i < allQuestionsCount; i++)
                {
                    difficultyToTotalQuestionsDictionary.Add(
                        int.Parse(questionData.data.all_questions[i].difficulty),
                        questionData.data.all_questions[i].questions.Count);
                }

                AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(difficultyToTotalQuestionsDictionary);
            }
        }

        /// <summary>
        /// Does a linear search for the group whose difficulty string matches exactly, so "1" does
        /// not match "01". Returns null when no group matches.
        /// </summary>
        private List<ResponseQuestion_P24_New> GetQuestions(string difficulty)
        {
            int allQuestionsCount = questionData.data.all_questions.Count;
            for (int i = 0; i < allQuestionsCount; i++)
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
        /// Chooses the question source by game state. The tutorial uses the dummy list, normal mode
        /// uses the flat list at the base-class index, and adaptive mode uses the list for the
        /// manager's current difficulty at the manager's index.
        /// </summary>
        protected ResponseQuestion_P24_New GetCurrentQuestion()
        {
            if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
            {
                // With the two dummy questions, the tutorial index must be 0 or 1.
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
            else
            {

                if (!useDummyData)
                {
                    if (GameSetting.IsNormalGameMode())
                    {
                        return questionData.data.questions[GetCurrentQuestionIndex()];
                    }
                    else if (GameSetting.IsAdaptiveLearningMode())
                    {
                        int currentDifficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();

                        // The integer level is turned back into a string for GetQuestions. The
                        // JSON difficulty must therefore be written as plain digits, such as "3",
                        // for the lookup to succeed.
                        List<ResponseQuestion_P24_New> questions = GetQuestions(currentDifficulty.ToString());
                        int currentQuestionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                        return questions[currentQuestionIndex];
                    }
                }
            }

            // Reached when useDummyData is set outside the tutorial, or when neither game mode
            // applies. The result is an empty question object.
            return new ResponseQuestion_P24_New();
        }

        /// <summary>
        /// Does the one-time scene set-up. It wires the idle-drag hint to RunDragFeedback, starts
        /// quiet background music and caches the labels of the correct-answer panel for later wrong
        /// answers.
        /// </summary>
        protected override void OnStart()
        {
            SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();

            feedbackController.Initialize();
            feedbackController.SetAnimationFeedback(RunDragFeedback);
            feedbackController.SetDurationToTriggerFeedback(timeToTriggerFeedback);
            GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
            GetSoundManager().SetBackgroundMusicVolume(0.2f, false, 0.3f);

            // A fresh list is built before the children are collected, so boxes assigned in the
            // inspector are not counted twice.
            answerBoxList = new List<AnswerBox_ChooChooDelivery>();

            answerBoxList.AddRange(answerBoxGroup.GetComponentsInChildren<AnswerBox_ChooChooDelivery>());

            backgroundControllers.ForEach(x => x.isPlaying = false);

            StartStation.Initialize();
            EndStation.Initialize();

            // The panel layout is taken by position: child 0 of animStuff_Parent must hold the
            // solution label and child 1 the answer label.
            corr_Panel = correctAnsDisplay.panel.gameObject;
            solutionLabel = correctAnsDisplay.animStuff_Parent.GetChild(0).GetComponent<UILabel>();
            answerLabel = correctAnsDisplay.animStuff_Parent.GetChild(1).GetComponent<UILabel>();
            ui_TweenPos = correctAnsDisplay.UI.GetComponent<TweenPosition>();
            isWebGLPlatform = false;
        }

        /// <summary>
        /// In adaptive mode the manager, not NextQuestion, triggers each new or replayed question,
        /// and both events route to InitializeQuestion.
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

        protected override void OnGameStarted()
        {
            InitializeQuestion();
        }

        protected override void OnGameEnded()
        {

        }

        /// <summary>
        /// Every new question, including tutorial and next-question transitions, runs through this
        /// one coroutine.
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
            InitializeQuestion();
        }

        /// <summary>
        /// Builds two exponent questions at difficulty 1, where the player must supply the result
        /// of the power.
        /// </summary>
        protected override void GenerateDummyQuestions()
        {
            dummyQuestionList = new List<ResponseQuestion_P24_New>();

            ResponseQuestion_P24_New firstResponseQuestion_P24_New = new ResponseQuestion_P24_New();
            firstResponseQuestion_P24_New.id = "1";
            firstResponseQuestion_P24_New.question = "2^3";
            firstResponseQuestion_P24_New.answer = "8";
            firstResponseQuestion_P24_New.difficulty = "1";

            dummyQuestionList.Add(firstResponseQuestion_P24_New);

            ResponseQuestion_P24_New secondResponseQuestion_P24_New = new ResponseQuestion_P24_New();
            secondResponseQuestion_P24_New.id = "2";
            secondResponseQuestion_P24_New.question = "3^2";
            secondResponseQuestion_P24_New.answer = "9";
            secondResponseQuestion_P24_New.difficulty = "1";

            dummyQuestionList.Add(secondResponseQuestion_P24_New);
        }

        /// <summary>
        /// Every frame this moves the answer boxes and the background, then pauses the idle-hint
        /// timer while the screen is pressed and restarts it on release.
        /// </summary>
        private void Update()
        {
            answerBoxList.ForEach(x => x.UpdateMovement());
            backgroundControllers.ForEach(x => x.UpdateBackground());

            // Touch input takes precedence. While any touch exists, mouse buttons are not checked
            // in that frame.
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    isTouch = true;
                    isMousePress = true;
                    feedbackController.StopTimer();
                }
                else if (Input.GetTouch(0).phase == TouchPhase.Ended && isTouch)
                {
                    feedbackController.StartTimer();
                    isTouch = false;
                    isMousePress = false;
                }
            }
            else if (Input.GetMouseButtonDown(0))
            {
                // Mouse press and release mirror the touch handling, so a release restarts the
                // timer only after a press was seen.
                isMousePress = true;
                feedbackController.StopTimer();
            }
            else if (Input.GetMouseButtonUp(0) && isMousePress)
            {
                feedbackController.StartTimer();
                isMousePress = false;
            }
        }

        /// <summary>
        /// Returns true as soon as any submit area lies within 0.1 world units of the box. An empty
        /// list gives false.
        /// </summary>
        public bool CheckSubmitArea(Transform answerBox, List<Transform> submitAreaList)
        {
            bool result = false;
            foreach (Transform submitArea in submitAreaList)
            {
                var distance = Vector3.Distance(answerBox.transform.position, submitArea.transform.position);
                // The threshold is very small, so the box counts as delivered only when it has
                // been brought close to a submit point.
                if (distance < 0.1)
                {
                    result = true;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Callback set on each answer box in ResetInitialize. A drop away from every submit area
        /// is ignored, and a drop onto one grades the answer and locks all further input for this
        /// question.
        /// </summary>
        private void CheckAnswer(AnswerBox_ChooChooDelivery box)
        {
            if (currentTrain == null)
            {
                Debug.Log("No Train Found");
                return;
            }

            // TerminateTimer is called here rather than StopTimer, because the hint is not needed
            // again once an answer is delivered.
            if (CheckSubmitArea(box.transform, currentTrain.submitArea))
            {
                feedbackController.TerminateTimer();

                foreach (CargoBase_ChooChooDelivery cargo in currentTrain.highLightCargo)
                {
                    cargo.currentLabel.text = box.label.text;
                }

                user_answer = box.label.text;

                // Grading compares strings. A label of "8" matches an expected answer of "8", and
                // the labels come from integers formatted with ToString.
                if (isUseDummyPass)
                {
                    isUserInputCorrect = isDummyCorrect;
                }
                else
                {
                    isUserInputCorrect = user_answer == correct_answer;
                }

                box.gameObject.SetActive(false);

                currentTrain.woodenBox.SetClickable(false);
                currentTrain.metalBox.SetClickable(false);

                // Cargo colliders are disabled only when the wooden box is active, because only
                // then are its cargo items in play.
                if (currentTrain.woodenBox.gameObject.activeSelf)
                {
                    currentTrain.woodenBox.cargoGroup.boxList.ForEach((x) => { x.cargoCollider.enabled = false; });
                }

                // The test checks the exact type, so only a LongTrain_ChooChooDelivery instance
                // has its tail boxes locked as well.
                if (currentTrain.GetType() == typeof(LongTrain_ChooChooDelivery))
                {
                    LongTrain_ChooChooDelivery longTrain = currentTrain as LongTrain_ChooChooDelivery;
                    longTrain.woodenTailBox.SetClickable(false);
                    longTrain.metalTailBox.SetClickable(false);
                }

                // Every answer box is made unclickable so that no second answer can be dropped
                // while the result animations run.
                foreach (AnswerBox_ChooChooDelivery answerBox in answerBoxList)
                {
                    answerBox.SetClickable(false);
                }

                StartCoroutine(RunAnimationOfCheckAnswer());
            }
        }

        /// <summary>
        /// Brings the train to a stop at the end station, easing smoke, wheels, background and box
        /// speed down together, then shows the mathling's reaction before handing over to the
        /// submission coroutine.
        /// </summary>
        private IEnumerator RunAnimationOfCheckAnswer()
        {
            // Difficulties 4 and 5 use the long train, so the mathling is placed further right to
            // clear it.
            if (current_difficulty == 4 || current_difficulty == 5)
            {
                EndStation.mathling.transform.localPosition = new Vector3(100, -204f, 0f);
            }
            else
            {
                EndStation.mathling.transform.localPosition = new Vector3(-125, -204f, 0f);
            }

            EndStation.PlayMathlingFeedback("Idle");

            EndStation.Move();

            currentTrain.SetToEndPos();

            StartCoroutine(currentTrain.RunTrainStop());

            // Eases a factor from 1 to 0 over the train's endDuration. With a duration of 4 s, the
            // factor is about 0.5 after 2 s.
            float elapsedTime = 0;
            float time = currentTrain.endDuration;
            float value = 0;

            // Scroll speed, smoke and wheels are scaled by the same factor each frame, so all of
            // them stop at the same moment.
            while (elapsedTime < time)
            {
                elapsedTime += Time.deltaTime;
                value = Mathf.Lerp(1f, 0, elapsedTime / time);

                currentTrain.PlaySmokeParticle(value);
                currentTrain.PlayWheelAnimation(value);

                backgroundControllers.ForEach(x => x.PlayBackground(value));
                answerBoxList.ForEach(x => x.speedModifier = value);


                yield return null;
            }

            // The reaction uses the result already computed in CheckAnswer and does not grade
            // again.
            if (isUserInputCorrect)
            {
                EndStation.PlayMathlingFeedback("Happy");
                SoundManager_ZapZapMath.Instance.PlaySoundEffect(s_Happy, 1f);
            }
            else
            {
                EndStation.PlayMathlingFeedback("Angry");
                SoundManager_ZapZapMath.Instance.PlaySoundEffect(s_Angry, 1f);
            }

            backgroundControllers.ForEach(x => x.isPlaying = false);

            // A short pause lets the reaction play before scoring starts.
            yield return new WaitForSeconds(0.5f);

            StartCoroutine(RunAnimationOfSubmittingAnswer());
        }

        /// <summary>
        /// Splits on '+' and '-' and returns the first part without '^' when isNumberOnly is set,
        /// or the first part with '^' otherwise. For "4-2^3" the two results are "4" and "2^3".
        /// When no part matches, it returns null; for example "2^3" has no plain-number part.
        /// </summary>
        private string GetNumberAndExponentOrNumberOnly(string question, bool isNumberOnly)
        {
            string[] splittedQuestion = question.Split(delimeters);
            string correctResult = null;

            if (isNumberOnly)
            {
                foreach (string s in splittedQuestion)
                {
                    if (!s.Contains("^"))
                    {
                        correctResult = s;
                        return correctResult;
                    }
                }
            }
            else
            {
                foreach (string s in splittedQuestion)
                {
                    if (s.Contains("^"))
                    {
                        correctResult = s;
                        return correctResult;
                    }
                }
            }

            return correctResult;
        }

        /// <summary>
        /// Returns the first operator from delimeters that occurs in the question, or null when
        /// there is none. For "2^3-4" this is "-".
        /// </summary>
        private string GetOperator(string question)
        {
            foreach(char c in delimeters)
            {
                if (question.Contains(c))
                {
                    return c.ToString();
                }
            }

            return null;
        }

        /// <summary>
        /// Expects a term containing '^'. For "2^3" it returns "2" when getFrontNumber is set and
        /// "3" otherwise. Without a '^', index 1 does not exist.
        /// </summary>
        private string SplitNumberAndExponent(string numberAndExponent, bool getFrontNumber)
        {
            List<string> numberAndExponentResult = new List<string>();

            numberAndExponentResult = numberAndExponent.Split('^').ToList();

            if (getFrontNumber)
            {
                return numberAndExponentResult[0];
            }
            else
            {
                return numberAndExponentResult[1];
            }
        }

        /// <summary>
        /// Random.Range with integers excludes max, so the range is min to max-1. The method keeps
        /// drawing until the value is positive and absent from usedValues.
        /// </summary>
        public int UniqueRandomInt(int min, int max)
        {
            int val = UnityEngine.Random.Range(min, max);
            // The loop ends only when such a value exists. For a correct answer of 2, the range -1
            // to 4 leaves only 1, 3 and 4 as possible distractors.
            while (usedValues.Contains(val) || val <= 0)
            {
                val = UnityEngine.Random.Range(min, max);
            }
            return val;
        }

        /// <summary>
        /// Prepares the scene for the current question. It resets both trains and stations, picks
        /// the train and the hidden part from the difficulty, derives correct_answer, and labels
        /// the answer boxes.
        /// </summary>
        private void ResetInitialize()
        {
            ResponseQuestion_P24_New currentQuestion = GetCurrentQuestion();
            current_question = currentQuestion.question;
            current_answer = currentQuestion.answer;
            // In adaptive learning the level comes from the adaptive manager, which must then have a
            // valid level whenever a question is set up.
            current_difficulty = GetPlayingDifficultyLevel();

            // The zoom is captured before the difficulty branches below zoom in or out.
            zoomPanel.SetCurrentZoom();

            string head = null;
            string number = null;
            string exponentNumber = null;
            string underline = null;
            string exponentNumber2 = null;


            string symbol = "?";

            // These positions and durations widen the layout only when the flag is set at this
            // point.
            if (isWebGLPlatform)
            {
                shortTrain.startPosition = new Vector3(-1770, shortTrain.startPosition.y, shortTrain.startPosition.z);
                shortTrain.endDuration = 4f;

                longTrain.startPosition = new Vector3(-2025, longTrain.startPosition.y, longTrain.startPosition.z);
                longTrain.endDuration = 4f;

                EndStation.stationStartPos = new Vector3(1740, EndStation.stationStartPos.y, EndStation.stationStartPos.z);
                EndStation.stationDuration = 4f;
            }

            shortTrain.Initialize();
            shortTrain.ResetObject();
            shortTrain.SetWheelAnimation();

            longTrain.Initialize();
            longTrain.ResetObject();
            longTrain.SetWheelAnimation();

            StartStation.ResetObject();
            EndStation.ResetObject();

            // The train is cleared so that the difficulty branch below is the only place that
            // picks one.
            currentTrain = null;

            backgroundControllers.ForEach(x =>
            {
                x.PlayBackground(0);
                x.isPlaying = false;
            });

            // Difficulty 1 hides the result. For "2^3", the train shows 2 and 3, and the expected
            // answer is the JSON answer "8".
            if (current_difficulty == 1)
            {
                head = "?";
                number = SplitNumberAndExponent(current_question, true);
                exponentNumber = SplitNumberAndExponent(current_question, false);
                correct_answer = current_answer;

                shortTrain.SetupTrainQuestion(head, number, exponentNumber, true, CargoType.Head);
                currentTrain = shortTrain;

                if (!isWebGLPlatform)
                {
                    zoomPanel.ZoomIn();
                }
            }
            else if (current_difficulty == 2)
            {
                // Difficulty 2 hides the exponent. For "2^3" with answer "8", the expected answer
                // becomes "3".
                head = current_answer;
                number = SplitNumberAndExponent(current_question, true);
                exponentNumber = "?";
                correct_answer = SplitNumberAndExponent(current_question, false);

                shortTrain.SetupTrainQuestion(head, number, exponentNumber, false, CargoType.Body);
                currentTrain = shortTrain;

                if (!isWebGLPlatform)
                {
                    zoomPanel.ZoomIn();
                }
            }
            else if (current_difficulty == 3)
            {
                // Difficulty 3 hides the base. For "2^3" with answer "8", the expected answer
                // becomes "2".
                head = current_answer;
                number = "?";
                exponentNumber = SplitNumberAndExponent(current_question, false);
                correct_answer = SplitNumberAndExponent(current_question, true);

                shortTrain.SetupTrainQuestion(head, number, exponentNumber, true, CargoType.Body);
                currentTrain = shortTrain;

                if (!isWebGLPlatform)
                {
                    zoomPanel.ZoomIn();
                }
            }
            else if (current_difficulty == 4)
            {
                // Difficulties 4 and 5 use two-term questions on the long train. For "2^3+4" the
                // plain number is "4", the power term is "2^3" and the operator is "+". Here the
                // exponent of the power term is hidden, so the expected answer is "3".
                head = current_answer;
                number = GetNumberAndExponentOrNumberOnly(current_question, true);
                string underlineQuestion = GetNumberAndExponentOrNumberOnly(current_question, false);
                underline = SplitNumberAndExponent(underlineQuestion, true);
                exponentNumber2 = "?";
                symbol = GetOperator(current_question);
                correct_answer = SplitNumberAndExponent(underlineQuestion, false);

                LongTrain_ChooChooDelivery longTr = longTrain as LongTrain_ChooChooDelivery;
                longTr.SetupLongTrainQuestion(head, symbol, number, exponentNumber, false, underline, exponentNumber2, false, CargoType.Tail);
                currentTrain = longTr;

                if (!isWebGLPlatform)
                {
                    zoomPanel.ZoomOut();
                }
            }
            else if (current_difficulty == 5)
            {
                // Here the base of the power term is hidden. For "2^3+4" the expected answer is
                // "2", and the exponent 3 stays visible.
                head = current_answer;
                number = GetNumberAndExponentOrNumberOnly(current_question, true);
                string underlineQuestion = GetNumberAndExponentOrNumberOnly(current_question, false);
                underline = "?";
                exponentNumber2 = SplitNumberAndExponent(underlineQuestion, false);
                symbol = GetOperator(current_question);
                correct_answer = SplitNumberAndExponent(underlineQuestion, true);

                LongTrain_ChooChooDelivery longTr = longTrain as LongTrain_ChooChooDelivery;
                longTr.SetupLongTrainQuestion(head, symbol, number, exponentNumber, false, underline, exponentNumber2, true, CargoType.Tail);
                currentTrain = longTr;

                if (!isWebGLPlatform)
                {
                    zoomPanel.ZoomOut();
                }
            }

            // For a difficulty outside 1 to 5, no branch runs and correct_answer keeps its value
            // from the previous question.
            int initialAnswer = int.Parse(correct_answer);

            usedValues.Clear();

            List<int> answerList = new List<int>();

            for (int i = 0; i < answerBoxList.Count; i++)
            {
                if (i == 0)
                {
                    answerList.Add(initialAnswer);
                }
                else
                {
                    // Distractors are drawn near the correct answer. With 8 the draws come from 5
                    // to 10, and 8 itself is excluded because it is already in usedValues.
                    answerList.Add(UniqueRandomInt(initialAnswer - 3, initialAnswer + 3));
                }

                usedValues.Add(answerList[i]);
            }

            // Shuffle from the extension namespace is applied before labelling. The labels are
            // read from usedValues in its resulting order, not from answerList.
            usedValues.Shuffle();

            // The start position is copied so that each question lays the boxes out again from the
            // same base position.
            Vector3 newStartAnswerBoxPosition = answerBoxStartPos;

            if (isWebGLPlatform)
            {
                newStartAnswerBoxPosition.x = 1400;
            }

            for (int i = 0; i < answerBoxList.Count; i++)
            {
                if (isWebGLPlatform)
                {
                    answerBoxList[i].borderToReset = new Vector3(-1500, answerBoxList[i].borderToReset.y, answerBoxList[i].borderToReset.z);
                    answerBoxList[i].sceneLength = 1440;
                }

                answerBoxList[i].gameObject.SetActive(true);
                // The spacing is added before the box is placed, so the first box starts one
                // spacing to the right of the start position.
                newStartAnswerBoxPosition.x += distanceBetweenAnswerBox;
                answerBoxList[i].startPosition = newStartAnswerBoxPosition;
                answerBoxList[i].ResetObject();
                // The callbacks are reassigned every question. The box reports a highlight change
                // or a drop, and this manager handles it against the current train.
                answerBoxList[i].TriggerHighlightCallback = TriggerHighlight;
                answerBoxList[i].SetSelfToCurrentAnswerBoxCallback = CheckAnswer;
                answerBoxList[i].label.text = usedValues[i].ToString();
            }
        }

        /// <summary>
        /// Turns the train's drop-target highlight on or off while a box is dragged. It also marks
        /// the wooden box's cargo group as selected when that box is active.
        /// </summary>
        private void TriggerHighlight(bool enable)
        {

            if (currentTrain != null)
            {
                currentTrain.SetHighlight(enable);

                if (currentTrain.woodenBox.gameObject.activeSelf)
                {
                    currentTrain.woodenBox.cargoGroup.isSelect = enable;
                }
            }
        }

        /// <summary>
        /// Sets up the question, then plays the arrival sequence. Answer boxes start moving only
        /// after the train has moved in, and the adaptive manager is told the question is ready
        /// only at the very end.
        /// </summary>
        private IEnumerator RunAnimationOfInitializingQuestion()
        {
            ResetInitialize();
            StartStation.PlayMathlingFeedback("Idle");

            SoundManager_ZapZapMath.Instance.PlaySoundEffect(s_TrainHorn, 1f);

            // Waits for the full length of the horn clip, so the horn clip must be assigned.
            yield return new WaitForSeconds(s_TrainHorn.length);

            StartStation.PlayMathlingFeedback("Wave");

            currentTrain.PlaySmokeParticle(1);
            // Yielding the train's move-in coroutine keeps the next steps waiting until the train
            // has arrived.
            yield return currentTrain.RunTrainMoveIn();

            StartStation.Move();

            currentTrain.PlayWheelAnimation(1);

            backgroundControllers.ForEach(x =>
            {
                x.isPlaying = true;
                x.PlayBackground(1);
            });

            foreach (AnswerBox_ChooChooDelivery answerBox in answerBoxList)
            {
                answerBox.isUpdateMovement = true;
                answerBox.isMoving = true;
            }

            // The idle-hint timer starts only once the boxes are moving and can be dragged.
            feedbackController.ActivateTimer();

            if (GameSetting.IsAdaptiveLearningMode())
            {
                AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
            }
        }

        /// <summary>
        /// Returns true when the part before the first '+' or '-' holds the power. This is true for
        /// "2^3+4" and false for "4+2^3".
        /// </summary>
        private bool DetermineExponentAtFront(string question)
        {
            string[] splittedQuestion = question.Split(delimeters);

            if (splittedQuestion[0].Contains("^"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Expands a power into repeated operations. "2^3" with "×" gives "2×2×2". An exponent of 0
        /// or less skips the loop and returns null.
        /// </summary>
        private string ConvertWholeNumberExponentIntoEquation(string numberExponent, string operatorSymbol)
        {

            string number = SplitNumberAndExponent(numberExponent, true);
            string exponent = SplitNumberAndExponent(numberExponent, false);
            int exponentInInt = int.Parse(exponent);
            string finalResult = null;

            // The operator is added after every copy except the last, which returns early, so no
            // trailing symbol is left.
            for (int i = 0; i < exponentInInt; i++)
            {
                finalResult += number;
                if (i == exponentInInt - 1)
                {
                    return finalResult;
                }
                finalResult += operatorSymbol;
            }

            return null;
        }

        /// <summary>
        /// Scores the graded answer, plays the result sound and, for a wrong answer, shows the
        /// correct answer with its working. It then records the answer and, in normal mode, moves
        /// on.
        /// </summary>
        private IEnumerator RunAnimationOfSubmittingAnswer()
        {
            bool isAnswerCorrect = false;
            JsonAnswer userAnswer = new JsonAnswer();

            ResponseQuestion_P24_New _currentQuestion = GetCurrentQuestion();


            isAnswerCorrect = isUserInputCorrect;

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

            // Normal mode waits a fixed 1.5 s. Adaptive mode waits until the adaptive feedback
            // animation has finished.
            if (GameSetting.IsNormalGameMode())
            {
                yield return new WaitForSeconds(1.5f);
            }
            else if (GameSetting.IsAdaptiveLearningMode())
            {
                // The do-while always yields at least one frame before it checks the adaptive
                // feedback state.
                do
                {
                    yield return null;
                }
                while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
            }

            // The worked solution is built only for wrong answers. Correct answers go straight to
            // recording.
            if (!isAnswerCorrect)
            {
                string numberWithExponent = GetNumberAndExponentOrNumberOnly(_currentQuestion.question, false);
                string numberOnly = GetNumberAndExponentOrNumberOnly(_currentQuestion.question, true);
                Debug.Log("NUMBERONLY: " + numberOnly);
                string equation = ConvertWholeNumberExponentIntoEquation(numberWithExponent, "×");
                string answer = _currentQuestion.answer;
                string finaleResult;

                string question = _currentQuestion.question;

                foreach (GameObject NumberToyp in questionNumbers)
                {
                    NumberToyp.SetActive(false);
                }

                // A null plain-number part marks a single power such as "2^3". Its panel shows
                // base 2 with exponent 3 and the solution "2×2×2".
                if (numberOnly == null)
                {
                    questionNumbers[0].SetActive(true);

                    UILabel numberLabel = questionNumbers[0].transform.GetChild(0).GetComponent<UILabel>();
                    UILabel exponentLabel = numberLabel.transform.GetChild(0).GetComponent<UILabel>();


                    numberLabel.text = SplitNumberAndExponent(numberWithExponent, true);
                    exponentLabel.text = SplitNumberAndExponent(numberWithExponent, false);

                    solutionLabel.text = equation;
                    
                }
                else
                {
                    // Two-term questions use the second panel layout. Children 0, 1 and 2 must be
                    // the operator, first number and second number, each number with its exponent
                    // label as its first child.
                    questionNumbers[1].SetActive(true);

                    string sympol = GetOperator(_currentQuestion.question);
                    finaleResult = equation;

                    UILabel sympolLabel = questionNumbers[1].transform.GetChild(0).GetComponent<UILabel>();
                    UILabel firstNumberLabel = questionNumbers[1].transform.GetChild(1).GetComponent<UILabel>();
                    UILabel secondNumberLabel = questionNumbers[1].transform.GetChild(2).GetComponent<UILabel>();
                    UILabel firstNumberExponentLabel = firstNumberLabel.transform.GetChild(0).GetComponent<UILabel>();
                    UILabel secondNumberExponentLabel = secondNumberLabel.transform.GetChild(0).GetComponent<UILabel>();

                    sympolLabel.text = sympol;
                    

                    // The terms keep their order from the question, so "2^3+4" shows "2×2×2+4" and
                    // "4+2^3" shows "4+2×2×2". The unused exponent label is cleared.
                    if (DetermineExponentAtFront(_currentQuestion.question))
                    {
                        firstNumberLabel.text = SplitNumberAndExponent(numberWithExponent, true);
                        firstNumberExponentLabel.text = SplitNumberAndExponent(numberWithExponent, false);
                        secondNumberLabel.text = numberOnly;
                        secondNumberExponentLabel.text = string.Empty;
                        finaleResult = equation + sympol + numberOnly;
                    }
                    else
                    {
                        firstNumberLabel.text = numberOnly;
                        firstNumberExponentLabel.text = string.Empty;
                        secondNumberLabel.text = SplitNumberAndExponent(numberWithExponent, true);
                        secondNumberExponentLabel.text = SplitNumberAndExponent(numberWithExponent, false);
                        finaleResult = numberOnly + sympol + equation;
                    }

                    solutionLabel.text = finaleResult;
                }

                answerLabel.text = answer;

                // The panel slides in from x 2000 to the centre, stays for the tween duration plus
                // 2.25 s, then slides out to -2000 before it is hidden.
                corr_Panel.SetActive(true);
                ui_TweenPos.from = new Vector3(2000, 0, 0);
                ui_TweenPos.to = new Vector3(0, 0, 0);
                ui_TweenPos.ResetToBeginning();
                ui_TweenPos.PlayForward();
                yield return new WaitForSeconds(ui_TweenPos.duration + 0.25f);
                yield return new WaitForSeconds(2);
                ui_TweenPos.from = new Vector3(0, 0, 0);
                ui_TweenPos.to = new Vector3(-2000, 0, 0);
                ui_TweenPos.ResetToBeginning();
                ui_TweenPos.PlayForward();
                yield return new WaitForSeconds(ui_TweenPos.duration);
                corr_Panel.SetActive(false);
                
            }

            // The question id and the dropped label are recorded for both correct and wrong
            // answers.
            userAnswer.question_id = _currentQuestion.id;
            userAnswer.answer = user_answer;

            AddUserAnswerIntoList(userAnswer);
            UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);

            // Only normal mode moves on from here. In adaptive mode the next question comes
            // through the callbacks set in SetUpGame.
            if (GameSetting.IsNormalGameMode())
            {
                yield return new WaitForSeconds(0.5f);
                yield return StartCoroutine(UpdateUserScore());
                yield return new WaitForSeconds(0.2f);

                // In accuracy mode a wrong answer resets the correct count and ends the game; all
                // other cases continue with the next question.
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
        /// Loops the drag hint forever. It taps, slides from 700 units below to the origin in 0.5
        /// s, releases and pauses 1 s, and it ends only when the coroutine is stopped.
        /// </summary>
        public IEnumerator RunDragFeedback()
        {
            feedbackController.SetTweenPosition(new Vector3(0, -700, 0), new Vector3(0, 0, 0), 0.5f);

            while (true)
            {
                yield return feedbackController.PlayTap();
                yield return feedbackController.PlayTweenPos();
                yield return feedbackController.PlayRelease();
                yield return new WaitForSeconds(1);
            }
        }

        /// <summary>
        /// Top-level shape of the parsed JSON, with the question payload under data.
        /// </summary>
        public class JsonResponse_P24_New : JsonResponse
        {
            public ResponseData_P24_New data { get; set; }
        }

        /// <summary>
        /// Holds both question layouts: the flat questions list used in normal mode and
        /// all_questions grouped by difficulty for adaptive mode.
        /// </summary>
        public class ResponseData_P24_New : ResponseData
        {
            public List<ResponseQuestion_P24_New> questions { get; set; }
            public List<ResponseData_P24_New_Question> all_questions { get; set; }
        }

        /// <summary>
        /// One difficulty group. Its difficulty string is parsed as an integer key and matched
        /// exactly by GetQuestions.
        /// </summary>
        public class ResponseData_P24_New_Question
        {
            public string difficulty { get; set; }
            public List<ResponseQuestion_P24_New> questions { get; set; }
        }

        /// <summary>
        /// Adds no members. Its id, question, answer and difficulty fields come from
        /// ResponseQuestion.
        /// </summary>
        public class ResponseQuestion_P24_New : ResponseQuestion
        {

        }
    }
}
