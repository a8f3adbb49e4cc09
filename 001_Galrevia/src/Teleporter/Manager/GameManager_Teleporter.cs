/*
 * Runs a teleporter math round: the player swipes a camera up or down along a comma-separated
 * scale of labels and submits the label the camera stops on. Questions come from deserialized
 * JSON, as a flat list in normal mode or as groups keyed by difficulty in adaptive mode, or from a
 * two-item dummy list in the tutorial. Each question passes through InitializeQuestion, which
 * rewires the camera's event hooks to the question UI and the chosen building. SubmitUserAnswer
 * then compares the chosen label with the answer, plays a teleport animation, shows the right
 * answer on a miss, records the answer and moves on or ends. QuestionUI_Teleporter places the
 * indicator and question panel by scale index and binds the submit button.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Teleporter.Manager {
    public class GameManager_Teleporter : GameManager_ZapZapMath {
        /// <summary>
        /// Set by DeserializeObjectFromJson and read by GetQuestions, GetCurrentQuestion and
        /// GetQuestionResponseData, so deserialization must run before any of them.
        /// </summary>
        private JsonResponse_P73_New questionData;
        /// <summary>
        /// Filled only by GenerateDummyQuestions and read only by the tutorial branch of
        /// GetCurrentQuestion.
        /// </summary>
        private List<ResponseQuestion_P73_New> dummyQuestionList;

        [Header("Cemera")]
        public Camera_Teleporter teleportCam;
        public QuestionUI_Teleporter questionUI;
        public BuildingCharacterType_Teleporter[] buildingArr;
        public BuildingCharacterType_Teleporter buildingObject;

        public string currentQuestionText;
        /// <summary>
        /// Position of the answer within the split range labels, handed to correctAnswerObject when
        /// the right answer is shown after a miss.
        /// </summary>
        public int currentAnswerIndex;
        public string currentQuestion;
        public string currentRange;
        public string currentAnswer;
        public string currentType;
        public string currentDifficulty;

        /// <summary>
        /// True when the submitted label text equals currentAnswer; set in SubmitUserAnswer and
        /// read by both result coroutines.
        /// </summary>
        public bool userInputAnswer;
        public string userSubmitAnswer;

        [Header("Sound")]
        public AudioClip s_Swipe;
        public AudioClip s_MoneyGain;
        public AudioClip s_MoneyLose;

        [Header("Feedback")]
        public PremotionFeedbackController FeedbackController;
        public float timeToTriggerFeedback;

        [Header("Correct Answer Feedback")]
        public CorrectAnswerDisplay correctAnsDisplay;
        /// <summary>
        /// This and ui_TweenPos are cached in OnStart from correctAnsDisplay and stay null until
        /// then.
        /// </summary>
        GameObject corr_Panel;
        public UILabel correctQuestionLabel;
        public UILabel correctAnswerLabel;
        TweenPosition ui_TweenPos;
        public CorrectAnswer_Teleporter correctAnswerObject;
        public Transform correctAnswerBackground;

        [Header("Voice Over")]
        public VoiceOverAssetBundleHandler gameVoiceOverHandler;
        public VoiceOverAssetBundleHandler numberVoiceOverHandler;
        public NumberStatementVoiceOver numberStatementVO;

        private VoiceOverAssetBundleHandler.AudioClipData questionAudioClipData;





        /// <summary>
        /// In adaptive mode, after passing the data to AdaptiveLearningManager when online, maps
        /// each group's difficulty (parsed as int) to its question count; groups "1" with 5
        /// questions and "2" with 3 give {1:5, 2:3}. A repeated difficulty makes Dictionary.Add
        /// throw, and a non-numeric one makes int.Parse throw.
        /// </summary>
        protected override void DeserializeObjectFromJson(string jsonString) {
            questionData = JsonConvert.DeserializeObject<JsonResponse_P73_New>(jsonString);

            if (GameSetting.IsAdaptiveLearningMode()) {
                if (AdaptiveLearningManager.Instance.GetIsOnline())
                    AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);

                Dictionary<int, int> difficultyDictionary = new Dictionary<int, int>();
                int totalDifficultyGroup_Online = questionData.data.all_questions.Count;
                for (int i = 0; i < totalDifficultyGroup_Online; ++i)
                    difficultyDictionary.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);

                AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(difficultyDictionary);
            }
        }

        /// <summary>
        /// Linear search by exact string match that returns the first matching group's list, or
        /// null when no group matches; the caller passes an int level via ToString, so "1" matches
        /// but "01" does not.
        /// </summary>
        private List<ResponseQuestion_P73_New> GetQuestions(string difficulty) {
            int totalDifficultyGroup_Offline = questionData.data.all_questions.Count;
            for (int i = 0; i < totalDifficultyGroup_Offline; ++i) {
                if (questionData.data.all_questions[i].difficulty == difficulty)
                    return questionData.data.all_questions[i].questions;
            }

            return null;
        }

        protected override ResponseData GetQuestionResponseData() {
            return questionData.data;
        }

        protected ResponseQuestion_P73_New GetCurrentQuestion() {
            // In the tutorial the dummy list is used; otherwise, a dummy-data run falls
            // through to an empty question.
            if (GetCurrentGameStatus() != GameStatus.TUTORIAL) {
                if (!useDummyData) {
                    if (GameSetting.IsNormalGameMode())
                        return questionData.data.questions[GetCurrentQuestionIndex()];
                    else if (GameSetting.IsAdaptiveLearningMode()) {
                        int difficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                        List<ResponseQuestion_P73_New> questions = GetQuestions(difficulty.ToString());
                        // Indexes within the current level's group by the adaptive manager's own
                        // counter, not by GetCurrentQuestionIndex.
                        int currentQuestionIndex_Online = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                        return questions[currentQuestionIndex_Online];
                    }
                }
            }
            else
                return dummyQuestionList[GetCurrentQuestionIndex()];
            // Also reached outside the tutorial when the mode is neither normal nor adaptive.
            return new ResponseQuestion_P73_New();
        }

        /// <summary>
        /// Swipes move the camera; pressing a swipe calls StopTimer and releasing calls StartTimer
        /// on the feedback controller, which also receives the swipe hint coroutine and its trigger
        /// delay.
        /// </summary>
        protected override void OnStart() {
            SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
            FeedbackController.Initialize();
            FeedbackController.SetAnimationFeedback(RunSwipeFeedback);
            FeedbackController.SetDurationToTriggerFeedback(timeToTriggerFeedback);

            InputManager.Instance.OnSwipeUp = teleportCam.MoveUp;
            InputManager.Instance.OnSwipeDown = teleportCam.MoveDown;
            InputManager.Instance.OnSwipePlaySound = PlaySwipeSound;
            InputManager.Instance.OnSwipePress = FeedbackController.StopTimer;
            InputManager.Instance.OnSwipeRelease = FeedbackController.StartTimer;

            teleportCam.Initialize();
            // Hides all buildings and leaves only the first one visible, switched off, until
            // ResetInitialize picks the building for the question.
            buildingArr.ToList().ForEach(x => x.gameObject.SetActive(false));
            buildingArr[0].gameObject.SetActive(true);
            buildingArr[0].TurnOff();

            questionUI.Disappear();


            // Cached here because RunAnimationOfSubmittingAnswer needs them to slide the
            // correct-answer panel after a wrong answer.
            corr_Panel = correctAnsDisplay.panel.gameObject;
            ui_TweenPos = correctAnsDisplay.UI.GetComponent<TweenPosition>();

            GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
        }

        protected override void SetUpGame() {
            // In adaptive mode the manager is handed InitializeQuestion as its callback for both
            // new and replayed questions.
            if (GameSetting.IsAdaptiveLearningMode()) {
                AdaptiveLearningManager.Instance.onQuestionInitialized = this.InitializeQuestion;
                AdaptiveLearningManager.Instance.onQuestionReplayed = this.InitializeQuestion;
            }
        }

        protected override void OnJsonDataDeserialized() {
        }

        protected override void OnGameStarted() {
            InitializeQuestion();
        }

        protected override void OnGameEnded() {
        }

        /// <summary>
        /// Every question setup runs through this coroutine: game start, tutorial, next-question
        /// animation and the adaptive callbacks all call here.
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

        /// <summary>
        /// Goes straight to result handling, without the building teleport animation that
        /// SubmitUserAnswer plays first.
        /// </summary>
        protected override void RunSubmittingAnswer() {
            StartCoroutine(RunAnimationOfSubmittingAnswer());
        }

        protected override void RunSubmittingAnswerForTutorial() { }

        protected override void RunNextQuestionAnimation() {
            InitializeQuestion();
        }


        // DUMMY DATA
        protected override void GenerateDummyQuestions() {
            // Both placeholder questions set only id, question, answer and difficulty.
            dummyQuestionList = new List<ResponseQuestion_P73_New>();
            ResponseQuestion_P73_New question1 = new ResponseQuestion_P73_New();
            question1.id = "1";
            question1.question = "1";
            question1.answer = "1";
            question1.difficulty = "1";
            dummyQuestionList.Add(question1);

            ResponseQuestion_P73_New question2 = new ResponseQuestion_P73_New();
            question2.id = "2";
            question2.question = "1";
            question2.answer = "1";
            question2.difficulty = "1";
            dummyQuestionList.Add(question2);
        }





        /// <summary>
        /// The swipe sound is driven by InputManager; the cash gain and loss sounds are hooked to
        /// the camera's up and down events only for type "1" questions.
        /// </summary>
        private void PlaySwipeSound() {
            SoundManager_ZapZapMath.Instance.PlaySoundEffect(s_Swipe, 1);
        }

        private void PlayCashIncrease() {
            SoundManager_ZapZapMath.Instance.PlaySoundEffect(s_MoneyGain, 1);
        }

        private void PlayCashDecrease() {
            SoundManager_ZapZapMath.Instance.PlaySoundEffect(s_MoneyLose, 1);
        }

        // INITIALIZE

        private void ResetInitialize() {
            // Every camera hook is cleared first because handlers are added with += below; without
            // this, each question would stack another copy of the previous handlers.
            teleportCam.OnCameraRun = null;
            teleportCam.OnCameraStop = null;
            teleportCam.OnIEnumeratorRun = null;
            teleportCam.OnIEnumeratorFinish = null;
            teleportCam.OnGoUp = null;
            teleportCam.OnGoDown = null;

            ResponseQuestion_P73_New question = GetCurrentQuestion();

            currentQuestion = question.question;
            currentRange = question.questionparam_3;
            currentType = question.questionparam_2;
            currentAnswer = question.answer;
            // Taken from GetPlayingDifficulty, not from the question's own difficulty field.
            currentDifficulty = GetPlayingDifficulty();
            userSubmitAnswer = String.Empty;

            string textLocalized = GameSetting.GetLocalizedString(question.questionparam_1);
            // The range is the list of scale labels: "10,20,30" splits into three labels indexed 0
            // to 2.
            string[] rangeSplitted = currentRange.Split(',');


            // Type and Building
            buildingArr.ToList().ForEach(x => x.gameObject.SetActive(false));
            // Type "1", "2" or "3" selects building 0, 1 or 2.
            if (currentType == "1")
            {
                buildingObject = buildingArr[0];
            }
            else if (currentType == "2")
            {
                buildingObject = buildingArr[1];
            }
            else if (currentType == "3")
            {
                buildingObject = buildingArr[2];
            }
            buildingObject.gameObject.SetActive(true);

            // Get question index
            int questionIndex = 0;
            // questionIndex is assigned before the comparison, so a value missing from the labels
            // leaves it at the last index: with "10,20,30", question "20" gives 1 and question
            // "40" gives 2.
            for (int i = 0; i < rangeSplitted.Length; i++) {
                questionIndex = i;
                if (currentQuestion == rangeSplitted[i])
                    break;
            }

            // Get answer index
            currentAnswerIndex = 0;
            // Same search for the answer; an answer missing from the labels leaves
            // currentAnswerIndex at the last label.
            for (int i = 0; i < rangeSplitted.Length; i++) {
                currentAnswerIndex = i;
                if (currentAnswer == rangeSplitted[i])
                    break;
            }

            // Question UI SetUp
            EventDelegate submitAction = new EventDelegate(this, "SubmitUserAnswer");
            currentQuestionText = textLocalized;
            questionUI.SetUp(currentQuestionText, rangeSplitted, true, false, true, questionIndex, submitAction);

            // Building, Camera SetUp
            teleportCam.SetUp(questionIndex);
            buildingObject.TurnOff();
            buildingObject.TurnOn(questionIndex);
            buildingObject.ResetObject();

            // Action
            teleportCam.OnCameraRun += questionUI.Disappear;
            teleportCam.OnCameraStop += questionUI.Appear;

            teleportCam.OnCameraRun += buildingObject.TurnOff;
            teleportCam.OnCameraStop += buildingObject.TurnOn;

            // Assigned with = rather than +=, so only the current building's teleport coroutines
            // are hooked.
            teleportCam.OnIEnumeratorRun = buildingObject.RunTeleportStart;
            teleportCam.OnIEnumeratorFinish = buildingObject.RunTeleportEnd;

            // Building, Camera Action         
            if (currentType == "1")
            {
                teleportCam.OnGoUp = PlayCashIncrease;
                teleportCam.OnGoDown = PlayCashDecrease;
            }

            // Question UI Action
            InputManager.Instance.isEnableSwipe = true;
            InputManager.Instance.isEnableSwipeVertical = true;
        }
        /// <summary>
        /// Compares the label text at the camera's index, not the index itself, with currentAnswer;
        /// with the camera at index 2 on "10,20,30", "30" is submitted.
        /// </summary>
        private void SubmitUserAnswer() {
            // The hint timer and swipes stop so the camera cannot move while the result animations
            // play.
            FeedbackController.TerminateTimer();
            InputManager.Instance.isEnableSwipe = false;

            int currentIndex = teleportCam.currentIndex;
            string submitLabel = questionUI.scaleLabels[currentIndex].text;
            userSubmitAnswer = submitLabel;

            questionUI.Disappear();
            userInputAnswer = submitLabel == currentAnswer;

            StartCoroutine(RunSubmitAnswer());
        }


        IEnumerator RunAnimationOfInitializingQuestion() {
            ResetInitialize();

            // Waits one frame after setup before starting the hint timer and telling the adaptive
            // manager the question can be answered.
            yield return null;

            FeedbackController.ActivateTimer();
            if (GameSetting.IsAdaptiveLearningMode())
                AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }

        IEnumerator RunSubmitAnswer() {
            // Waits for the building's success or failure teleport at the chosen index before
            // result handling starts.
            if (userInputAnswer)
                yield return StartCoroutine(buildingObject.RunTeleportSuccess(teleportCam.currentIndex));
            else
                yield return StartCoroutine(buildingObject.RunTeleportFailed(teleportCam.currentIndex));

            StartCoroutine(RunAnimationOfSubmittingAnswer());
        }


        IEnumerator RunAnimationOfSubmittingAnswer() {
            bool isAnswerCorrect = false;
            JsonAnswer userAnswer = new JsonAnswer();
            // Fetched before any waiting, so the id recorded below is this question's id.
            ResponseQuestion_P73_New _currentQuestion = GetCurrentQuestion();

            isAnswerCorrect = userInputAnswer;

            if (isAnswerCorrect) {
                GetSoundManager().PlaySoundEffect(winningSoundClip, 1);
                IncreaseUserCorrectCount();
                userAnswer.correct = "1";
                ShowCorrect();
            }
            else {
                GetSoundManager().PlaySoundEffect(losingSoundClip, 1);
                userAnswer.correct = "0";
                ShowWrong();
            }

            // Normal mode waits a fixed 1.5 s; adaptive mode polls each frame until the manager's
            // feedback animation finishes.
            if (GameSetting.IsNormalGameMode())
                yield return new WaitForSeconds(1.5f);
            else if (GameSetting.IsAdaptiveLearningMode()) {
                do
                    yield return null;
                while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
            }

            if (!isAnswerCorrect) {
                // Panel text is the prompt, a blank line, then the question value.
                string questionText = string.Format("{0}\n\n{1}", currentQuestionText, currentQuestion);

                correctQuestionLabel.text = questionText;
                correctAnswerLabel.text = currentAnswer;
                float height = teleportCam.transform.localPosition.y;
                // The panel slides from x=2000 to 0 and later to -2000 at the camera's current
                // height, so it shows on whichever floor the camera is at.
                Vector3 goIn = new Vector3(2000, height, 0), center = new Vector3(0, height, 0), goOut = new Vector3(-2000, height, 0);
                correctAnswerBackground.transform.localPosition = center;
                corr_Panel.SetActive(true);
                ui_TweenPos.from = goIn;
                ui_TweenPos.to = center;
                ui_TweenPos.ResetToBeginning();
                ui_TweenPos.PlayForward();

                yield return null;
                // Set up one frame after the panel is activated.
                correctAnswerObject.SetUp(currentType, currentAnswerIndex);

                // Waits for the slide-in plus 0.25 s, then 2 s more, before sliding out; with a
                // 0.5 s tween the exit starts 2.75 s after the entry began.
                yield return new WaitForSeconds(ui_TweenPos.duration + 0.25f);
                yield return new WaitForSeconds(2f);
                ui_TweenPos.from = center;
                ui_TweenPos.to = goOut;
                ui_TweenPos.ResetToBeginning();
                ui_TweenPos.PlayForward();

                yield return new WaitForSeconds(ui_TweenPos.duration);
                corr_Panel.SetActive(false);
            }

            // The recorded answer is the submitted label text, which is empty if nothing was
            // submitted since ResetInitialize.
            userAnswer.question_id = _currentQuestion.id;
            userAnswer.answer = userSubmitAnswer;
            AddUserAnswerIntoList(userAnswer);

            UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);

            // Only normal mode scores and moves on here; in adaptive mode the coroutine ends after
            // recording, and question setup is left to the callbacks set in SetUpGame.
            if (GameSetting.IsNormalGameMode()) {
                yield return new WaitForSeconds(0.5f);
                yield return StartCoroutine(UpdateUserScore());

                yield return new WaitForSeconds(0.2f);
                // In accuracy mode a wrong answer resets the streak and ends the game instead
                // of moving on.
                if (!isAnswerCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY) {
                    ResetUserCorrectCount();
                    EndGame();
                }
                else {
                    NextQuestion();
                }
            }

        }


        /// <summary>
        /// Loops forever: tap, tween from y=680 to -220 over 0.2 s, release, then a 1 s pause. It
        /// never finishes by itself, so whatever starts it must stop it.
        /// </summary>
        public IEnumerator RunSwipeFeedback() {
            FeedbackController.SetTweenPosition(new Vector3(0, 680, 0), new Vector3(0, -220, 0), 0.2f);
            while (true) {
                yield return FeedbackController.PlayTap();
                yield return FeedbackController.PlayTweenPos();
                yield return FeedbackController.PlayRelease();
                yield return new WaitForSeconds(1);
            }
        }

        /// <summary>
        /// The data holds the flat questions list used in normal mode and all_questions grouped by
        /// difficulty for adaptive mode.
        /// </summary>
        public class JsonResponse_P73_New : GameManager_ZapZapMath.JsonResponse {
            public ResponseData_P73_New data { get; set; }
        }

        public class ResponseData_P73_New : GameManager_ZapZapMath.ResponseData {
            public List<ResponseQuestion_P73_New> questions { get; set; }
            public List<ResponseData_P73_New_Question> all_questions { get; set; }
        }

        public class ResponseData_P73_New_Question {
            public string difficulty { get; set; }
            public List<ResponseQuestion_P73_New> questions { get; set; }
        }

        /// <summary>
        /// param_1 is the localization key for the prompt, param_2 the building type "1" to "3",
        /// and param_3 the comma-separated scale labels.
        /// </summary>
        public class ResponseQuestion_P73_New : GameManager_ZapZapMath.ResponseQuestion {
            public string questionparam_1 { get; set; }
            public string questionparam_2 { get; set; }
            public string questionparam_3 { get; set; }
        }
    }
}









/// <summary>
/// The position arrays are indexed by scale index, so they need an entry for every index the camera
/// can reach.
/// </summary>
public class QuestionUI_Teleporter : MonoBehaviour {
    public Transform indicator;
    public Transform speechBubble;
    public Transform questionObject;

    public UILabel questionLabel;
    public UIButton submitButton;
    public UILabel[] scaleLabels;

    public Vector3[] indicatorPosition;
    public Vector3[] questionObjectPosition;

    /// <summary>
    /// Fills labels for the length of scaleLabels, so scaleText needs at least that many entries;
    /// onClick is cleared before adding, so only the current question's submit handler fires.
    /// </summary>
    public void SetUp(string question, string[] scaleText, bool indicatorStatus, bool speechStatus, bool questionStatus, int index, EventDelegate submitAction) {
        questionLabel.text = question;

        indicator.gameObject.SetActive(indicatorStatus);
        speechBubble.gameObject.SetActive(speechStatus);
        questionObject.gameObject.SetActive(questionStatus);

        // The index picks preset positions, placing the indicator and question panel beside the
        // question value.
        indicator.transform.localPosition = indicatorPosition[index];
        questionObject.transform.localPosition = questionObjectPosition[index];

        for (int i = 0; i < scaleLabels.Length; i++)
            scaleLabels[i].text = scaleText[i];

        submitButton.onClick.Clear();
        submitButton.onClick.Add(submitAction);
    }

    // disappear when camera moves
    public void Disappear() {
        speechBubble.gameObject.SetActive(false);
        questionObject.gameObject.SetActive(false);
    }

    // appear when camera stops
    public void Appear(int index) {
        speechBubble.gameObject.SetActive(true);
        questionObject.gameObject.SetActive(true);
        questionObject.transform.localPosition = questionObjectPosition[index];
    }
}
