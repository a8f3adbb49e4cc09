/*
 * Runs one round of a math planet game as an abstract Unity component. Start reads the planet ID
 * and prepares the UI for normal or adaptive learning mode, then calls the subclass set-up hooks
 * and gets questions from the server, bundled resources or dummy generation. After the subclass
 * deserializes the question JSON, MakeGameReady hides the loading screen and shows either the
 * tutorial prompt or the adaptive GUI. StartGame begins play, subclasses report answers through
 * the protected helpers, and NextQuestion or EndGame closes the round, where RunEndingAnimation
 * scores, posts and shows the result. A polling timer runs alongside in normal login mode and
 * pauses a started game when the connection stays lost.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Text;
using Newtonsoft.Json;

public abstract class GameManager_ZapZapMath : MonoBehaviour
{
    /* ==================================================== CONSTANTS ==================================================== */

    private const bool IS_FORCING_ONLINE_TO_PLAY_GAME = true;

    private const bool IS_FORCING_GETTING_QUESTION_ONLINE = true;

    /// <summary>
    /// Seconds between connection polls while online; CheckForInternetConnection re-arms itself
    /// with this delay for as long as GameSetting.isOnline() stays true.
    /// </summary>
    private const float INTERNET_CHECKING_INTERVAL = 2f;

    /// <summary>
    /// Seconds a lost connection may last before the game reacts. RunCheckingDuringOffline polls
    /// every 0.1 s inside this window, so a drop shorter than 3 s only resumes the normal 2 s
    /// cycle.
    /// </summary>
    private const float OFFLINE_TOLERANCE_TIME = 3f;

    /* ==================================================== PROPERTIES ==================================================== */

    public static int currentPlanetID = 0;

    /// <summary>
    /// Unlike currentPlanetID, OnDestroy does not reset this field, so it keeps the planet of the
    /// last game after that scene is gone.
    /// </summary>
    public static int lastPlanetID;

    /* ==================================================== INSPECTOR PROPERTIES ==================================================== */

    [SerializeField]
    protected string planetID;

    [SerializeField]
    protected string gameTitle = "The Game";

    [SerializeField]
    protected string[] rankNameArray = { "Beginner", "Rookie", "Captain", "Ranger", "Champion" };

    /// <summary>
    /// Seconds allotted to a round. RunEndingAnimation subtracts the play time since StartGame from
    /// it, so a 180 s round that ends after 140 s leaves 40 s, and a round that runs past this
    /// gives a negative value.
    /// </summary>
    [SerializeField]
    protected float totalGameTime = 180f;

    /// <summary>
    /// Number of questions that end a normal-mode round: NextQuestion calls EndGame once
    /// currentQuestionIndex reaches this count. It is also the denominator passed to the result
    /// calculation.
    /// </summary>
    [SerializeField]
    protected int totalQuestions = 5;

    [SerializeField]
    protected GameSetting.GameTypeID gameTypeID;

    /// <summary>
    /// Percentage handed to GameUtilZap.calculateGameResult together with the correct count; the
    /// Range attribute only limits what the Inspector accepts.
    /// </summary>
    [SerializeField]
    [Range(0, 100)]
    protected int passingAccuracy = 60;

    [SerializeField]
    protected AudioClip backgroundMusicClip;

    [SerializeField]
    protected AudioClip winningSoundClip;

    [SerializeField]
    protected AudioClip losingSoundClip;

    [SerializeField]
    protected Sprite winningSprite;

    [SerializeField]
    protected Sprite losingSprite;

    /// <summary>
    /// When true, Start skips the server and calls GenerateDummyQuestions, RunEndingAnimation posts
    /// nothing and uses the inspector planet ID with difficulty "1", and quiz mode shows zero
    /// scores.
    /// </summary>
    [SerializeField]
    protected bool useDummyData;

    /// <summary>
    /// Only sprites left empty in the Inspector are replaced by the default card images in
    /// Resources; an assigned sprite is kept.
    /// </summary>
    [SerializeField]
    protected bool useDefaultFeedbackImages;

    [SerializeField]
    protected bool isDebugMode;

    /// <summary>
    /// Controls two things: whether the hint buttons are shown during play, and whether the
    /// tutorial prompt appears when the game is ready (it is shown only when this is false).
    /// </summary>
    [SerializeField]
    protected bool showHintButton;

    /* ==================================================== VARIABLES ==================================================== */
    
    private GameObject loadingPanel;
    private GameObject tutorialDialogBox;
    /// <summary>
    /// Raw reply kept for subclasses and other callers through GetCurrentGetQuestionJsonString; set
    /// only after a successful question load.
    /// </summary>
    private string currentGetQuestionJsonString;
    /// <summary>
    /// Filled from GameSetting in Start and replaced by the difficulty in the question reply once
    /// it arrives in normal mode.
    /// </summary>
    private string playerCurrentDifficulty;
    /// <summary>
    /// Answers in the order the subclass or the debug buttons record them. It is created in Awake
    /// so recording works before Start, and it is serialized as-is into the posted result.
    /// </summary>
    private List<JsonAnswer> userAnswerList;
    private float currentGameTime;
    private GameStatus currentGameStatus;
    /// <summary>
    /// Enabled state of the GUI panel's back button saved before it is switched off during loading
    /// or an offline pause. StartGame and OnInGameOfflineMessageBoxClosed write it back.
    /// </summary>
    private bool panelGuiBackButtonScriptEnabled = true;
    /// <summary>
    /// Time.time at StartGame; the ending subtracts it from the current time to get elapsed play
    /// time.
    /// </summary>
    private float gameStartedTime;
    /// <summary>
    /// Zero-based index of the current normal-mode question. StartGame resets it and NextQuestion
    /// advances it, up to totalQuestions at most.
    /// </summary>
    private int currentQuestionIndex;
    private int userCorrectCount;
    private DebugController gameDebugController;
    /// <summary>
    /// Question IDs scraped from the reply in debug builds only; the skip buttons use it to label
    /// their fake answers and leave it alone when it is null.
    /// </summary>
    private List<string> questionIdList;
    /// <summary>
    /// Set at the end of StartGame so that a second call, for example from the adaptive manager's
    /// callback, is ignored.
    /// </summary>
    private bool hasGameStarted;

    /* ==================================================== UNITY METHODS ==================================================== */

    protected virtual void OnGameReady()
    {

    }

    /// <summary>
    /// Clears the shared current planet so that code running after this scene is gone does not see
    /// a stale ID.
    /// </summary>
    void OnDestroy()
    {
        GameManager_ZapZapMath.currentPlanetID = 0;
    }

    /// <summary>
    /// Runs before Start: the status is LOADING so StartGame refuses to run until MakeGameReady has
    /// set READY.
    /// </summary>
    void Awake()
    {
        DataManager.ResetComingOutFromDailyMissionGameResultToHub();
        currentGameStatus = GameStatus.LOADING;
        userAnswerList = new List<JsonAnswer>();
    }

    void Start()
    {
        // Int32.Parse throws FormatException if the inspector planet ID is not a whole number, and
        // Start stops there. The class name is written out below because this local hides the
        // static field.
        int currentPlanetID = Int32.Parse(planetID);
        GameManager_ZapZapMath.currentPlanetID = currentPlanetID;
        GameManager_ZapZapMath.lastPlanetID = currentPlanetID;
        // Normal mode builds the UI here and loads questions itself. Adaptive mode hands loading
        // screens and start/question callbacks to the adaptive manager.
        if (GameSetting.IsNormalGameMode())
        {

            // Debug builds get a panel whose buttons choose a difficulty or skip the current
            // question as right or wrong.
            if (IsDebugMode())
            {
                GameObject panelDebug = Instantiate(Resources.Load("Prefabs/Panel_Debug")) as GameObject;
                panelDebug.transform.SetParent(UiManager_ZapZapMath.Instance.GetUiRoot(), false);
                gameDebugController = panelDebug.GetComponent<DebugController>();
                gameDebugController.SetCallbackToDifficultyButton(ClickToSelectDifficulty);
                gameDebugController.SetCallbackToCorrectButton(ClickToSkipQuestionWithCorrect);
                gameDebugController.SetCallbackToWrongButton(ClickToSkipQuestionWithWrong);
            }

            loadingPanel = UiManager_ZapZapMath.Instance.GetLoadingScreen();
            tutorialDialogBox = UiManager_ZapZapMath.Instance.GetTutorialDialogBox();
            playerCurrentDifficulty = GameSetting.GetPlanetDiff(planetID);
            Debug.Log("playerDiff: " + playerCurrentDifficulty);

            // get instance script of the confirmation dialog box
            ConfirmationDialogBox confirmationDialogBoxComponent = tutorialDialogBox.GetComponent<ConfirmationDialogBox>();

            // set action to the buttons
            confirmationDialogBoxComponent.SetUp(StartTutorial, SkipTutorial);

            // hide the tutorial box
            tutorialDialogBox.SetActive(false);

            // show loading screen
            loadingPanel.SetActive(true);

            // set feedback image if using default feedback images
            if (useDefaultFeedbackImages)
            {
                // Only empty slots are filled, so sprites set in the Inspector win over the
                // default images.
                if (winningSprite == null)
                {
                    winningSprite = Resources.Load<Sprite>("Images/CorrectCard");
                }
                if (losingSprite == null)
                {
                    losingSprite = Resources.Load<Sprite>("Images/WrongCard");
                }
            }

            // set winning and losing sprite to the ui 
            UiManager_ZapZapMath.Instance.SetWinningUiSprite(winningSprite);
            UiManager_ZapZapMath.Instance.SetLosingUiSprite(losingSprite);

            // create result page
            UiManager_ZapZapMath.Instance.CreateResultPage();

            // ensure two hint are hidden
            UiManager_ZapZapMath.Instance.HideHintButtonOne();
            // Both hint buttons stay hidden while loading; StartGame shows the first one only when
            // showHintButton is set.
            UiManager_ZapZapMath.Instance.HideHintButtonTwo();

            // The back button is switched off while loading and its previous state saved, so
            // StartGame can restore it after play begins.
            if (UiManager_ZapZapMath.Instance.GetGuiPanel() != null)
            {
                var guiPanelBackButtonScript = UiManager_ZapZapMath.Instance.GetGuiPanel().GetComponent<BackButtonScript>();
                if (guiPanelBackButtonScript != null)
                {
                    panelGuiBackButtonScriptEnabled = guiPanelBackButtonScript.enabled;
                    guiPanelBackButtonScript.enabled = false;
                }
            }

            // RUN onStart
            OnStart();

            // RUN setUpGame
            SetUpGame();

            // get questions midway
            if (useDummyData == false)
            {
                // The real path continues asynchronously: the question callback deserializes and
                // then calls MakeGameReady.
                GETQuestion();
            }
            else
            {
                // Dummy questions are made locally, so deserialization is reported at once and the
                // ready step runs after a one-second delay through Invoke.
                GenerateDummyQuestions();
                OnJsonDataDeserialized();
                Invoke("MakeGameReady", 1f);
            }

            
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
			// Adaptive mode records a start event with the scene name and current time before
			// setting up the adaptive manager.
			TrackZapEvent.TrackEvent(TrackZapEvent.Category.IN_GAME, "Game_Start", SceneManager.GetActiveScene().name + " @ " + DateTimeHelper.GetCurrentStandardDateTimeInString());

            AdaptiveLearningManager.Instance.CreateBlockerObject();
            AdaptiveLearningManager.Instance.GetGuiController().ShowLoadingScreen();
            // The adaptive manager decides when play starts and when each question is set up,
            // through these two callbacks.
            AdaptiveLearningManager.Instance.onGameStarted = StartGame;
            AdaptiveLearningManager.Instance.onQuestionInitialized = InitializeQuestion;

            // When the adaptive manager is offline it is set up here with the planet and time
            // limit; in the other case this method does not call SetUp.
            if (!AdaptiveLearningManager.Instance.GetIsOnline())
            {
                AdaptiveLearningManager.Instance.SetUp(planetID, totalGameTime, true);
            }

            // RUN onStart
            OnStart();

            // RUN setUpGame
            SetUpGame();

            // get questions midway
            GETQuestion();
        }

		// Connection polling runs only for players in normal login mode and begins regardless of
		// game mode.
		if (UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.NORMAL_MODE)
		{
	        StartTimerToCheckInternetConnection();
		}

    }

    void StartTimerToCheckInternetConnection()
    {
        // Invoke uses the method name, so renaming CheckForInternetConnection would silently stop
        // the polling.
        Invoke("CheckForInternetConnection", INTERNET_CHECKING_INTERVAL);
    }

    /// <summary>
    /// One poll: online schedules the next poll, offline starts the tolerance check, which decides
    /// whether to keep polling.
    /// </summary>
    void CheckForInternetConnection()
    {
        if (GameSetting.isOnline())
        {
            StartTimerToCheckInternetConnection();
        }
        else
        {
            StartCoroutine(RunCheckingDuringOffline());
        }
    }

    /// <summary>
    /// Polls every 0.1 s for up to OFFLINE_TOLERANCE_TIME seconds. If the connection returns in
    /// that window, the 2 s timer starts again and the coroutine stops.
    /// </summary>
    private IEnumerator RunCheckingDuringOffline()
    {

        float _offlineStartedTime = Time.time;
        do
        {
            yield return new WaitForSeconds(0.1f);
            if (GameSetting.isOnline())
            {
                StartTimerToCheckInternetConnection();
                yield break;
            }
        } while (Time.time - _offlineStartedTime < OFFLINE_TOLERANCE_TIME);

        // The connection stayed lost. A running game is paused and shows the offline box; a game
        // that has not started just keeps polling; an ended game stops polling.
        if (currentGameStatus == GameStatus.GAME_STARTED)
        {
            if (UiManager_ZapZapMath.Instance != null)
            {
                if (UiManager_ZapZapMath.Instance.GetGuiPanel() != null)
                {
                    // The current back-button state is saved before disabling it, so closing the
                    // offline box can write it back.
                    var guiPanelBackButtonScript = UiManager_ZapZapMath.Instance.GetGuiPanel().GetComponent<BackButtonScript>();
                    if (guiPanelBackButtonScript != null)
                    {
                        panelGuiBackButtonScriptEnabled = guiPanelBackButtonScript.enabled;
                        guiPanelBackButtonScript.enabled = false;
                    }
                }

                if (UiManager_ZapZapMath.Instance.GetPauseMenuPanel() != null)
                {
                    UiManager_ZapZapMath.Instance.GetPauseMenuPanel().PauseGame();
                }
            }

            // The box is parented to the message box UI root. Its close callback restores the back
            // button and restarts polling.
            GameObject trafficLightMessageBox = Instantiate(Resources.Load("Prefabs/Panel_InGameOfflineMessageBox")) as GameObject;
            trafficLightMessageBox.transform.SetParent(GameMessageBoxUiRoot.Instance.transform, false);
            trafficLightMessageBox.GetComponent<InGameOfflineMessageBox>().onCloseCallback = this.OnInGameOfflineMessageBoxClosed;
        }
        else if (currentGameStatus != GameStatus.GAME_ENDED)
        {
            StartTimerToCheckInternetConnection();
        }
    }

    /// <summary>
    /// Called when the offline box closes: puts back the saved back-button state and resumes the 2
    /// s polling cycle.
    /// </summary>
    private void OnInGameOfflineMessageBoxClosed()
    {
        if (UiManager_ZapZapMath.Instance != null && UiManager_ZapZapMath.Instance.GetGuiPanel() != null)
        {
            var guiPanelBackButtonScript = UiManager_ZapZapMath.Instance.GetGuiPanel().GetComponent<BackButtonScript>();
            if (guiPanelBackButtonScript != null)
            {
                guiPanelBackButtonScript.enabled = panelGuiBackButtonScriptEnabled;
            }
        }

        StartTimerToCheckInternetConnection();
    }

    /// <summary>
    /// Started by name from EndGame in normal mode only. It stops audio, waits 0.3 s, builds the
    /// result for the selected game mode, posts it unless dummy data is in use, and shows the
    /// matching result page.
    /// </summary>
    private IEnumerator RunEndingAnimation()
    {
        // ensure two hint are hidden
        if (showHintButton)
        {
            UiManager_ZapZapMath.Instance.HideHintButtonOne();
            UiManager_ZapZapMath.Instance.HideHintButtonTwo();
        }

        SoundManager_ZapZapMath.Instance.StopBackgroundMusic();
        SoundManager_ZapZapMath.Instance.StopAllSoundEffectsInLoop();

        // wait for some time
        yield return new WaitForSeconds(0.3f);

        // Store data for sending
        string _planetId = planetID;
        string _difficulty = "1";
        // Play time counts from StartGame. For example, 180 - (200 - 60) gives 40 s left; a round
        // that ran past its limit gives a negative value.
        float remainingTime = totalGameTime - (Time.time - gameStartedTime);
        // With real data the planet and difficulty come from the deserialized reply rather than
        // the inspector, so GetQuestionResponseData must return the reply loaded before the game.
        ResponseData _questionResponseData = useDummyData ? null : GetQuestionResponseData();
        Debug.Log("remainingTime = " + remainingTime);
        if (!useDummyData)
        {
            _planetId = _questionResponseData.planet.id;
            _difficulty = _questionResponseData.status.difficulty;
        }

        // hide two game panels (UI)
        UiManager_ZapZapMath.Instance.HideGamePanel();
        UiManager_ZapZapMath.Instance.HideGuiPanel();

        Debug.Log("Game ends and calculate score.");

        ServerRequest _serverRequest = new ServerRequest();
        // The POST callback only logs the server reply; the result page is shown without waiting
        // for it.
        _serverRequest.Callback_POST += this.OnServerRequestPostCallback;

        if (DataManager.GetSelectedGameMode() == DataManager.GameMode.NORMAL)
        {
            // Normal mode: score, pass, badges and rank come from GameUtilZap using correct count,
            // question count, remaining time and passing accuracy.
            GameResult _gameResult = GameUtilZap.calculateGameResult(_planetId, _difficulty, userCorrectCount, totalQuestions, remainingTime, passingAccuracy);
            Debug.Log("_gameResult.userScore : " + _gameResult.userScore);

            // POST GAME STAT TO SERVER IF IS USE NOT INTEND TO USE DUMMY DATA
            if (useDummyData == false)
            {
                JsonResult jsonResult = new JsonResult();
                JsonBadges jsonBadges = new JsonBadges();
                // bool.ToString() gives "True" or "False", so the badges and pass status are sent
                // as those strings.
                jsonBadges.accuracy = _gameResult.isAcquiredAccuracyBadge.ToString();
                jsonBadges.speed = _gameResult.isAcquiredSpeedBadge.ToString();

                jsonResult.score = _gameResult.userScore.ToString();
                jsonResult.status = _gameResult.isPassed.ToString();
                jsonResult.difficulty = _difficulty;
                jsonResult.badges = jsonBadges;
                jsonResult.answers = userAnswerList;

                string jsonString = Newtonsoft.Json.JsonConvert.SerializeObject(jsonResult);

                StartCoroutine(_serverRequest.wwwPOSTGameResult(_planetId, jsonString));
            }
            // The answers are also stored locally in DataManager, with the "1" flag turned into a
            // bool, whether or not anything was posted.
            List<DataManager.UserAnswerData> answerDataList = new List<DataManager.UserAnswerData>();
            for (int i = 0; i < userAnswerList.Count; ++i)
            {
                JsonAnswer eachAnswer = userAnswerList[i];
                answerDataList.Add(new DataManager.UserAnswerData(eachAnswer.question_id, eachAnswer.answer, eachAnswer.correct == "1"));
            }
            DataManager.UserResultData userResultData = new DataManager.UserResultData(planetID, _gameResult.userScore,
                _gameResult.isPassed, _gameResult.isAcquiredSpeedBadge, _gameResult.isAcquiredAccuracyBadge, answerDataList);
            DataManager.SetLastUserResultData(userResultData);

            // ///////////////////////////////////////////////
            // ///////////////////////////////////////////////
            // ///////////////////////////////////////////////
            // ///////////////// UI ENDING /////////////////
            // ///////////////////////////////////////////////
            // ///////////////////////////////////////////////
            // ///////////////////////////////////////////////
            UiManager_ZapZapMath.Instance.ShowResultPage(
            _planetId,
            _gameResult.userAccuracy,
            _gameResult.userScore,
            _gameResult.rank,
            _gameResult.isAcquiredSpeedBadge,
            _gameResult.isAcquiredAccuracyBadge,
            _gameResult.isPassed,
            _difficulty,
            gameTitle,
            rankNameArray,
            UiManager_ZapZapMath.Instance.GetWorldTopScore(),
            _questionResponseData?.coin_rewards
            );
        }
        else if (DataManager.GetSelectedGameMode() == DataManager.GameMode.QUIZ)
        {
            // POST GAME STAT TO SERVER IF IS USE NOT INTEND TO USE DUMMY DATA
            int _score = 0;
            int _totalScore = 0;
            if (useDummyData == false)
            {
                // CALCULATE SCORE
                float modifier = 0f;
                // Each difficulty from "1" to "5" adds 0.5 to a multiplier that starts at 1; any
                // other text leaves it at 0, so the time bonus is 0.
                if (_difficulty == "1")
                {
                    modifier = 1f;
                }
                else if (_difficulty == "2")
                {
                    modifier = 1.5f;
                }
                else if (_difficulty == "3")
                {
                    modifier = 2f;
                }
                else if (_difficulty == "4")
                {
                    modifier = 2.5f;
                }
                else if (_difficulty == "5")
                {
                    modifier = 3f;
                }

                // Time bonus is remaining seconds × 3 × multiplier, floored at 0. Example: 40 s
                // left at difficulty "3" gives 40 × 3 × 2 = 240; with 4 correct the total is 4 ×
                // 1000 + 240 = 4240.
                _score = Mathf.RoundToInt(remainingTime * 3f * modifier);
                if (_score < 0)
                {
                    _score = 0;
                }
                _totalScore = (userCorrectCount * 1000) + _score;

                JsonResultForQuizMode jsonResult = new JsonResultForQuizMode();
                jsonResult.score = _totalScore.ToString();
                // The quiz ID and type come from what DataManager stored when the quiz was chosen,
                // not from the question reply.
                jsonResult.quiz_id = DataManager.GetLastQuizID();
                jsonResult.difficulty = _difficulty;
                jsonResult.type = DataManager.GetLastQuizType();
                jsonResult.answers = userAnswerList;

                string jsonString = Newtonsoft.Json.JsonConvert.SerializeObject(jsonResult);

                StartCoroutine(_serverRequest.wwwPOSTGameResultForQuizMode(jsonString));
            }

            // ///////////////////////////////////////////////
            // ///////////////////////////////////////////////
            // ///////////////////////////////////////////////
            // ///////////////// UI ENDING /////////////////
            // ///////////////////////////////////////////////
            // ///////////////////////////////////////////////
            // ///////////////////////////////////////////////
            UiManager_ZapZapMath.Instance.ShowResultPageForQuiz(
                userCorrectCount,
                _score,
                _totalScore
                );
        }
       

        
    }

    /// <summary>
    /// Logs the server's reply to the result POST; nothing else depends on it.
    /// </summary>
    private void OnServerRequestPostCallback(string postResult)
	{
		Debug.Log ("postResult: " + postResult);
	}

    /// <summary>
    /// Reached through Invoke on the dummy path and called directly after real questions load;
    /// either way the work happens in a coroutine.
    /// </summary>
    private void MakeGameReady()
    {
        StartCoroutine(RunMakingGameReady());
    }

    private IEnumerator RunMakingGameReady()
    {
        // If a voice-over asset bundle manager exists, readiness waits one frame at a time until
        // it reports ready, so the loading screen stays up meanwhile.
        if (Singleton<VoiceOverAssetBundleManagerHelper>.Instance.GetHasVoiceOverAssetBundleManager())
        {
            while (!Singleton<VoiceOverAssetBundleManagerHelper>.Instance.GetIsVoiceOverAssetBundleManagerReady())
            {
                yield return null;
            }
        }

        // hide the loading screen
        if (GameSetting.IsNormalGameMode())
        {
            loadingPanel.SetActive(false);
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.GetGuiController().HideLoadingScreen();
        }

        // change game status
        currentGameStatus = GameStatus.READY;

        // RUN onGameReady
        OnGameReady();

        // In normal mode the tutorial prompt appears only without hint buttons. Its two buttons,
        // wired in Start, lead to StartTutorial or SkipTutorial.
        if (GameSetting.IsNormalGameMode())
        {
            // show tutorial box
            if (!showHintButton)
            {
                ShowTutorialDialogBox();
            }
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.GetGuiController().ShowGUI();
        }
    }

    /// <summary>
    /// Debug button: opens the difficulty selection panel; GETQuestion reads the chosen value from
    /// DifficultySelectorScript in debug builds.
    /// </summary>
    private void ClickToSelectDifficulty()
    {
        GameObject difficultySelectionInstance = Instantiate(Resources.Load("Prefabs/Panel_DifficultySelection")) as GameObject;
        difficultySelectionInstance.transform.SetParent(UiManager_ZapZapMath.Instance.GetUiRoot(), false);
    }

    /// <summary>
    /// Debug button: records an empty answer marked correct when an ID exists for the current
    /// index, counts it as correct, marks the progress bar and moves on.
    /// </summary>
    private void ClickToSkipQuestionWithCorrect()
    {
        JsonAnswer userAnswer = new JsonAnswer();
        if (questionIdList != null)
        {
            int questionIndex = GetCurrentQuestionIndex();

            if (questionIndex < questionIdList.Count)
            {
                userAnswer.question_id = questionIdList[questionIndex];
                userAnswer.answer = string.Empty;
                userAnswer.correct = "1";

                // record the user answer
                AddUserAnswerIntoList(userAnswer);
            }
        }

        // update story user correct count
        IncreaseUserCorrectCount();

        // update progress
        UpdateCurrentQuestionInProgressBar(true);

        // proceed to next question
        NextQuestion();
    }

    /// <summary>
    /// Debug button: like the correct skip but marked "0", and the correct count is left unchanged.
    /// </summary>
    private void ClickToSkipQuestionWithWrong()
    {
        JsonAnswer userAnswer = new JsonAnswer();
        if (questionIdList != null)
        {
            int questionIndex = GetCurrentQuestionIndex();

            if (questionIndex < questionIdList.Count)
            {
                userAnswer.question_id = questionIdList[questionIndex];
                userAnswer.answer = string.Empty;
                userAnswer.correct = "0";

                // record the user answer
                AddUserAnswerIntoList(userAnswer);
            }
        }

        // update progress
        UpdateCurrentQuestionInProgressBar(false);

        // proceed to next question
        NextQuestion();
    }

    /// <summary>
    /// True exactly when Debug.isDebugBuild is true, which covers the editor and development
    /// builds; it gates the debug panel, difficulty override and ID scraping.
    /// </summary>
    public bool IsDebugMode()
    {
        if (Debug.isDebugBuild)
        {
            return true;
        }

        return false;
        
    }

    private void ShowTutorialDialogBox()
    {
        tutorialDialogBox.SetActive(true);
    }

    private void HideTutorialDialogBox()
    {
        tutorialDialogBox.SetActive(false);
    }

    /// <summary>
    /// Sets TUTORIAL status, which makes SubmitAnswer use the tutorial path and makes NextQuestion
    /// do nothing.
    /// </summary>
    private void StartTutorial()
    {
        Debug.Log("StartTutorial");
        // hide the tutorial box
        HideTutorialDialogBox();
        // change the game status
        currentGameStatus = GameStatus.TUTORIAL;
        // show instruction animation
        if (!UiManager_ZapZapMath.Instance.ShowTutorialAnimation())
        {
            Debug.Log("ProceedToGameTutorial");
            ProceedToGameTutorial();
        }
        else
        {
            if (UiManager_ZapZapMath.Instance.GetIsPlayingInstructionAnimation())
            {
                UiManager_ZapZapMath.Instance.onInstructionAnimationComplete = ProceedToPlayingGame;
            }
        }
    }

    /// <summary>
    /// Goes straight to play without changing the status from READY.
    /// </summary>
    private void SkipTutorial()
    {
        Debug.Log("SkipTutorial");
        // hide the tutorial box
        HideTutorialDialogBox();

        // proceed to the game
        ProceedToPlayingGame();
    }

    /// <summary>
    /// Also serves as the retry action of the question-issue message box. Normal mode always asks
    /// the server; adaptive mode asks the API only when online and in normal login mode, and
    /// otherwise uses a bundled JSON file.
    /// </summary>
    private void GETQuestion()
    {
        if (GameSetting.IsNormalGameMode())
        {
            ServerRequest serverRequest = new ServerRequest();
            serverRequest.Callback_GET += this.OnGettingQuestionsComplete;

            // This local hides the field of the same name, so the field keeps its value until the
            // reply sets it. The stored selection defaults to "NULL" when nothing is saved.
            string playerCurrentDifficulty = PlayerPrefs.GetString("playerSelectedDiff", "NULL");
            if (IsDebugMode())
            {
                // Debug builds use the difficulty chosen in the debug panel, falling back to "1"
                // when none has been picked.
                playerCurrentDifficulty = DifficultySelectorScript.selectedDifficultyString;
                if (playerCurrentDifficulty == string.Empty)
                {
                    playerCurrentDifficulty = "1";
                }
            }

            StartCoroutine(serverRequest.wwwGETQuestion(planetID, playerCurrentDifficulty));
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            bool shouldTryToGetQuestionOnline = false;

            if  (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                if (UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.NORMAL_MODE)
                {
                    shouldTryToGetQuestionOnline = true;
                }
            }

            if (shouldTryToGetQuestionOnline)
            {
                Debug.Log("Adaptive Learning GET Questions ONLINE");
                string apiUrl = GameSetting.DOMAIN_NAME + "game/play/" + planetID + "/request-all";
                Dictionary<string, string> headers = WWWProcessorManager.GetApiRequestHeadersWithCurrentLoggedInGameCode(WWWProcessor.RequestMethodType.GET);
                // The API is given a 60-second limit; its reply goes to the string overload of
                // OnGettingQuestionsComplete, which turns the status field into a result type.
                WWWProcessorManager.CallAPI(apiUrl, headers, OnGettingQuestionsComplete, null, 60f);
            }
            else
            {
                Debug.Log("Adaptive Learning GET Questions from Local Data");

                // Every text asset under the planet's resource folder is a candidate; one is
                // picked at random and removed from the list until a non-null asset is found or
                // the list runs out.
                TextAsset[] textAssets = Resources.LoadAll<TextAsset>("AdaptiveLearningQuestions/" + planetID);

                List<TextAsset> textAssetList = new List<TextAsset>();
                for (int i = 0; i < textAssets.Length; ++i)
                {
                    textAssetList.Add(textAssets[i]);
                }

                TextAsset selectedTextAsset = null;

                if (textAssetList.Count > 0)
                {
                    do
                    {
                        int randomIndex = UnityEngine.Random.Range(0, textAssetList.Count);
                        selectedTextAsset = textAssetList[randomIndex];
                        textAssetList.RemoveAt(randomIndex);
                    } while (selectedTextAsset == null && textAssetList.Count > 0);
                }

                if (selectedTextAsset != null)
                {
                    // Local data goes through the same string callback as an API reply, so it must
                    // carry the same status field for the success path.
                    OnGettingQuestionsComplete(selectedTextAsset.text);
                }
                else
                {
                    Debug.LogError("No local question data found for Planet ID \"" + planetID + "\".");
                }

            }
        }
    }

    /// <summary>
    /// Maps the reply's status text onto a result type: only the exact value "success" counts as
    /// success, and anything else is reported as a technical failure.
    /// </summary>
    private void OnGettingQuestionsComplete(string jsonString)
    {
        WWWProcessor.ServerResponse serverResponse = JsonConvert.DeserializeObject<WWWProcessor.ServerResponse>(jsonString);   

        if (serverResponse.status == "success")
        {
            OnGettingQuestionsComplete(WWWProcessor.ResponseStatusType.SUCCESS, jsonString);
        }
        else
        {
            OnGettingQuestionsComplete(WWWProcessor.ResponseStatusType.FAILED_WITH_TECHNICAL_ISSUE, jsonString);
        }
    }

    /// <summary>
    /// Decides whether the reply can be used. Normal mode and local adaptive loads always continue;
    /// an online adaptive failure shows a message box whose close retries GETQuestion and stops
    /// here.
    /// </summary>
    private void OnGettingQuestionsComplete(WWWProcessor.ResponseStatusType statusType, string jsonString)
    {
        Debug.Log("jsonString : " + jsonString);

        bool isAllSuccessful = false;
        bool showIssueMessageMsgBox = false;

        if (GameSetting.IsAdaptiveLearningMode())
        {
            bool isGettingQuestionOnline = false;

            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                if (UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.NORMAL_MODE)
                {
                    isGettingQuestionOnline = true;
                }
            }

            if (isGettingQuestionOnline)
            {
                if (statusType == WWWProcessor.ResponseStatusType.SUCCESS)
                {
                    isAllSuccessful = true;
                    showIssueMessageMsgBox = true;
                }

                if (isAllSuccessful == false)
                {
                    Transform panelParent = null;
                    // The message box goes under the game UI root when that manager exists, and
                    // otherwise under the adaptive manager's UI root.
                    if (UiManager_ZapZapMath.Instance != null)
                    {
                        panelParent = UiManager_ZapZapMath.Instance.GetUiRoot();
                    }
                    else if (AdaptiveLearningManager.Instance != null)
                    {
                        panelParent = AdaptiveLearningManager.Instance.GetUiRootRef().transform;
                    }

                    GameObject messageBoxObject = Instantiate(Resources.Load("Prefabs/Panel_InGameGetQuestionIssueMessageBox")) as GameObject;
                    messageBoxObject.transform.SetParent(panelParent, false);

                    // Offline and time-out failures get their own message type; every other status
                    // shows the technical-error message.
                    InGameGetQuestionIssueMessageBox.MessageType messageType = InGameGetQuestionIssueMessageBox.MessageType.TECHNICAL_ERROR;
                    if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_OFFLINE)
                    {
                        messageType = InGameGetQuestionIssueMessageBox.MessageType.OFFLINE;
                    }
                    else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_TIME_OUT)
                    {
                        messageType = InGameGetQuestionIssueMessageBox.MessageType.TIME_OUT;
                    }

                    var messageBoxScript = messageBoxObject.GetComponent<InGameGetQuestionIssueMessageBox>();
                    messageBoxScript.onCloseCallback = GETQuestion;
                    messageBoxScript.ShowMessage(messageType, planetID);
                    return;
                }
            }
            else
            {
                isAllSuccessful = true;
            }
        }
        else
        {
            isAllSuccessful = true;
        }

        if (isAllSuccessful)
        {
            // Order matters: the subclass must deserialize before GetQuestionResponseData is read
            // below and before the raw string is kept.
            DeserializeObjectFromJson(jsonString);
            currentGetQuestionJsonString = jsonString;

            // Bundled questions: nothing else hands the reply to the adaptive manager, whose result page reads it.
            if (GameSetting.IsAdaptiveLearningMode() && AdaptiveLearningManager.Instance.GetGameManagerRef() == null)
            {
                AdaptiveLearningManager.Instance.SetUpForOffline(this, GetQuestionResponseData());
            }

            if (GameSetting.IsNormalGameMode())
            {
                // refresh player's current difficulty
                ResponseData responseData = GetQuestionResponseData();
                // The server's difficulty replaces the local one and is saved per planet, so the
                // next Start reads it back from GameSetting.
                playerCurrentDifficulty = responseData.status.difficulty.ToString();
                GameSetting.SetPlanetDiff(planetID, playerCurrentDifficulty);

                // set the game title
                gameTitle = responseData.planet.name;

                // check if using match mode and got online
                if (GameSetting.isOnline())
                {
                    // The world top score is the first entry's score and is set only when the list
                    // is not empty; when offline the text "Offline" is stored instead.
                    if (responseData.planet_top_score.Count != 0)
                    {
                        string worldTopScore = responseData.planet_top_score[0].score;
                        // set world top score
                        UiManager_ZapZapMath.Instance.SetWorldTopScore(worldTopScore);

                        // refresh to show world top score
                        UiManager_ZapZapMath.Instance.SetWorldTopScoreInResultPage(worldTopScore);
                    }
                }
                else
                {
                    UiManager_ZapZapMath.Instance.SetWorldTopScore("Offline");
                }

                // get question id list if in debug mode
                if (IsDebugMode())
                {
                    questionIdList = new List<string>();
                    try
                    {
                        // Debug-only scrape: text after the opening of the questions array is
                        // scanned for each id key, and the characters up to the next quotation
                        // mark are collected as one ID. If the marker is absent, indexing the
                        // split result throws and the catch just logs.
                        string jsonFilteredString = jsonString.Split(new string[] { "\"questions\":[{" }, StringSplitOptions.None)[1];

                        string keyToSearch = "\"id\":\"";

                        for (int i = 0; i < jsonFilteredString.Length; ++i)
                        {
                            bool startCopy = true;
                            for (int j = 0; j < keyToSearch.Length; ++j)
                            {
                                if (jsonFilteredString[i] == keyToSearch[j])
                                {
                                    ++i;
                                }
                                else
                                {
                                    startCopy = false;
                                    break;
                                }
                            }
                            if (startCopy)
                            {
                                string id = string.Empty;
                                while (jsonFilteredString[i] != '\"')
                                {
                                    id += jsonFilteredString[i];
                                    ++i;
                                }

                                questionIdList.Add(id);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        Debug.Log("Unable to get all the question IDs.");
                    }
                }
            }

            // Deserialization is reported to the subclass before readiness, so question data
            // exists by the time OnGameReady runs.
            OnJsonDataDeserialized();

            MakeGameReady();
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            // switch to offline and try again
            AdaptiveLearningManager.Instance.SetIsOnline(false);
            GETQuestion();
        }
    }

    /// <summary>
    /// The subclass hook always runs first; the status then selects the tutorial or the normal
    /// submission path.
    /// </summary>
    public void SubmitAnswer()
    {
        OnAnswerSubmitted();

        if (currentGameStatus != GameStatus.TUTORIAL)
        {
            RunSubmittingAnswer();
        }
        else
        {
            RunSubmittingAnswerForTutorial();
        }
    }

    /// <summary>
    /// Normal mode only, and ignored during the tutorial. The index stops at totalQuestions: with 5
    /// questions, finishing index 4 moves it to 5 and ends the game instead of animating another
    /// question.
    /// </summary>
    public void NextQuestion()
    {
        if (GameSetting.IsNormalGameMode())
        {
            if (currentGameStatus != GameStatus.TUTORIAL)
            {
                if (currentQuestionIndex < totalQuestions)
                {
                    ++currentQuestionIndex;
                }

                if (currentQuestionIndex >= totalQuestions)
                {
                    EndGame();
                }
                else
                {
                    RunNextQuestionAnimation();
                }
            }
        }
        else
        {
            Debug.Log("GameManager_ZapZapMath.NextQuestion() is only available in Normal Game Mode.");
        }
    }

    protected void IncreaseUserCorrectCount()
    {
        ++userCorrectCount;
    }

    /// <summary>
    /// Normal mode shows feedback through the UI manager and, with hints on, switches to the first
    /// hint button; adaptive mode passes it to the adaptive manager.
    /// </summary>
    protected void ShowCorrect()
    {
        if (GameSetting.IsNormalGameMode())
        {
            UiManager_ZapZapMath.Instance.ShowCorrect();

            if (showHintButton)
            {
                UiManager_ZapZapMath.Instance.HideHintButtonTwo();
                UiManager_ZapZapMath.Instance.ShowHintButtonOne();
            }
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.ShowCorrect();
        }
    }

    /// <summary>
    /// Mirror of ShowCorrect: on a wrong answer the second hint button replaces the first when
    /// hints are on.
    /// </summary>
    protected void ShowWrong()
    {
        if (GameSetting.IsNormalGameMode())
        {
            UiManager_ZapZapMath.Instance.ShowWrong();

            if (showHintButton)
            {
                UiManager_ZapZapMath.Instance.HideHintButtonOne();
                UiManager_ZapZapMath.Instance.ShowHintButtonTwo();
            }
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.ShowWrong();
        }
    }

    /// <summary>
    /// Updates the slot at the given index, unlike UpdateCurrentQuestionInProgressBar, which uses
    /// the current index.
    /// </summary>
    protected void UpdateProgressBar(int questionIndex, bool isCorrect)
    {
        if (GameSetting.IsNormalGameMode())
        {
            UiManager_ZapZapMath.Instance.UpdateProgressBar(questionIndex, isCorrect);
        }
        else
        {
            Debug.Log("GameManager_ZapZapMath.UpdateProgressBar() is only available in Normal Game Mode.");
        }
    }

    /// <summary>
    /// The question ID and answer are used only in adaptive mode, where they go to the adaptive
    /// manager; both default to empty text.
    /// </summary>
    protected void UpdateCurrentQuestionInProgressBar(bool isCorrect, string questionID = "", string userAnswer = "")
    {
        if (GameSetting.IsNormalGameMode())
        {
            UiManager_ZapZapMath.Instance.UpdateProgressBar(currentQuestionIndex, isCorrect);
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.UpdateProgress(isCorrect, questionID, userAnswer);
        }
    }

    protected void AddUserAnswerIntoList(JsonAnswer userAnswer)
    {
        userAnswerList.Add(userAnswer);
    }

    /// <summary>
    /// Coroutine the subclass must start itself. The score shown is the correct count followed by
    /// "000", so 3 correct shows "3000". The label grows to 1.3× over 0.4 s and shrinks back, and
    /// only when the text changed and the count is above zero.
    /// </summary>
    protected IEnumerator UpdateUserScore()
    {
        if (GameSetting.IsNormalGameMode())
        {
            if (userCorrectCount > 0)
            {
                string _userScoreString = userCorrectCount.ToString() + "000";
                if (UiManager_ZapZapMath.Instance.GetUserScore() != _userScoreString)
                {
                    SetUserScore(_userScoreString);
                    GameObject _userScoreObject = GetUserScoreObject();
                    Vector3 _maximumScale = new Vector3(1.3f, 1.3f, 1.3f);
                    TweenScale.Begin(_userScoreObject, 0.4f, _maximumScale);
                    yield return new WaitForSeconds(0.4f);
                    TweenScale.Begin(_userScoreObject, 0.4f, Vector3.one);
                }
            }
        }
        else
        {
            Debug.Log("GameManager_ZapZapMath.UpdateUserScore() is only available in Normal Game Mode.");
        }
    }

    /// <summary>
    /// Refused while the status is NONE or LOADING and after a first successful call. It records
    /// the start time used for remaining time, and in normal mode resets the index and correct
    /// count, sets up hints and restores the back button.
    /// </summary>
    public void StartGame()
    {
        Debug.Log("GameManager: StartGame");
        if (currentGameStatus == GameStatus.NONE || currentGameStatus == GameStatus.LOADING)
        {
            Debug.LogWarning("The game is still loading and not available to be started now.");
            return;
        }
        if (hasGameStarted)
        {
            Debug.LogWarning("The game has already been started.");
            return;
        }

        currentGameStatus = GameStatus.GAME_STARTED;

        gameStartedTime = Time.time;

        if (GameSetting.IsNormalGameMode())
        {
            // Call UiManaget to show Progressbar first as index is 0
            UiManager_ZapZapMath.Instance.ShowProgressBarHighlightedSlot(0);
            // reset current question index;
            ResetCurrentQuestionIndex();
            // reset user correct count;
            ResetUserCorrectCount();
            // set up the hint buttons
            if (showHintButton)
            {
                UiManager_ZapZapMath.Instance.ShowHintButtonOne();
                UiManager_ZapZapMath.Instance.HideHintButtonTwo();
            }
            else
            {
                UiManager_ZapZapMath.Instance.HideHintButtonOne();
                UiManager_ZapZapMath.Instance.HideHintButtonTwo();
            }
        
            if (UiManager_ZapZapMath.Instance.GetGuiPanel() != null)
            {
                var guiPanelBackButtonScript = UiManager_ZapZapMath.Instance.GetGuiPanel().GetComponent<BackButtonScript>();
                if (guiPanelBackButtonScript != null)
                {
                    guiPanelBackButtonScript.enabled = panelGuiBackButtonScriptEnabled;
                }
            }
        }

        // RUN OnGameStarted
        OnGameStarted();

        // The skip buttons in the debug panel become visible only once play has started; EndGame
        // hides them again.
        if (gameDebugController != null)
        {
            gameDebugController.ShowSkippingButtonContainer();
        }

        hasGameStarted = true;
    }

    /// <summary>
    /// Runs once: a second call finds GAME_ENDED and returns. The subclass hook runs in every mode,
    /// but the ending coroutine runs only in normal mode.
    /// </summary>
    public void EndGame()
    {
        if (currentGameStatus == GameStatus.GAME_ENDED)
            return;

        if (gameDebugController != null)
        {
            gameDebugController.HideSkippingButtonContainer();
        }

        currentGameStatus = GameStatus.GAME_ENDED;

        OnGameEnded();

        if (GameSetting.IsNormalGameMode())
        {
            // The coroutine is started by name, so the method name RunEndingAnimation must stay as
            // written.
            StartCoroutine("RunEndingAnimation");
        }
    }

    protected void SetUserScore(string score)
    {
        if (GameSetting.IsNormalGameMode())
        {
            UiManager_ZapZapMath.Instance.SetUserScore(score);
        }
        else
        {
            Debug.Log("GameManager_ZapZapMath.SetUserScore() is only available in Normal Game Mode.");
        }
        
    }

    protected void ResetCurrentQuestionIndex()
    {
        currentQuestionIndex = 0;
    }

    protected void ResetUserCorrectCount()
    {
        userCorrectCount = 0;
    }

    protected string GetPlayerCurrentDifficulty()
    {
        return playerCurrentDifficulty;
    }

    /// <summary>
    /// The difficulty being played: the adaptive manager's current level as text in adaptive mode,
    /// otherwise GetPlayerCurrentDifficulty().
    /// </summary>
    protected string GetPlayingDifficulty()
    {
        // Adaptive mode turns the manager's level into text, so both modes return the same kind of
        // value.
        return GameSetting.IsAdaptiveLearningMode() ? AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel().ToString() : GetPlayerCurrentDifficulty();
    }

    /// <summary>
    /// GetPlayingDifficulty() as a number.
    /// </summary>
    protected int GetPlayingDifficultyLevel()
    {
        // int.Parse throws FormatException when the difficulty text is not a whole number.
        return int.Parse(GetPlayingDifficulty());
    }

    protected int GetCurrentQuestionIndex()
    {
        return currentQuestionIndex;
    }

    protected GameStatus GetCurrentGameStatus()
    {
        return currentGameStatus;
    }

    protected int GetUserCorrectCount()
    {
        return userCorrectCount;
    }

    protected GameObject GetUserScoreObject()
    {
        return UiManager_ZapZapMath.Instance.GetUserScoreLabel().gameObject;
    }

    public SoundManager_ZapZapMath GetSoundManager()
    {
        return SoundManager_ZapZapMath.Instance;
    }

    public float GetGameStartedTime()
    {
        return gameStartedTime;
    }

    public string GetCurrentGetQuestionJsonString()
    {
        return currentGetQuestionJsonString;
    }

    /* ==================================================== ABSTRACT METHODS ==================================================== */

    // from Start()
    protected abstract void OnStart();

    // from Start()
    protected abstract void SetUpGame();

    // from Start -> GETQuestion -> onGettingQuestionsComplete
    protected abstract void OnJsonDataDeserialized();

    // from StartGame()
    protected abstract void OnGameStarted();

    // from EndGame()
    protected abstract void OnGameEnded();

    // from StartTutorial()
    protected abstract void ProceedToGameTutorial();

    // from -> StartTutorial()/SkipTutorial() -> ProceedToPlayingGame()
    protected abstract void ProceedToPlayingGame();

    /// <summary>
    /// Handed to the adaptive manager as its onQuestionInitialized callback in Start; nothing in
    /// this class calls it directly.
    /// </summary>
    protected abstract void InitializeQuestion();

    // from SubmitAnswer()
    protected abstract void OnAnswerSubmitted();

    // from SubmitAnswer()
    protected abstract void RunSubmittingAnswer();

    // from SubmitAnswer()
    protected abstract void RunSubmittingAnswerForTutorial();

    // from NextQuestion()
    protected abstract void RunNextQuestionAnimation();

    // from Start()
    protected abstract void GenerateDummyQuestions();

    // from OnGettingQuestionsComplete();
    protected abstract void DeserializeObjectFromJson(string jsonString);

    // from RunEndingAnimation()
    protected abstract ResponseData GetQuestionResponseData();

    /* ==================================================== SUBCLASSES ==================================================== */

    public abstract class JsonResponse
    {
        public string status { get; set; }
    }

    /// <summary>
    /// Base for the subclass's deserialized reply. Property names follow the JSON keys, so renaming
    /// one stops Newtonsoft.Json from filling it.
    /// </summary>
    public abstract class ResponseData
    {
        public ResponsePlanet planet { get; set; }
        public ResponseStatus status { get; set; }
        public ResponseCoinReward coin_rewards { get; set; }
        public List<ResponsePlanetTopScore> planet_top_score { get; set; }
        public ResponseAdaptiveLearningResultProgress result_progress { get; set; }
        public PercentileCalculator.PercentileInfo[] percentiles { get; set; }
        public int[] score_history { get; set; }
        public ResponseData_NextPlanet[] next_planets { get; set; }
    }

    public class ResponsePlanet
    {
        public string id { get; set; }
        public string system_id { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public string parameters { get; set; }
        public string question_count { get; set; }
        public ResponseBadges badges { get; set; }
        public string skill_name { get; set; }
        public ResponseAdaptiveLearningFormulaSettings formula_settings { get; set; }
        public ResponseAdaptiveLearningScoreWeightage score_weightage { get; set; }
        public ResponseDailyMission daily_mission { get; set; }
    }

    public class ResponseBadges
    {
        public string speed { get; set; }
        public string accuracy { get; set; }
    }

    public class ResponseStatus
    {
        public string star { get; set; }
        public string difficulty { get; set; }
        public string top_score { get; set; }
    }

    public class ResponseCoinReward
    {
        public int game_pass { get; set; }
        public ResponseCoinReward_GamePass[] game_pass_for_all { get; set; }
        public int game_daily_first { get; set; }
        public int watch_tutorial { get; set; }
        public int watch_video { get; set; }

        /// <summary>
        /// Newtonsoft.Json skips private fields by default, so this flag starts false after
        /// deserialization and changes only through ApplyWatchedTutorial.
        /// </summary>
        private bool hasWatchedTutorial = false;
        public void ApplyWatchedTutorial(bool hasWatchedTutorial)
        {
            this.hasWatchedTutorial = hasWatchedTutorial;
        }

        public bool GetHasWatchedTutorial()
        {
            return this.hasWatchedTutorial;
        }
    }

    public class ResponseCoinReward_GamePass
    {
        public int difficulty { get; set; }
        public int coin { get; set; }
    }

    public class ResponsePlanetTopScore
    {
        public string nickname1 { get; set; }
        public string nickname2 { get; set; }
        public string avatar { get; set; }
        public string score { get; set; }
    }

    public abstract class ResponseQuestion
    {
        public string id { get; set; }
        public string question { get; set; }
        public string answer { get; set; }
        public string difficulty { get; set; }
        public List<QuestionSubject> subject { get; set; }
    }

    public class QuestionSubject
    {
        public string subject_code { get; set; }
        public string name { get; set; }
        public string description { get; set; }
    }

    public class ResponseAdaptiveLearningFormulaSettings
    {
        public int minimum_stars_to_pass { get; set; }
        public int starting_number_of_lives { get; set; }
        public int maximum_number_of_lives { get; set; }
        public int[] progress_increments { get; set; }
        public int[] numbers_to_upgrade { get; set; }
        public int[] numbers_to_downgrade { get; set; }
        public int[] upgrade_gained_lives { get; set; }
        public int[] same_question_chances { get; set; }
    }

    public class ResponseAdaptiveLearningScoreWeightage
    {
        public string version { get; set; }
        public int life { get; set; }
        public int star { get; set; }
        public int time { get; set; }
        public int accuracy { get; set; }
    }

    public class ResponseAdaptiveLearningResultProgress
    {
        public int best_skill_percentage { get; set; }
        public int best_stars { get; set; }
        public int is_passed_previously { get; set; }
        public int best_score { get; set; }
        public int highest_completion_level { get; set; }
    }

    public class ResponseDailyMission
    {
        public int planet_id { get; set; }
        public int coins { get; set; }
        public int energy { get; set; }
        public int is_completed { get; set; }
    }

    public class ResponseData_NextPlanet
    {
        public int id { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public string skill_name { get; set; }
        public float weight { get; set; }
    }

    /// <summary>
    /// Body posted for a normal-mode result. Every value, including score and pass status, is sent
    /// as text.
    /// </summary>
    public class JsonResult
    {
        public string score { get; set; }
        public string status { get; set; }
        public string difficulty { get; set; }
        public JsonBadges badges { get; set; }
        public List<JsonAnswer> answers { get; set; }
    }

    public class JsonBadges
    {
        public string speed { get; set; }
        public string accuracy { get; set; }
    }

    /// <summary>
    /// One recorded answer. The correct flag is the text "1" or "0"; the local result data treats
    /// only "1" as correct.
    /// </summary>
    public class JsonAnswer
    {
        public string question_id { get; set; }
        public string answer { get; set; }
        public string correct { get; set; }

    }

    /// <summary>
    /// Body posted for a quiz-mode result, with the quiz ID and type taken from DataManager.
    /// </summary>
    public class JsonResultForQuizMode
    {
        public string score { get; set; }
        public string quiz_id { get; set; }
        public string difficulty { get; set; }
        public string type { get; set; }
        public List<JsonAnswer> answers { get; set; }
    }

    /* ==================================================== ENUM STATES ==================================================== */

    public enum GameStatus
    {
        NONE,
        /// <summary>
        /// LOADING is set in Awake, READY once questions are in, TUTORIAL by StartTutorial,
        /// GAME_STARTED by StartGame and GAME_ENDED by EndGame.
        /// </summary>
        LOADING,
        READY,
        TUTORIAL,
        GAME_STARTED,
        GAME_PAUSED,
        GAME_ENDED,
    }
}
