/*
 * Runs one coordinate-distance question game on top of the inherited game flow. Question JSON is
 * deserialized into the nested models. InitializeQuestion runs an intro coroutine: ResetInitialize
 * picks a building and swipe axes by difficulty, places icons at the two coordinates and builds
 * the question text, then two thieves walk into the building and the console opens. The console's
 * submit button reaches SubmitUserAnswer by name. That method fixes isUserCorrect and runs the
 * police scene, which then chains into the coroutine that records the answer, shows the correct
 * answer after a miss, and moves on. The current_* fields and currentBuilding are set by
 * ResetInitialize and only read by the later steps, so a question must be initialized before it is
 * submitted.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Newtonsoft.Json;
using Anything;
using WindowSpotterIII.UI;

namespace WindowSpotterIII.Manager
{
    public class GameManager_WindowSpotterIII : GameManager_ZapZapMath {

        //====================================================================================================
        // Variables
        //----------------------------------------------------------------------------------------------------

        #region Models
        private JsonResponse_P30_New questionData;
        /// <summary>
        /// Filled by GenerateDummyQuestions and read by GetCurrentQuestion only while the game
        /// status is TUTORIAL.
        /// </summary>
        private List<ResponseQuestion_P30_New> dummyQuestionList; //for testing
        #endregion

        /// <summary>
        /// Set by SubmitUserAnswer and read by both the police scene and the answer-recording
        /// coroutine, so it holds the last submission until the next one.
        /// </summary>
        [SerializeField]
        private bool isUserCorrect;
        /// <summary>
        /// Raw "x,y" text from question_option_1. It is parsed into a building coordinate and also
        /// shown in parentheses in the question text.
        /// </summary>
        [SerializeField]
        private string current_PointA;
        /// <summary>
        /// Raw "x,y" text from question_option_2, handled the same way as point A.
        /// </summary>
        [SerializeField]
        private string current_PointB;
        /// <summary>
        /// Difficulty string compared against "1" to "5". A value outside that set leaves
        /// currentBuilding as it was from the previous question.
        /// </summary>
        [SerializeField]
        private string current_Difficulty;
        /// <summary>
        /// Parsed with int.Parse both when grading and when choosing the singular or plural unit,
        /// so it must be integer text.
        /// </summary>
        [SerializeField]
        private string current_Answer;
        /// <summary>
        /// Indexed from 0 to 3 by difficulty, so at least four buildings are required. Difficulties
        /// 4 and 5 share index 3.
        /// </summary>
        public Building_WindowSpotterIII[] buildings;
        private Building_WindowSpotterIII currentBuilding;

        public Console_WindowSpotterIII console;
        public Icon_WindowSpotterIII iconGroup;

        [Header("Camera")]
        public Camera_WindowSpotterIII camera_Aim;
        /// <summary>
        /// Local position the aim camera moves to, over 0.5 s, once the thieves are inside.
        /// </summary>
        public Vector3 cameraStartPos;
        /// <summary>
        /// Swipe targets. They stay at 0 until the InputManager events call HorizontalSetting or
        /// VerticalSetting.
        /// </summary>
        private float cameraUpPos;
        private float cameraDownPos;
        private float cameraLeftPos;
        private float cameraRightPos;

        [Header("Police And Theifs")]
        public TweenObject_WindowSpotterIII[] theifs;
        public TweenObject_WindowSpotterIII police;
        public TweenObject_WindowSpotterIII policeCar;

        [Header("Sound")]
        public AudioClip s_Alarm;
        public AudioClip s_Swipe;
        public AudioClip s_CarEnter;
        public AudioClip s_CarLeave;
        public AudioClip s_Laugh;

        [Header("Correct Answer Feedback")]
        public CorrectAnswerDisplay correctAnsDisplay;
        /// <summary>
        /// Cached from correctAnsDisplay in SetUpGame. It is shown only while the correct answer is
        /// displayed after a miss.
        /// </summary>
        private GameObject corr_Panel; //correct answer
        public UILabel correctQuestionLabel;
        public UILabel correctAnswerLabel;
        /// <summary>
        /// Tween on correctAnsDisplay.UI. Its from and to values are rewritten on each use to slide
        /// the panel in and then out.
        /// </summary>
        private TweenPosition ui_TweenPos;

        /// <summary>
        /// Rebuilt by ResetInitialize and reused as the heading of the correct-answer panel after a
        /// wrong answer.
        /// </summary>
        [Header("Question text")]
        public string questionText;

        [Header("Feedback")]
        public PremotionFeedbackController FeedbackController;
        /// <summary>
        /// Passed to FeedbackController in OnStart as the delay before the tap hint animation
        /// starts.
        /// </summary>
        public float timeToTriggerFeedback;

        [Header("Voice Over")]
        public VoiceOverAssetBundleHandler gameVoiceOverHandler;
        public VoiceOverAssetBundleHandler numberVoiceOverHandler;
        public NumberStatementVoiceOver numberStatementVO;
        private VoiceOverAssetBundleHandler.AudioClipData questionAudioClipData;

        /// <summary>
        /// Track whether a press began, so that Update restarts the feedback timer only on a
        /// release that follows a press it saw.
        /// </summary>
        bool isTouch;
        bool isMousePress;
        //====================================================================================================


        //====================================================================================================
        // Methods I - Register inherited class
        //----------------------------------------------------------------------------------------------------
        protected override void DeserializeObjectFromJson (string jsonString)
        {
            // Deserialized in full before any question is read. Every later lookup goes through
            // questionData.data.
            questionData = JsonConvert.DeserializeObject<JsonResponse_P30_New>(jsonString);

            if(GameSetting.IsAdaptiveLearningMode())
            {
                if (AdaptiveLearningManager.Instance.GetIsOnline())
                {
                    // Only in online adaptive mode does the manager receive the data and the total
                    // game time.
                    AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
                }

                // Maps each difficulty to the size of its question group. For example, groups "1"
                // with 10 questions and "2" with 8 give {1: 10, 2: 8}. A repeated difficulty makes
                // Dictionary.Add throw, and non-numeric difficulty text makes int.Parse throw.
                Dictionary<int, int> tempDictionary = new Dictionary<int, int>();

                int index = 0;
                int count = questionData.data.all_questions.Count;
                for (; index < count; index++)
                {
                    tempDictionary.Add(int.Parse(questionData.data.all_questions[index].difficulty), questionData.data.all_questions[index].questions.Count);
                }

                AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(tempDictionary);
            }
        }

        //====================================================================================================

        //====================================================================================================
        // Methods II - Implements inherited abstract methods
        //----------------------------------------------------------------------------------------------------
        private List<ResponseQuestion_P30_New> GetQuestions(string difficulty)
        {
            // Linear search returning the first group whose difficulty text is exactly equal, or
            // null when none matches. Because adaptive mode passes an int's ToString, a group
            // stored as "01" would not match level 1.
            int index = 0;
            int count = questionData.data.all_questions.Count;
            for (; index < count; index++)
            {
                if(questionData.data.all_questions[index].difficulty == difficulty)
                {
                    return questionData.data.all_questions[index].questions;
                }
            }

            return null;
        }

        protected override ResponseData GetQuestionResponseData()
        {
            // Exposes the deserialized data to the base class.
            return questionData.data;
        }

        protected ResponseQuestion_P30_New GetCurrentQuestion()
        {
            // During the tutorial, the dummy list is used whatever the game
            // mode.
            if(GetCurrentGameStatus() != GameStatus.TUTORIAL)
            {
                if(useDummyData == false)
                {
                    if (GameSetting.IsNormalGameMode())
                    {
                        // Normal mode reads the flat questions list by the base class's running
                        // question index.
                        return questionData.data.questions[GetCurrentQuestionIndex()];
                    }
                    else if (GameSetting.IsAdaptiveLearningMode())
                    {
                        // Adaptive mode turns the manager's level into text to find the group,
                        // then indexes inside that group with the manager's own question index.
                        int currentDifficultyLevel = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                        List<ResponseQuestion_P30_New> 
                        tempQuestionList = GetQuestions(currentDifficultyLevel.ToString());
                        int currentQuestionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                        return tempQuestionList[currentQuestionIndex];
                    }
                }
            }
            else
            {
                // The dummy list has two entries, so the tutorial's question index must stay below
                // 2.
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }

            // Fallback when neither normal nor adaptive mode applies, or dummy data is on outside
            // the tutorial: an empty question, whose null option strings make ResetInitialize
            // fail when it splits them.
            return new ResponseQuestion_P30_New();
        }

        protected override void OnStart()
        {
            // The scene's voice-over manager is initialized before feedback and music are set up.
            SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();

            FeedbackController.Initialize();
            // RunTapFeedback becomes the hint animation that the controller plays after the idle
            // delay.
            FeedbackController.SetAnimationFeedback(RunTapFeedback);
            FeedbackController.SetDurationToTriggerFeedback(timeToTriggerFeedback);

            //====================================================================================================
            // Sound
            //----------------------------------------------------------------------------------------
            GetSoundManager().SetBackgroundMusicVolume(0.6f, false, 0.3f);
            // Music volume is set before playback starts.
            GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
            //----------------------------------------------------------------------------------------
        }

        protected override void SetUpGame()
        {
            //====================================================================================================
            // Game
            //----------------------------------------------------------------------------------------

            buildings.ToList().ForEach(x =>
            {
                // Each building is initialized once here. Per-question resets happen later in
                // ResetInitialize.
                x.Initialize();
            });

            camera_Aim.Initialize();
            iconGroup.Initialize();
            console.Initialize();

            // The console invokes the submit handler by method name, so renaming SubmitUserAnswer
            // breaks submission without a compile error.
            console.SetSubmitButtonAction(this, "SubmitUserAnswer");

            // The four swipe directions move the camera to the stored bounds. The two "ToTrue"
            // events fill those bounds in.
            InputManager.Instance.OnSwipeLeft += SwipeLeft;
            InputManager.Instance.OnSwipeRight += SwipeRight;
            InputManager.Instance.OnSwipeUp += SwipeUp;
            InputManager.Instance.OnSwipeDown += SwipeDown;
            InputManager.Instance.OnSwipePlaySound += SwipeSound;
            InputManager.Instance.OnHorizontalSwipeToTrue += HorizontalSetting;
            InputManager.Instance.OnVerticalSwipeToTrue += VerticalSetting;
            if (GameSetting.IsAdaptiveLearningMode())
            {
                // Swiping is locked while the adaptive instruction animation plays and unlocked
                // when it ends.
                AdaptiveLearningManager.Instance.onInstructionAnimationStarted += DisableInput;
                AdaptiveLearningManager.Instance.onInstructionAnimationEnded += EnableInput;
            }

            // Panel and tween are cached once, for use by the wrong-answer display.
            corr_Panel = correctAnsDisplay.panel.gameObject;
            ui_TweenPos = correctAnsDisplay.UI.GetComponent<TweenPosition>();

            if(GameSetting.IsAdaptiveLearningMode())
            {
                // Plain assignment replaces any earlier handler, so the adaptive manager starts
                // both new and replayed questions through InitializeQuestion.
                AdaptiveLearningManager.Instance.onQuestionInitialized = InitializeQuestion;
                AdaptiveLearningManager.Instance.onQuestionReplayed = InitializeQuestion;
            }
            //----------------------------------------------------------------------------------------
        }

        protected override void OnJsonDataDeserialized()
        {
        }

        protected override void OnGameStarted()
        {
            // Every path into a question ends in the same intro coroutine.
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
            // Starts the recording step directly, so the police scene is skipped and the last
            // isUserCorrect value is used.
            StartCoroutine(RunAnimationOfSubmittingAnswer());
        }

        protected override void RunSubmittingAnswerForTutorial()
        {

        }

        protected override void RunNextQuestionAnimation()
        {
            // The next question reuses the full intro, including the reset and the thief
            // animation.
            InitializeQuestion();
        }
        //====================================================================================================




        //====================================================================================================
        // Methods III - Game 
        //----------------------------------------------------------------------------------------------------
        protected override void GenerateDummyQuestions()
        {
            // Two placeholder questions with difficulty "1". They set no option strings.
            dummyQuestionList = new List<ResponseQuestion_P30_New>();

            ResponseQuestion_P30_New question1 = new ResponseQuestion_P30_New();
            question1.id = "1";
            question1.question = "1";
            question1.answer = "1";
            question1.difficulty = "1";
            dummyQuestionList.Add(question1);

            ResponseQuestion_P30_New question2 = new ResponseQuestion_P30_New();
            question2.id = "2";
            question2.question = "1";
            question2.answer = "1";
            question2.difficulty = "1";
            dummyQuestionList.Add(question2);
        }

        private void SwipeSound()
        {
            SoundManager_ZapZapMath.Instance.PlaySoundEffect(s_Swipe, 1f);
        }

        private void SwipeRight()
        {
            // Keeps the current y and z and moves only x to the right bound. The other swipe
            // handlers change only their own axis in the same way.
            Vector3 pos = camera_Aim.transform.localPosition;
            camera_Aim.MoveCameraToTarget(new Vector3(cameraRightPos, pos.y, pos.z), -1f);
        }

        private void SwipeLeft()
        {
            Vector3 pos = camera_Aim.transform.localPosition;
            camera_Aim.MoveCameraToTarget(new Vector3(cameraLeftPos, pos.y, pos.z), -1f);
        }

        private void SwipeUp()
        {
            Vector3 pos = camera_Aim.transform.localPosition;
            camera_Aim.MoveCameraToTarget(new Vector3(pos.x, cameraUpPos, pos.z), -1f);
        }

        private void SwipeDown()
        {
            Vector3 pos = camera_Aim.transform.localPosition;
            camera_Aim.MoveCameraToTarget(new Vector3(pos.x, cameraDownPos, pos.z), -1f);
        }

        private void CameraMove()
        {
            // Attached to the camera only above difficulty 1. While the camera moves, swiping is
            // locked and the console hidden, and CameraStop undoes both.
            InputManager.Instance.isEnableSwipe = false;
            console.SetInterfaceActive(false);
        }

        private void CameraStop()
        {
            InputManager.Instance.isEnableSwipe = true;
            console.SetInterfaceActive(true);
        }

        private void HorizontalSetting()
        {
            // Horizontal bounds are ±360 on local x. VerticalSetting gives y = 880 up and 210
            // down.
            cameraLeftPos = -360f;
            cameraRightPos = 360f;
        }

        private void VerticalSetting()
        {
            cameraUpPos = 880f;
            cameraDownPos = 210f;
        }

        private void EnableInput()
        {
            // Used by the adaptive instruction events. These toggle only the general swipe flag,
            // not the per-axis flags.
            InputManager.Instance.isEnableSwipe = true;
        }

        private void DisableInput()
        {
            InputManager.Instance.isEnableSwipe = false;
        }

        private void ResetInitialize()
        {
            // The question fields are copied first, because the difficulty branch, the coordinate
            // lookup and the later grading all read them.
            ResponseQuestion_P30_New question = GetCurrentQuestion();
            current_PointA = question.question_option_1;
            current_PointB = question.question_option_2;
            current_Difficulty = GetPlayingDifficulty();
            current_Answer = question.answer;

            // Every building is reset and hidden. Only the one chosen below is shown again.
            buildings.ToList().ForEach(x => { x.ResetBuilding(); x.gameObject.SetActive(false); });
            camera_Aim.ResetCamera();
            console.ResetConsole();
            iconGroup.ResetIcon();

            theifs.ToList().ForEach(x =>
            {
                x.ResetPosition();
            });
            
            // Swiping stays off during the intro, and the coroutine enables it only after the
            // console has opened.
            InputManager.Instance.isEnableSwipe = false;
            // Difficulty 1 uses building 0 with no swiping, 2 uses building 1 with horizontal
            // swiping, 3 uses building 2 with vertical swiping, and 4 and 5 use building 3 with
            // both axes.
            if (current_Difficulty == "1")
            {
                InputManager.Instance.isEnableSwipeHorizontal = false;
                InputManager.Instance.isEnableSwipeVertical = false;

                currentBuilding = buildings[0];
            }
            else if (current_Difficulty == "2")
            {
                InputManager.Instance.isEnableSwipeHorizontal = true;
                InputManager.Instance.isEnableSwipeVertical = false;

                currentBuilding = buildings[1];
            }
            else if (current_Difficulty == "3")
            {
                InputManager.Instance.isEnableSwipeHorizontal = false;
                InputManager.Instance.isEnableSwipeVertical = true;

                currentBuilding = buildings[2];
            }
            else if (current_Difficulty == "4")
            {
                InputManager.Instance.isEnableSwipeHorizontal = true;
                InputManager.Instance.isEnableSwipeVertical = true;

                currentBuilding = buildings[3];
            }
            else if (current_Difficulty == "5")
            {
                InputManager.Instance.isEnableSwipeHorizontal = true;
                InputManager.Instance.isEnableSwipeVertical = true;

                currentBuilding = buildings[3];
            }

            currentBuilding.gameObject.SetActive(true);

            // For example, "2,3" becomes (2, 3). Both points must exist in the chosen building's
            // coordinate list.
            Vector2 pointA = CoordinateStringToVector(current_PointA);
            Vector2 pointB = CoordinateStringToVector(current_PointB);

            // List.Find returns null when no entry matches, and reading .transform then throws.
            // The world position is narrowed to a Vector2, dropping z.
            Vector2 pointA_Position = currentBuilding.coordinateList.Find(x => x.coordinate == pointA).transform.position;
            Vector2 pointB_Position = currentBuilding.coordinateList.Find(x => x.coordinate == pointB).transform.position;

            // Index 0 is point A and index 1 is point B, for both icon kinds. Thief icons are
            // placed but stay hidden until a wrong answer.
            iconGroup.SetThiefIconLocation(0, pointA_Position);
            iconGroup.SetThiefIconLocation(1, pointB_Position);
            iconGroup.SetAimIconLocation(0, pointA_Position);
            iconGroup.SetAimIconLocation(1, pointB_Position);

            iconGroup.SetThiefIcon(0, false);
            iconGroup.SetThiefIcon(1, false);

            string pointAText = string.Empty;
            string pointBText = string.Empty;
            questionText = string.Empty;

            // With options "2,3" and "5,3", the localized template becomes "What is the distance
            // between (2,3) and (5,3)?". Difficulty 5 leaves the coordinates out of the text.
            if (current_Difficulty != "5")
            {
                pointAText = string.Format("({0})", current_PointA);
                pointBText = string.Format("({0})", current_PointB);
                questionText = GameSetting.GetLocalizedString("What is the distance between @ and #?");
                questionText = questionText.Replace("@", pointAText).Replace("#", pointBText);
            }
            else
            {
                questionText = GameSetting.GetLocalizedString("What is the distance between Point A and Point B?");
            }

            console.QuestionText = questionText;
        }

        private Vector2 CoordinateStringToVector(string point)
        {
            // The text is split on commas and only the first two parts are used. float.Parse
            // follows the current culture, and fewer than two parts throws.
            string[] newString = point.Split(new char[] { ',' });
            Vector2 returnVector = new Vector2(float.Parse(newString[0]), float.Parse(newString[1]));

            return returnVector;
        }

        IEnumerator RunAnimationOfInitializingQuestion()
        {
            // Must run first, because the animation below uses currentBuilding and the icons it
            // sets up.
            ResetInitialize();

            //====================================================================================================
            // Theif animation
            //----------------------------------------------------------------------------------------
            theifs[0].FaceRight();
            theifs[1].FaceRight();

            // Thief 0 walks up and the door opens. At half the door time thief 0 enters while
            // thief 1 walks up. The door closes after thief 1 is inside. Each wait uses that
            // object's own tween duration.
            theifs[0].GoInFrontBuilding();
            yield return new WaitForSeconds(theifs[0].duration);

            SoundManager_ZapZapMath.Instance.PlaySoundEffect(s_Laugh, 1f);

            currentBuilding.OpenDoor();
            yield return new WaitForSeconds(currentBuilding.GetDoorDuration() / 2f);

            theifs[0].EnterBuilding();

            theifs[1].GoInFrontBuilding();
            yield return new WaitForSeconds(theifs[1].duration);
            theifs[1].EnterBuilding();
            yield return new WaitForSeconds(theifs[1].enterDuration);

            currentBuilding.CloseDoor();
            yield return new WaitForSeconds(currentBuilding.GetDoorDuration());
            //----------------------------------------------------------------------------------------


            camera_Aim.MoveCameraToTarget(cameraStartPos, 0.5f);
            // Matches the 0.5 s camera move above.
            yield return new WaitForSeconds(0.5f);

            //====================================================================================================
            // Question
            //----------------------------------------------------------------------------------------
            currentBuilding.SetLineGraphActive(true);

            // Console, aim icons and line graph appear together, and the wait lets the console
            // finish opening before input is enabled.
            console.SetInterfaceActive(true);
            iconGroup.SetAimIcon(0, true);
            iconGroup.SetAimIcon(1, true);
            console.ShowConsole();
            yield return new WaitForSeconds(console.GetConsoleDuration());



            // Removing the handlers at difficulty 1 clears any left from a harder question. Above
            // difficulty 1 they are added again, and RunSubmitUserAnswer removes them, so they do
            // not pile up across questions.
            if (current_Difficulty == "1")
            {
                camera_Aim.OnCameraMove -= CameraMove;
                camera_Aim.OnCameraStop -= CameraStop;
                InputManager.Instance.isEnableSwipe = false;
            }
            else
            {
                camera_Aim.OnCameraMove += CameraMove;
                camera_Aim.OnCameraStop += CameraStop;
                InputManager.Instance.isEnableSwipe = true;
            }
            //----------------------------------------------------------------------------------------
            FeedbackController.ActivateTimer();
            // The idle timer and the adaptive ready signal start only after the intro, so the hint
            // cannot appear during the animation.
            if (GameSetting.IsAdaptiveLearningMode())
            {
                AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
            }
        }

        private void SubmitUserAnswer()
        {
            // Grading compares the integer answer with the console's current value. This is the
            // only place isUserCorrect is set.
            isUserCorrect = int.Parse(current_Answer) == console.currentValue;
            StartCoroutine(RunSubmitUserAnswer());
        }

        IEnumerator RunSubmitUserAnswer()
        {
            // The hint timer, camera handlers and swipe are shut off before the UI is hidden, so
            // no swipe can move the camera during the police scene.
            FeedbackController.TerminateTimer();
            camera_Aim.OnCameraMove -= CameraMove;
            camera_Aim.OnCameraStop -= CameraStop;
            InputManager.Instance.isEnableSwipe = false;

            currentBuilding.SetLineGraphActive(false);
            iconGroup.SetAimIcon(0, false);
            iconGroup.SetAimIcon(1, false);

            console.SetInterfaceActive(false);
            console.HideConsole();
            yield return new WaitForSeconds(console.GetConsoleDuration());
            //----------------------------------------------------------------------------------------

            //====================================================================================================
            camera_Aim.MoveCameraToTarget(Vector3.zero, 0.5f);

            // The loop is keyed "0", and the same key stops it once the police are inside.
            SoundManager_ZapZapMath.Instance.PlaySoundEffectInLoop("0", s_Alarm, 1f);
            yield return new WaitForSeconds(0.1f);

            SoundManager_ZapZapMath.Instance.PlaySoundEffect(s_CarEnter, 1f);
            policeCar.GoInFrontBuilding();
            yield return new WaitForSeconds(policeCar.duration);

            //Police Car and officer
            police.FaceRight();
            police.GoInFrontBuilding();
            yield return new WaitForSeconds(police.duration);

            currentBuilding.OpenDoor();
            yield return new WaitForSeconds(currentBuilding.GetDoorDuration() / 2f);

            police.EnterBuilding();
            yield return new WaitForSeconds(police.enterDuration);
            //====================================================================================================

            SoundManager_ZapZapMath.Instance.StopSoundEffectInLoop("0");

            // On a correct answer both thieves and then the officer leave to the car, which drives
            // off. On a wrong answer the officer leaves alone, the thief icons appear at A and B,
            // and the wait covers the full laugh clip.
            if (isUserCorrect)
            {
                theifs[0].FaceLeft();
                theifs[1].FaceLeft();

                theifs[0].ExitBuilding();
                yield return new WaitForSeconds(theifs[0].exitDuration);
                theifs[0].GoIntoPoliceCar();
                yield return new WaitForSeconds(theifs[0].goInPoliceCarDuration);
                theifs[0].GoOutFromScene();

                theifs[1].ExitBuilding();
                yield return new WaitForSeconds(theifs[1].exitDuration);
                theifs[1].GoIntoPoliceCar();
                yield return new WaitForSeconds(theifs[1].goInPoliceCarDuration);
                theifs[1].GoOutFromScene();

                police.FaceLeft();

                police.ExitBuilding();
                yield return new WaitForSeconds(police.exitDuration);

                currentBuilding.CloseDoor();
                police.GoIntoPoliceCar();
                yield return new WaitForSeconds(police.goInPoliceCarDuration);
                police.GoOutFromScene();

                SoundManager_ZapZapMath.Instance.PlaySoundEffect(s_CarLeave, 1f);
                policeCar.GoOut();
                yield return new WaitForSeconds(policeCar.goOutDuration);
            }
            else
            {
                yield return new WaitForSeconds(0.5f);

                police.FaceLeft();

                police.ExitBuilding();
                yield return new WaitForSeconds(police.exitDuration);

                currentBuilding.CloseDoor();
                police.GoIntoPoliceCar();
                yield return new WaitForSeconds(police.goInPoliceCarDuration);
                police.GoOutFromScene();

                SoundManager_ZapZapMath.Instance.PlaySoundEffect(s_CarLeave, 1f);
                policeCar.GoOut();
                yield return new WaitForSeconds(policeCar.goOutDuration);

                iconGroup.SetThiefIcon(0, true);
                iconGroup.SetThiefIcon(1, true);

                SoundManager_ZapZapMath.Instance.PlaySoundEffect(s_Laugh, 1f);
                yield return new WaitForSeconds(s_Laugh.length);
            }

            // This is not yielded, so the recording coroutine runs on its own after this one ends.
            StartCoroutine(RunAnimationOfSubmittingAnswer());
        }

        IEnumerator RunAnimationOfSubmittingAnswer()
        {
            //====================================================================================================
            // Get user answer
            //----------------------------------------------------------------------------------------
            bool isAnswerCorrect = false;
            JsonAnswer userAnswer = new JsonAnswer();
            // The question is read again, for its id when recording the answer.
            ResponseQuestion_P30_New _currentQuestion = GetCurrentQuestion();

            //──────────Is correct──────────

            isAnswerCorrect = isUserCorrect;
            // Only a correct answer raises the base class's correct count.
            if (isAnswerCorrect)
            {
                GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);
                IncreaseUserCorrectCount();
                userAnswer.correct = "1";
                ShowCorrect();
            }
            //──────────Is wrong──────────
            else
            {
                GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);
                userAnswer.correct = "0";
                ShowWrong();
            }

            // Normal mode waits a fixed 1.5 s. Adaptive mode polls every frame until the adaptive
            // feedback animation stops, and the do-while always waits at least one frame.
            if(GameSetting.IsNormalGameMode())
            {
                yield return new WaitForSeconds(1.5f);
            }
            else if(GameSetting.IsAdaptiveLearningMode())
            {
                do
                {
                    yield return null;
                }
                while(AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
            }

            if (!isAnswerCorrect)
            {
                correctQuestionLabel.text = questionText;

                string unit = string.Empty;
                // The singular unit is used only when the answer is exactly 1. For example, "1"
                // gives "1 Unit" and "4" gives "4 Units", both localized.
                if (int.Parse(current_Answer) == 1)
                {
                    unit = GameSetting.GetLocalizedString("Unit");
                }
                else
                {
                    unit = GameSetting.GetLocalizedString("Units");
                }

                correctAnswerLabel.text = string.Format("{0} {1}", current_Answer, unit);
                corr_Panel.SetActive(true);
                // The panel slides in from x = 2000 to 0, holds for the tween time plus 2.25 s,
                // slides out to -2000, and is hidden once it is off screen.
                ui_TweenPos.from = new Vector3(2000f, 0f, 0f);
                ui_TweenPos.to = Vector3.zero;
                ui_TweenPos.ResetToBeginning();
                ui_TweenPos.PlayForward();
                yield return new WaitForSeconds(ui_TweenPos.duration + 0.25f);
                yield return new WaitForSeconds(2f);
                ui_TweenPos.from = Vector3.zero;
                ui_TweenPos.to = new Vector3(-2000f, 0f, 0f);
                ui_TweenPos.ResetToBeginning();
                ui_TweenPos.PlayForward();
                yield return new WaitForSeconds(ui_TweenPos.duration);
                corr_Panel.SetActive(false);
            }


            // The stored answer is the console value as text, recorded for both correct and wrong
            // results.
            userAnswer.question_id = _currentQuestion.id;
            userAnswer.answer = console.currentValue.ToString();
            AddUserAnswerIntoList(userAnswer);
            //⇗ Is correct ⇗

            //====================================================================================================
            // Update user progress
            //----------------------------------------------------------------------------------------
            UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
            //----------------------------------------------------------------------------------------

            //====================================================================================================
            // Animation
            //----------------------------------------------------------------------------------------
            if(GameSetting.IsNormalGameMode())
            {
                // Only normal mode advances here, after the score update finishes. In adaptive
                // mode the coroutine ends without calling NextQuestion or EndGame.
                yield return new WaitForSeconds(0.5f);
                yield return StartCoroutine(UpdateUserScore());
                yield return new WaitForSeconds(0.2f);

                // In accuracy mode one wrong answer ends the run and clears the correct
                // count.
                if (!isAnswerCorrect
                    && this.gameTypeID == GameSetting.GameTypeID.ACCURACY)
                {
                    ResetUserCorrectCount();
                    EndGame();
                }
                else
                {
                    NextQuestion();
                }
            }
            //----------------------------------------------------------------------------------------
        }

        IEnumerator RunTapFeedback()
        {
            // The hint cycle places the tap object at (0, -750) and repeats tap and release with a
            // 0.5 s pause. The loop never exits by itself.
            FeedbackController.SetTapObjectPosition(new Vector3(0, -750f));
            while (true)
            {
                yield return FeedbackController.PlayTap();
                yield return FeedbackController.PlayRelease();

                yield return new WaitForSeconds(0.5f);
            }
        }

        /// <summary>
        /// Only the first touch is read, and touch takes priority over the mouse. Any press stops
        /// the idle hint timer, and a release that follows a seen press restarts it.
        /// </summary>
        private void Update()
        {
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    isTouch = isMousePress = true;
                    FeedbackController.StopTimer();
                }
                else if (Input.GetTouch(0).phase == TouchPhase.Ended && isTouch == true)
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
        //====================================================================================================

        //====================================================================================================
        // Json response model
        //----------------------------------------------------------------------------------------------------
        public class JsonResponse_P30_New : JsonResponse
        {

            public ResponseData_P30_New data { get; set; }

        }

        public class ResponseData_P30_New : ResponseData
        {
            /// <summary>
            /// Flat question list used in normal mode.
            /// </summary>
            public List<ResponseQuestion_P30_New> questions { get; set; }


            /// <summary>
            /// Questions grouped by difficulty, used in adaptive mode for lookup and for the
            /// per-difficulty totals.
            /// </summary>
            public List<ResponseData_P30_New_Question> all_questions { get; set; }
        }

        public class ResponseData_P30_New_Question
        {
            /// <summary>
            /// Compared as text in GetQuestions and parsed as int in DeserializeObjectFromJson.
            /// </summary>
            public string difficulty { get; set; }
            public List<ResponseQuestion_P30_New> questions { get; set; }
        }

        public class ResponseQuestion_P30_New : ResponseQuestion
        {
            /// <summary>
            /// "x,y" coordinate text for point A. question_option_2 holds point B in the same form.
            /// </summary>
            public string question_option_1 { get; set; }
            public string question_option_2 { get; set; }

        }
    }
    //====================================================================================================
}
