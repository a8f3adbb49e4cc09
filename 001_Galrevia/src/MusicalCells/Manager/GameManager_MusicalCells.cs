/*
 * Runs a musical-cells arithmetic minigame: it reads question JSON, sets up one of four answer
 * layouts by difficulty, animates each question in and the result out, and records the player's
 * answer. DeserializeObjectFromJson fills questionData, and GetCurrentQuestion reads from it, from
 * the adaptive manager's per-difficulty lists, or from the tutorial dummy list. InitializeQuestion
 * starts RunAnimationOfInitializingQuestion, which calls ResetInitialize to pick currentType.
 * CheckUserAnswer grades through currentType and starts RunAnimationOfSubmittingAnswer, which
 * plays feedback, logs the answer and, in normal mode, advances or ends the game. Update and
 * RunSwitchFeedback drive the idle hint shown by FeedbackController.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using Newtonsoft.Json;
using TMPro;
using UnityEngine.UI;

namespace MusicalCells.Manager {
    /// <summary>
    /// Game-specific manager that supplies the base class's lifecycle overrides; the shared fields
    /// current_Difficulty, currentType and optionArr link question setup, answer checking and the
    /// hint animation.
    /// </summary>
    public class GameManager_MusicalCells : GameManager_ZapZapMath {
        /// <summary>
        /// Top-level JSON shape for this game, whose data holds both a flat question list and
        /// questions grouped by difficulty.
        /// </summary>
        public class JsonResponse_P74_New : JsonResponse {
            public ResponseData_P74_New data { get; set; }
        }

        /// <summary>
        /// questions is read in normal mode by question index; all_questions is read in adaptive
        /// mode through GetQuestions.
        /// </summary>
        public class ResponseData_P74_New : ResponseData {
            public List<ResponseQuestion_P74_New> questions { get; set; }
            public List<ResponseData_P74_New_Question> all_questions { get; set; }
        }

        /// <summary>
        /// difficulty is kept as a string, so it is matched by exact text in GetQuestions and
        /// parsed to int only when counting for the adaptive manager.
        /// </summary>
        public class ResponseData_P74_New_Question {
            public string difficulty { get; set; }
            public List<ResponseQuestion_P74_New> questions { get; set; }
        }

        /// <summary>
        /// questionparameter is a slash-separated string that ResetInitialize splits into
        /// optionArr.
        /// </summary>
        public class ResponseQuestion_P74_New : ResponseQuestion {
            public string questionparameter { get; set; }
        }

        /// <summary>
        /// Set only by DeserializeObjectFromJson; any read before that call dereferences null.
        /// </summary>
        JsonResponse_P74_New questionData;
        /// <summary>
        /// Filled by GenerateDummyQuestions and served by GetCurrentQuestion only while the game
        /// status is TUTORIAL.
        /// </summary>
        List<ResponseQuestion_P74_New> dummyQuestionList;
        
        /// <summary>
        /// The four playable layouts; ResetInitialize activates at most one of them per question
        /// and stores it in currentType.
        /// </summary>
        public PlusMinus_MusicalCells plusMinusType;
        public Multiplication_MusicalCells multiplicationType;
        public Division_MusicalCells divisionType;
        public Division_MusicalCells decimalDivisionType;
        /// <summary>
        /// CheckUserAnswer dispatches by comparing this reference against the four fields above, so
        /// it must point at one of them.
        /// </summary>
        public QuestionSetup_MusicalCells currentType;

        public string current_Question;
        /// <summary>
        /// Holds the current question's questionparameter, not a number as such.
        /// </summary>
        public string current_Number;
        public string current_Answer;
        public string current_Difficulty;
        /// <summary>
        /// Parts of current_Number split on '/'; difficulty 3 reads indices 0 and 1, while
        /// difficulties 4 and 5 read indices 0 to 4.
        /// </summary>
        public string[] optionArr;

        /// <summary>
        /// Result of the last CheckUserAnswer call, used as the grade unless dummyPass is set.
        /// </summary>
        public bool userInput;
        /// <summary>
        /// When true, RunAnimationOfSubmittingAnswer grades with dummyInput instead of userInput.
        /// </summary>
        public bool dummyPass;
        public bool dummyInput;
        public string userSubmitAnswer;

        // Character
        [Header("Professor")]
        public Transform professorObj;
        /// <summary>
        /// Used for difficulties 1 to 3; professorSecondPos covers every other value.
        /// </summary>
        public Vector3 professorFirstPos;
        public Vector3 professorSecondPos;

        // Scene 1
        [Header("Scene 1")]
        public Transform scene1;
        public TweenPosition sceneTween;
        public TweenScale sceneScale;
        public GameObject sceneOneProfessor;
        public Animator scene1Animator;
        public GameObject badMusicParticle;
        public GameObject goodMusicParticle;
        public AnimateLabelGroup_Cell_MusicalCells animateLabelGroup;

        // Scene 2
        [Header("Scene 2")]
        public Transform scene2;

        // Sound
        [Header("Sound")]
        public float backgroundMusicVolume;
        /// <summary>
        /// Applied while the good or bad feedback plays; backgroundMusicVolume is restored
        /// afterwards.
        /// </summary>
        public float backgroundMusicVolumeWhenPlayMusic;
        public AudioClip s_Angry;
        public AudioClip s_ShootAndShrink;
        /// <summary>
        /// A correct answer picks index 0 to 4 at random, so this array needs at least five clips.
        /// </summary>
        public AudioClip[] s_correctSFX;

        // Feedback
        [Header("Feedback")]
        public PremotionFeedbackController FeedbackController;
        /// <summary>
        /// Passed to FeedbackController in OnStart as the idle delay before the hint animation
        /// runs.
        /// </summary>
        public float timeToTriggerFeedback;

        [Header("Correct Answer Feedback")]
        public CorrectAnswerDisplay correctAnsDisplay;

        /// <summary>
        /// Cached in OnStart from correctAnsDisplay and slid in and out after a wrong answer.
        /// </summary>
        private GameObject corr_Panel;
        private TweenPosition ui_TweenPos;
        /// <summary>
        /// Order matters: GetOperator returns the first of these that the question contains,
        /// checking '+' before '-', 'x' and '/'.
        /// </summary>
        private char[] delimeters = new char[] { '+', '-', 'x', '/' };

        // Correct Question Group
        public PlusMinus_MusicalCells correctPlusMinusType;
        /// <summary>
        /// Non-interactive copies of the layouts, built after a wrong answer to show the correct
        /// working.
        /// </summary>
        public Multiplication_MusicalCells correctMultiplicationType;
        public Division_MusicalCells correctDivisionType;
        public Division_MusicalCells correctDecimalDivisionType;

        // VO
        [Header("Voice Over")]
        public VoiceOverAssetBundleHandler gameVoiceOverHandler;
        public VoiceOverAssetBundleHandler numberVoiceOverHandler;
        public NumberStatementVoiceOver numberStatementVO;
        /// <summary>
        /// Declared here but not read in the code shown.
        /// </summary>
        VoiceOverAssetBundleHandler.AudioClipData questionAudioClipData;

        //Reset Feedback
        bool isTouch;
        /// <summary>
        /// Remember whether the current press began as a touch or a mouse click, so only the
        /// matching release restarts the hint timer.
        /// </summary>
        bool isMousePress;
        
        /// <summary>
        /// Fills questionData, then in adaptive mode also registers the data with the manager
        /// (online only) and reports question counts per difficulty.
        /// </summary>
        protected override void DeserializeObjectFromJson(string jsonString) {
            questionData = JsonConvert.DeserializeObject<JsonResponse_P74_New>(jsonString);

            // int.Parse throws on non-numeric difficulty text, and Dictionary.Add throws if two
            // groups share a difficulty, so each group needs a distinct integer string.
            if (GameSetting.IsAdaptiveLearningMode()) {
                if (AdaptiveLearningManager.Instance.GetIsOnline()) {
                    AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
                }

                Dictionary<int, int> dictionary = new Dictionary<int, int>();

                int numDifficulty = questionData.data.all_questions.Count;
                for(int i = 0; i < numDifficulty; i++) {
                    // For example, groups "1" with 10 questions and "2" with 8 give {1:10, 2:8}.
                    dictionary.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
                }
                AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(dictionary);
            }
        }

        /// <summary>
        /// Linear search that returns the first group whose difficulty text matches exactly, or
        /// null when none does.
        /// </summary>
        List<ResponseQuestion_P74_New> GetQuestions(string difficulty) {
            int numDifficulty = questionData.data.all_questions.Count;
            for(int i = 0; i < numDifficulty; i++) {
                if(questionData.data.all_questions[i].difficulty == difficulty) {
                    return questionData.data.all_questions[i].questions;
                }
            }
            return null;
        }

        protected override ResponseData GetQuestionResponseData() {
            return questionData.data;
        }
        
        /// <summary>
        /// Outside the tutorial, real data is used unless useDummyData is set. The
        /// dummy list is served only during the tutorial. All other cases fall through to
        /// an empty question with null fields.
        /// </summary>
        protected ResponseQuestion_P74_New GetCurrentQuestion() {
            if(GetCurrentGameStatus() != GameStatus.TUTORIAL) {
                if (!useDummyData) {
                    if (GameSetting.IsNormalGameMode()) {
                        // Normal mode indexes the flat questions list by the base class's running
                        // question index.
                        return questionData.data.questions[GetCurrentQuestionIndex()];
                    } else if (GameSetting.IsAdaptiveLearningMode()) {
                        //First, get the current difficulty level
                        int currentDifficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                        //Then use that difficulty to get the list of questions
                        List<ResponseQuestion_P74_New> questions = GetQuestions(currentDifficulty.ToString());
                        //Use the whole list of questions and get the current question index
                        int currentQuestionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                        // The difficulty integer becomes text before lookup, so level 3 matches a
                        // group labelled "3" but not "03"; the adaptive index counts within that
                        // group's list only.
                        return questions[currentQuestionIndex];
                    }
                }
            } else {
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }

            return new ResponseQuestion_P74_New();
        }
        
        /// <summary>
        /// Builds every layout once and hides it, so ResetInitialize only has to toggle visibility
        /// and call SetUp for each question.
        /// </summary>
        protected override void OnStart() {
            SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();

            plusMinusType.Initialize();
            multiplicationType.Initialize();
            divisionType.Initialize();
            decimalDivisionType.Initialize();
            plusMinusType.gameObject.SetActive(false);
            multiplicationType.gameObject.SetActive(false);
            divisionType.gameObject.SetActive(false);
            decimalDivisionType.gameObject.SetActive(false);

            badMusicParticle.SetActive(false);
            goodMusicParticle.SetActive(false);

            scene2.gameObject.SetActive(false);
            sceneOneProfessor.SetActive(false);
            animateLabelGroup.gameObject.SetActive(false);

            correctPlusMinusType.Initialize();
            correctMultiplicationType.Initialize();
            correctDivisionType.Initialize();
            correctDecimalDivisionType.Initialize();
            correctPlusMinusType.gameObject.SetActive(false);
            correctMultiplicationType.gameObject.SetActive(false);
            correctDivisionType.gameObject.SetActive(false);
            correctDecimalDivisionType.gameObject.SetActive(false);
            

            // Cached here because RunAnimationOfSubmittingAnswer changes this tween's from and to
            // on every wrong answer.
            corr_Panel = correctAnsDisplay.panel.gameObject;
            ui_TweenPos = correctAnsDisplay.UI.GetComponent<TweenPosition>();

            FeedbackController.Initialize();
            // Registers RunSwitchFeedback as the hint animation the controller plays once the idle
            // timer expires.
            FeedbackController.SetAnimationFeedback(new PremotionFeedbackController.IEnumeratorEvent(RunSwitchFeedback));
            FeedbackController.SetDurationToTriggerFeedback(timeToTriggerFeedback);

            SoundManager_ZapZapMath.Instance.SetBackgroundMusicVolume(backgroundMusicVolume, false);
            GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
        }
        
        /// <summary>
        /// In adaptive mode the manager's question-initialised and replay callbacks both rebuild
        /// the question through InitializeQuestion.
        /// </summary>
        protected override void SetUpGame() {
            if (GameSetting.IsAdaptiveLearningMode()) {
                AdaptiveLearningManager.Instance.onQuestionInitialized = InitializeQuestion;
                AdaptiveLearningManager.Instance.onQuestionReplayed = InitializeQuestion;
            }
        }

        protected override void OnJsonDataDeserialized() { }
        
        protected override void OnGameStarted() {
            InitializeQuestion();
        }
        
        protected override void OnGameEnded() {
        }

        /// <summary>
        /// Every question start (tutorial, first question, next question and adaptive callbacks)
        /// funnels through this coroutine.
        /// </summary>
        protected override void InitializeQuestion() {
            StartCoroutine(RunAnimationOfInitializingQuestion());
        }

        protected override void ProceedToGameTutorial() {
            InitializeQuestion();
        }
        
        protected override void ProceedToPlayingGame() {
            StartGame();
        }
        
        protected override void OnAnswerSubmitted() {
        }

        protected override void RunSubmittingAnswer() {
            StartCoroutine(RunAnimationOfSubmittingAnswer());
        }
        
        protected override void RunSubmittingAnswerForTutorial() {
        }

        protected override void RunNextQuestionAnimation() {
            InitializeQuestion();
        }

        /// <summary>
        /// Two fixed tutorial questions; ResetInitialize also reads questionparameter, which
        /// neither of them sets.
        /// </summary>
        protected override void GenerateDummyQuestions() {
            dummyQuestionList = new List<ResponseQuestion_P74_New>();

            ResponseQuestion_P74_New dummyQuestion1 = new ResponseQuestion_P74_New();
            dummyQuestion1.id = "1";
            dummyQuestion1.question = "1";
            dummyQuestion1.answer = "1";
            dummyQuestion1.difficulty = "1";
            dummyQuestionList.Add(dummyQuestion1);

            ResponseQuestion_P74_New dummyQuestion2 = new ResponseQuestion_P74_New();
            dummyQuestion2.id = "2";
            dummyQuestion2.question = "1";
            dummyQuestion2.answer = "1";
            dummyQuestion2.difficulty = "1";
            dummyQuestionList.Add(dummyQuestion2);
        }

        #region Question Setup
        /// <summary>
        /// Loads the current question into the shared fields, hides all prior visuals, and
        /// configures exactly one layout for the difficulty.
        /// </summary>
        private void ResetInitialize() {
            ResponseQuestion_P74_New question = GetCurrentQuestion();
            current_Question = question.question;
            current_Number = question.questionparameter;
            current_Answer = question.answer;
            // The level being played (the adaptive manager's, or the player's in normal mode). Every
            // branch below keys on this string, and a value outside "1" to "5" leaves currentType
            // unchanged from the previous question.
            current_Difficulty = GetPlayingDifficulty();

            // Reset
            plusMinusType.gameObject.SetActive(false);
            multiplicationType.gameObject.SetActive(false);
            divisionType.gameObject.SetActive(false);
            decimalDivisionType.gameObject.SetActive(false);

            badMusicParticle.SetActive(false);
            goodMusicParticle.SetActive(false);

            scene2.gameObject.SetActive(false);
            sceneScale.ResetToBeginning();
            sceneTween.ResetToBeginning();
            scene1.transform.localPosition = Vector3.zero;
            scene1.transform.localScale = Vector3.one;
            sceneOneProfessor.SetActive(false);

            animateLabelGroup.gameObject.SetActive(false);

            userSubmitAnswer = string.Empty;
            // For example, "12+7" splits into ["12", "7"] and GetOperator returns "+"; only the
            // first two parts are passed on.
            string[] questionArr = current_Question.Split(delimeters);
            string symbol = GetOperator(current_Question);

            optionArr = new string[5] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
            // Replaces the array above with the split result, so its length equals the number of
            // slash-separated parts; for example "3/4" gives ["3", "4"].
            optionArr = current_Number.Split('/');

            if (current_Difficulty == "1" || current_Difficulty == "2" || current_Difficulty == "3") {
                professorObj.localPosition = professorFirstPos;
            } else {
                professorObj.localPosition = professorSecondPos;
            }

            // Difficulties 1 and 2 share the add/subtract layout, with the operator symbol telling
            // them apart.
            if (current_Difficulty == "1" || current_Difficulty == "2") {
                plusMinusType.SetUp(questionArr[0], questionArr[1], current_Answer, symbol, true);
                currentType = plusMinusType;
            } else if (current_Difficulty == "3") {
                multiplicationType.SetUp(questionArr[0], questionArr[1], optionArr[0], optionArr[1], current_Answer, true);
                currentType = multiplicationType;
            } else if (current_Difficulty == "4") {
                divisionType.SetUpDiff4(questionArr[0], questionArr[1], current_Answer, optionArr[0], optionArr[1], optionArr[2], optionArr[3], optionArr[4], true);
                currentType = divisionType;
            } else if (current_Difficulty == "5") {
                // The trailing "." is kept in current_Answer, so grading, the label animation and
                // the correct-answer display in the later steps all receive the extended text.
                current_Answer = current_Answer + ".";
                decimalDivisionType.SetUpDiff5(questionArr[0], questionArr[1], current_Answer, optionArr[0], optionArr[1], optionArr[2], optionArr[3], optionArr[4], true);
                currentType = decimalDivisionType;
                // Hidden until RunAnimationOfInitializingQuestion finishes the decimal-swap
                // animation for this difficulty.
                professorObj.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Returns the first delimiter found in the question as text, or null if it has none.
        /// </summary>
        private string GetOperator(string question) {
            foreach (char item in delimeters) {
                if (question.Contains(item)) {
                    return item.ToString();
                }
            }
            return null;
        }
        #endregion

        #region Player Answer Checking
        /// <summary>
        /// Stops the hint timer and locks input before grading, so no hint or extra input can
        /// arrive during the result animation.
        /// </summary>
        public void CheckUserAnswer() {
            FeedbackController.TerminateTimer();

            currentType.SetInputActive(false);
            currentType.ResetAnswerCells();

            // Each layout takes a different set of parts: the answer alone, the answer plus two
            // options, or the answer plus five options.
            if (currentType == plusMinusType) {
                userInput = plusMinusType.CheckUserAnswer(current_Answer);
                userSubmitAnswer = plusMinusType.GetUserInputAnswer();
            } else if (currentType == multiplicationType) {
                userInput = multiplicationType.CheckUserAnswer(current_Answer, optionArr[0], optionArr[1]);
                userSubmitAnswer = multiplicationType.GetUserInputAnswer();
            } else if (currentType == divisionType) {
                userInput = divisionType.CheckUserAnswer(current_Answer, optionArr[0], optionArr[1], optionArr[2], optionArr[3], optionArr[4]);
                userSubmitAnswer = divisionType.GetUserInputAnswer();
            } else if (currentType == decimalDivisionType) {
                userInput = decimalDivisionType.CheckUserAnswer(current_Answer, optionArr[0], optionArr[1], optionArr[2], optionArr[3], optionArr[4]);
                userSubmitAnswer = decimalDivisionType.GetUserInputAnswer();
            }

            StartCoroutine(RunAnimationOfSubmittingAnswer());
        }
        #endregion

        #region Animation
        /// <summary>
        /// Order matters: ResetInitialize chooses currentType before anything here reads it, and
        /// input and the hint timer are enabled only after every intro step has finished.
        /// </summary>
        IEnumerator RunAnimationOfInitializingQuestion() {
            ResetInitialize();
            scene1Animator.Play("MC_Starting_Animation");
            sceneOneProfessor.SetActive(true);

            yield return null; // Need to make sure that the game object is set to active before active the particle

            badMusicParticle.SetActive(true);
            SoundManager_ZapZapMath.Instance.PlaySoundEffect(s_ShootAndShrink, 1.0f);
            // Waits for one full length of whatever state the animator reports on layer 0 after
            // the starting animation was played.
            yield return new WaitForSeconds(scene1Animator.GetCurrentAnimatorStateInfo(0).length);

            badMusicParticle.SetActive(false);

            sceneScale.PlayForward();
            sceneTween.PlayForward();

            // Gives the scale and position tweens 0.6 seconds before the answer layout appears.
            yield return new WaitForSeconds(0.6f);

            scene2.gameObject.SetActive(true);
            currentType.gameObject.SetActive(true);
            // One frame passes after activation before SetUpCellAnimation runs on the newly active
            // layout.
            yield return null;

            currentType.SetUpCellAnimation();
            if (current_Difficulty == "5") {
                yield return new WaitForSeconds(0.5f);
                // The cast holds because difficulty 5 always sets currentType to
                // decimalDivisionType, which is a Division_MusicalCells.
                Division_MusicalCells type = (Division_MusicalCells)currentType;
                yield return type.SwapDivisorDecimalDifficulty5(type.divisorList);
                yield return new WaitForSeconds(0.3f);
                type.SwapDecimal(type.dividendList);
                yield return new WaitForSeconds(0.5f);
                professorObj.gameObject.SetActive(true);
            }

            currentType.SetInputActive(true);
            FeedbackController.ActivateTimer();

            if (GameSetting.IsAdaptiveLearningMode()) {
                AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
            }
        }

        /// <summary>
        /// Plays the result, shows the correct working after a miss, records the answer, and in
        /// normal mode moves on or ends the game.
        /// </summary>
        IEnumerator RunAnimationOfSubmittingAnswer() {
            bool isAnswerCorrect = false;
            JsonAnswer userAnswer = new JsonAnswer();
            // Fetched before anything else here so the recorded question id belongs to the
            // question that was just answered.
            ResponseQuestion_P74_New _currentQuestion = GetCurrentQuestion();

            if (dummyPass) {
                isAnswerCorrect = dummyInput;
            } else {
                isAnswerCorrect = userInput;
            }

            scene1.transform.localPosition = Vector3.zero;
            scene1.transform.localScale = Vector3.one;

            scene2.gameObject.SetActive(false);

            // Only correct difficulty-5 answers get the label animation, which receives
            // current_Answer with its appended ".".
            if(current_Difficulty == "5" && isAnswerCorrect) {
                animateLabelGroup.gameObject.SetActive(true);
                
                animateLabelGroup.Setup(current_Answer);
                yield return new WaitForSeconds(0.5f);
                yield return animateLabelGroup.PlayAnimation();
            }

            SoundManager_ZapZapMath.Instance.SetBackgroundMusicVolume(backgroundMusicVolumeWhenPlayMusic, true);

            if (isAnswerCorrect) {
                // Range with int bounds excludes the upper bound, so the index runs from 0 to 4.
                int randomIndex = UnityEngine.Random.Range(0, 5);
                goodMusicParticle.SetActive(true);
                scene1Animator.Play("MC_GoodFeedback_Animation");
                SoundManager_ZapZapMath.Instance.PlaySoundEffect(s_correctSFX[randomIndex], 1.0f);
                yield return new WaitForSeconds(s_correctSFX[randomIndex].length);
                // The two waits together last about the longer of the clip and the animation; when
                // the clip is longer, the second wait is negative and adds no delay.
                yield return new WaitForSeconds(scene1Animator.GetCurrentAnimatorStateInfo(0).length - s_correctSFX[randomIndex].length);
            } else {
                badMusicParticle.SetActive(true);
                scene1Animator.Play("MC_BadFeedback_Animation");
                // The angry sound is delayed one second into the bad animation, then a further
                // full state length passes.
                yield return new WaitForSeconds(1f);
                SoundManager_ZapZapMath.Instance.PlaySoundEffect(s_Angry, 1.0f);
                yield return new WaitForSeconds(scene1Animator.GetCurrentAnimatorStateInfo(0).length);
            }

            if (isAnswerCorrect) {
                GetSoundManager().PlaySoundEffect(winningSoundClip);
                IncreaseUserCorrectCount();
                userAnswer.correct = "1";
                ShowCorrect();
            } else {
                GetSoundManager().PlaySoundEffect(losingSoundClip);
                userAnswer.correct = "0";
                ShowWrong();
            }

            #region Changes to AL type & Normal type
            if (GameSetting.IsNormalGameMode()) {
                yield return new WaitForSeconds(1.5f);
            } else if (GameSetting.IsAdaptiveLearningMode()) {
                // do-while yields at least one frame before checking, then polls each frame until
                // the adaptive feedback stops playing.
                do {
                    yield return null;
                } while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
            }
            #endregion

            SoundManager_ZapZapMath.Instance.SetBackgroundMusicVolume(backgroundMusicVolume, true);

            // A miss rebuilds the correct answer with the non-interactive layouts, then slides the
            // panel in from x 2000 to 0, holds it, and slides it out to -2000.
            if (!isAnswerCorrect) {
                badMusicParticle.SetActive(false);
                correctPlusMinusType.gameObject.SetActive(false);
                correctMultiplicationType.gameObject.SetActive(false);
                correctDivisionType.gameObject.SetActive(false);
                correctDecimalDivisionType.gameObject.SetActive(false);

                string[] questionArr = current_Question.Split(delimeters);
                string symbol = GetOperator(current_Question);

                if (current_Difficulty == "1" || current_Difficulty == "2") {
                    correctPlusMinusType.gameObject.SetActive(true);
                    correctPlusMinusType.SetUp(questionArr[0], questionArr[1], current_Answer, symbol, false);
                    correctPlusMinusType.SetInputActive(false);
                } else if (current_Difficulty == "3") {
                    correctMultiplicationType.gameObject.SetActive(true);
                    correctMultiplicationType.SetUp(questionArr[0], questionArr[1], optionArr[0], optionArr[1], current_Answer, false);
                    correctMultiplicationType.SetInputActive(false);
                } else if (current_Difficulty == "4") {
                    correctDivisionType.gameObject.SetActive(true);
                    correctDivisionType.SetUpDiff4(questionArr[0], questionArr[1], current_Answer, optionArr[0], optionArr[1], optionArr[2], optionArr[3], optionArr[4], false);
                    correctDivisionType.SetInputActive(false);
                } else if (current_Difficulty == "5") {
                    correctDecimalDivisionType.gameObject.SetActive(true);
                    correctDecimalDivisionType.SetUpDiff5(questionArr[0], questionArr[1], current_Answer, optionArr[0], optionArr[1], optionArr[2], optionArr[3], optionArr[4], false);
                    // The decimal swaps are applied at once here, unlike the timed swap steps in
                    // the intro animation.
                    correctDecimalDivisionType.SwapDivisorDecimalCorrectAnswer(correctDecimalDivisionType.divisorList);
                    correctDecimalDivisionType.SwapDecimal(correctDecimalDivisionType.dividendList);
                    correctDecimalDivisionType.SetInputActive(false);
                }

                corr_Panel.SetActive(true);
                ui_TweenPos.from = new Vector3(2000, 0, 0);
                ui_TweenPos.to = new Vector3(0, 0, 0);
                ui_TweenPos.ResetToBeginning();
                ui_TweenPos.PlayForward();
                // The panel stays on screen for the tween duration plus 0.25 seconds, then 2 more
                // seconds, before it slides out.
                yield return new WaitForSeconds(ui_TweenPos.duration + 0.25f);

                yield return new WaitForSeconds(2.0f);
                ui_TweenPos.from = new Vector3(0, 0, 0);
                ui_TweenPos.to = new Vector3(-2000, 0, 0);
                ui_TweenPos.ResetToBeginning();
                ui_TweenPos.PlayForward();
                yield return new WaitForSeconds(ui_TweenPos.duration);

                corr_Panel.SetActive(false);
            }

            // The recorded answer is the player's submitted answer.
            userAnswer.question_id = _currentQuestion.id;
            userAnswer.answer = userSubmitAnswer;
            AddUserAnswerIntoList(userAnswer);
            // Logs the answer before the normal-mode score update; adaptive mode stops here, and
            // the only route back to InitializeQuestion shown for it is the callbacks set in
            // SetUpGame.
            UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);

            if (GameSetting.IsNormalGameMode()) {
                yield return new WaitForSeconds(0.5f);
                yield return StartCoroutine(UpdateUserScore());

                yield return new WaitForSeconds(0.2f);

                // In accuracy mode a single miss resets the streak and ends the game.
                if (!isAnswerCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY) {
                    ResetUserCorrectCount();

                    EndGame();
                } else {
                    NextQuestion();
                }
            }
        }
        #endregion

        #region Resetting Feedback Script
        /// <summary>
        /// Pauses the hint timer while a finger or mouse button is down and restarts it on release;
        /// the mouse is checked only when there are no touches.
        /// </summary>
        void Update() {
            if (Input.touchCount > 0) { // if there is any touch
                if (Input.GetTouch(0).phase == TouchPhase.Began) {
                    isTouch = isMousePress = true;
                    FeedbackController.StopTimer();
                } else if (Input.GetTouch(0).phase == TouchPhase.Ended && isTouch) {
                    FeedbackController.StartTimer();
                    isTouch = isMousePress = false;
                }
            } else if (Input.GetMouseButtonDown(0)) { // To test on PC mouse click
                isMousePress = true;
                FeedbackController.StopTimer();
            } else if (Input.GetMouseButtonUp(0) && isMousePress) {
                FeedbackController.StartTimer();
                isMousePress = false;
            }
        }

        /// <summary>
        /// Endless hint loop that taps the start position, glides to the end position in 0.5
        /// seconds, taps there, then pauses one second; it stops only when its runner stops it.
        /// </summary>
        public IEnumerator RunSwitchFeedback() {
            Vector3 startPos = Vector3.zero;
            Vector3 endPos = Vector3.zero;
            // Positions match each layout's input area; a difficulty outside "1" to "5" leaves
            // both at zero, so the hint taps in place.
            if (current_Difficulty == "1" || current_Difficulty == "2") {
                startPos = new Vector3(135, -110, 0);
                endPos = new Vector3(420, -110, 0);
            } else if (current_Difficulty == "3") {
                startPos = new Vector3(135, -290, 0);
                endPos = new Vector3(420, -290, 0);
            } else if (current_Difficulty == "4" || current_Difficulty == "5") {
                startPos = new Vector3(-145, 520, 0);
                endPos = new Vector3(155, 520, 0);
            }

            while (true) {
                FeedbackController.SetTweenPosition(startPos, endPos, 0.5f);
                yield return FeedbackController.PlayTap();
                yield return FeedbackController.PlayRelease(false);
                yield return FeedbackController.PlayTweenPosWithIdleMotion();
                FeedbackController.SetTapObjectPosition(endPos);
                yield return FeedbackController.PlayTap(false);
                yield return FeedbackController.PlayRelease();
                yield return new WaitForSeconds(1f);
            }
        }
        #endregion
    }
}
