/*
 * Runs one snakes-and-ladders round that teaches the mean absolute deviation of a comma-separated
 * data set, in two graded stages. Each question is turned into padded six-slot lists of data
 * values and their distances from the mean, and these line up by index with the ladders, dice and
 * pawns. Control moves through callbacks wired in OnStart. Drawing the mean line moves the snake,
 * and the snake's arrival brings in the dice. The first dice tap shows the small device, whose
 * submit grades the mean line and the dice distances; a pass moves the pawns and shows the big
 * device, whose submit grades the final deviation. Both stages end in
 * RunAnimationOfSubmittingAnswer, which records a text report and, in normal mode, updates the
 * score and moves on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using System.Linq;

namespace SnakesAndLadders.Manager
{
    public class GameManager_SnakesAndLadders : GameManager_ZapZapMath
    {
        [Header("Pawn")]
        public Transform pawnGroup;
        /// <summary>
        /// Filled in OnStart from pawnGroup's children, including inactive ones. Its indices must
        /// match the ladder, dice and padded slot indices, because ResetInitialize and both stage
        /// checks address all of these lists with the same i.
        /// </summary>
        public List<Pawn_SnakesAndLadders> pawnList;

        [Header("Snake")]
        public Snake_SnakesAndLadders snake;

        [Header("Ladder")]
        public Transform ladderGroup;
        /// <summary>
        /// Filled in OnStart from ladderGroup's children; the ladder at index i is set up with the
        /// padded data value in slot i.
        /// </summary>
        public List<Ladder_SnakesAndLadders> ladderList;

        [Header("Dice")]
        public TweenPosition diceGroupTween;
        public Vector3 diceGroupStart;
        public Vector3 diceGroupEnd;
        public float diceGroupDuration;
        public Transform diceGroup;
        /// <summary>
        /// Read in list order at first-stage submit, so dice i answers padded distance slot i.
        /// </summary>
        public List<Dice_SnakesAndLadders> diceList;
        /// <summary>
        /// Counts dice taps since the last ResetInitialize; only the first tap of a question shows
        /// the small device.
        /// </summary>
        public int numberTapOnDice;

        [Header("Drag Area")]
        public DragArea_SnakesAndLadders dragArea;

        [Header("Instruction Bubble")]
        public Bubble_SnakesAndLadders speechBubble;

        [Header("Big Answer Device")]
        public BigDevice_SnakesAndLadders bigDevice;

        [Header("Small Answer Device")]
        public SmallDevice_SnakesAndLadders smallDevice;

        #region Variable

        /// <summary>
        /// Set by DeserializeObjectFromJson; every question lookup outside tutorial status reads
        /// from it.
        /// </summary>
        private JsonResponse_P70_New questionData;

        [Header("Question Variable")]
        public string current_difficulty;
        public string current_answer1;
        public string current_answer2;
        public string current_question;

        /// <summary>
        /// The question string split on commas, one entry per data value. A count of 4, 5 or 6
        /// selects the padding and which slots are active.
        /// </summary>
        public List<string> current_range;
        /// <summary>
        /// current_range padded to six slots with "0": 4 values get a zero at both ends, 5 get one
        /// at the end, and 6 get none. For example, "2,4,6,8" becomes 0,2,4,6,8,0.
        /// </summary>
        public List<string> current_custom_range;
        /// <summary>
        /// Each dice number as text, in diceList order, captured at first-stage submit.
        /// </summary>
        public List<string> submitDiceNumber;

        /// <summary>
        /// Distance of each data value from the mean, padded the same way as current_custom_range.
        /// With mean 5 and data 2,4,6,8 it holds 0,3,1,1,3,0.
        /// </summary>
        public List<string> calculatedSteps;

        /// <summary>
        /// The expected mean parsed from answer1, passed to the drag area every frame.
        /// </summary>
        public int currentMean;
        /// <summary>
        /// Written by the drag area through its ref parameter each frame. At first-stage submit its
        /// text must equal answer1 for the mean to count as right.
        /// </summary>
        public int currentLineIndex;

        /// <summary>
        /// Written by the first-stage and second-stage checks, and the answer counts as correct
        /// only if both are true. ResetInitialize does not clear them, so each keeps its last value
        /// until its check runs again.
        /// </summary>
        public bool isFirstStagePass;
        public bool isSecondStagePass;

        /// <summary>
        /// Text copies of the player's inputs. They are cleared per question and joined into the
        /// answer report.
        /// </summary>
        public string userFirstAnswer;
        public string userSecondAnswer;
        public string userMeanAnswer;

        /// <summary>
        /// When DummyPass is on, the stage results are replaced by isDummyFirstPass and
        /// isDummySecondPass instead of the real checks.
        /// </summary>
        [Header("Dummy input")]
        public bool DummyPass;
        public bool isDummyFirstPass;
        public bool isDummySecondPass;

        /// <summary>
        /// When set, ResetInitialize reads the question, answers and difficulty from the dummy_
        /// fields rather than from the current question.
        /// </summary>
        public bool useDummyQuestion;
        public string dummy_answer1;
        public string dummy_answer2;
        public string dummy_question;
        public string dummy_difficulty;

        /// <summary>
        /// Built by GenerateDummyQuestions and read only in tutorial status.
        /// </summary>
        private List<ResponseQuestion_P70_New> dummyQuestionList;

        /// <summary>
        /// Track whether a press was seen, so that a release restarts the hint timer only after a
        /// matching press.
        /// </summary>
        private bool isTouch;
        private bool isMousePress;

        #endregion Variable

        #region Sound

        [Header("Feedback")]
        public PremotionFeedbackController FeedbackController;
        /// <summary>
        /// Idle time given to FeedbackController before the drag hint animation plays.
        /// </summary>
        public float timeToTriggerFeedback;

        [Header("Sound")]
        public AudioClip s_happy;
        public AudioClip s_angry;

        #endregion Sound

        #region Feedback

        [Header("Correct Answer Feedback")]
        public CorrectAnswerDisplay correctAnsDisplay;
        /// <summary>
        /// Cached in OnStart from correctAnsDisplay and used to slide the correction panel in and
        /// out after a wrong answer.
        /// </summary>
        private GameObject corr_Panel;
        private TweenPosition ui_TweenPos;

        public UILabel correctQuestionLabel;

        public FirstStageCorrectAnswer_SnakesAndLadders firstStageCorrectAnswer;
        public SecondStageCorrectAnswer_SnakesAndLadders secondStageCorrectAnswer;
        #endregion Feedback

        #region VO
        [Header("Voice Over")]
        public VoiceOverAssetBundleHandler gameVoiceOverHandler;
        public VoiceOverAssetBundleHandler numberVoiceOverHandler;
        public NumberStatementVoiceOver numberStatementVO;
        private VoiceOverAssetBundleHandler.AudioClipData questionAudioClipData;
        #endregion VO

        #region Response Data For Json

        /// <summary>
        /// Parses the whole question payload. In adaptive mode it also registers the data with the
        /// adaptive manager when online and reports how many questions each difficulty holds.
        /// Difficulty strings must parse as integers, and a repeated difficulty makes
        /// Dictionary.Add throw.
        /// </summary>
        protected override void DeserializeObjectFromJson(string jsonString)
        {
            questionData = JsonConvert.DeserializeObject<JsonResponse_P70_New>(jsonString);
            if (GameSetting.IsAdaptiveLearningMode())
            {
                if (AdaptiveLearningManager.Instance.GetIsOnline() == true)
                {
                    AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
                }

                Dictionary<int, int> dict = new Dictionary<int, int>();
                int length = questionData.data.all_questions.Count;
                for (int i = 0; i < length; i++)
                {
                    dict.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
                }
                AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(dict);
            }
        }

        /// <summary>
        /// Linear search for the first group whose difficulty string matches exactly; returns null
        /// when none matches.
        /// </summary>
        List<ResponseQuestion_P70_New> GetQuestions(string difficulty)
        {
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

        protected override ResponseData GetQuestionResponseData()
        {
            return questionData.data;
        }

        /// <summary>
        /// Falls back to an empty question when neither mode applies or dummy data is enabled
        /// outside the tutorial status.
        /// </summary>
        protected ResponseQuestion_P70_New GetCurrentQuestion()
        {
            // Tutorial status always reads the dummy list, whatever useDummyData says.
            if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
            {
                if (useDummyData == false)
                {
                    if (GameSetting.IsNormalGameMode())
                    {
                        return questionData.data.questions[GetCurrentQuestionIndex()];
                    }
                    else if (GameSetting.IsAdaptiveLearningMode())
                    {
                        // Adaptive mode picks the question by the manager's current difficulty and
                        // by the index within that difficulty's list.
                        int difficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                        List<ResponseQuestion_P70_New> questions = GetQuestions(difficulty.ToString());
                        int index = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                        return questions[index];
                    }
                }
            }
            else
            {
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }

            return new ResponseQuestion_P70_New();
        }

        #endregion Response Data For Json

        /// <summary>
        /// Wires the per-question pipeline once. Line results from the drag area go to the snake,
        /// the snake's arrival and draw readiness come back here, and each device's submit calls
        /// the matching stage handler. The ladder group stays hidden until ResetInitialize shows
        /// it.
        /// </summary>
        protected override void OnStart()
        {
            SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();

            GetSoundManager().SetBackgroundMusicVolume(0.65f, false, 0.3f);
            GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);

            ladderGroup.gameObject.SetActive(false);

            // AddRange appends, so any entries already assigned in the inspector stay ahead of the
            // found children and shift the slot indices.
            pawnList.AddRange(pawnGroup.GetComponentsInChildren<Pawn_SnakesAndLadders>(true));
            ladderList.AddRange(ladderGroup.GetComponentsInChildren<Ladder_SnakesAndLadders>(true));
            diceList.AddRange(diceGroup.GetComponentsInChildren<Dice_SnakesAndLadders>(true));

            ladderList.ForEach(x => x.Initialize());

            // Dice stay unclickable until the snake has moved in and RunAfterSnakeAnimation
            // enables them.
            diceList.ForEach(x => x.SetClickable(false));

            dragArea.FinishDrawLineCallback = snake.Move;
            dragArea.FinishDrawLineFailedCallback = snake.MoveFail;
            snake.FinishMoveCallback = AfterSnakeMoveIn;
            snake.AbleToDrawCallback = AbleToDraw;

            snake.StartCorrectMoveCallback = FeedbackController.TerminateTimer;

            speechBubble.Initialize();
            smallDevice.Initialize();
            bigDevice.Initialize();

            smallDevice.SubmitAnswerCallback = SubmitFirstStage;
            bigDevice.SubmitAnswerCallback = SubmitSecondStage;

            corr_Panel = correctAnsDisplay.panel.gameObject;
            ui_TweenPos = correctAnsDisplay.UI.GetComponent<TweenPosition>();

            pawnList.ForEach(x => x.SetupOnStart());

            FeedbackController.Initialize();
            // The hint animation is RunDragFeedback, which loops until its coroutine is stopped.
            FeedbackController.SetAnimationFeedback(RunDragFeedback);
            FeedbackController.SetDurationToTriggerFeedback(timeToTriggerFeedback);

        }

        /// <summary>
        /// The snake calls this to let the player draw a line again.
        /// </summary>
        void AbleToDraw()
        {
            dragArea.isEnableDraw = true;
        }

        /// <summary>
        /// Moves the snake's start and failure positions further left, sets a 2-second move, and
        /// gives every pawn five more steps before it reaches the board.
        /// </summary>
        void WEBGLSetup()
        {
            var pos = snake.transform.localPosition;
            pos.x = -1300;

            snake.startX = -1300;
            snake.endXFail = -1120;
            snake.duration = 2f;
            snake.transform.localPosition = pos;

            pawnList.ForEach(x => x.stepsBeforeStepOnBoard += 5);
        }

        /// <summary>
        /// In adaptive mode, both a new question and a replay run the full InitializeQuestion
        /// animation.
        /// </summary>
        protected override void SetUpGame()
        {
            if (GameSetting.IsAdaptiveLearningMode())
            {
                var ada_learning_manager = AdaptiveLearningManager.Instance;
                ada_learning_manager.onQuestionInitialized = this.InitializeQuestion;
                ada_learning_manager.onQuestionReplayed = this.InitializeQuestion;
            }
        }

        protected override void OnJsonDataDeserialized()
        {
            ;
        }

        protected override void OnGameStarted()
        {
            InitializeQuestion();
        }

        protected override void OnGameEnded()
        {
            ;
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
            ;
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
        /// Builds two fixed tutorial questions; only id, question, answer and difficulty are set on
        /// them.
        /// </summary>
        protected override void GenerateDummyQuestions()
        {
            dummyQuestionList = new List<ResponseQuestion_P70_New>();

            var dummyQuestion1 = new ResponseQuestion_P70_New();

            dummyQuestion1.id = "1";
            dummyQuestion1.question = "1";
            dummyQuestion1.answer = "1";
            dummyQuestion1.difficulty = "1";
            dummyQuestionList.Add(dummyQuestion1);

            var dummyQuestion2 = new ResponseQuestion_P70_New();

            dummyQuestion2.id = "2";
            dummyQuestion2.question = "1";
            dummyQuestion2.answer = "1";
            dummyQuestion2.difficulty = "1";
            dummyQuestionList.Add(dummyQuestion2);
        }

        // Update is called once per frame
        void Update()
        {
            // Runs every frame: the drag area reads currentMean and writes the chosen line index
            // back into currentLineIndex.
            dragArea.DragAndDraw(ref currentLineIndex, currentMean);
            // Touch takes precedence, and mouse events are checked only when no touch is present.
            // A press pauses the hint timer, and a release after a seen press restarts it.
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    isTouch = isMousePress = true;
                    FeedbackController.StopTimer();
                  
                }
                else if (Input.GetTouch(0).phase == TouchPhase.Ended && isTouch)
                {
                    FeedbackController.StartTimer();
                    isTouch = isMousePress = false;
                }
            }
            else if (Input.GetMouseButtonDown(0))
            {
                isMousePress = true;
                FeedbackController.StopTimer();
            }
            else if (Input.GetMouseButtonUp(0) && isMousePress)
            {
                FeedbackController.StartTimer();
                isMousePress = false;
            }
        }

        /// <summary>
        /// Rebuilds all per-question state and scene objects from the current question. answer1 and
        /// every comma-separated value must parse as integers, or int.Parse throws. Only data sets
        /// of 4, 5 or 6 values get distances and active slots; any other count leaves both padded
        /// lists empty and shows no ladder, dice or pawn.
        /// </summary>
        void ResetInitialize()
        {
            var question = GetCurrentQuestion();

            //Variable question
            if (useDummyQuestion)
            {
                current_question = dummy_question;
                current_answer1 = dummy_answer1;
                current_answer2 = dummy_answer2;
                current_difficulty = dummy_difficulty;
            }
            else
            {
                current_question = question.question;
                current_answer1 = question.answer1;
                current_answer2 = question.answer2;
                current_difficulty = GetPlayingDifficulty();
            }

            //Reset variable
            userMeanAnswer = string.Empty;
            userFirstAnswer = string.Empty;
            userSecondAnswer = string.Empty;
            currentMean = int.Parse(current_answer1);

            current_range = new List<string>();
            current_range.AddRange(current_question.Split(','));

            current_custom_range = new List<string>();

            //LadderGroup
            ladderGroup.gameObject.SetActive(true);
            // All ladders are hidden first, and only the slots this question uses are re-enabled
            // below.
            ladderList.ToList().ForEach(x => x.gameObject.SetActive(false));

            //DiceGroup Animation TweenPosition
            diceGroupTween.ResetToBeginning();
            diceGroupTween.transform.localPosition = diceGroupStart;
            diceGroupTween.from = diceGroupStart;
            diceGroupTween.to = diceGroupEnd;
            diceGroupTween.duration = diceGroupDuration;
            numberTapOnDice = 0;

            diceList.ForEach(x => x.ResetDice());
            // Assigning the callback replaces any earlier one, so repeated questions do not stack
            // handlers.
            diceList.ToList().ForEach(x => { x.gameObject.SetActive(false); x.FirstTimeClickCallback = null; x.FirstTimeClickCallback = ClickOnDiceOnce; });

            snake.ResetSnake();
            pawnList.ForEach(x => { x.gameObject.SetActive(false); x.ResetPawn(); });

            speechBubble.ResetBubble();
            string label = GameSetting.GetLocalizedString("Draw a line to indicate the mean");
            speechBubble.SetLabel(label);

            smallDevice.ResetDevice();
            bigDevice.ResetDevice();

            calculatedSteps = new List<string>();

            // Distances are absolute differences from the mean, found with two branches. With mean
            // 5 and data 2,4,6,8 this gives 3,1,1,3, which is then padded to 0,3,1,1,3,0.
            if (current_range.Count == 4)
            {
                int mean = int.Parse(current_answer1);
                for (int i = 0; i < current_range.Count; i++)
                {
                    int step = 0;
                    int dataValue = int.Parse(current_range[i]);

                    if (mean >= dataValue) step = mean - dataValue;
                    else step = dataValue - mean;

                    calculatedSteps.Add(step.ToString());
                }

                // Four values are centred in the six slots, so a zero goes in front and another at
                // the end.
                calculatedSteps.Insert(0, "0");
                calculatedSteps.Insert(calculatedSteps.Count, "0");
            }
            else if (current_range.Count == 5)
            {
                int mean = int.Parse(current_answer1);

                for (int i = 0; i < current_range.Count; i++)
                {
                    int step = 0;
                    int dataValue = int.Parse(current_range[i]);

                    if (mean >= dataValue) step = mean - dataValue;
                    else step = dataValue - mean;

                    calculatedSteps.Add(step.ToString());
                }

                // Five values fill the first five slots, followed by one trailing zero.
                calculatedSteps.Insert(calculatedSteps.Count, "0");
            }
            else if (current_range.Count == 6)
            {
                int mean = int.Parse(current_answer1);

                for (int i = 0; i < current_range.Count; i++)
                {
                    int step = 0;
                    int dataValue = int.Parse(current_range[i]);

                    if (mean >= dataValue) step = mean - dataValue;
                    else step = dataValue - mean;

                    calculatedSteps.Add(step.ToString());
                }
            }

            if (current_range.Count == 4)
            {
                current_custom_range.AddRange(current_range);
                current_custom_range.Insert(0, "0");
                current_custom_range.Insert(current_custom_range.Count, "0");

                // For four values only slots 1 to Count-2 are used, and the outer ladder, dice and
                // pawn stay hidden. Slot i's ladder is set up with padded value i, so with
                // 0,2,4,6,8,0 ladder 1 gets 2.
                for (int i = 1; i < (ladderList.Count - 1); i++)
                {
                    ladderList[i].gameObject.SetActive(true);
                    ladderList[i].SetupLadder(int.Parse(current_custom_range[i]));
                    diceList[i].gameObject.SetActive(true);
                    pawnList[i].gameObject.SetActive(true);
                }
            }
            else if (current_range.Count == 5)
            {
                current_custom_range.AddRange(current_range);
                current_custom_range.Insert(current_custom_range.Count, "0");

                // Five values use every slot except the last.
                for (int i = 0; i < (ladderList.Count - 1); i++)
                {
                    ladderList[i].gameObject.SetActive(true);
                    ladderList[i].SetupLadder(int.Parse(current_custom_range[i]));
                    diceList[i].gameObject.SetActive(true);
                    pawnList[i].gameObject.SetActive(true);
                }
            }
            else if (current_range.Count == 6)
            {
                current_custom_range.AddRange(current_range);

                // Six values use every ladder, so current_custom_range needs at least
                // ladderList.Count entries here.
                for (int i = 0; i < ladderList.Count; i++)
                {
                    ladderList[i].gameObject.SetActive(true);
                    ladderList[i].SetupLadder(int.Parse(current_custom_range[i]));
                    diceList[i].gameObject.SetActive(true);
                    pawnList[i].gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Resets the board and waits for the instruction bubble to show. It then opens drawing and
        /// starts the idle hint timer, and only after that is an adaptive question reported ready.
        /// </summary>
        IEnumerator RunAnimationOfInitializingQuestion()
        {
            ResetInitialize();

            yield return speechBubble.RunShowBubble();

            dragArea.isEnableDraw = true;
            FeedbackController.ActivateTimer();

            //Enable UI for play again or next question from btns.
            if (GameSetting.IsAdaptiveLearningMode())
            {
                AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
            }
        }


        /// <summary>
        /// Every dice calls this on its first click. Because the counter is shared, only the first
        /// click of the whole question hides the bubble and shows the small device.
        /// </summary>
        void ClickOnDiceOnce()
        {
            numberTapOnDice++;
            if (numberTapOnDice == 1)
            {
                StartCoroutine(RunAfterClickOnEveryDice());
            }
        }

        IEnumerator RunAfterClickOnEveryDice()
        {
            yield return speechBubble.RunHideBubble();

            yield return smallDevice.RunShowDevice();
        }

        void AfterSnakeMoveIn()
        {
            StartCoroutine(RunAfterSnakeAnimation());
        }

        /// <summary>
        /// Runs after the snake finishes moving in: it hides the draw instruction, slides the dice
        /// group in and waits the tween's duration, shows the roll instruction, then makes the dice
        /// clickable.
        /// </summary>
        IEnumerator RunAfterSnakeAnimation()
        {
            yield return speechBubble.RunHideBubble();

            diceGroupTween.PlayForward();
            yield return new WaitForSeconds(diceGroupTween.duration);

            string localizeText = GameSetting.GetLocalizedString("Roll the dice to find the distance of each data from the mean");
            speechBubble.SetLabel(localizeText);
            yield return speechBubble.RunShowBubble();

            diceList.ForEach(x => x.SetClickable(true));
        }

        void SubmitFirstStage()
        {
            StartCoroutine(RunFirstStageSubmission());
        }

        /// <summary>
        /// Grades the first stage, which covers the mean line and the distance on every dice. On
        /// failure it skips the pawns and the big device and goes straight to submission. On
        /// success it walks the active pawns onto the board, moves each up or down by its distance,
        /// slides the dice away and shows the big device.
        /// </summary>
        IEnumerator RunFirstStageSubmission()
        {
            submitDiceNumber = new List<string>();
            // Dice are read in diceList order and locked, with their bubbles hidden, before
            // grading.
            diceList.ForEach(x => { submitDiceNumber.Add(x.DiceNumber.ToString()); x.SetClickable(false); x.SetBubble(false); });

            var height = dragArea.line.transform.localPosition.y;

            // Every pawn gets the drawn line's height and starts from index 0.
            pawnList.ForEach(x => { x.heightPosition = height; x.PawnIndex = 0; });

            // The wait for pawn movement comes from the first pawn's step duration times its total
            // steps, and this one wait covers all pawns.
            var pawnDuration = pawnList[0].stepDuration * (pawnList[0].steps + pawnList[0].stepsBeforeStepOnBoard);

            yield return smallDevice.RunHideDevice();

            var checkDiceAnswer = false;
            var checkMeanAnswer = false;

            // The mean counts as correct only if the line index text exactly equals answer1.
            checkMeanAnswer = currentLineIndex.ToString() == current_answer1;
            userMeanAnswer = currentLineIndex.ToString();

            userFirstAnswer = string.Empty;

            int start = 0, end = 0;

            // start and end pick only the active slots for the report text. With six dice that is
            // slots 1 to 4 for four values, 0 to 4 for five, and 0 to 5 for six.
            if (current_range.Count == 4)
            {
                start = 1; end = submitDiceNumber.Count - 1;
            }
            else if (current_range.Count == 5)
            {
                start = 0; end = submitDiceNumber.Count - 1;
            }
            else if (current_range.Count == 6)
            {
                start = 0; end = submitDiceNumber.Count;
            }

            // Builds a comma-separated list; for example, dice 3,1,1,3 in slots 1 to 4 give
            // "3,1,1,3".
            for (int i = start; i < end; i++)
            {
                if (string.IsNullOrEmpty(submitDiceNumber[i]) == false)
                {
                    userFirstAnswer += string.Format("{0}", submitDiceNumber[i]);
                    if (i < end - 1) userFirstAnswer += ",";
                }
            }

            // Every dice, padding slots included, must equal calculatedSteps at the same index.
            // The loop stops at the first mismatch, so checkDiceAnswer ends true only if all
            // match, and it stays false when there are no dice.
            for (int i = 0; i < submitDiceNumber.Count; i++)
            {
                checkDiceAnswer = (submitDiceNumber[i] == calculatedSteps[i]);
                if (checkDiceAnswer == false) break;
            }

            isFirstStagePass = checkDiceAnswer && checkMeanAnswer;

            if (DummyPass)
            {
                isFirstStagePass = isDummyFirstPass;
            }

            // A wrong first stage skips the second: the snake reacts and the answer is submitted
            // directly.
            if (isFirstStagePass == false)
            {
                snake.Angry();

                SoundManager_ZapZapMath.Instance.PlaySoundEffect(s_angry);
                StartCoroutine(RunAnimationOfSubmittingAnswer());
                yield break;
            }

            // Only the pawns of active slots walk on, using the same index ranges as the ladder
            // setup.
            if (current_range.Count == 4)
            {
                for (int i = 1; i < pawnList.Count - 1; i++)
                {
                    StartCoroutine(pawnList[i].RunMove());
                }
            }
            else if (current_range.Count == 5)
            {
                for (int i = 0; i < pawnList.Count - 1; i++)
                {
                    StartCoroutine(pawnList[i].RunMove());
                }
            }
            else if (current_range.Count == 6)
            {
                for (int i = 0; i < pawnList.Count; i++)
                {
                    StartCoroutine(pawnList[i].RunMove());
                }
            }

            // Waits for the walk plus one more second before the climb.
            yield return new WaitForSeconds(pawnDuration);
            yield return new WaitForSeconds(1f);

            // Each slot's pawn moves by its distance: up when its padded value is at least the
            // mean, down otherwise. With mean 5, value 8 climbs 3 and value 2 goes down 3. The
            // loop covers every padded slot, so padding zeros go through the same test.
            for (int i = 0; i < calculatedSteps.Count; i++)
            {
                var currentValue = int.Parse(current_answer1);
                var inputValue = int.Parse(current_custom_range[i]);

                pawnList[i].climbStep = int.Parse(calculatedSteps[i]);

                if (inputValue >= currentValue)
                {
                    StartCoroutine(pawnList[i].RunGoUp());
                }
                else
                {
                    StartCoroutine(pawnList[i].RunGoDown());
                }
            }

            yield return new WaitForSeconds(1f);

            // The dice tween is reset to start at diceGroupEnd and played in reverse, and the big
            // device waits the tween's duration before showing.
            diceGroupTween.ResetToBeginning();
            diceGroupTween.transform.localPosition = diceGroupEnd;
            diceGroupTween.from = diceGroupEnd;
            diceGroupTween.to = diceGroupStart;
            diceGroupTween.duration = diceGroupDuration;
            diceGroupTween.PlayReverse();

            yield return new WaitForSeconds(diceGroupTween.duration);
            yield return bigDevice.RunShowDevice();
        }

        void SubmitSecondStage()
        {
            StartCoroutine(RunSubmitSecondStage());
        }

        /// <summary>
        /// Grades the final answer by comparing the big device's value text with answer2. It then
        /// hides the device, plays pawn and snake reactions with a sound, waits 1.5 seconds and
        /// submits.
        /// </summary>
        IEnumerator RunSubmitSecondStage()
        {
            userSecondAnswer = string.Empty;
            userSecondAnswer = bigDevice.currentValue.ToString();

            if (DummyPass)
            {
                isSecondStagePass = isDummySecondPass;
            }
            else isSecondStagePass = bigDevice.currentValue.ToString() == current_answer2;

            yield return bigDevice.RunHideDevice();

            if (isSecondStagePass)
            {
                pawnList.ForEach(x => x.Happy());

                snake.Happy();

                SoundManager_ZapZapMath.Instance.PlaySoundEffect(s_happy);
            }
            else
            {
                pawnList.ForEach(x => x.Angry());

                snake.Angry();

                SoundManager_ZapZapMath.Instance.PlaySoundEffect(s_angry);
            }

            yield return new WaitForSeconds(1.5f);

            StartCoroutine(RunAnimationOfSubmittingAnswer());
        }

        /// <summary>
        /// Shared end of both stages; the answer is correct only if both stage flags are true. A
        /// wrong answer slides in a correction for the failed stage, holds it, then slides it out.
        /// A report of the player's answers is then recorded, and in normal mode only, the score
        /// updates and the game either ends or continues.
        /// </summary>
        IEnumerator RunAnimationOfSubmittingAnswer()
        {
            bool isAnswerCorrect = false;
            JsonAnswer userAnswer = new JsonAnswer();
            var _currentQuestion = GetCurrentQuestion();

            isAnswerCorrect = isFirstStagePass && isSecondStagePass;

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

            // Normal mode waits a fixed 1.5 seconds, while adaptive mode polls every frame until
            // the adaptive feedback animation stops.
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


            if (isAnswerCorrect == false)
            {
                corr_Panel.SetActive(true);

                firstStageCorrectAnswer.gameObject.SetActive(false);
                secondStageCorrectAnswer.gameObject.SetActive(false);

                // The first stage is corrected if it failed, otherwise the second. The correction
                // receives the padded distances and the data count.
                if (isFirstStagePass == false)
                {
                    firstStageCorrectAnswer.gameObject.SetActive(true);
                    correctQuestionLabel.text = string.Format(GameSetting.GetLocalizedString("Mean") + " = " + current_answer1);
                    firstStageCorrectAnswer.Setup(calculatedSteps.ToArray(), current_range.Count);
                }
                else
                {
                    correctQuestionLabel.text = GameSetting.GetLocalizedString("Find the Mean Absolute Deviation");
                    secondStageCorrectAnswer.gameObject.SetActive(true);
                    secondStageCorrectAnswer.Setup(calculatedSteps.ToArray(), current_range.Count, current_answer2);
                }
               
                // The panel slides in from x 2000 to 0 and stays for its duration plus 2.25
                // seconds. It then slides out to -2000 before being hidden.
                ui_TweenPos.from = new Vector3(2000, 0, 0);
                ui_TweenPos.to = new Vector3(0, 0, 0);
                ui_TweenPos.ResetToBeginning();
                ui_TweenPos.PlayForward();

                yield return new WaitForSeconds(ui_TweenPos.duration + 0.25f);
                yield return new WaitForSeconds(2f);

                ui_TweenPos.from = new Vector3(0, 0, 0);
                ui_TweenPos.to = new Vector3(-2000, 0, 0);
                ui_TweenPos.ResetToBeginning();
                ui_TweenPos.PlayForward();

                yield return new WaitForSeconds(ui_TweenPos.duration + 0);

                corr_Panel.SetActive(false);
            }

            userAnswer.question_id = _currentQuestion.id;

            // The report lists the mean, the distances and the deviation as text. The deviation
            // part is added only when the first stage passed, because otherwise the second stage
            // is never played.
            string _FirstStage = string.Format("First Stage -\nMean : {0}\n",
                userMeanAnswer);
            string _SecondStage = string.Format("Second stage -\nThe differences between the range({0}) and the mean ({1}) are {2}\n",
                current_question, userMeanAnswer, userFirstAnswer);
            string _ThirdStage = string.Format("Third stage -\nMean Absolute deviation: {0}\n",
                    userSecondAnswer);

            string pushAnswer = string.Empty;
            if (isFirstStagePass)
            {
                pushAnswer = _FirstStage +
                             _SecondStage +
                             _ThirdStage;
            }
            else
            {
                pushAnswer = _FirstStage +
                             _SecondStage;
            }
            userAnswer.answer = pushAnswer;

            Debug.Log("CHECK USER ANSWER: " + userAnswer.answer);

            AddUserAnswerIntoList(userAnswer);
            UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);

            // In adaptive mode nothing more happens here after the report is recorded.
            if (GameSetting.IsNormalGameMode())
            {
                yield return new WaitForSeconds(0.5f);
                yield return StartCoroutine(UpdateUserScore());
                yield return new WaitForSeconds(0.2f);

                // In accuracy mode one wrong answer ends the game and clears the correct count.
                if (isAnswerCorrect == false && gameTypeID == GameSetting.GameTypeID.ACCURACY)
                {
                    ResetUserCorrectCount();
                    EndGame();
                    yield break;
                }

                NextQuestion();
            }
        }

        /// <summary>
        /// Hint animation that sets a tween from (-450, 30) to (400, 30) over 0.5 seconds, then
        /// repeats tap, move, release and a one-second pause. The loop has no exit, so it ends only
        /// when its coroutine is stopped.
        /// </summary>
        public IEnumerator RunDragFeedback()
        {
            FeedbackController.SetTweenPosition(new Vector3(-450f, 30f, 0), new Vector3(400, 30), 0.5f);
            while (true)
            {
                yield return FeedbackController.PlayTap();
                yield return FeedbackController.PlayTweenPos();
                yield return FeedbackController.PlayRelease();
                yield return new WaitForSeconds(1);
            }
        }
        #region JSON Datas
        /// <summary>
        /// Payload shapes read by Newtonsoft.Json. questions is the flat list used in normal mode,
        /// and all_questions groups questions by difficulty for adaptive mode.
        /// </summary>
        [System.Serializable]
        public class JsonResponse_P70_New : JsonResponse
        {
            public ResponseData_P70_New data { get; set; }
        }

        [System.Serializable]
        public class ResponseData_P70_New : ResponseData
        {
            public List<ResponseQuestion_P70_New> questions { get; set; }
            public List<ResponseData_P70_New_Question> all_questions { get; set; }
        }

        [System.Serializable]
        public class ResponseData_P70_New_Question
        {
            public string difficulty { get; set; }
            public List<ResponseQuestion_P70_New> questions { get; set; }
        }

        [System.Serializable]
        public class ResponseQuestion_P70_New : ResponseQuestion
        {
            public string answer1 { get; set; }
            public string answer2 { get; set; }
        }

        #endregion JSON Datas
    }
}
