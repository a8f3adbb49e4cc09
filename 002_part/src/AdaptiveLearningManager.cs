/*
 * Runs one adaptive-learning round: it tracks a difficulty level from 1 to 5, stars from 0 to 5,
 * lives, a progress bar from 0 to 1 and a number of tries per question, and it moves the level up
 * or down from streaks of right and wrong answers. At the end it computes scores and shows a
 * result page. Callers set up in order: SetUpForOnline (or SetUp, then SetUpForOffline), then
 * SetTotalQuestionsForDifficulties, then StartGame. After that, OnQuestionReadyToBeAnswered marks
 * when each question is shown and UpdateProgress reports each answer. The answer coroutines either
 * replay the question, move to a next question through a delayed onQuestionInitialized callback,
 * or build the result. The result is posted to the server in normal login mode or stored per
 * player in practise mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AdaptiveLearningManager : MonoBehaviour
{

	#region Private Fields

	/// <summary>
	/// Set from isMissionComplete when the result page is built. It is static because the static
	/// POST completion callback reads it to set the spaceship tutorial flag.
	/// </summary>
	private static bool playerPass = false;
	private static AdaptiveLearningManager _instance = null;
	private const string ADAPTIVE_LEARNING_RESULT_DATA_KEY = "AdaptiveLearningResultData";
	/// <summary>
	/// Set by SetUp. SetUpForOffline and the result post both read it, so SetUp must run first.
	/// </summary>
	private string currentPlanetID = String.Empty;

	[SerializeField]
	private UIRoot uiRootRef = null;
    [SerializeField]
    private UICamera cameraOneForUI = null;
    [SerializeField]
    private UICamera cameraTwoForUI = null;
    [Header("References")]
	[SerializeField]
	private AudioSource audioSourceRef = null;
	[SerializeField]
	private AdaptiveLearningGUI guiController = null;
	[SerializeField]
	private AdaptiveLearningHintController hintController = null;
	[SerializeField]
	private AdaptiveLearningBackground backgroundController = null;
	[SerializeField]
	private FeedbackForm feedbackFormRef = null;
	[Header("Game Objects")]
	[SerializeField]
	private GameObject gamePanelObject = null;
	[SerializeField]
	private GameObject[] otherGamePanelObjects = null;
	[SerializeField]
	private QuestionFeedback feedbackController = null;
	[Header("Settings")]
	[SerializeField]
	private bool isOnline = false;
	[SerializeField]
	private bool isQuestionRandomized = false;
	[SerializeField]
	private bool useAdvancedRandomizationForQuestion = true;
	[SerializeField]
	private bool isHintAnimationHidden = false;
	[SerializeField]
	private bool enableMicroskillHint = true;
	/// <summary>
	/// Seconds between each life added by RunGainingLives, so several gained lives appear one after
	/// another.
	/// </summary>
	[SerializeField]
	private float showingGainedLifeInterval = 1f;
	[Header("Scoring Algorithm")]
	[SerializeField]
	private ScoringAlgorithmType selectedScoringAlgorithmType = ScoringAlgorithmType.V1;
	/// <summary>
	/// V1 example: 3 lives, 4 stars and 25.4 s left give 3*2000 + 4*3000 + RoundToInt(25.4*10) =
	/// 6000 + 12000 + 254 = 18254.
	/// </summary>
	[SerializeField]
	private int lifeScoreMultiplier = 2000;
	[SerializeField]
	private int starScoreMultiplier = 3000;
	[SerializeField]
	private int timeScoreMultiplier = 10;
	[SerializeField]
	private int accuracyScoreMultiplier = 30000;

	/// <summary>
	/// Seconds given for the round. Remaining time is this minus the summed time of all graph
	/// points, floored at 0.
	/// </summary>
	private float currentTotalGameTime = 0f;

	private AdaptiveLearningGameData selectedGameData = null;
	private static AdaptiveLearningGameListing selectedGameListingData = null;

	/// <summary>
	/// The arrays below hold one entry per difficulty level and are read at index
	/// currentDifficultyLevel - 1, so each needs five entries while the level stays within 1..5.
	/// </summary>
	private int startingNumberOfLives = 0;
	private int maximumNumberOfLives = 0;
	private int[] progressIncrements = null;
	private int[] sameQuestionChances = null;
	private int[] upgradeGainedLives = null;
	private int[] numbersToUpgrade = null;
	private int[] numbersToDowngrade = null;

	/// <summary>
	/// Stars run 0..5 and difficulty runs 1..5. completedDifficultyLevel is the highest level whose
	/// level-complete banner was already shown, so re-reaching a level after a downgrade does not
	/// show it again.
	/// </summary>
	private int currentNumberOfStars = 0;
	private int currentDifficultyLevel = 0;
	private int completedDifficultyLevel = 0;
	private int numberOfLives = 0;
	/// <summary>
	/// Tries left on the current question. When it equals the level's full chance count, the
	/// question is on its first try, which is the only case that counts toward the upgrade streak.
	/// </summary>
	private int numberOfChances = 0;
	private float currentProgress = 0;

	/// <summary>
	/// Keyed by difficulty level 1..5. The first holds each level's question count; the second
	/// holds the indexes not yet drawn, used by advanced randomization.
	/// </summary>
	private Dictionary<int, int> totalQuestionsForDifficulties = null;
	private Dictionary<int, List<int>> totalIndexesForDifficulties = null;
	/// <summary>
	/// Current question index per level, in slot level - 1. SetUp replaces these values with zeros.
	/// </summary>
	private int[] questionNumbers = new int[] { -1, -1, -1, -1, -1 };

	private int correctQuestionsInRow = 0;
	private int wrongQuestionsInRow = 0;

	/// <summary>
	/// Time.time when the current question became answerable. UpdateProgress measures the answer
	/// time from it.
	/// </summary>
	private float questionStartedTime = 0;
	/// <summary>
	/// Set to 1 by StartGame and raised on each replay and each new question. It feeds the tracking
	/// label.
	/// </summary>
	private int questionCount = 0;
	private int currentHintIndex = -1;

	private GameObject blockerObject = null;

	/// <summary>
	/// One point of the result graph: progress and stars at that moment, plus seconds used since
	/// the previous point.
	/// </summary>
	[Serializable]
	public class ResultProgress
	{
		public float progressRate = 0;
		public int numberOfStars = 0;
		public float timeUsed = 0;

		public ResultProgress(float progressRate, int numberOfStars, float timeUsed)
		{
			this.progressRate = progressRate;
			this.numberOfStars = numberOfStars;
			this.timeUsed = timeUsed;
		}

		public float GetProgressRate()
		{
			return this.progressRate;
		}

		public int GetNumberOfStars()
		{
			return this.numberOfStars;
		}

		public float GetTimeUsed()
		{
			return this.timeUsed;
		}
	}

	/// <summary>
	/// Starts with one point (0 progress, starting stars, 0 s) in SetUp. A point is added after
	/// each correct answer, each downgrade and at game over, and the summed time of all points
	/// becomes the total time.
	/// </summary>
	private List<ResultProgress> resultProgressList = null;
	/// <summary>
	/// Answer seconds gathered since the last graph point. Wrong tries on the same question add to
	/// it, so a correct answer after one miss records both tries. It is reset after a correct
	/// answer or a downgrade, but not on game over.
	/// </summary>
	private float accumulatedTimeUsed = 0;

	/// <summary>
	/// Everything the result page shows. It is built once in RunShowingResultPage and also copied
	/// into the posted data.
	/// </summary>
	public class AdaptiveLearningResult
	{
		public float skillPercentage = 0;
		public int minimumStarsToPass = 0;
		public int numberOfStarsObtained = 0;
		public bool isPassed = false;
		public float totalTime = 0;
		public List<ResultProgress> graphResult = null;
		public int lifeScore = 0;
		public int starScore = 0;
		public int timeScore = 0;
		public int accuracyScore = 0;
		public int totalScore = 0;
		public int highestCompletionLevel = 0;

		public string planetID = String.Empty;
		public string skillName = String.Empty;
		public string extraParameter = String.Empty;

		public AdaptiveLearningResult(string planetID, string skillName, float skillPercentage, int minimumStarsToPass, int numberOfStarsObtained, bool isPassed, float totalTime, List<ResultProgress> graphResult, int lifeScore, int starScore, int timeScore, int accuracyScore, int totalScore, int highestCompletionLevel)
		{
			this.planetID = planetID;
			this.skillName = skillName;
			this.skillPercentage = skillPercentage;
			this.minimumStarsToPass = minimumStarsToPass;
			this.numberOfStarsObtained = numberOfStarsObtained;
			this.isPassed = isPassed;
			this.totalTime = totalTime;
			this.graphResult = graphResult;
			this.lifeScore = lifeScore;
			this.starScore = starScore;
			this.timeScore = timeScore;
			this.accuracyScore = accuracyScore;
			this.totalScore = totalScore;
			this.highestCompletionLevel = highestCompletionLevel;

			this.extraParameter = String.Empty;
		}

		public string GetSkillName()
		{
			return this.skillName;
		}

		public float GetSkillPercentage()
		{
			return this.skillPercentage;
		}

		public int GetMinimumStarsToPass()
		{
			return this.minimumStarsToPass;
		}

		public int GetNumberOfStarsObtained()
		{
			return this.numberOfStarsObtained;
		}

		public bool GetIsPassed()
		{
			return this.isPassed;
		}

		public float GetTotalTime()
		{
			return this.totalTime;
		}

		public List<ResultProgress> GetGraphResult()
		{
			return this.graphResult;
		}

		public int GetLifeScore()
		{
			return this.lifeScore;
		}

		public int GetStarScore()
		{
			return this.starScore;
		}

		public int GetTimeScore()
		{
			return this.timeScore;
		}

		public int GetAccuracyScore()
		{
			return this.accuracyScore;
		}

		public int GetTotalScore()
		{
			return this.totalScore;
		}

		public int GetHighestCompletionLevel()
		{
			return this.highestCompletionLevel;
		}

		public void SetExtraParameter(string extraParameter)
		{
			this.extraParameter = extraParameter;
		}

		public string GetExtraParameter()
		{
			return this.extraParameter;
		}

		/// <summary>
		/// Gives a zeroed result carrying the game's planet, skill and pass threshold, or null when
		/// gameData is null.
		/// </summary>
		public static AdaptiveLearningResult GetResultWithInitialValues(AdaptiveLearningGameData gameData)
		{
			if(gameData != null)
			{
				return new AdaptiveLearningResult(gameData.GetPlanetID(), gameData.GetSkillName(), 0, gameData.GetMinimumStarsToPass(), 0, false, 0, new List<ResultProgress>(), 0, 0, 0, 0, 0, 0);
			}
			return null;
		}
	}

    #endregion

    #region Post Result Class

    /// <summary>
    /// Serialized with Newtonsoft.Json into the game_result form field, so property names are the
    /// JSON keys. Times are converted to milliseconds, is_passed is 1 or 0, and skill_percentage
    /// runs from 0 to 100.
    /// </summary>
    public class EnterprisePostResultData
    {
        public string device_name { get; set; }

        public EnterprisePostResultData_ResultProgress result_progress { get; set; }

        public EnterprisePostResultData_Answer[] answers { get; set; }
    }

    public class EnterprisePostResultData_ResultProgress
    {
        public int skill_percentage { get; set; }
        public int number_of_stars_obtained { get; set; }
        public int is_passed { get; set; }
        public long total_time { get; set; }
        public int life_score { get; set; }
        public int star_score { get; set; }
        public int time_score { get; set; }
        public int accuracy_score { get; set; }
        public int total_score { get; set; }
        public int highest_completion_level { get; set; }
        public string score_weightage_version { get; set; }
        public long game_given_time { get; set; }

        public EnterprisePostResultData_ResultProgress_GraphResult[] graph_result { get; set; }

        public string extra_parameter { get; set; }
    }

    public class EnterprisePostResultData_ResultProgress_GraphResult
    {
        public float progress_rate { get; set; }
        public int number_of_stars { get; set; }
        public long time_used { get; set; }
    }

    /// <summary>
    /// One entry per answer, including each wrong try. correct holds "1" or "0", and V2 scoring
    /// counts the "1" entries; difficulty is the level number as text.
    /// </summary>
    public class EnterprisePostResultData_Answer
    {
        public string question_id { get; set; }
        public string difficulty { get; set; }
        public string answer { get; set; }
        public string correct { get; set; }
        public float time_spent { get; set; }
    }

    #endregion

    #region Post Result Response Class

    /// <summary>
    /// Shape of a status and message reply.
    /// </summary>
    public class EnterprisePostResultResponse
    {
        public string status { get; set; }
        public string message { get; set; }
    }

    #endregion

    #region Scoring System Event Callback

    /// <summary>
    /// onGameStarted is raised by StartGame, onQuestionInitialized 1.6 s after each move to a next
    /// question, and onQuestionReplayed after a wrong answer that still leaves a try.
    /// </summary>
    public Action onGameStarted;
	public Action onQuestionInitialized;
	public Action onQuestionReplayed;
	public Action onInstructionAnimationStarted;
	public Action onInstructionAnimationEnded;

	#endregion

	/// <summary>
	/// Returns the component Awake registered or, failing that, the first one found in the scene.
	/// It can be null when none exists.
	/// </summary>
	public static AdaptiveLearningManager Instance
	{
		get
		{
			if(_instance == null)
			{
				// Lazy load the AdaptiveLearningManager object.
				_instance = GameObject.FindObjectOfType<AdaptiveLearningManager>();
			}
			return _instance;
		}
	}

	/// <summary>
	/// True when an AdaptiveLearningManager can be found, which lets other code skip
	/// adaptive-learning calls otherwise.
	/// </summary>
	public static bool IsEnabled()
	{
		return Instance != null;
	}

	/// <summary>
	/// Returns -1 if no layer with that name is defined in the project settings.
	/// </summary>
	public static int GetLayerOfAdaptiveLearningUI()
	{
		return LayerMask.NameToLayer("AdaptiveLearningUI");
	}

	#region MonoBehaviour Functions

	/// <summary>
	/// Keeps the first instance as the singleton. Destroy on a duplicate takes effect at the end of
	/// the frame, so the rest of Awake still runs for it.
	/// </summary>
	private void Awake()
	{
		if(_instance == null)
		{
			_instance = this;
		}
		else if(_instance != this)
		{
			Destroy(gameObject);
		}

		// One answer list for this component's lifetime. Each answer is appended to it and it is
		// sent whole as the answers array.
		userAnswerDataList = new List<EnterprisePostResultData_Answer>();

        // For audioSourceRef to use the sound effect setting.
        audioSourceRef.tag = "SoundEffect";
		// Mutes only according to the setting at Awake time; later changes to the setting are not
		// read here.
		if(!AudioSettingManager.IsSoundEffectOn())
		{
			audioSourceRef.mute = true;
		}
	}

	/// <summary>
	/// Copies the input event type of the camera tagged "NGUICamera" to both UI cameras so they
	/// handle input the same way. It then moves the feedback UI onto the adaptive-learning layer.
	/// </summary>
	void Start()
	{
        GameObject uiCameraObject = GameObject.FindGameObjectWithTag("NGUICamera");
        if (uiCameraObject != null)
        {
            UICamera.EventType eventType = uiCameraObject.GetComponent<UICamera>().eventType;
			cameraOneForUI.eventType = eventType;
			cameraTwoForUI.eventType = eventType;
        }
		GameObjectHelper.SetLayerRecursively(feedbackController.gameObject, GetLayerOfAdaptiveLearningUI());
	}

	void OnApplicationPause(bool pauseStatus)
	{
		Debug.Log("pauseStatus = " + pauseStatus);
		// Only going to the background is tracked; the label records where in the round the player
		// was.
		if(pauseStatus)
		{
			string eventTrackingLabel = Instance.GetGameEventTrackingLabel();
			TrackZapEvent.TrackEvent(TrackZapEvent.Category.IN_GAME, "App_In_Background", eventTrackingLabel);
		}
	}

	#endregion

	#region Function for Pre-settings

	/// <summary>
	/// Stars must already be set (SetUpForOnline sets them first). The starting level is one above
	/// them, capped at 5. Example: 2 best stars give level 3, completed level 2, lives equal to the
	/// starting count and tries equal to sameQuestionChances[2].
	/// </summary>
	public void SetUp(string planetID, float totalGameTime, bool useLocalFormulaSettings)
	{
		this.currentPlanetID = planetID;
		this.currentTotalGameTime = totalGameTime;

		// int.Parse throws a FormatException on text that is not an integer, so each local setting
		// must be numeric. When this flag is false, the arrays must already be filled by the
		// caller.
		if(useLocalFormulaSettings)
		{
			AdaptiveLearningAdminPage.FormulaSettings settings = AdaptiveLearningAdminPage.LoadFormulaSettingsJSON(planetID);

			startingNumberOfLives = int.Parse(settings.startingNumberOfLives);
			maximumNumberOfLives = int.Parse(settings.maximumNumberOfLives);

			Converter<string, int> convertFunction = new Converter<string, int>(ConvertStringToInteger);
			progressIncrements = Array.ConvertAll(settings.progressIncrements, convertFunction);
			sameQuestionChances = Array.ConvertAll(settings.sameQuestionChances, convertFunction);
			upgradeGainedLives = Array.ConvertAll(settings.upgradeGainedLives, convertFunction);
			numbersToUpgrade = Array.ConvertAll(settings.numbersToUpgrade, convertFunction);
			numbersToDowngrade = Array.ConvertAll(settings.numbersToDowngrade, convertFunction);
		}

		// With 5 stars the level stays at 5 and completedDifficultyLevel is also 5, so no
		// level-complete banner appears in that round.
		currentDifficultyLevel = currentNumberOfStars + 1;
		if(currentDifficultyLevel > 5)
		{
            currentDifficultyLevel = 5;
		}
        completedDifficultyLevel = currentNumberOfStars;
		numberOfLives = startingNumberOfLives;
		numberOfChances = GetCurrentSameQuestionChance();
		// Fresh zeros per round so that sequential mode starts each level at its first question.
		questionNumbers = new int[] { 0, 0, 0, 0, 0 };

		resultProgressList = new List<ResultProgress>();
		resultProgressList.Add(new ResultProgress(0, currentNumberOfStars, 0));
	}

	/// <summary>
	/// Stores the server reply, builds the game data from its planet, and takes the formula arrays
	/// and best stars from it before calling SetUp. Planet id, name and skill are read again on
	/// each call because the reply changes per question fetch.
	/// </summary>
	public void SetUpForOnline(GameManager_ZapZapMath gameManagerRef, GameManager_ZapZapMath.ResponseData getQuestionResponseData, float totalGameTime)
	{
		this.gameManagerRef = gameManagerRef;
		currentGetQuestionResponseData = getQuestionResponseData;

		// Refresh here because we just call this function when we get question from server.
		string planetID = currentGetQuestionResponseData.planet.id;
		string planetName = currentGetQuestionResponseData.planet.name;
		string skillName = currentGetQuestionResponseData.planet.skill_name;
		GameManager_ZapZapMath.ResponseAdaptiveLearningFormulaSettings formulaSettingData = currentGetQuestionResponseData.planet.formula_settings;
		int minimumStarsToPass = formulaSettingData.minimum_stars_to_pass;
		selectedGameData = new AdaptiveLearningGameData(planetID, planetName, skillName, minimumStarsToPass);

		// Debug mode keeps the server's lives, tries and gained lives, but fixes progress at 20%
		// per correct answer and one answer to move up or down, and starts from 0 stars.
		if(!gameManagerRef.IsDebugMode())
		{
			// 1. Read data from server.
			startingNumberOfLives = formulaSettingData.starting_number_of_lives;
			maximumNumberOfLives = formulaSettingData.maximum_number_of_lives;
			progressIncrements = formulaSettingData.progress_increments;
			sameQuestionChances = formulaSettingData.same_question_chances;
			upgradeGainedLives = formulaSettingData.upgrade_gained_lives;
			numbersToUpgrade = formulaSettingData.numbers_to_upgrade;
			numbersToDowngrade = formulaSettingData.numbers_to_downgrade;
			currentNumberOfStars = currentGetQuestionResponseData.result_progress.best_stars;

			// 2. If this is a daily mission game, then reset current number of stars to zero.
			if(DataManager.GetFromSceneInDailyMission() == "Hub")
			{
				if(currentGetQuestionResponseData.planet.daily_mission != null
					&& currentGetQuestionResponseData.planet.daily_mission.planet_id == int.Parse(planetID))
				{
					currentNumberOfStars = 0;
				}
			}
		}
		else
		{
			// 1. Read default data. (Getting from server is a required action. So we have to do the same thing, but not including best_stars.)
			startingNumberOfLives = formulaSettingData.starting_number_of_lives;
			maximumNumberOfLives = formulaSettingData.maximum_number_of_lives;
			progressIncrements = new int[] { 20, 20, 20, 20, 20 };
			sameQuestionChances = formulaSettingData.same_question_chances;
			upgradeGainedLives = formulaSettingData.upgrade_gained_lives;
			numbersToUpgrade = new int[] { 1, 1, 1, 1, 1 };
			numbersToDowngrade = new int[] { 1, 1, 1, 1, 1 };
			currentNumberOfStars = 0;
		}

		// Don't need to read from local (If read from local, it will override the value we get from server)
		SetUp(planetID, totalGameTime, false);
	}

	/// <summary>
	/// Offline the bundled reply (the shape of game/play/{id}/request-all) gives the result page the game's data
	/// and last result, as the server's reply does online; the lives and steps stay the local formula's.
	/// </summary>
	public void SetUpForOffline(GameManager_ZapZapMath gameManagerRef, GameManager_ZapZapMath.ResponseData bundledResponseData)
	{
		this.gameManagerRef = gameManagerRef;
		currentGetQuestionResponseData = bundledResponseData;
		GameManager_ZapZapMath.ResponsePlanet planet = bundledResponseData.planet;
		selectedGameData = new AdaptiveLearningGameData(currentPlanetID, planet.name, planet.skill_name, planet.formula_settings.minimum_stars_to_pass);
	}

	/// <summary>
	/// Builds a pool of every index per level; for example {1: 3} gives pool [0, 1, 2]. It must
	/// follow SetUp, because the randomization below uses the starting level and the zeroed
	/// questionNumbers.
	/// </summary>
	public void SetTotalQuestionsForDifficulties(Dictionary<int, int> totalQuestionsForDifficulties)
	{
		this.totalQuestionsForDifficulties = totalQuestionsForDifficulties;

		this.totalIndexesForDifficulties = new Dictionary<int, List<int>>();
		foreach(int key in totalQuestionsForDifficulties.Keys)
		{
			int totalQuestion = totalQuestionsForDifficulties[key];
			List<int> totalIndexes = new List<int>();
			for(int i = 0; i < totalQuestion; i++)
			{
				totalIndexes.Add(i);
			}
			this.totalIndexesForDifficulties.Add(key, totalIndexes);
		}

		if(isQuestionRandomized)
		{
			// Must be at the end of this function.
			RandomizeQuestionNumber(currentDifficultyLevel);
		}
	}

	#endregion

	#region Blocker Function

	/// <summary>
	/// Creates at most one blocker under this transform. StartGame removes it when play begins.
	/// </summary>
	public void CreateBlockerObject()
	{
		if(blockerObject == null)
		{
			blockerObject = GameUtilZap.CreateGameBlocker(transform);
		}
	}

	public void DestroyBlockerObject()
	{
		if(blockerObject != null)
		{
			Destroy(blockerObject);
		}
	}

	#endregion

	#region Main Function for Game

	/// <summary>
	/// Call once per round, after the camera first moves. It sets the question counter, raises
	/// onGameStarted and removes any blocker.
	/// </summary>
	public void StartGame()
	{
		questionCount = 1;
		if(onGameStarted != null)
		{
			// Call Function when game is started (exactly after the first time camera moves)
			onGameStarted();
		}

		// Destroy GameBlocker when game is started.
		if(blockerObject != null)
		{
			Destroy(blockerObject);
			blockerObject = null;
		}
	}

	/// <summary>
	/// Measures answer time from the last OnQuestionReadyToBeAnswered and hands the rest to a
	/// coroutine. The coroutine waits before moving on, so state such as the level changes some
	/// time after this call returns.
	/// </summary>
	public void UpdateProgress(bool isCorrect, string questionID, string userAnswer)
	{
		float timeUsed = Time.time - questionStartedTime;
		accumulatedTimeUsed += timeUsed;

		if(isCorrect)
		{
			StartCoroutine(RunProgressOfCorrectAnswer(questionID, userAnswer));
		}
		else
		{
			StartCoroutine(RunProgressOfWrongAnswer(questionID, userAnswer));
		}
	}

	/// <summary>
	/// Levels outside 1..5 leave the background unchanged; ShowCorrect follows the same rule for
	/// feedback.
	/// </summary>
	public void UpdateBackground()
	{
		switch(currentDifficultyLevel)
		{
			case 1:
				backgroundController.ShowLevelOne();
				break;
			case 2:
				backgroundController.ShowLevelTwo();
				break;
			case 3:
				backgroundController.ShowLevelThree();
				break;
			case 4:
				backgroundController.ShowLevelFour();
				break;
			case 5:
				backgroundController.ShowLevelFive();
				break;
		}
	}

	public void ShowCorrect()
	{
		switch(currentDifficultyLevel)
		{
			case 1:
				feedbackController.ShowCorrectFeedbackOfDifficultyOne();
				break;
			case 2:
				feedbackController.ShowCorrectFeedbackOfDifficultyTwo();
				break;
			case 3:
				feedbackController.ShowCorrectFeedbackOfDifficultyThree();
				break;
			case 4:
				feedbackController.ShowCorrectFeedbackOfDifficultyFour();
				break;
			case 5:
				feedbackController.ShowCorrectFeedbackOfDifficultyFive();
				break;
		}
	}

	public void ShowWrong()
	{
		feedbackController.ShowWrongFeedback();
	}

	public void OnQuestionReadyToBeAnswered()
	{
		questionStartedTime = Time.time;
	}

	#endregion

	#region Main Logic for Game

	// Add result data for sending to server.
	private void AddResultDataAnswer(string questionID, int currentDifficulty, string userAnswer, bool isCorrect, float timeSpent)
	{
		EnterprisePostResultData_Answer postResultDataAnswer = new EnterprisePostResultData_Answer();
		postResultDataAnswer.question_id = questionID;
		postResultDataAnswer.difficulty = currentDifficulty.ToString();
		postResultDataAnswer.answer = userAnswer;
		postResultDataAnswer.correct = (isCorrect) ? "1" : "0";
		postResultDataAnswer.time_spent = DateTimeHelper.GetTimeInMilliseconds(timeSpent);
		userAnswerDataList.Add(postResultDataAnswer);
	}

	/// <summary>
	/// The correct-answer flow runs as follows. Progress rises by the level's increment, for
	/// example 20 becomes +0.2. A first-try answer extends the streak, and when the streak reaches
	/// the level's upgrade count, lives are granted, a star is added and the level goes up. A graph
	/// point is recorded, then the next question is shown or, once progress is full, the completed
	/// result page.
	/// </summary>
	IEnumerator RunProgressOfCorrectAnswer(string questionID, string userAnswer)
	{
		// Add result data for sending to server.
		AddResultDataAnswer(questionID, currentDifficultyLevel, userAnswer, true, accumulatedTimeUsed);

		// Reset value when a question is finished and the answer is correct.
		wrongQuestionsInRow = 0;

		// Converts the increment from a percentage to a fraction of the bar.
		float currentPercent = progressIncrements[currentDifficultyLevel - 1] * 0.01f;
		IncreaseProgress(currentPercent);

		// If the sameQuestionChance is fully recharged.
		if(numberOfChances == GetCurrentSameQuestionChance())
		{
			correctQuestionsInRow++;
			if(correctQuestionsInRow == GetCurrentNumberToUpgrade())
			{
				// If the current difficulty is higher, then show level complete (must be before upgrade difficulty level).
				if(currentDifficultyLevel > completedDifficultyLevel)
				{
					guiController.ShowLevelComplete();
					completedDifficultyLevel = currentDifficultyLevel;
				}

				// Add new lives to numberOfLives if necessary.
				StartCoroutine(RunGainingLives(GetCurrentNewGainedLifeWhenUpgrade()));

				// Reset value when a question is upgraded.
				correctQuestionsInRow = 0;

				// Upgrade difficulty level after algorithm calculated (must be at the end of this if Merge).
				bool _isLevelUpgraded = UpgradeDifficultyLevel();

				// Gives the level-complete and life animations time before the upgrade banner.
				yield return new WaitForSeconds(1.6f);

				// At level 5 an upgrade still adds a star but returns false, so no banner shows.
				if(_isLevelUpgraded && currentProgress < 1)
				{
					guiController.ShowUpgradingDifficultyLevel();
				}
			}
		}

		resultProgressList.Add(new ResultProgress(currentProgress, currentNumberOfStars, accumulatedTimeUsed));
		accumulatedTimeUsed = 0;

		// Go to next question from all difficulty level when progress is not full.
		if(currentProgress < 1)
		{
			// Picks the question at the level just set by any upgrade.
			GoToNextQuestion(true);
		}
		// Else show result page if progress is full.
		else
		{
			yield return new WaitForSeconds(0.6f);
			ShowResultPage(true);
		}
	}

	/// <summary>
	/// The wrong-answer flow costs a life on every try. With lives 3 and tries 2: the first miss
	/// leaves lives 2, tries 1 and a replay; the second miss leaves lives 1 and, with no tries
	/// left, the streak rises and the next question comes. At 0 lives the round ends as not
	/// complete.
	/// </summary>
	IEnumerator RunProgressOfWrongAnswer(string questionID, string userAnswer)
	{
		// Add result data for sending to server.
		AddResultDataAnswer(questionID, currentDifficultyLevel, userAnswer, false, accumulatedTimeUsed);

		// Reset value when a question is finished and the answer is wrong.
		correctQuestionsInRow = 0;

		LoseLife();
		// Short pause so the life-loss display starts before the next UI step.
		yield return new WaitForSeconds(0.1f);
		// The game-over branch can lower the level but does not change stars, since the result
		// page resets stars to 0 for an incomplete round.
		if(numberOfLives <= 0)
		{
			wrongQuestionsInRow++;
			if(wrongQuestionsInRow == GetCurrentNumberToDowngrade())
			{
				// Reset value when a question is downgraded.
				wrongQuestionsInRow = 0;

				// Downgrade difficulty when runs out of life and the difficulty level is not the lowest.
				if(currentDifficultyLevel > 1)
				{
					currentDifficultyLevel--;
				}
			}
			resultProgressList.Add(new ResultProgress(currentProgress, currentNumberOfStars, accumulatedTimeUsed));
			ShowResultPage(false);
		}
		else if(numberOfChances > 1)
		{
			numberOfChances--; // lose sameQuestionChance when you get wrong answer.

			if (enableMicroskillHint)
			{
                if (!isHintAnimationHidden)
                {
                    hintController.OpenHint(currentHintIndex); // Open Pop-Out Window and play HintAnimation.

                    // Polls once per frame until the hint animation ends, so the try-again prompt
                    // follows the hint.
                    do
                    {
                        yield return null;
                    }
                    while (hintController.GetIsPlayingHintAnimation());
                }
                else
                {
                    guiController.ShowHintButtonTwo();
                }
            }

			guiController.ShowTryAgain();
			yield return new WaitForSeconds(1.6f);

			questionCount++;

			if (onQuestionReplayed != null)
			{
				// Call Function when wrong-answer-question is replayed.
				onQuestionReplayed();
			}
		}
		else
		{
			wrongQuestionsInRow++;
			bool showNextQuestionAnimation = true;
			if(wrongQuestionsInRow == GetCurrentNumberToDowngrade())
			{
				// Reset value when a question is downgraded.
				wrongQuestionsInRow = 0;

				// Downgrade difficulty level after algorithm calculated (must be in front of GoToNextQuestion directly).
				bool _isLevelDowngraded = DowngradeDifficultyLevel(questionID, userAnswer);

				// The difficulty banner replaces the next-question animation so both do not play
				// at once.
				if(_isLevelDowngraded)
				{
					showNextQuestionAnimation = false;
					guiController.ShowCurrentDifficultyLevel(true, true);
				}
			}
			// Go to next question in same difficulty level when sameQuestionChance is empty.
			GoToNextQuestion(showNextQuestionAnimation);
		}
	}

	/// <summary>
	/// Adds up to lifeAmount lives, one per interval, and stops at the maximum. Example: amount 2,
	/// lives 4, max 5 adds one life, waits, then stops. Zero or a negative amount adds none.
	/// </summary>
	IEnumerator RunGainingLives(int lifeAmount)
	{
		int lifeAdded = 0;
		while(lifeAdded < lifeAmount && numberOfLives < maximumNumberOfLives)
		{
			lifeAdded++;
			GainLife();
			yield return new WaitForSeconds(showingGainedLifeInterval);
		}
	}

	private void GainLife()
	{
		if(numberOfLives < maximumNumberOfLives)
		{
			numberOfLives++;
			guiController.ShowGainingLife(numberOfLives);
		}
	}

	private void LoseLife()
	{
		if(numberOfLives > 0)
		{
			numberOfLives--;
			guiController.ShowLosingLife(numberOfLives);
		}
	}

	/// <summary>
	/// Adds a star (up to 5) even when the level is already 5, and returns true only if the level
	/// rose.
	/// </summary>
	private bool UpgradeDifficultyLevel()
	{
		// The purpose of this return value is to check if the difficulty is upgraded.
		bool isLevelUpgraded = false;
		
		IncreaseNumberOfStars();
		if(currentDifficultyLevel < 5)
		{
			currentDifficultyLevel++;
			isLevelUpgraded = true;
		}

		return isLevelUpgraded;
	}
	
	/// <summary>
	/// Removes a star (not below 0) even at level 1. It records a graph point and resets the
	/// accumulated time, which ties the step down to a point on the result graph.
	/// </summary>
	private bool DowngradeDifficultyLevel(string questionID, string userAnswer)
	{
		// The purpose of this return value is to check if the difficulty is downgraded.
		bool isLevelDowngraded = false;
		
		DecreaseNumberOfStars();
		if(currentDifficultyLevel > 1)
		{
			currentDifficultyLevel--;
			isLevelDowngraded = true;
		}

		resultProgressList.Add(new ResultProgress(currentProgress, currentNumberOfStars, accumulatedTimeUsed));
		accumulatedTimeUsed = 0;

		return isLevelDowngraded;
	}

	/// <summary>
	/// Changes nothing once 5 stars are reached; the GUI calls run only when the count actually
	/// changes.
	/// </summary>
	private void IncreaseNumberOfStars()
	{
		if(currentNumberOfStars < 5)
		{
			currentNumberOfStars++;
			guiController.OnCurrentNumberOfStarsChanged(); // must be behind of the num++
			guiController.UpdateStarBasedOnCurrentNumberOfStars(); // star reset back to false
			if(!guiController.GetProgressBarStatus()) // if the progressBar is not playing the animation
			{
				guiController.UpdateProgressBarColorBasedOnCurrentNumberOfStars(); // progress bar reset back to 0, then increase
			}
		}
	}

	private void DecreaseNumberOfStars()
	{
		if(currentNumberOfStars > 0)
		{
			currentNumberOfStars--;
			guiController.OnCurrentNumberOfStarsChanged(); // must be behind of the num--
			guiController.UpdateStarBasedOnCurrentNumberOfStars(); // star reset back to false
			if(!guiController.GetProgressBarStatus()) // if the progressBar is not playing the animation
			{
				guiController.UpdateProgressBarColorBasedOnCurrentNumberOfStars(); // progress bar reset back to 0, then increase
			}
		}
	}

	/// <summary>
	/// Mathf.Approximately treats a float sum that lands just short of 1, such as five additions of
	/// 0.2, as a full bar so the round can end.
	/// </summary>
	private void IncreaseProgress(float progressPercent)
	{
		currentProgress += progressPercent;
		if(currentProgress > 1 || Mathf.Approximately(currentProgress, 1))
		{
			currentProgress = 1;
		}
		guiController.ShowIncreasingProgress(currentProgress);
	}

	/// <summary>
	/// Moves to a question at the current level and refills the tries for that level. The question
	/// callback is fired with Invoke by method name, so renaming CallOnQuestionInitialized stops
	/// it.
	/// </summary>
	private void GoToNextQuestion(bool showNextQuestionAnimation = true)
	{
		if(isQuestionRandomized)
		{
			RandomizeQuestionNumber(currentDifficultyLevel);
		}
		else
		{
			// The index can pass the question count; GetCurrentQuestionIndex wraps it back to 0
			// when read.
			questionNumbers[currentDifficultyLevel - 1]++;
		}

		if(showNextQuestionAnimation)
		{
			guiController.ShowNextQuestion();
		}
		
		numberOfChances = GetCurrentSameQuestionChance();
		Invoke("CallOnQuestionInitialized", 1.6f);
	}

	private void CallOnQuestionInitialized()
	{
		questionCount++;
		if(onQuestionInitialized != null)
		{
			// Call Function to initialize question when he moves the camera to answerable position.
			onQuestionInitialized();
		}
	}

	/// <summary>
	/// Sets questionNumbers for the given level. The dictionaries must contain that level key, or
	/// the indexer throws KeyNotFoundException.
	/// </summary>
	private void RandomizeQuestionNumber(int difficultyLevel)
	{
		if(useAdvancedRandomizationForQuestion)
		{
            Debug.Log("difficultyLevel= " + difficultyLevel);
			List<int> totalIndexes = totalIndexesForDifficulties[difficultyLevel];

			if(totalIndexes == null)
			{
				totalIndexes = new List<int>();
			}

			// An empty pool is refilled with every index, so questions repeat only after all of
			// them were drawn.
			if(totalIndexes.Count == 0)
			{
				int totalQuestion = totalQuestionsForDifficulties[difficultyLevel];
				totalIndexes = new List<int>();
				for(int i = 0; i < totalQuestion; i++)
				{
					totalIndexes.Add(i);
				}
			}

			int currentQuestionIndex = questionNumbers[difficultyLevel - 1];
			int randomIndexNumber = -1;
			// Rerolls while the draw equals the question just shown, giving up after 100 tries.
			// After a refill this avoids an immediate repeat. Because SetUp zeroes
			// questionNumbers, the first draw at a level rejects index 0 whenever the pool holds
			// more than one entry.
			if(totalIndexes.Count > 1)
			{
				int safetyCount = 0;
				do
				{
					randomIndexNumber = UnityEngine.Random.Range(0, totalIndexes.Count);
					safetyCount++;
				}
				while(totalIndexes[randomIndexNumber] == currentQuestionIndex && safetyCount < 100);
			}
			else
			{
				randomIndexNumber = 0;
			}

			// Example: pool [0, 1, 2] and position 1 drawn gives question 1 and leaves pool [0,
			// 2].
			questionNumbers[difficultyLevel - 1] = totalIndexes[randomIndexNumber];
			totalIndexes.RemoveAt(randomIndexNumber);
			totalIndexesForDifficulties[difficultyLevel] = totalIndexes;
		}
		else
		{
			int totalQuestion = totalQuestionsForDifficulties[difficultyLevel];

			int currentQuestionIndex = questionNumbers[difficultyLevel - 1];
			int randomIndexNumber = -1;
			// With one question or none, index 0 is used; otherwise the draw repeats until it
			// differs from the current index.
			if(totalQuestion > 1)
			{
				// Get questions randomly.
				do
				{
					randomIndexNumber = UnityEngine.Random.Range(0, totalQuestion);
				}
				while(randomIndexNumber == currentQuestionIndex);
			}
			else
			{
				randomIndexNumber = 0;
			}
			questionNumbers[difficultyLevel - 1] = randomIndexNumber;
		}
	}

	/// <summary>
	/// Logs the end event with the scene name and the current time, closes any playing hint, then
	/// builds the result page in a coroutine.
	/// </summary>
	private void ShowResultPage(bool isMissionComplete)
	{
		TrackZapEvent.TrackEvent(TrackZapEvent.Category.IN_GAME, "Game_End", SceneManager.GetActiveScene().name + " @ " + DateTimeHelper.GetCurrentStandardDateTimeInString());

		// Close hint if necessary.
		if(hintController.GetIsPlayingHintAnimation())
		{
			hintController.CloseHint();
		}

		StartCoroutine(RunShowingResultPage(isMissionComplete));
	}

	/// <summary>
	/// Blocks taps on the UI layer, then computes the result. A round that is not complete keeps 0
	/// stars, so its star score is 0. This needs currentGetQuestionResponseData, because the
	/// previous best stars and completion level come from its result_progress.
	/// </summary>
	IEnumerator RunShowingResultPage(bool isMissionComplete)
	{
		// Create game blocker to block user from taping
		GameObject blockerObj = GameUtilZap.CreateGameBlocker(uiRootRef.transform);
		GameObjectHelper.SetLayerRecursively(blockerObj, GetLayerOfAdaptiveLearningUI());

		AdaptiveLearningGameData gameData = this.selectedGameData;
		AdaptiveLearningResult lastResultData = AdaptiveLearningResult.GetResultWithInitialValues(gameData);
		playerPass = isMissionComplete;

		if(!isMissionComplete)
		{
			currentNumberOfStars = 0;
		}

		int lastResultNumberOfStarsObtained = currentGetQuestionResponseData.result_progress.best_stars;
		int lastResultHighestCompletionLevel = currentGetQuestionResponseData.result_progress.highest_completion_level;

		// Result (without lastResult data)
		int numberOfStarsObtained = currentNumberOfStars;
		// The skill percentage uses the better of this round and the previous best. Example: 2
		// stars now and 3 before give 3 * 0.2 = 0.6, posted as 60.
		int highestNumberOfStarsObtained = (numberOfStarsObtained > lastResultNumberOfStarsObtained) ? numberOfStarsObtained : lastResultNumberOfStarsObtained;

		string skillName = gameData.GetSkillName();
		float skillPercentage = highestNumberOfStarsObtained * 0.2f;
		int minimumStarsToPass = gameData.GetMinimumStarsToPass();
		// Passing needs both a full progress bar and at least the minimum stars.
		bool isPassed = (isMissionComplete && numberOfStarsObtained >= minimumStarsToPass);
		List<ResultProgress> graphResult = this.resultProgressList;
		float totalTime = 0;
		for(int i = 0; i < graphResult.Count; i++)
		{
			totalTime += graphResult[i].GetTimeUsed();
		}

		// Calculate Remaining Time
		float remainingTime = currentTotalGameTime - totalTime;
		if(remainingTime < 0)
		{
			remainingTime = 0;
		}

		// Calculate Score
		int lifeScore = 0;
		int starScore = 0;
		int timeScore = 0;
		int accuracyScore = 0;
		int totalScore = 0;

		if(this.selectedScoringAlgorithmType == ScoringAlgorithmType.V1)
		{
			lifeScore = numberOfLives * this.lifeScoreMultiplier;
			starScore = numberOfStarsObtained * this.starScoreMultiplier;
			timeScore = Mathf.RoundToInt(remainingTime * this.timeScoreMultiplier);
			totalScore = lifeScore + starScore + timeScore;
		}
		else if(this.selectedScoringAlgorithmType == ScoringAlgorithmType.V2)
		{
			int answerCount = userAnswerDataList.Count;
			int correctAnswerCount = 0;
			for(int i = 0; i < answerCount; i++)
			{
				EnterprisePostResultData_Answer answerData = userAnswerDataList[i];
				if(answerData.correct == "1")
				{
					correctAnswerCount++;
				}
			}
			// V2 example with local multipliers: 36 of 120 s left gives 0.3, so the time score is
			// 3; 8 of 10 correct gives 0.8, so accuracy is 24000. With 2 lives (4000) and 5 stars
			// (15000), the total is 42003.
			float timePercentage = remainingTime / currentTotalGameTime;
			float accuracyPercentage = correctAnswerCount / (float)answerCount;

			// Server weightage, when the reply has it, replaces the local multipliers and its
			// version is posted. Otherwise the version is posted as "local".
			GameManager_ZapZapMath.ResponseAdaptiveLearningScoreWeightage scoreWeightage = this.currentGetQuestionResponseData.planet.score_weightage;
			if(scoreWeightage != null)
			{
				// Score Weightage from Server Side.
				Debug.Log("Score Weightage from Server Side.");
				lifeScore = numberOfLives * scoreWeightage.life;
				starScore = numberOfStarsObtained * scoreWeightage.star;
				timeScore = Mathf.RoundToInt(timePercentage * scoreWeightage.time);
				accuracyScore = Mathf.RoundToInt(accuracyPercentage * scoreWeightage.accuracy);
			}
			else
			{
				// Score Weightage from Local Settings.
				Debug.Log("Score Weightage from Local Settings.");
				lifeScore = numberOfLives * this.lifeScoreMultiplier;
				starScore = numberOfStarsObtained * this.starScoreMultiplier;
				timeScore = Mathf.RoundToInt(timePercentage * this.timeScoreMultiplier);
				accuracyScore = Mathf.RoundToInt(accuracyPercentage * this.accuracyScoreMultiplier);
			}
			totalScore = lifeScore + starScore + timeScore + accuracyScore;
		}

		// Keeps the larger of this round's stars and the previous highest completion level.
		int highestCompletionLevel = (numberOfStarsObtained > lastResultHighestCompletionLevel) ? numberOfStarsObtained : lastResultHighestCompletionLevel;

		AdaptiveLearningResult resultDataForResultPage = new AdaptiveLearningResult(currentPlanetID, skillName, skillPercentage, minimumStarsToPass, numberOfStarsObtained, isPassed, totalTime, graphResult, lifeScore, starScore, timeScore, accuracyScore, totalScore, highestCompletionLevel);

		#region NEW POST DATA for Enterprise
		EnterprisePostResultData postResultData = new EnterprisePostResultData();
		postResultData.device_name = GameUtilZap.GetDeviceName();
		postResultData.result_progress = new EnterprisePostResultData_ResultProgress();
		// Converts the fractional skill percentage to a whole number from 0 to 100 and all seconds
		// to milliseconds for the server.
		postResultData.result_progress.skill_percentage = Mathf.RoundToInt(resultDataForResultPage.GetSkillPercentage() * 100f);
		postResultData.result_progress.number_of_stars_obtained = resultDataForResultPage.GetNumberOfStarsObtained();
		postResultData.result_progress.is_passed = (resultDataForResultPage.GetIsPassed()) ? 1 : 0;
		postResultData.result_progress.total_time = DateTimeHelper.GetTimeInMilliseconds(resultDataForResultPage.GetTotalTime());
		postResultData.result_progress.life_score = resultDataForResultPage.GetLifeScore();
		postResultData.result_progress.star_score = resultDataForResultPage.GetStarScore();
		postResultData.result_progress.time_score = resultDataForResultPage.GetTimeScore();
		postResultData.result_progress.accuracy_score = resultDataForResultPage.GetAccuracyScore();
		postResultData.result_progress.total_score = resultDataForResultPage.GetTotalScore();
		postResultData.result_progress.highest_completion_level = resultDataForResultPage.GetHighestCompletionLevel();
		if(currentGetQuestionResponseData.planet.score_weightage != null)
		{
			postResultData.result_progress.score_weightage_version = currentGetQuestionResponseData.planet.score_weightage.version;
		}
		else
		{
			postResultData.result_progress.score_weightage_version = "local";
		}
		postResultData.result_progress.game_given_time = DateTimeHelper.GetTimeInMilliseconds(this.currentTotalGameTime);

		List<EnterprisePostResultData_ResultProgress_GraphResult> postResultGraphResultList = new List<EnterprisePostResultData_ResultProgress_GraphResult>();
		List<ResultProgress> graphResultProgressList = resultDataForResultPage.GetGraphResult();
		int graphResultProgressCount = graphResultProgressList.Count;
		for(int i = 0; i < graphResultProgressCount; i++)
		{
			ResultProgress resultProgress = graphResultProgressList[i];
			EnterprisePostResultData_ResultProgress_GraphResult postResultDataGraphResult = new EnterprisePostResultData_ResultProgress_GraphResult();
			postResultDataGraphResult.progress_rate = resultProgress.GetProgressRate();
			postResultDataGraphResult.number_of_stars = resultProgress.GetNumberOfStars();
			postResultDataGraphResult.time_used = DateTimeHelper.GetTimeInMilliseconds(resultProgress.GetTimeUsed());
			postResultGraphResultList.Add(postResultDataGraphResult);
		}
		postResultData.result_progress.graph_result = postResultGraphResultList.ToArray();
		postResultData.result_progress.extra_parameter = resultDataForResultPage.GetExtraParameter();

		postResultData.answers = userAnswerDataList.ToArray();
		#endregion

        // Offline Mode will not enter here.
		if(UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.NORMAL_MODE)
		{
			POST_AdaptiveLearningResultForEnterpriseApp(currentPlanetID, postResultData, null);
		}
		else if(UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.PRACTISE_MODE)
		{
			UserProfileManager.AddPracticeModeGameResultForCurrentPlayer(currentPlanetID, postResultData);
			if(isPassed)
			{
				UserProfileManager.AddCoinsInPractiseModeForCurrentPlayer(GameSetting.PRACTISE_MODE_GAME_COMPLETION_REWARDING_COINS);
			}
		}

		guiController.HideGUI();
		// Lets the GUI hide before sounds stop and the result page appears.
		yield return new WaitForSeconds(0.5f);

		// Stop All Game Sounds
		SoundManager_ZapZapMath.Instance.StopBackgroundMusic();
		SoundManager_ZapZapMath.Instance.StopAllSoundEffectsInLoop();

		GameObject resultPageObject = null;
		// Resources.Load needs these prefabs under a Resources folder. Any type other than V2
		// falls back to the V1 page.
		if(this.selectedScoringAlgorithmType == ScoringAlgorithmType.V1)
		{
			resultPageObject = Instantiate(Resources.Load("Prefabs/Panel_AdaptiveLearningResultPageForEnterprise")) as GameObject;
		}
		else if(this.selectedScoringAlgorithmType == ScoringAlgorithmType.V2)
		{
			resultPageObject = Instantiate(Resources.Load("Prefabs/Panel_AdaptiveLearningResultPageForEnterprise_v2")) as GameObject;
		}
		else
		{
			resultPageObject = Instantiate(Resources.Load("Prefabs/Panel_AdaptiveLearningResultPageForEnterprise")) as GameObject;
		}
		// Passing false keeps the prefab's local layout under the UI root. The z position is then
		// set so the page sits at the depth the game setup defines.
		resultPageObject.transform.SetParent(this.uiRootRef.transform, false);
		Vector3 resultPagePos = resultPageObject.transform.position;
		resultPagePos.z = GameSetup.Z_POSITION_OF_PANEL_RESULT_PAGE;
		resultPageObject.transform.position = resultPagePos;

		AdaptiveLearningResultPageForEnterprise resultPageComponent = resultPageObject.GetComponent<AdaptiveLearningResultPageForEnterprise>();
		if(currentGetQuestionResponseData != null)
		{
			resultPageComponent.SetGameResponseData(currentGetQuestionResponseData);
		}

		if(gamePanelObject != null)
		{
			gamePanelObject.SetActive(false);
		}

		if(otherGamePanelObjects != null)
		{
			int otherGamePanelLength = otherGamePanelObjects.Length;
			if(otherGamePanelLength > 0)
			{
				for(int i = 0; i < otherGamePanelLength; i++)
				{
                    GameObject otherGamePanelObject = otherGamePanelObjects[i];
					if(otherGamePanelObject != null)
					{
						otherGamePanelObject.SetActive(false);
					}
				}
			}
		}
		feedbackController.HideThisGameObject();
		guiController.HidePauseMenuPanel();
		guiController.HideThisGameObjet();
		hintController.HideContainerObject();
		resultPageComponent.ShowResult(resultDataForResultPage);
	}

    #endregion

    #region Sound Control Function

    /// <summary>
    /// Plays through audioSourceRef, which Awake tags and mutes according to the sound-effect
    /// setting.
    /// </summary>
    public void PlaySoundEffect(AudioClip soundEffectClip, float volumeScale = 1f)
	{
		// Need to use volumeScale parameter or the system will mute the volume of other SFX when playing SFX.
		audioSourceRef.PlayOneShot(soundEffectClip, volumeScale);
	}

	#endregion

	#region Getter and Setter

	public int GetCurrentDifficultyLevel()
	{
		return currentDifficultyLevel;
	}

	public int GetStartingNumberOfLives()
	{
		return startingNumberOfLives;
	}

	public int GetMaximumNumberOfLives()
	{
		return maximumNumberOfLives;
	}

	/// <summary>
	/// These four getters read the formula arrays at the current level - 1, so they depend on the
	/// setup above and a level within 1..5.
	/// </summary>
	public int GetCurrentSameQuestionChance()
	{
		int seqNum = sameQuestionChances[currentDifficultyLevel - 1];
		return seqNum;
	}

	public int GetCurrentNewGainedLifeWhenUpgrade()
	{
		int seqNum = upgradeGainedLives[currentDifficultyLevel - 1];
		return seqNum;
	}

	public int GetCurrentNumberToUpgrade()
	{
		int seqNum = numbersToUpgrade[currentDifficultyLevel - 1];
		return seqNum;
	}

	public int GetCurrentNumberToDowngrade()
	{
		int seqNum = numbersToDowngrade[currentDifficultyLevel - 1];
		return seqNum;
	}

	public int GetCurrentNumberOfStars()
	{
		return currentNumberOfStars;
	}

	public int GetNumberOfLives()
	{
		return numberOfLives;
	}

	public int GetQuestionCount()
	{
		return questionCount;
	}

	/// <summary>
	/// Used with Array.ConvertAll in SetUp; it throws on text that is not a whole number.
	/// </summary>
	private int ConvertStringToInteger(string s)
	{
		return int.Parse(s);
	}

	public AdaptiveLearningGUI GetGuiController()
	{
		return this.guiController;
	}

	public AdaptiveLearningHintController GetHintController()
	{
		return this.hintController;
	}

	public QuestionFeedback GetFeedbackController()
	{
		return this.feedbackController;
	}

	public FeedbackForm GetFeedbackFormRef()
	{
		return this.feedbackFormRef;
	}

	public void SetCurrentHintIndex(int currentHintIndex)
	{
		this.currentHintIndex = currentHintIndex;
	}

	public int GetCurrentHintIndex()
	{
		return this.currentHintIndex;
	}

	/// <summary>
	/// Example: a level with 4 questions whose index reached 4 is reset to 0, and 0 is returned.
	/// </summary>
	public int GetCurrentQuestionIndex()
	{
		int index = questionNumbers[currentDifficultyLevel - 1];
		if(index < totalQuestionsForDifficulties[currentDifficultyLevel])
		{
			return index;
		}
		else
		{
			// Set currentQuestionIndex to 0 when it is out of index.
			questionNumbers[currentDifficultyLevel - 1] = 0;
		}
		return 0;
	}

	/// <summary>
	/// Gets the question list for the current level's number as text and indexes it with
	/// GetCurrentQuestionIndex, which keeps the index within the level's count.
	/// </summary>
	public GetQuestionApiResponse_Data_Questions_Question GetCurrentQuestion()
	{
		int difficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
		List<GetQuestionApiResponse_Data_Questions_Question> listOfQuestion = GetQuestions(difficulty.ToString());
		int questionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
		return listOfQuestion[questionIndex];
	}

	/// <summary>
	/// Deserializes the game manager's stored JSON on every call and returns the first group whose
	/// difficulty text matches, or null when none matches.
	/// </summary>
	private List<GetQuestionApiResponse_Data_Questions_Question> GetQuestions(string difficulty)
	{
		string jsonString = gameManagerRef.GetCurrentGetQuestionJsonString();

		GetQuestionApiResponse jsonData = Newtonsoft.Json.JsonConvert.DeserializeObject<GetQuestionApiResponse>(jsonString);
		int all_questions_count = jsonData.data.all_questions.Count;
		for(int i = 0; i < all_questions_count; ++i)
		{
			if(jsonData.data.all_questions[i].difficulty == difficulty)
			{
				return jsonData.data.all_questions[i].questions;
			}
		}

		return null;
	}

	public void SetIsOnline(bool isOnline)
	{
		this.isOnline = isOnline;
	}

	public bool GetIsOnline()
	{
		return this.isOnline;
	}

	public UIRoot GetUiRootRef()
	{
		return this.uiRootRef;
	}

	public GameManager_ZapZapMath GetGameManagerRef()
	{
		return this.gameManagerRef;
	}

	public GameManager_ZapZapMath.ResponseData GetCurrentGetQuestionResponseData()
	{
		return this.currentGetQuestionResponseData;
	}

	public List<EnterprisePostResultData_Answer> GetUserAnswerDataList()
	{
		return this.userAnswerDataList;
	}

	public List<ResultProgress> GetResultProgressList()
	{
		return this.resultProgressList;
	}

	#endregion

	#region Game Event Tracking Label

	/// <summary>
	/// Example: "Scene: S, Question: 3, Difficulty: 2, Time: 12.345 s, Star: 1, Life: 2". Time is 0
	/// when no game manager is set.
	/// </summary>
	public string GetGameEventTrackingLabel()
	{
		float timeElapsed = 0;
		if(gameManagerRef != null)
		{
			timeElapsed = Time.time - gameManagerRef.GetGameStartedTime();
		}

		string trackingLabel = "Scene: " + SceneManager.GetActiveScene().name + ", ";
		trackingLabel += "Question: " + questionCount + ", ";
		trackingLabel += "Difficulty: " + currentDifficultyLevel + ", ";
		trackingLabel += "Time: " + timeElapsed.ToString("F3") + " s, ";
		trackingLabel += "Star: " + currentNumberOfStars + ", ";
		trackingLabel += "Life: " + numberOfLives;

		return trackingLabel;
	}

	#endregion

	#region Server Related Function

	#region POST METHOD

	/// <summary>
	/// Static so that the static completion callback can hide it. It is shared by every result
	/// post.
	/// </summary>
	private static GameObject processLoadingObject = null;
	public static void POST_AdaptiveLearningResultForEnterpriseApp(string planetID, EnterprisePostResultData postResultData, GameObject loadingObject = null)
	{
		// ProcessLoadingObject can be assigned by calling this function with one more parameter.
		// However, parameter loadingObject is null value when this function is called in KAdaptiveLearning.
		// So if the value is not null, that means we should close the original processLoadingObject and assign the new one into variable.
		if(loadingObject != null)
		{
			if(processLoadingObject != null)
			{
				processLoadingObject.SetActive(false);
			}
			processLoadingObject = loadingObject;
			if(processLoadingObject != null)
			{
				processLoadingObject.SetActive(true);
			}
		}

		// Posts to the planet's result path under GameSetting.DOMAIN_NAME with the logged-in game
		// code headers.
		string url = GameSetting.DOMAIN_NAME + "game/play/" + planetID + "/result";
		Dictionary<string, string> httpRequestDictionary = WWWProcessorManager.GetApiRequestHeadersWithCurrentLoggedInGameCode(WWWProcessor.RequestMethodType.POST);

		string game_result = Newtonsoft.Json.JsonConvert.SerializeObject(postResultData);

		// The JSON and a random value go to the helper that makes the hash, and all three are sent
		// as form fields.
		string random = GameUtilZap.GetPostResultRandom();
		string hash = GameUtilZap.GetPostResultHash(game_result, random);

		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("game_result", game_result);
		parameters.Add("hash", hash);
		parameters.Add("random", random);

		WWWProcessorManager.CallAPI(url, parameters, httpRequestDictionary, OnPOST_AdaptiveLearningResultForEnterpriseAppComplete, null, 60f);
	}

	/// <summary>
	/// On success after a passed round, it sets the spaceship tutorial flag to 1 unless the flag is
	/// already 2. The loading object is hidden whether the post succeeded or failed.
	/// </summary>
	private static void OnPOST_AdaptiveLearningResultForEnterpriseAppComplete(WWWProcessor.ResponseStatusType statusType, string jsonString)
	{
		if(statusType == WWWProcessor.ResponseStatusType.SUCCESS)
		{
			Debug.Log("OnPOST_AdaptiveLearningResultForEnterpriseAppComplete: SUCCESS");

			if(playerPass)
			{
				if(PlayerPrefs.GetInt("IsSpaceshipTutorial", 0) != 2)
				{
					PlayerPrefs.SetInt("IsSpaceshipTutorial", 1);
				}
			}
		}
		else
		{
			Debug.Log("OnPOST_AdaptiveLearningResultForEnterpriseAppComplete: " + jsonString);
		}

		if(processLoadingObject != null)
		{
			processLoadingObject.SetActive(false);
			processLoadingObject = null;
		}
	}

	#endregion

	#endregion

	#region Deprecated Function

	/// <summary>
	/// These retained members ignore their arguments and return null, 0 or nothing, so callers must
	/// handle null.
	/// </summary>
	public static AdaptiveLearningResult LoadAdaptiveLearningResultData(string planetID)
	{
		return null;
	}

	public static AdaptiveLearningResult LoadAdaptiveLearningResultData(string studentID, string planetID)
	{
		return null;
	}

	public static AdaptiveLearningGameData GetAdaptiveLearningGameData(string planetID)
	{
		return null;
	}

	public static AdaptiveLearningGameListing GetAdaptiveLearningGameListingOfGradeK()
	{
		return null;
	}

	public static string GetCurrentPlayerAllDataInJsonString()
	{
		return null;
	}

	public static string GetPlayerAllDataInJsonString(string studentID)
	{
		return null;
	}

	public static void OverwriteCurrentPlayerAllDataByJsonString(string jsonString, bool onlySaveTheBestRecord = true)
	{
	}

	public static void OverwritePlayerAllDataByJsonString(string studentID, string jsonString, bool onlySaveTheBestRecord = true)
	{
	}

	public static int GetNumberOfGamesPassed()
	{
		return 0;
	}

	#endregion

	#region Deprecated Field

	/// <summary>
	/// Takes no action.
	/// </summary>
	public static void POST_EvraRaUpdateSetting(GameObject loadingObject = null)
	{
	}

	public static void DeleteAllPlayerPrefsDataExceptAssetBundleRecord()
	{
		// The records AssetBundleDownloader, AssetBundleDownloaderV2 and FontAssetBundleManager keep of downloaded bundles (V2's
		// named after each grade's bundle file) are read, every stored preference deleted, and they are written back.
		List<string> stringKeys = new List<string> { "AssetBundleGameVersion", "PremiumContentVersion", "CachedPremiumContentAssetBundlePath",
			AssetBundleDownloaderV2.ANIMATED_LESSON_PATH_KEY, AssetBundleDownloaderV2.ANIMATED_LESSON_FILE_SIZE_KEY, "DownloadedChineseFontPathKey" };
		List<string> intKeys = new List<string> { "CachedPremiumContentAssetBundleVersion", AssetBundleDownloaderV2.ANIMATED_LESSON_PATCH_NUMBER_KEY, "DownloadedChineseFontPathVersion" };
		// Each of the seven grades adds two string keys and one int key; for example, grade "3"
		// adds "PremiumContentAssetBundleVersion_grade_3_games_al.dlc".
		foreach (string grade in new string[] { "k", "1", "2", "3", "4", "5", "6" })
		{
			string bundleName = "_grade_" + grade + "_games_al.dlc";
			stringKeys.Add("PremiumContentAssetBundleVersion" + bundleName);
			stringKeys.Add("CachedPremiumContentAssetBundleFilePath" + bundleName);
			intKeys.Add("CachedPremiumContentAssetBundlePatchNumber" + bundleName);
		}
		Dictionary<string, string> strings = new Dictionary<string, string>();
		Dictionary<string, int> ints = new Dictionary<string, int>();
		// Only keys that exist are copied, so keys that were absent stay absent after the restore.
		foreach (string key in stringKeys.FindAll(PlayerPrefs.HasKey))
		{
			strings[key] = PlayerPrefs.GetString(key);
		}
		foreach (string key in intKeys.FindAll(PlayerPrefs.HasKey))
		{
			ints[key] = PlayerPrefs.GetInt(key);
		}
		// Every other stored preference is removed, including the spaceship tutorial flag set
		// above.
		PlayerPrefs.DeleteAll();
		foreach (KeyValuePair<string, string> record in strings)
		{
			PlayerPrefs.SetString(record.Key, record.Value);
		}
		foreach (KeyValuePair<string, int> record in ints)
		{
			PlayerPrefs.SetInt(record.Key, record.Value);
		}
		// Writes the restored preferences to storage right away.
		PlayerPrefs.Save();
	}

	#endregion

	#region Scoring Algorithm Enum

	/// <summary>
	/// The numeric values let the type be set as a serialized field in the inspector.
	/// </summary>
	public enum ScoringAlgorithmType
	{
		V1	= 0,
		V2	= 1,
	}

	#endregion

	#region Server Related Field

	/// <summary>
	/// Set by SetUpForOnline or SetUpForOffline. The result page, score weightage and question
	/// lookups all read them.
	/// </summary>
	private GameManager_ZapZapMath gameManagerRef = null;
	private GameManager_ZapZapMath.ResponseData currentGetQuestionResponseData = null;
	private List<EnterprisePostResultData_Answer> userAnswerDataList = null;

	#endregion

	#region Get Question Api Response Class

	/// <summary>
	/// Shape of the JSON that GetQuestions deserializes. Questions are grouped by difficulty given
	/// as text such as "1".
	/// </summary>
	public class GetQuestionApiResponse
	{
		public GetQuestionApiResponse_Data data { get; set; }
	}

	public class GetQuestionApiResponse_Data
	{
		public List<GetQuestionApiResponse_Data_Questions> all_questions { get; set; }
	}

	public class GetQuestionApiResponse_Data_Questions
	{
		public string difficulty { get; set; }
		public List<GetQuestionApiResponse_Data_Questions_Question> questions { get; set; }
	}

	public class GetQuestionApiResponse_Data_Questions_Question
	{
		public string id { get; set; }
		public string question { get; set; }
		public string answer { get; set; }
		public string difficulty { get; set; }
	}

	#endregion

}
