/*
 * Runs a true-or-false question round as a space battle: it reads the question JSON, picks the
 * current question by game mode, plays the ships' entry animation before showing the question and
 * starting the countdown, then shows a shot at the enemy for a correct answer or at the player for
 * a wrong one. After the feedback it records the answer, updates the progress bar and, in normal
 * mode, the score before moving on or ending the game. The timer coroutine is shared state:
 * answers stop and clear it, while adaptive-learning instruction callbacks pause it and resume it
 * from the stored elapsed time.
 */
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SpaceInvader.Manager
{
    public class GameManager_SpaceInvader : GameManager_ZapZapMath
    {
        public class JsonResponse_P24_New : JsonResponse
        {
            public ResponseData_P24_New data { get; set; }
        }

        /// <summary>
        /// questions is the flat list indexed in normal mode; all_questions groups questions by
        /// difficulty for adaptive mode.
        /// </summary>
        public class ResponseData_P24_New : ResponseData
        {
            public List<ResponseQuestion_P24_New> questions { get; set; }
            public List<ResponseData_P24_New_Question> all_questions { get; set; }
        }

        /// <summary>
        /// difficulty stays a string; it is read with int.Parse when counting and matched against
        /// an integer's ToString when looking questions up.
        /// </summary>
        public class ResponseData_P24_New_Question
        {
            public string difficulty { get; set; }
            public List<ResponseQuestion_P24_New> questions { get; set; }
        }

        public class ResponseQuestion_P24_New : ResponseQuestion
        {

        }

        private JsonResponse_P24_New questionData;
        private List<ResponseQuestion_P24_New> dummyQuestionList;

        private static GameManager_SpaceInvader _instance;

        [Header("Timer property")]
        public Timer_SpaceInvader timerObj;
        public float countDown;
        private IEnumerator timerCoroutine;
        public float timerElasped;

        public bool isHowToPlayPlaying;

        [Header("Answer Button property")]
        public UIButton trueButton;
        public UIButton falseButton;

        public string userInputAnswer;

        [Header("Player property")]
        public PlayerShip_SpaceInvader playerShip;
        public System.Action PlayerGetHitEvent;

        [Header("Enemy property")]
        public EnemyShip_SpaceInvader enemyShip;
        public System.Action EnemyGetHitEvent;

        [Header("Sound property")]
        public AudioClip playerMove_Sound;
        public AudioClip playerShoot_Sound;
        public AudioClip enemyMove_Sound;
        public AudioClip enemyShoot_Sound;
        public AudioClip explosion_Sound;

        [Header("Correct Answer Feedback")]
        public CorrectAnswerDisplay correctAnsDisplay;
        public UILabel correctAnswerLabel;
        public UILabel questionFeedbackLabel;

        GameObject corr_Panel;
        TweenPosition ui_TweenPos;

        [Header("Voice Over")]
        public VoiceOverAssetBundleHandler gameVoiceOverHandler;
        public VoiceOverAssetBundleHandler numberVoiceOverHandler;
        public NumberStatementVoiceOver numberStatementVO;
        VoiceOverAssetBundleHandler.AudioClipData questionAudioClipData;


        protected override void DeserializeObjectFromJson(string jsonString)
        {
            questionData = JsonConvert.DeserializeObject<JsonResponse_P24_New>(jsonString);

            // Ada. LRN
            if (GameSetting.IsAdaptiveLearningMode())
            {
                if (AdaptiveLearningManager.Instance.GetIsOnline())
                {
                    AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
                }

                // Set Total Questions Amount For Dificulty
                Dictionary<int, int> totalQuestionsForDifficulties = new Dictionary<int, int>();
                // Maps each difficulty to its question count; groups "1" with 10 questions and "2"
                // with 8 give {1: 10, 2: 8}. A non-numeric difficulty makes int.Parse throw, and a
                // repeated one makes Dictionary.Add throw.
                int questionsAmount = questionData.data.all_questions.Count;
                for (int i = 0; i < questionsAmount; i++)
                {
                    totalQuestionsForDifficulties.Add(int.Parse(questionData.data.all_questions[i].difficulty),
                        questionData.data.all_questions[i].questions.Count);
                }
                AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionsForDifficulties);
            }
        }

        /// <summary>
        /// Returns the first group whose difficulty string equals the argument exactly, or null
        /// when none does; a group stored as "01" would not match a request for "1".
        /// </summary>
        private List<ResponseQuestion_P24_New> GetQuestions(string difficulty)
        {
            int questionsAmount = questionData.data.all_questions.Count;
            for (int i = 0; i < questionsAmount; i++)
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
        /// Tutorial questions come from the dummy list; outside it, normal mode indexes the flat
        /// list and adaptive mode indexes the group for the adaptive manager's current difficulty
        /// and question index. With useDummyData set outside the tutorial, or in neither mode, a
        /// new empty question is returned.
        /// </summary>
        protected ResponseQuestion_P24_New GetCurrentQuestion()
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
                        int diffculty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                        var difficultyQuestions = GetQuestions(diffculty.ToString());
                        int questionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                        // If no group has this difficulty, difficultyQuestions is null and this
                        // indexing throws.
                        return difficultyQuestions[questionIndex];
                    }
                }
            }
            else
            {
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }

            ResponseQuestion_P24_New question = new ResponseQuestion_P24_New();
            return question;

        }

        #region Singleton

        public static GameManager_SpaceInvader Instance
        {
            get
            {
                // The scene is searched only while nothing is cached; if the search finds nothing,
                // null is returned and the next call searches again.
                if (_instance == null)
                {
                    _instance = GameObject.FindObjectOfType<GameManager_SpaceInvader>();
                    return _instance;
                }
                else
                {
                    return _instance;
                }
            }
        }
        #endregion

        private void OnEnable()
        {
            if (timerObj != null)
            {
                // The timer's WrongAnswerEvent submits an empty answer through SubmitWrongAnswer;
                // the handler is attached only while this component is enabled.
                timerObj.WrongAnswerEvent += SubmitWrongAnswer;
            }
        }

        private void OnDisable()
        {
            if (timerObj != null)
            {
                timerObj.WrongAnswerEvent -= SubmitWrongAnswer;
            }
        }

        protected override void OnStart()
        {
            SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();

            if (GameSetting.IsAdaptiveLearningMode())
            {
                // In adaptive mode, instruction animations pause the countdown and resume it from
                // the stored elapsed time.
                AdaptiveLearningManager.Instance.onInstructionAnimationStarted += PauseTimer;
                AdaptiveLearningManager.Instance.onInstructionAnimationEnded += ResumeTimer;
            }

            GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
            timerObj.SetDisable();

            // The correction panel and its slide tween are cached here for the wrong-answer
            // feedback, so OnStart has to run before any answer is submitted.
            corr_Panel = correctAnsDisplay.panel.gameObject;
            ui_TweenPos = correctAnsDisplay.UI.GetComponent<TweenPosition>();
        }

        protected override void SetUpGame()
        {
            // The question label and both answer buttons stay hidden until the entry animation
            // finishes.
            SetQuestionAndButtonStatus(false);

            // Ada. LRN
            if (GameSetting.IsAdaptiveLearningMode())
            {
                // Set Question Timing
                AdaptiveLearningManager.Instance.onQuestionInitialized = InitializeQuestion;
                // Both the first showing and a replay run the same entry animation as normal play.
                AdaptiveLearningManager.Instance.onQuestionReplayed = InitializeQuestion;
            }
        }

        protected override void OnJsonDataDeserialized() { }

        protected override void OnGameStarted()
        {
            InitializeQuestion();
        }

        protected override void OnGameEnded()
        {
        }

        protected override void InitializeQuestion()
        {
            // Setup runs as a coroutine because it waits for the ships' entry animation before
            // accepting input.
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

        protected override void OnAnswerSubmitted() { }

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

        protected override void GenerateDummyQuestions()
        {
            // Builds two fixed questions that GetCurrentQuestion reads during the tutorial.
            dummyQuestionList = new List<ResponseQuestion_P24_New>();
            ResponseQuestion_P24_New question1 = new ResponseQuestion_P24_New();
            question1.id = "1";
            question1.question = "1";
            question1.answer = "1";
            question1.difficulty = "1";
            dummyQuestionList.Add(question1);

            ResponseQuestion_P24_New question2 = new ResponseQuestion_P24_New();
            question2.id = "2";
            question2.question = "1";
            question2.answer = "1";
            question2.difficulty = "1";
            dummyQuestionList.Add(question2);
        }

        void AfterAdaptiveLearningFeedBack()
        {
            // Hides the question and buttons and stops both ships' particles and tweens before the
            // feedback sounds play.
            SetQuestionAndButtonStatus(false);

            playerShip.ResetTurnOffParticle();
            enemyShip.ResetTurnOffParticle();
        }



        void SetQuestionAndButtonStatus(bool enable)
        {
            enemyShip.questionLabel.gameObject.SetActive(enable);
            trueButton.gameObject.SetActive(enable);
            falseButton.gameObject.SetActive(enable);
        }

        public void ResetInitialize()
        {
            SetQuestionAndButtonStatus(false);

            playerShip.ResetPosition();

            enemyShip.ResetPosition();

            timerElasped = 0;
            timerObj.SetDisable();
            timerObj.SetCountDownTime(countDown);

            ResponseQuestion_P24_New currentQuestion = GetCurrentQuestion();

            string questionStatement = currentQuestion.question;
            enemyShip.questionLabel.text = questionStatement;

            // The countdown is created from zero elapsed time but not started here;
            // RunAnimationOfInitializingQuestion starts it once the question is visible.
            timerCoroutine = timerObj.TimerCoroutine(0);
        }

        IEnumerator RunAnimationOfInitializingQuestion()
        {
            ResetInitialize();

            yield return null;

            enemyShip.PlayTweenAnim();
            playerShip.PlayTweenAnim();

            // Loop keys "0" and "1" keep the two engine sounds apart; StopAllSoundEffectsInLoop
            // below ends both.
            SoundManager_ZapZapMath.Instance.PlaySoundEffectInLoop("0", enemyMove_Sound, 0.5f);
            SoundManager_ZapZapMath.Instance.PlaySoundEffectInLoop("1", playerMove_Sound, 0.5f);

            yield return new WaitForSeconds(1f);

            // The ships switch to idle one second after their entry tweens start.
            playerShip.PlayIdle();
            enemyShip.PlayIdle();

            SoundManager_ZapZapMath.Instance.StopAllSoundEffectsInLoop();

            SetQuestionAndButtonStatus(true);
            timerObj.SetEnable();

            // If an instruction animation paused the timer during the entry, the countdown is not
            // started here; ResumeTimer starts it later because timerCoroutine is still set.
            if (!isHowToPlayPlaying)
            {
                StartCoroutine(timerCoroutine);
            }
            if (GameSetting.IsAdaptiveLearningMode())
            {
                AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
            }
        }

        public void PauseTimer()
        {
            isHowToPlayPlaying = true;
            if (timerCoroutine != null)
            {
                // Saves the elapsed time so ResumeTimer can rebuild the countdown; a pause at 3.2
                // s restarts it with TimerCoroutine(3.2). When timerCoroutine is null, as after an
                // answer, nothing is paused.
                timerElasped = timerObj.elapsedTime;
                StopCoroutine(timerCoroutine);
            }
        }

        public void ResumeTimer()
        {
            isHowToPlayPlaying = false;
            if (timerCoroutine != null)
            {
                timerCoroutine = timerObj.TimerCoroutine(timerElasped);
                StartCoroutine(timerCoroutine);
            }
        }

        public void SubmitTrueAnswer()
        {
            StopCoroutine(timerCoroutine);
            // Clearing the field makes later PauseTimer and ResumeTimer calls skip the timer, so
            // an answered question's countdown is not restarted.
            timerCoroutine = null;

            timerObj.SetDisable();
            // This string is compared exactly with the question's answer, so a match needs the
            // answer stored as "TRUE" or "FALSE" in capitals.
            userInputAnswer = "TRUE";

            SetQuestionAndButtonStatus(false);
            StartCoroutine(RunAnimationOfSubmittingAnswer());
        }

        public void SubmitFalseAnswer()
        {
            StopCoroutine(timerCoroutine);
            timerCoroutine = null;

            timerObj.SetDisable();
            userInputAnswer = "FALSE";

            SetQuestionAndButtonStatus(false);
            StartCoroutine(RunAnimationOfSubmittingAnswer());
        }

        public void SubmitWrongAnswer()
        {
            StopCoroutine(timerCoroutine);
            timerCoroutine = null;

            userInputAnswer = string.Empty;

            SetQuestionAndButtonStatus(false);
            StartCoroutine(RunAnimationOfSubmittingAnswer());
        }

        IEnumerator RunAnimationOfSubmittingAnswer()
        {
            bool isAnswerCorrect = false;

            JsonAnswer userAnswer = new JsonAnswer();

            ResponseQuestion_P24_New _currentQuestion = GetCurrentQuestion();

            // Correctness is plain string equality between the stored answer and the submitted
            // value.
            isAnswerCorrect = (_currentQuestion.answer == userInputAnswer);

            if (isAnswerCorrect)
            {
                SoundManager_ZapZapMath.Instance.PlaySoundEffect(playerShoot_Sound, 1);

                playerShip.LaunchBullets();

                // Waits frame by frame until the player ship reports all bullets hit, then starts
                // the enemy's shake and fire.
                yield return new WaitUntil(() => playerShip.isAllBulletsHit == true);

                enemyShip.GetHit();
            }
            else
            {
                SoundManager_ZapZapMath.Instance.PlaySoundEffect(enemyShoot_Sound, 1);

                enemyShip.ShootLaser();

                // isLaserHit is set through the laser's hit event, so this waits until the beam
                // touches the player ship.
                yield return new WaitUntil(() => enemyShip.isLaserHit == true);

                playerShip.GetHit();
            }

            SoundManager_ZapZapMath.Instance.PlaySoundEffect(explosion_Sound, 1);

            yield return new WaitForSeconds(1f);

            AfterAdaptiveLearningFeedBack();

            if (isAnswerCorrect)
            {
                GetSoundManager().PlaySoundEffect(winningSoundClip, 1);
                IncreaseUserCorrectCount();
                userAnswer.correct = "1";

                ShowCorrect();
            }
            else
            {
                GetSoundManager().PlaySoundEffect(losingSoundClip, 1);
                userAnswer.correct = "0";

                ShowWrong();
            }

            if (GameSetting.IsNormalGameMode())
            {

                yield return new WaitForSeconds(1.5f);

            }
            else if (GameSetting.IsAdaptiveLearningMode())
            {
                // The do-while waits at least one frame, then polls each frame until the adaptive
                // feedback animation stops.
                do
                {
                    yield return null;
                }
                while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
            }

            // A wrong answer shows the question and its localized answer on a panel that slides in
            // from x 2000 to the centre, stays for the tween duration plus 0.25 s and another 2 s,
            // then slides out to x -2000 and is hidden.
            if (!isAnswerCorrect)
            {
                questionFeedbackLabel.text = _currentQuestion.question;

                correctAnswerLabel.text = GameSetting.GetLocalizedString(_currentQuestion.answer);
                corr_Panel.SetActive(true);

                ui_TweenPos.from = new Vector3(2000, 0, 0);
                ui_TweenPos.to = Vector3.zero;
                ui_TweenPos.ResetToBeginning();
                ui_TweenPos.PlayForward();
                yield return new WaitForSeconds(ui_TweenPos.duration + 0.25f);

                yield return new WaitForSeconds(2f);

                ui_TweenPos.from = Vector3.zero;
                ui_TweenPos.to = new Vector3(-2000, 0, 0);
                ui_TweenPos.ResetToBeginning();
                ui_TweenPos.PlayForward();
                yield return new WaitForSeconds(ui_TweenPos.duration);

                corr_Panel.SetActive(false);
            }

            userAnswer.question_id = _currentQuestion.id;
            userAnswer.answer = userInputAnswer;

            // The answer is recorded with the question id and the submitted string, including the
            // empty one from the timer.
            AddUserAnswerIntoList(userAnswer);

            UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);

            // Only normal mode updates the score and advances here; in adaptive mode the coroutine
            // ends after recording the answer.
            if (GameSetting.IsNormalGameMode())
            {
                yield return new WaitForSeconds(.5f);

                // Yielding on the nested coroutine waits for the score update to finish before the
                // game ends or moves on.
                yield return StartCoroutine(UpdateUserScore());

                yield return new WaitForSeconds(.2f);

                // In accuracy mode a wrong answer ends the game and resets the correct-answer
                // streak.
                if (!isAnswerCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
                {
                    ResetUserCorrectCount();
                    EndGame();
                    yield break;
                }

                NextQuestion();
            }
        }
    }
}
