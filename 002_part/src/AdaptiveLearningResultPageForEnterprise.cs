/*
 * Runs the end-of-game result screen as a chain of coroutines. SetGameResponseData caches the
 * server reply, and ShowResult reads it, so the two must be called in that order. ShowResult fills
 * the score labels for the current login mode, finds the percentile and, if the server sent no
 * recommendations, builds a local list from the user map; it then starts the music and
 * RunAnimation. Control then runs through the star bar, the result graph and the bonus count-ups,
 * then a tap to continue, the coin collection (only after a pass) and finally RunShowingNextPage.
 * RunShowingNextPage picks up to three next planets and rotates through them. The button handlers
 * restart the level, go to the shown planet (optionally by spending energy) or leave to the menu
 * or the daily-mission scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

/// <summary>
/// ShowResult fetches this required AudioSource and uses it for every sound effect and count-up
/// tick, kept apart from backgroundMusicAudioSource.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class AdaptiveLearningResultPageForEnterprise : MonoBehaviour
{
    /// <summary>
    /// Pairs a user-map planet with the grade of the planet just played; ShowResult builds these
    /// only when the server sent no recommendations, and RunShowingNextPage draws up to three of
    /// them at random.
    /// </summary>
    private class LocalRecommendedPlanet
    {
        public int planetGrade;
        public UserMap.SystemPlanets systemPlanetsInfo;

        public LocalRecommendedPlanet(int planetGrade, UserMap.SystemPlanets systemPlanetsInfo)
        {
            this.planetGrade = planetGrade;
            this.systemPlanetsInfo = systemPlanetsInfo;
        }
    }

    /// <summary>
    /// The common form that both server and local recommendations are turned into; the sprite and
    /// scene names start empty, and SetUpRecommendedPlanetInfoArray treats an empty string as "not
    /// yet matched".
    /// </summary>
    private class RecommendedPlanetInfo
    {
        public int planetID;
        public int planetGrade;
        public string planetName = string.Empty;
        public string planetSceneName = string.Empty;
        public string planetSpriteFileName = string.Empty;
    }

    /// <summary>
    /// When true, ClickToMainMenu loads the scene recorded by DataManager for the daily mission
    /// instead of mainMenuSceneName.
    /// </summary>
    [SerializeField] bool followFromSceneInDailyMission;
    [SerializeField] string mainMenuSceneName = string.Empty;
    [SerializeField] AudioClip clickingSound;
    [SerializeField] AudioSource backgroundMusicAudioSource;
    [SerializeField] AudioClip winningMusicStartClip;
    [SerializeField] AudioClip winningMusicLoopingClip;
    [SerializeField] GameObject loadingPageObject;
    /// <summary>
    /// Each listing groups PlanetData under one grade; SetUpRecommendedPlanetInfoArray reads sprite
    /// and scene names from it and GoToNextGame reads the grade.
    /// </summary>
    [SerializeField] PlanetListing[] planetListingArray = new PlanetListing[0];

    [Header("Title")]
    [SerializeField] UILabel resultPageTitleLabel;

    [Header("Pages")]
    [SerializeField] GameObject resultPageObject;
    [SerializeField] GameObject coinCollectionPageObject;
    [SerializeField] GameObject nextGamePageObject;

	[SerializeField] GameObject starBarWin;
    /// <summary>
    /// Indexed by star number in RunAnimation, so this array and stars_On need at least as many
    /// entries as the most stars a result can give.
    /// </summary>
    [SerializeField] GameObject[] stars;
    [SerializeField] GameObject[] stars_On;
    [Header("Result Star")]
    [SerializeField] float starSpeed = 0.5f;
    /// <summary>
    /// One clip per star, played in order as each star lights up.
    /// </summary>
    [SerializeField] AudioClip[] s_starArr;
    [SerializeField] GameObject[] starParticleObjects;

    private GameObject thisGameObject;
    private AudioSource thisAudioSource;
    /// <summary>
    /// Set at the start of ShowResult; every later coroutine and GoToNextGame read it, so none of
    /// them may run before ShowResult.
    /// </summary>
    private AdaptiveLearningManager.AdaptiveLearningResult resultData;

    /// <summary>
    /// Saved before the star animation lowers the sound-effect volume to 40% of this value.
    /// </summary>
    private float originalAudioVolume;

    /// <summary>
    /// Star-bar fill points; star i animates from entry i to entry i+1. For 2 stars the bar goes
    /// 0.0→0.2, then 0.2→0.4.
    /// </summary>
    [SerializeField] float[] stepProgressStar = new float[] {0.0f, 0.2f, 0.4f, 0.6f, 0.8f};


    [Header("Result Graph")]
	[SerializeField] UI2DSprite skillPercentageBarSprite;
	[SerializeField] UILabel skillPercentageBarLabel;
    [SerializeField] AdaptiveLearningResultProgressGraph resultProgressGraph;

    [Header("Result Score")]
    [SerializeField] GameObject backgroundObject;
    [SerializeField] GameObject scoreBodyObject;
    [SerializeField] GameObject percentileBodyObject;

    [SerializeField] UILabel lblLifeBonus;
    [SerializeField] UILabel lblStarBonus;
    [SerializeField] UILabel lblTimeBonus;
    [SerializeField] UILabel lblAccuracyBonus;
    [SerializeField] UILabel lblTotalBonus;
	[SerializeField] UILabel lblBestScore;

    /// <summary>
    /// Seconds each bonus label takes to count up in textIncreament; the accuracy count-up also
    /// uses timeBonusDuration.
    /// </summary>
    [SerializeField] float lifeBonusDuration;
    [SerializeField] float starBonusDuration;
    [SerializeField] float timeBonusDuration;
    [SerializeField] float totalBonusDuration;

    [SerializeField] AudioClip s_starProgress;

	[SerializeField] GameObject totalScoreBoardObject;
	[SerializeField] GameObject newBestScoreObject;
	[SerializeField] UILabel attemptNumberLabel;

    /// <summary>
    /// Starts at 1; ShowResult sets it to the score-history length plus one when this game's total
    /// beats the stored best. It is shown only in the new-best sequence of RunResultGraph.
    /// </summary>
    private int numberOfAttemptsToGetBestScore = 1;

    [Header("Result Score - Practice Mode")]
    [SerializeField] GameObject practiceModeLabelObject;
    [SerializeField] GameObject backgroundObjectForPracticeMode;
    [SerializeField] GameObject scoreBodyObjectForPracticeMode;

    [SerializeField] UILabel lblLifeBonusForPracticeMode;
    [SerializeField] UILabel lblStarBonusForPracticeMode;
    [SerializeField] UILabel lblTimeBonusForPracticeMode;
    [SerializeField] UILabel lblAccuracyBonusForPracticeMode;
    [SerializeField] UILabel lblTotalBonusForPracticeMode;

	[SerializeField] GameObject totalScoreBoardObjectForPracticeMode;

	[SerializeField] GameObject[] badgeObjects;
	[SerializeField] GameObject badgeContainerObject;
    [SerializeField] GameObject badgeParticleObject;
	[Header("Result Badge")]
    [SerializeField] int[] badgePercentageLevels = new int[] {5, 15, 30, 50, 100};
    [SerializeField] UILabel worldTopLabel;
	[SerializeField] GameObject worldTopObject;

	[Header("Coin Collection")]
	[SerializeField] GameObject coinCollectionBlockerObject;
    [SerializeField] GameObject coinCollectionBodyObject;
	[SerializeField] GameObject coinCollectionButtonDoneObject;
    
    [SerializeField] UILabel winRewardLabel;
    [SerializeField] UILabel winOfTheDayRewardLabel;
	[SerializeField] UILabel lblTotalCoinEarned;
    [SerializeField] GameObject firstWin;
	[SerializeField] GameObject win;
    [SerializeField] AudioClip coinCollectingSound;

    /// <summary>
    /// Coin amounts for the collection page; _totalCoinEarned starts at zero and collects the win
    /// reward and then any first-win-of-the-day reward.
    /// </summary>
    private int _winReward;
    private int _firstWinOfTheDayReward;
    private int _totalCoinEarned;

    /// <summary>
    /// Stays 0 when the server sent no percentiles, and RunResultGraph reads 0 as "Insufficient
    /// data".
    /// </summary>
    private int currentTopPercentage;

    /// <summary>
    /// These five fields are copied out of the server reply in SetGameResponseData and stay null if
    /// it is never called.
    /// </summary>
    private GameManager_ZapZapMath.ResponseData currentGameResponseData;
    private GameManager_ZapZapMath.ResponsePlanet currentPlanet;
    private PercentileCalculator.PercentileInfo[] currentPercentiles;
    private int[] currentScoreHistory;
    private GameManager_ZapZapMath.ResponseData_NextPlanet[] nextRecommendedPlanets;

    private UserMap.JsonResponsePSM currentPlayerUserMap;
    private List<LocalRecommendedPlanet> localRecommendedPlanetList;

	[Header("Next Game")]
	[SerializeField] GameObject nextGameBlockerObject;

	[SerializeField] GameObject nextGameAnimatorObject;
	[SerializeField] UI2DSprite nextGamePlanetImage;
	[SerializeField] UILabel nextGameMessageLabel;
	[SerializeField] UILabel nextGameNameLabel;

	[SerializeField] UILabel textBodyMessageLabel;
    [SerializeField] UI2DSprite textBodySprite;
	[SerializeField] GameObject textBodyTwoObject;
    [SerializeField] GameObject spaceHolderObject;

	[SerializeField] UIButton playButton;
    [SerializeField] UIButton playButtonTwo;
    [SerializeField] UIButton restartButton;
    [SerializeField] UIButton homeButton;
    [SerializeField] UIButton homeButtonTwo;

    [SerializeField] float nextPageInterval = 5.0f;
    [SerializeField] GameObject pageIndicator;
    [SerializeField] Transform pageIndicatorPointer;
	[SerializeField] Transform[] pageIndicatorPages;
    [SerializeField] UI2DSprite nextPageTimerSprite;

    /// <summary>
    /// The planet on the rotating "Next Up" page right now; GoToNextGame launches this one, so
    /// after a pass it must have been set by RunShowingNextRecommendedGames.
    /// </summary>
    private RecommendedPlanetInfo currentRecommendedPlanetInfo;

    /// <summary>
    /// Kept so OnPremiumGameDownloadFailed can restart the rotation. The page index lives in a
    /// field too, so a restart carries on from where the rotation stopped instead of from page 0.
    /// </summary>
    private RecommendedPlanetInfo[] planetInfoArrayForShowingNextRecommendedGames;
    private int pageIndexForShowingNextRecommendedGames;

    private EnergyGateSimplifiedVersion energyGateComponent;

	[Header("Energy")]
    [SerializeField] GameObject animatedEnergyContainer;
    [SerializeField] TweenPosition energySpriteTweenPosition;
    [SerializeField] Transform energySpriteTargetPosition;
    [SerializeField] ParticleSystem energyParticleSystem;

    [Header("Misc")]
    [SerializeField] UILabel lblSkillName;
    [SerializeField] GameObject tapToContinueObject;

    /// <summary>
    /// Cleared by SetGameResponseData for a daily-mission planet opened from the hub; while false,
    /// no recommendation list is built and the next page falls back to the home-only layout after a
    /// pass.
    /// </summary>
    private bool isAvailableToRecommendGame = true;
    /// <summary>
    /// Called by GoToNextGame with the grade found in planetListingArray, the scene name of the
    /// chosen planet and the loading page object.
    /// </summary>
    public System.Action<GameSetup.GameGrade, string, GameObject> onNextGameSelectedCallback;

    /// <summary>
    /// Full-screen input blocker made by the click handlers; OnPremiumGameDownloadFailed destroys
    /// it so the screen takes input again.
    /// </summary>
    private GameObject allBlockerObject;

    /// <summary>
    /// Must be called before ShowResult, because ShowResult, the badge logic and the coin rewards
    /// all read the fields set here.
    /// </summary>
    public void SetGameResponseData(GameManager_ZapZapMath.ResponseData gameResponseData)
    {
        currentGameResponseData = gameResponseData;
        currentPlanet = currentGameResponseData.planet;
        currentPercentiles = currentGameResponseData.percentiles;
        currentScoreHistory = currentGameResponseData.score_history;
        nextRecommendedPlanets = currentGameResponseData.next_planets;

        // A daily mission opened from the hub whose mission planet is this planet turns
        // recommendations off; int.Parse throws if the planet id is not numeric.
        if (DataManager.GetFromSceneInDailyMission() == "Hub" && currentPlanet != null && currentPlanet.daily_mission != null)
        {
            if (currentPlanet.daily_mission.planet_id == int.Parse(currentPlanet.id))
            {
                isAvailableToRecommendGame = false;
            }
        }
    }

    /// <summary>
    /// Linear search that compares each entry's integer id, as a string, with planetID. It returns
    /// null when there is no list, the list is empty or nothing matches; for example "42" matches
    /// id 42 but "042" does not.
    /// </summary>
    public GameManager_ZapZapMath.ResponseData_NextPlanet GetNextRecommendedPlanetInfo(string planetID)
    {
        if (nextRecommendedPlanets == null)
        {
            return null;
        }

        if (nextRecommendedPlanets.Length == 0)
        {
            return null;
        }

        int recommendedPlanetsLength = nextRecommendedPlanets.Length;
        for (int i = 0; i < recommendedPlanetsLength; i++)
        {
            GameManager_ZapZapMath.ResponseData_NextPlanet currentPlanetInfo = nextRecommendedPlanets[i];
            if (currentPlanetInfo.id.ToString() == planetID)
            {
                return currentPlanetInfo;
            }
        }

        return null;
    }

    private void PlayWinningBackgroundMusic()
    {
        // Loop is set before the coroutine swaps in the looping clip, so the second clip repeats
        // without being restarted.
        backgroundMusicAudioSource.loop = true;
        StartCoroutine(RunWinningPlayingBackgroundMusic());
    }
    
    /// <summary>
    /// Plays the intro clip, waits its exact length, then replaces it with the looping clip;
    /// because loop is already true, the swap has to happen on time or the intro itself would
    /// repeat.
    /// </summary>
    private System.Collections.IEnumerator RunWinningPlayingBackgroundMusic()
    {
        backgroundMusicAudioSource.clip = winningMusicStartClip;
        backgroundMusicAudioSource.Play();
        yield return new WaitForSeconds(winningMusicStartClip.length);
        backgroundMusicAudioSource.clip = winningMusicLoopingClip;
        backgroundMusicAudioSource.Play();
    }

    /// <summary>
    /// Fills the static parts of the page before any animation: audio muting, score labels for the
    /// login mode, the best score and attempt counts, the percentile, the skill bar and the local
    /// recommendation fallback. It ends by starting the music and RunAnimation.
    /// </summary>
    public void ShowResult(AdaptiveLearningManager.AdaptiveLearningResult currentResultData)
    {
        resultData = currentResultData;

        thisGameObject = gameObject;
        thisAudioSource = GetComponent<AudioSource>();
        // Saved here because RunAnimation later lowers the volume of this same source.
        originalAudioVolume = thisAudioSource.volume;

        //Set the tag for Audio Setting
        thisAudioSource.tag = "SoundEffect";
        if (!AudioSettingManager.IsSoundEffectOn())
        {
            thisAudioSource.mute = true;
        }

        backgroundMusicAudioSource.tag = "BackgroundMusic";
        if (!AudioSettingManager.IsBackgroundMusicOn())
        {
            backgroundMusicAudioSource.mute = true;
        }
        
        //Setup Result Score Objects
        if (UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.NORMAL_MODE)
        {
            backgroundObject.SetActive(true);
            starBarWin.SetActive(true);
            scoreBodyObject.SetActive(true);
            percentileBodyObject.SetActive(true);

            lblLifeBonus.text = "0";
            lblStarBonus.text = "0";
            lblTimeBonus.text = "0";
            if (lblAccuracyBonus != null)
            {
                lblAccuracyBonus.text = "0";
            }
            lblTotalBonus.text = "0";
        }
        else if (UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.PRACTISE_MODE)
        {
            backgroundObjectForPracticeMode.SetActive(true);
            practiceModeLabelObject.SetActive(true);
            scoreBodyObjectForPracticeMode.SetActive(true);

            lblLifeBonusForPracticeMode.text = "0";
            lblStarBonusForPracticeMode.text = "0";
            lblTimeBonusForPracticeMode.text = "0";
            if (lblAccuracyBonusForPracticeMode != null)
            {
                lblAccuracyBonusForPracticeMode.text = "0";
            }
            lblTotalBonusForPracticeMode.text = "0";
        }

        // With server data, the skill name and best score come from the reply; without it, the
        // name comes from resultData and the best score shows 0.
        if (currentGameResponseData != null)
        {
            lblSkillName.text = GameSetting.GetLocalizedString(currentGameResponseData.planet.skill_name);

            if (UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.NORMAL_MODE)
            {
                int numberOfAttempt = 0;
                int bestScore = currentGameResponseData.result_progress.best_score;
                if (lblBestScore != null)
                {
                    lblBestScore.text = bestScore.ToString();
                    
                    // The attempt number is the first position in the history holding the best
                    // score, counted from 1. For history [40, 75, 60] with best 75 this gives 2;
                    // if the best never appears it stays 0.
                    if (currentScoreHistory != null)
                    {
                        int currentScoreHistoryLength = currentScoreHistory.Length;
                        for (int i = 0; i < currentScoreHistoryLength; i++)
                        {
                            if (currentScoreHistory[i] == bestScore)
                            {
                                numberOfAttempt = i + 1;
                                break;
                            }
                        }

                        attemptNumberLabel.text = GameSetting.GetLocalizedString("Best Score Attempts") + ": " + numberOfAttempt;
                        attemptNumberLabel.gameObject.SetActive(true);
                    }
                }

                // If this game beats the old best, the new best came on the attempt after every
                // recorded one; 3 recorded scores give attempt 4.
                if (currentScoreHistory != null)
                {
                    if (currentScoreHistory.Length > 0)
                    {
                        int currentTotalScore = resultData.GetTotalScore();
                        if (currentTotalScore > bestScore)
                        {
                            numberOfAttemptsToGetBestScore = currentScoreHistory.Length + 1;
                        }
                    }
                }
            }
        }
        else
        {
            lblSkillName.text = resultData.GetSkillName();

            if (UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.NORMAL_MODE)
            {
                if (lblBestScore != null)
                {
                    lblBestScore.text = "0";
                }
            }
        }

        if (UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.NORMAL_MODE)
        {
            // Every badge is hidden first, so RunResultGraph can switch on exactly one.
            int badgeObjectsLength = badgeObjects.Length;
            for (int i = 0; i < badgeObjectsLength; i++)
            {
                badgeObjects[i].SetActive(false);
            }

            if (currentPercentiles != null && currentPercentiles.Length > 0)
            {
                currentTopPercentage = PercentileCalculator.GetTopPercentage(resultData.totalScore, currentPercentiles);
            }
        }

        //Setup Result Graph
        if (resultData.GetIsPassed())
        {
            resultPageTitleLabel.text = GameSetting.GetLocalizedString("STAGE COMPLETED");

            skillPercentageBarSprite.fillAmount = resultData.GetSkillPercentage();
            skillPercentageBarLabel.text = Mathf.RoundToInt(resultData.GetSkillPercentage() * 100) + "%";
        }
        else
        {
            resultPageTitleLabel.text = GameSetting.GetLocalizedString("GAME OVER");

            skillPercentageBarSprite.fillAmount = 0.0f;
            skillPercentageBarLabel.text = "0%";
        }


        //Setup Recommended Games
        if (isAvailableToRecommendGame)
        {
            // Server recommendations count only in normal mode; otherwise, or when the list is
            // empty, the local list below is built as a fallback.
            bool isServerRecommendedPlanetAvailable = false;
            if (UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.NORMAL_MODE)
            {
                if (nextRecommendedPlanets != null)
                {
                    int nextRecommendedPlanetsLength = nextRecommendedPlanets.Length;
                    if (nextRecommendedPlanetsLength > 0)
                    {
						Debug.Log("Has recommended games from the Server Side.");
                        isServerRecommendedPlanetAvailable = true;
                    }
                }
            }

            if (!isServerRecommendedPlanetAvailable)
            {
				Debug.Log("Local recommended games.");
				localRecommendedPlanetList = new List<LocalRecommendedPlanet>();

				// -1 stands for an unknown grade when there is no server planet data.
				int currentGrade = -1;
				if (currentPlanet != null)
				{
					currentGrade = ConvertSystemIdToGrade(currentPlanet.system_id);
				}

				Debug.Log("Current Grade = " + currentGrade);

				currentPlayerUserMap = UserProfileManager.GetCurrentLoggedInUserMap();
				if (currentPlayerUserMap != null)
				{
					List<UserMap.SystemsData> userMapDataSystemPlanet = currentPlayerUserMap.data.system_planet;
					List<UserMap.SystemPlanets> sameGradePlanetsFromUserMap = GetSameGradePlanetsFromUserMap (currentGrade, userMapDataSystemPlanet);
					int sameGradePlanetsFromUserMapLength = sameGradePlanetsFromUserMap.Count;
					for (int i = 0; i < sameGradePlanetsFromUserMapLength; i++)
					{
						// This local hides the field currentPlanet; inside the loop the name
						// refers to the user-map entry.
						UserMap.SystemPlanets currentPlanet = sameGradePlanetsFromUserMap[i];
						if (currentPlanet.enable == 1 && currentPlanet.playable == 1)
						{
							Debug.Log("Recommended Game Planet ID: " + currentPlanet.planet_id);
							localRecommendedPlanetList.Add(new LocalRecommendedPlanet(currentGrade, currentPlanet));
						}
					}
				}
            }
        }

        // Music and the animation chain start only after all labels are set, so nothing on screen
        // changes while the page slides in.
        PlayWinningBackgroundMusic();

        StartCoroutine(RunAnimation());
    }

    /// <summary>
    /// The grade is the hundreds part of the system id: "305" gives 305 × 0.01 = 3.05, floored to
    /// 3. int.Parse throws on a non-numeric id.
    /// </summary>
    private int ConvertSystemIdToGrade(string systemID)
    {
        return Mathf.FloorToInt(int.Parse(systemID) * 0.01f);
    }

    /// <summary>
    /// Walks systems, then subsystems, then planets, and returns the grade of the first system
    /// holding a planet whose name equals the field currentPlanet's name; it returns -1 when there
    /// is no match or no current planet.
    /// </summary>
    private int GetCurrentGradeFromUserMap(List<UserMap.SystemsData> userMapDataSystemPlanet)
    {
        int userMapDataSystemPlanetLength = userMapDataSystemPlanet.Count;
        for (int i = 0; i < userMapDataSystemPlanetLength; i++)
        {
            UserMap.SystemsData currentSystemsData = userMapDataSystemPlanet[i];
            List<UserMap.SubSystems> subsystemList = userMapDataSystemPlanet[i].subsystem;
            int subsystemListLength = subsystemList.Count;
            for (int j = 0; j < subsystemListLength; j++)
            {
                List<UserMap.SystemPlanets> planetList = subsystemList[j].planet;
                int planetListLength = planetList.Count;
                for (int k = 0; k < planetListLength; k++)
                {
                    UserMap.SystemPlanets currentPlanet = planetList[k];
					// this.currentPlanet is the server planet field, while currentPlanet without
					// "this" is the loop's user-map entry.
					if (this.currentPlanet != null && currentPlanet.name == this.currentPlanet.name)
                    {
                        return ConvertSystemIdToGrade(currentSystemsData.system_id);
                    }
                }
            }
        }

        return -1;
    }

    /// <summary>
    /// Collects the enabled and playable planets from every system whose grade equals
    /// selectedGrade, leaving out the planet just played. The planet ids are compared as strings,
    /// so the field currentPlanet must not be null.
    /// </summary>
    private List<UserMap.SystemPlanets> GetSameGradePlanetsFromUserMap(int selectedGrade, List<UserMap.SystemsData> userMapDataSystemPlanet)
    {
        List<UserMap.SystemPlanets> systemPlanetsList = new List<UserMap.SystemPlanets>();
        int userMapDataSystemPlanetLength = userMapDataSystemPlanet.Count;
        for (int i = 0; i < userMapDataSystemPlanetLength; i++)
        {
            UserMap.SystemsData systemsData = userMapDataSystemPlanet[i];
            int systemGrade = ConvertSystemIdToGrade(systemsData.system_id);
            if (systemGrade == selectedGrade)
            {
                List<UserMap.SubSystems> subSystemsList = systemsData.subsystem;
                int subSystemsListLength = subSystemsList.Count;
                for (int j = 0; j < subSystemsListLength; j++)
                {
                    List<UserMap.SystemPlanets> systemPlanetsListTemp = subSystemsList[j].planet;
                    int systemPlanetsListTempLength = systemPlanetsListTemp.Count;
                    for (int k = 0; k < systemPlanetsListTempLength; k++)
                    {
                        UserMap.SystemPlanets systemPlanets = systemPlanetsListTemp[k];
						if(systemPlanets.planet_id != currentPlanet.id)
                        {
                            if (systemPlanets.enable == 1 && systemPlanets.playable == 1)
                            {
                                systemPlanetsList.Add(systemPlanets);
                            }
                        }
                    }
                }
            }
        }
        return systemPlanetsList;
    }

    /// <summary>
    /// Waits 0.1 s, slides the result page in and waits 0.4 s. In normal mode after a pass it
    /// lights one star every 0.5 s, then waits for RunResultGraph to finish.
    /// </summary>
    private IEnumerator RunAnimation()
    {
        yield return new WaitForSeconds(0.1f);

        resultPageObject.GetComponent<TweenPosition>().Play();

        yield return new WaitForSeconds(0.4f);

        if (UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.NORMAL_MODE && resultData.GetIsPassed())
        {
            int numberOfStarsObtained = resultData.GetNumberOfStarsObtained();

            for (int i = 0; i < numberOfStarsObtained; i++)
            {
                // iTween sends each value between the two fill points to the method named
                // UpdateStarBar on this GameObject over starSpeed seconds.
                iTween.ValueTo(thisGameObject, iTween.Hash(
                    "from", stepProgressStar[i],
                    "to", stepProgressStar[i + 1],
                    "time", starSpeed,
                    "onUpdate", "UpdateStarBar"));

                stars_On[i].SetActive(true);
                stars[i].GetComponent<UITweener>().PlayForward();

				// Star clips play at 40% of the saved volume; later PlayOneShot calls on this
				// source keep the lowered volume.
				thisAudioSource.volume = originalAudioVolume * 0.4f;
                thisAudioSource.PlayOneShot(s_starArr [i]);

                yield return new WaitForSeconds(0.5f);
            }
        }

        yield return StartCoroutine(RunResultGraph());
    }

    /// <summary>
    /// Returns the first index whose limit is at or above topPercentage. With {5, 15, 30, 50, 100},
    /// 12 gives 1, 100 gives 4 and 101 gives -1.
    /// </summary>
    private int GetBadgeIndex(int topPercentage)
    {
        int topPercentageLevelsLength = badgePercentageLevels.Length;
        for (int i = 0; i < topPercentageLevelsLength; i++)
        {
            int percentageLevel = badgePercentageLevels[i];

            if (topPercentage <= percentageLevel)
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Waits for the progress graph, then after a pass counts up life, star, time and accuracy
    /// bonuses one after another. It then slides in the score board, counts the total, shows any
    /// new best score and sets the world-top text or badge, and finally shows the tap prompt.
    /// </summary>
    private IEnumerator RunResultGraph()
    {
        yield return StartCoroutine(resultProgressGraph.RunGraphAnimation(resultData));

        if (resultData.GetIsPassed())
        {
            yield return new WaitForSeconds(0.5f);

            // The labels stay null for login modes other than normal and practice, so the
            // count-ups below are skipped for them.
            UILabel _lifeBonusLabel = null, _starBonusLabel = null, _timeBonusLabel = null, _accuracyBonusLabel = null;

            if (UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.NORMAL_MODE)
            {
                _lifeBonusLabel = lblLifeBonus;
                _starBonusLabel = lblStarBonus ;
                _timeBonusLabel = lblTimeBonus;
                _accuracyBonusLabel = lblAccuracyBonus;
            }
            else if (UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.PRACTISE_MODE)
            {
                _lifeBonusLabel = lblLifeBonusForPracticeMode;
                _starBonusLabel = lblStarBonusForPracticeMode;
                _timeBonusLabel = lblTimeBonusForPracticeMode;
                _accuracyBonusLabel = lblAccuracyBonusForPracticeMode;
            }

            //Life Bonus
            if (_lifeBonusLabel != null)
            {
                yield return StartCoroutine(textIncreament(_lifeBonusLabel, 0, resultData.GetLifeScore(), lifeBonusDuration));  //Life Bonus
            }

            //Star Bonus
            if (_starBonusLabel != null)
            {
                yield return StartCoroutine(textIncreament(_starBonusLabel, 0, resultData.GetStarScore(), starBonusDuration));  //Star Bonus
            }

            //Time Bonus
            if (_timeBonusLabel != null)
            {
                yield return StartCoroutine(textIncreament(_timeBonusLabel, 0, resultData.GetTimeScore(), timeBonusDuration));  //Time Bonus
            }

            //Accuracy Bonus
            if (_accuracyBonusLabel != null)
            {
                yield return StartCoroutine(textIncreament(_accuracyBonusLabel, 0, resultData.GetAccuracyScore(), timeBonusDuration));  //Accuracy Bonus
            }
        }

        GameObject _scoreBoardObj = null;
        if (UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.NORMAL_MODE)
		{
			_scoreBoardObj = totalScoreBoardObject;
		}
        else if (UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.PRACTISE_MODE)
		{
			_scoreBoardObj = totalScoreBoardObjectForPracticeMode;
		}

        if (_scoreBoardObj != null)
        {
			{
				// Tweening to x = 0 while keeping the current y slides the board sideways into the
				// centre with a bounce.
				float _scoreBoardObjectPosY = _scoreBoardObj.transform.localPosition.y;
                TweenPosition _scoreBoardObjectTweenPos = TweenPosition.Begin(_scoreBoardObj, 0.2f, new Vector3(0, _scoreBoardObjectPosY, 0), false);
				_scoreBoardObjectTweenPos.method = UITweener.Method.BounceIn;
            }
        }

        yield return new WaitForSeconds(0.4f);

        if (resultData.GetIsPassed())
        {
            UILabel _totalBonusLabel = null;

            if (UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.NORMAL_MODE)
            {
                _totalBonusLabel = lblTotalBonus;
            }
            else if (UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.PRACTISE_MODE)
            {
                _totalBonusLabel = lblTotalBonusForPracticeMode;
            }
            
            //Total Bonus
            if (_totalBonusLabel != null)
            {
                yield return StartCoroutine(textIncreament(_totalBonusLabel, 0, resultData.GetTotalScore(), totalBonusDuration));  //Total Bonus
            }

            if (UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.NORMAL_MODE)
            {
                //Compare best score
                if (currentGameResponseData != null)
                {
                    // best_score is the stored best from before this game, so a higher total is a
                    // new record.
                    if (resultData.GetTotalScore() > currentGameResponseData.result_progress.best_score)
                    {
                        if (lblBestScore != null)
                        {
                            lblBestScore.text = resultData.GetTotalScore().ToString();
                            lblBestScore.GetComponent<TweenScale>().PlayForward();
                        }
                        yield return new WaitForSeconds(0.2f);
                        newBestScoreObject.SetActive(true);
                        yield return new WaitForSeconds(0.3f);
                        attemptNumberLabel.text = GameSetting.GetLocalizedString("Best Score Attempts") + ": " + numberOfAttemptsToGetBestScore;
                        attemptNumberLabel.gameObject.SetActive(true);
                        attemptNumberLabel.GetComponent<TweenScale>().PlayForward();
                    }
                }
            }

            //World Top
            yield return new WaitForSeconds(0.2f);

            if (UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.NORMAL_MODE)
            {
                // A top percentage of 0 means no percentile data was sent, which gives the
                // "Insufficient data" text.
                if (currentTopPercentage > 0)
                {
                    int badgeIndex = GetBadgeIndex(currentTopPercentage);
                    bool isCongratulationMessageTriggered = false;
                    
                    badgeContainerObject.SetActive(true);

                    // Index 0 is the top badge and also gets particles. The last index, or a
                    // percentage above every limit (index -1), shows the last badge with a message
                    // based on stars instead of a percentage. With the default limits, 10% reads
                    // "World Top 10%", while 70% gives the star message.
                    if (badgeIndex >= 0)
                    {
                        badgeObjects[badgeIndex].SetActive(true);
                        if (badgeIndex == 0)
                        {
                            badgeParticleObject.SetActive(true);
                        }

                        int badgeObjectsLength = badgeObjects.Length;
                        if ((badgeIndex) == (badgeObjectsLength - 1))
                        {
                            isCongratulationMessageTriggered = true;
                        }
                    }
                    else
                    {
                        int badgeObjectsLength = badgeObjects.Length;
                        badgeObjects[badgeObjectsLength - 1].SetActive(true);
                        isCongratulationMessageTriggered = true;
                    }

                    if (!isCongratulationMessageTriggered)
                    {
                        worldTopLabel.text = GameSetting.GetLocalizedString("World Top") + " " + currentTopPercentage + "%";
                    }
                    else
                    {
                        // These strings are localisation keys: 5 or more stars give
                        // "Excellent!(2)", 3–4 give "Great!", 1–2 give "Good!" and 0 gives "Try
                        // Again".
                        int numberOfStarsObtained = resultData.GetNumberOfStarsObtained();
                        string displayStr = string.Empty;
                        if (numberOfStarsObtained >= 5)
                        {
                            displayStr = "Excellent!(2)";
                        }
                        else if (numberOfStarsObtained >= 3)
                        {
                            displayStr = "Great!";
                        }
                        else if (numberOfStarsObtained >= 1)
                        {
                            displayStr = "Good!";
                        }
                        else
                        {
                            displayStr = "Try Again";
                        }
                        worldTopLabel.text = GameSetting.GetLocalizedString(displayStr);
                    }
                }
                else
                {
                    worldTopLabel.text = GameSetting.GetLocalizedString("Insufficient data");
                }
            }
        }
        else
        {
            if (UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.NORMAL_MODE)
            {
                worldTopLabel.text = GameSetting.GetLocalizedString("Try Again");
            }
        }

        // The world-top panel slides in during normal mode whether or not the game was passed.
        if (UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.NORMAL_MODE)
        {
            {
                float _worldTopObjectPosY = worldTopObject.transform.localPosition.y;
                TweenPosition _worldTopObjectTweenPos = TweenPosition.Begin(worldTopObject, 0.2f, new Vector3(0, _worldTopObjectPosY, 0), false);
                _worldTopObjectTweenPos.method = UITweener.Method.BounceIn;
            }
            yield return new WaitForSeconds(0.4f);
        }

        // The tap prompt is shown only after every animation above has finished, so a tap cannot
        // skip them.
        tapToContinueObject.SetActive(true);
        StartCoroutine(RunTappingToContinue());
    }

    /// <summary>
    /// Polls every frame for a press of mouse button 0, then hides the particles. After a pass it
    /// runs the coin collection and waits for the Done button; after a fail it goes straight to the
    /// next-game page.
    /// </summary>
    private IEnumerator RunTappingToContinue()
    {
        while (!Input.GetMouseButtonDown(0))
        {
            yield return null;
        }
        
        tapToContinueObject.SetActive(false);

        if (starParticleObjects != null)
        {
            int starParticleObjectsLength = starParticleObjects.Length;
            for (int i = 0; i < starParticleObjectsLength; i++)
            {
                starParticleObjects[i].SetActive(false);
            }
        }
        // Unlike starParticleObjects, this field is switched off without a null check.
        badgeParticleObject.SetActive(false);

        if (resultData.GetIsPassed())
        {
            coinCollectionPageObject.SetActive(true);

            {
                UITweener _coinCollectionBlockerObjectTween = TweenScale.Begin(coinCollectionBlockerObject, 0.1f, Vector3.one);
                _coinCollectionBlockerObjectTween.method = UITweener.Method.EaseIn;
            }
            yield return new WaitForSeconds(0.1f);

            coinCollectionBodyObject.SetActive(true);

            {
                float _coinCollectionBodyObjectPosY = coinCollectionBodyObject.transform.localPosition.y;
                TweenPosition _coinCollectionBodyObjectTweenPos = TweenPosition.Begin(coinCollectionBodyObject, 0.2f, new Vector3(0, _coinCollectionBodyObjectPosY, 0), false);
                _coinCollectionBodyObjectTweenPos.method = UITweener.Method.BounceIn;
            }
            yield return new WaitForSeconds(0.4f);
            
            // The amount shown on screen while counting; it keeps its value between the win
            // count-up and the first-win count-up.
            int tempTotalCoin = 0;
            _winReward = 0;
            _firstWinOfTheDayReward = 0;
            
            if (UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.NORMAL_MODE)
            {
                if (currentGameResponseData != null)
                {
                    // The reward table is keyed by difficulty, and the star count is used as that
                    // key. With entries {1: 10, 3: 20}, 3 stars give 20 coins and 2 stars give 0.
                    // A repeated difficulty makes Dictionary.Add throw.
                    GameManager_ZapZapMath.ResponseCoinReward coinRewards = currentGameResponseData.coin_rewards;
                    GameManager_ZapZapMath.ResponseCoinReward_GamePass[] gamePassForAll = coinRewards.game_pass_for_all;
                    Dictionary<int, int> coinForAllDictionary = new Dictionary<int, int>();

                    int gamePassForAllLength = gamePassForAll.Length;
                    for (int i = 0; i < gamePassForAllLength; i++)
                    {
                        GameManager_ZapZapMath.ResponseCoinReward_GamePass currentReward = gamePassForAll[i];
                        coinForAllDictionary.Add(currentReward.difficulty, currentReward.coin);
                    }

                    int numberOfStarsObtained = resultData.GetNumberOfStarsObtained();
                    if (coinForAllDictionary.ContainsKey(numberOfStarsObtained))
                    {
                        _winReward = coinForAllDictionary[numberOfStarsObtained];
                    }

                    _firstWinOfTheDayReward = coinRewards.game_daily_first;
                }

                // The win reward is added and counted first; the first-win reward is added
                // separately below, so the label counts up in two stages.
                _totalCoinEarned += _winReward;

                winRewardLabel.text = GameSetting.GetLocalizedString("WIN") + " +" + _winReward.ToString();
                winOfTheDayRewardLabel.text = GameSetting.GetLocalizedString("FIRST WIN OF THE DAY") + " +" + _firstWinOfTheDayReward.ToString();

                {
                    UITweener _tweenPosition = TweenPosition.Begin(win, 0.25f, Vector3.zero);
                    _tweenPosition.method = UITweener.Method.BounceIn;
                }
                yield return new WaitForSeconds(0.85f);

                // Each step adds a random 0–7 coins (a 0 step just repeats) and waits at least one
                // frame, with a coin sound per step. About 100 coins take roughly 30 steps.
                while (tempTotalCoin < _totalCoinEarned)
                {
                    lblTotalCoinEarned.text = tempTotalCoin.ToString();
                    tempTotalCoin += Random.Range(0, 8);
                    yield return new WaitForSeconds(0.001f);
                    thisAudioSource.PlayOneShot(coinCollectingSound);
                    lblTotalCoinEarned.text = _totalCoinEarned.ToString();
                }

                {
                    // Slides the win panel off to x = -2000 with a bounce and fades it out.
                    UITweener _tweenPosition = TweenPosition.Begin(win, 0.25f, new Vector3(-2000, 0, 0));
                    _tweenPosition.method = UITweener.Method.BounceOut;
                    TweenAlpha.Begin(win, 0.4f, 0.0f, 0.0f);
                }

                // The first-win panel appears only for a positive reward; otherwise it is hidden.
                // The second count-up starts from the running display value, so it covers only the
                // added amount.
                if (_firstWinOfTheDayReward > 0)
                {
                    _totalCoinEarned += _firstWinOfTheDayReward;
                    {
                        UITweener _tweenPosition = TweenPosition.Begin(firstWin, 0.25f, Vector3.zero);
                        _tweenPosition.method = UITweener.Method.BounceIn;
                    }
                    yield return new WaitForSeconds(0.85f);

                    while (tempTotalCoin < _totalCoinEarned)
                    {
                        lblTotalCoinEarned.text = tempTotalCoin.ToString();
                        tempTotalCoin += Random.Range(0, 8);
                        yield return new WaitForSeconds(0.001f);
                        thisAudioSource.PlayOneShot(coinCollectingSound);
                        lblTotalCoinEarned.text = _totalCoinEarned.ToString();
                    }

                    {
                        UITweener _tweenPosition = TweenPosition.Begin(firstWin, 0.25f, new Vector3(-2000, 0, 0));
                        _tweenPosition.method = UITweener.Method.BounceOut;
                        TweenAlpha.Begin(firstWin, 0.4f, 0.0f, 0.0f);
                    }
                }
                else
                {
                    firstWin.SetActive(false);
                }
            }
            else if (UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.PRACTISE_MODE)
            {
                firstWin.SetActive(false);

                // Practice mode always pays the fixed constant and never shows the first-win
                // panel.
                _winReward = GameSetting.PRACTISE_MODE_GAME_COMPLETION_REWARDING_COINS;
                _totalCoinEarned += _winReward;

                winRewardLabel.text = GameSetting.GetLocalizedString("WIN") + " +" + _winReward.ToString();

                {
                    UITweener _tweenPosition = TweenPosition.Begin(win, 0.25f, Vector3.zero);
                    _tweenPosition.method = UITweener.Method.BounceIn;
                }
                yield return new WaitForSeconds(0.85f);

                while (tempTotalCoin < _totalCoinEarned)
                {
                    lblTotalCoinEarned.text = tempTotalCoin.ToString();
                    tempTotalCoin += Random.Range(0, 8);
                    yield return new WaitForSeconds(0.001f);
                    thisAudioSource.PlayOneShot(coinCollectingSound);
                    lblTotalCoinEarned.text = _totalCoinEarned.ToString();
                }

                {
                    UITweener _tweenPosition = TweenPosition.Begin(win, 0.25f, new Vector3(-2000, 0, 0));
                    _tweenPosition.method = UITweener.Method.BounceOut;
                    TweenAlpha.Begin(win, 0.4f, 0.0f, 0.0f);
                }
            }

            yield return new WaitForSeconds(0.85f);

            // A short pulse to 1.1 and back to scale 1 on the total label marks the end of
            // counting.
            TweenScale.Begin(lblTotalCoinEarned.gameObject, 0.25f, new Vector3(1.1f, 1.1f, 1.1f));

            yield return new WaitForSeconds(0.25f);
            TweenScale.Begin(lblTotalCoinEarned.gameObject, 0.5f, Vector3.one);

            yield return new WaitForSeconds(0.1f);

            // The flow pauses here until the Done button calls ClickToCollectCoin.
            coinCollectionButtonDoneObject.SetActive(true);
        }
        else
        {
            StartCoroutine(RunShowingNextPage());
        }
    }

    /// <summary>
    /// Hiding the button first stops a second tap from starting the move-out twice.
    /// </summary>
    public void ClickToCollectCoin()
    {
		coinCollectionButtonDoneObject.SetActive(false);
        StartCoroutine(RunMovingOutCoinCollectionMessage());
    }

    private IEnumerator RunMovingOutCoinCollectionMessage()
    {
        {
            float _coinCollectionBodyObjectPosY = coinCollectionBodyObject.transform.localPosition.y;
            TweenPosition.Begin(coinCollectionBodyObject, 0.2f, new Vector3(-3000f, _coinCollectionBodyObjectPosY, 0.0f), false);
		}
		yield return new WaitForSeconds(0.2f);

        StartCoroutine(RunShowingNextPage());
    }

    /// <summary>
    /// Opens the next-game page and builds the recommendation array. After a pass it uses the
    /// server list, or failing that the local list; after a fail it offers the same planet again.
    /// It then either starts the rotating "Next Up" pages, shows the home-only layout or sets up
    /// the retry layout.
    /// </summary>
    private IEnumerator RunShowingNextPage()
    {
        nextGamePageObject.SetActive(true);

        {
            UITweener _nextGameBlockerObjectObjectTween = TweenScale.Begin(nextGameBlockerObject, 0.1f, Vector3.one);
            _nextGameBlockerObjectObjectTween.method = UITweener.Method.EaseIn;
        }
        yield return new WaitForSeconds(0.1f);

        // int.Parse throws if resultData.planetID is not numeric.
        int _currentPlanetID = int.Parse(resultData.planetID);
        int _recommendedPlanetsLength = 0;
        RecommendedPlanetInfo[] _recommendedPlanetInfoArray = new RecommendedPlanetInfo[0];

        if (isAvailableToRecommendGame)
        {
            if (resultData.GetIsPassed())
            {
                //Filter the server's list
                if (nextRecommendedPlanets != null)
                {
                    List<GameManager_ZapZapMath.ResponseData_NextPlanet> _tempNextRecommendedPlanetList = new List<GameManager_ZapZapMath.ResponseData_NextPlanet>();
                    _recommendedPlanetsLength = nextRecommendedPlanets.Length;
                    for (int i = 0; i < _recommendedPlanetsLength; i++)
                    {
                        GameManager_ZapZapMath.ResponseData_NextPlanet currentPlanetInfo = nextRecommendedPlanets[i];
                        int currentPlanetID = currentPlanetInfo.id;
                        if (currentPlanetID != _currentPlanetID)
                        {
                            _tempNextRecommendedPlanetList.Add(currentPlanetInfo);
                        }
                    }

                    if (_tempNextRecommendedPlanetList.Count > 1)
                    {
                        // Returning -1 when a is heavier gives descending order; List.Sort is not
                        // stable, so equal weights may swap places.
                        _tempNextRecommendedPlanetList.Sort(delegate (GameManager_ZapZapMath.ResponseData_NextPlanet a, GameManager_ZapZapMath.ResponseData_NextPlanet b)
                        {
                            if (a.weight > b.weight) return -1;
                            else if (b.weight > a.weight) return 1;
                            return 0;
                        });
                    }

                    if (_tempNextRecommendedPlanetList.Count > 3)
                    {
                        _tempNextRecommendedPlanetList.RemoveRange(3, _tempNextRecommendedPlanetList.Count - 3);
                    }
                    _recommendedPlanetsLength = _tempNextRecommendedPlanetList.Count;

                    if (_recommendedPlanetsLength > 0)
                    {
                        _recommendedPlanetInfoArray = new RecommendedPlanetInfo[_recommendedPlanetsLength];
                        for (int i = 0; i < _recommendedPlanetsLength; i++)
                        {
                            GameManager_ZapZapMath.ResponseData_NextPlanet currentRecommendedPlanetInfo = _tempNextRecommendedPlanetList[i];

                            RecommendedPlanetInfo newRecommendedPlanetInfo = new RecommendedPlanetInfo();
                            newRecommendedPlanetInfo.planetID = currentRecommendedPlanetInfo.id;
                            newRecommendedPlanetInfo.planetName = currentRecommendedPlanetInfo.name;
                            _recommendedPlanetInfoArray[i] = newRecommendedPlanetInfo;
                        }
                    }
                }

                //if no games were recommended from the server, use the local list
                if (_recommendedPlanetsLength == 0)
                {
					if (localRecommendedPlanetList != null)
					{
						_recommendedPlanetsLength = localRecommendedPlanetList.Count;
					}

                    if (_recommendedPlanetsLength > 0)
                    {
                        // Picks up to three distinct indices at random by drawing from a shrinking
                        // pool. Five candidates give three different ones in random order; two
                        // candidates give both, shuffled. The do-while is entered only when the
                        // count is above 0.
                        List<int> tempList = new List<int>();
                        for (int i = 0; i < _recommendedPlanetsLength; i++)
                        {
                            tempList.Add(i);
                        }

                        List<int> sortingList = new List<int>();
                        do
                        {
                            int randomIndex = Random.Range(0, tempList.Count);
                            int currentIndex = tempList[randomIndex];
                            sortingList.Add(currentIndex);
                            tempList.RemoveAt(randomIndex);
                        }
                        while (tempList.Count > 0 && sortingList.Count < 3);

                        int sortingListLength = sortingList.Count;
                        _recommendedPlanetInfoArray = new RecommendedPlanetInfo[sortingListLength];

                        for (int i = 0; i < sortingListLength; i++)
                        {
                            int recommendedPlanetInfoIndex = sortingList[i];
                            LocalRecommendedPlanet currentRecommendedPlanetInfo = localRecommendedPlanetList[recommendedPlanetInfoIndex];
                            int planetGrade = currentRecommendedPlanetInfo.planetGrade;
                            UserMap.SystemPlanets currentPlanetInfo = currentRecommendedPlanetInfo.systemPlanetsInfo;

                            RecommendedPlanetInfo newRecommendedPlanetInfo = new RecommendedPlanetInfo();
                            newRecommendedPlanetInfo.planetID = int.Parse(currentPlanetInfo.planet_id);
                            newRecommendedPlanetInfo.planetGrade = planetGrade;
                            newRecommendedPlanetInfo.planetName = currentPlanetInfo.name;
                            _recommendedPlanetInfoArray[i] = newRecommendedPlanetInfo;
                        }
                    }
                }
            }
            else
            {
                //Game Failed
                //Retry playing the same game
                _recommendedPlanetInfoArray = new RecommendedPlanetInfo[1];
                RecommendedPlanetInfo newRecommendedPlanetInfo = new RecommendedPlanetInfo();
                newRecommendedPlanetInfo.planetID = _currentPlanetID;
                if (currentPlanet != null)
                {
                    newRecommendedPlanetInfo.planetName = currentPlanet.name;
                }
                _recommendedPlanetInfoArray[0] = newRecommendedPlanetInfo;
            }

            //After collecting all the planet info, set up the sprite file names and scene names.
			if(_recommendedPlanetInfoArray.Length > 0)
            {
                // Fills in the sprite and scene names in place; entries whose ID is in no listing
                // keep empty names.
                SetUpRecommendedPlanetInfoArray(ref _recommendedPlanetInfoArray);
            }
        }

        if (resultData.GetIsPassed())
        {
            // _recommendedPlanetsLength stays 0 when recommendations are off, so such a pass falls
            // through to the home-only layout.
            if (_recommendedPlanetsLength > 0)
            {
                pageIndexForShowingNextRecommendedGames = 0;
				// Started by name so that StopCoroutine with the same string in the click handlers
				// can stop it.
				StartCoroutine("RunShowingNextRecommendedGames", _recommendedPlanetInfoArray);
            }
            else
            {
    			//If you got a score but if the next game is not available, you can press the home button here.
				homeButton.gameObject.SetActive(false);

				// Home-only layout: play and page indicators are hidden, restart is moved, the
				// second home button appears and the body shows "Return to Main Menu".
				playButton.gameObject.SetActive(false);
				playButtonTwo.gameObject.SetActive(false);

				restartButton.transform.localPosition = new Vector3(-250f, -364, 0.0f);
				homeButtonTwo.gameObject.SetActive(true);

				int pageIndicatorPagesLength = pageIndicatorPages.Length;
				for (int i = 0; i < pageIndicatorPagesLength; i++)
				{
					pageIndicatorPages[i].gameObject.SetActive(false);
				}

				nextPageTimerSprite.gameObject.SetActive(false);
				pageIndicatorPointer.gameObject.SetActive(false);

				textBodySprite.enabled = false;
				textBodyTwoObject.SetActive(true);

				spaceHolderObject.SetActive(false);

				nextGamePlanetImage.gameObject.SetActive(false);

				nextGameNameLabel.gameObject.SetActive(false);
				nextGameMessageLabel.gameObject.SetActive(false);

                textBodyMessageLabel.gameObject.SetActive(true); //Return to Main Menu

				textBodyMessageLabel.text = GameSetting.GetLocalizedString("Return to Main Menu");
            }
		}
        else
        {
            if (_recommendedPlanetInfoArray.Length > 0)
            {
                // After a fail the array holds at most the one retry entry, so index 0 is the
                // current planet's picture.
                nextGamePlanetImage.sprite2D = Resources.Load<Sprite>("Sprites_Planet/" + _recommendedPlanetInfoArray[0].planetSpriteFileName);
            }
            nextGameMessageLabel.text = GameSetting.GetLocalizedString("Retry");

            if (currentPlanet != null)
            {
                // Planet names go through localisation only for simplified Chinese; every other
                // language shows the raw name.
                if (GameUtilZap.GetSelectedLanguageCode() == "zh-CN")
                {
                    nextGameNameLabel.text = GameSetting.GetLocalizedString(currentPlanet.name);
                }
                else
                {
                    nextGameNameLabel.text = currentPlanet.name;
                }
            }

            // Retry layout: the play button takes over the restart role (GoToNextGame reloads the
            // active scene after a fail), so restart is hidden and play and home are moved.
            restartButton.gameObject.SetActive(false);
            playButton.transform.localPosition = new Vector3(-150f, -367, 0.0f);
            homeButton.transform.localPosition = new Vector3(250f, -364, 0.0f);
            
            pageIndicator.SetActive(false);
            nextPageTimerSprite.gameObject.SetActive(false);
        }

        // Activated last, so the page animation starts only once its contents are set.
        nextGameAnimatorObject.SetActive(true);

    }

    /// <summary>
    /// Copies sprite and scene names from planetListingArray into each recommendation whose ID
    /// matches and whose names are still empty. The first match found in the listings wins. The
    /// scan returns early once the number of matches equals the array length, so any ID that
    /// matches nothing leads to a full scan.
    /// </summary>
    private void SetUpRecommendedPlanetInfoArray(ref RecommendedPlanetInfo[] recommendedPlanetInfoArray)
    {
        int recommendedPlanetInfoArrayLength = recommendedPlanetInfoArray.Length;
        int totalComparisonCounter = 0;

		int planetListingArrayLength = planetListingArray.Length;
		for (int i = 0; i < planetListingArrayLength; i++)
        {
			PlanetListing adaptiveLearningPlanetData = planetListingArray[i];
            List<PlanetData> planetDataList = adaptiveLearningPlanetData.listPlanetData;
            int planetDataListLength = planetDataList.Count;
            for (int j = 0; j < planetDataListLength; j++)
            {
                PlanetData currentPlanetData = planetDataList[j];
                for (int k = 0; k < recommendedPlanetInfoArrayLength; k++)
                {
                    RecommendedPlanetInfo currentRecommendedPlanetInfo = recommendedPlanetInfoArray[k];
                    //If the two variables can be set, don't update them anymore.
                    if (currentRecommendedPlanetInfo.planetSpriteFileName == string.Empty || currentRecommendedPlanetInfo.planetSceneName == string.Empty)
                    {
                        if (currentPlanetData.planetID == currentRecommendedPlanetInfo.planetID)
                        {
                            currentRecommendedPlanetInfo.planetSpriteFileName = currentPlanetData.planetSpriteFileName;
                            currentRecommendedPlanetInfo.planetSceneName = currentPlanetData.planetSceneName;
                            totalComparisonCounter++;
                            if (totalComparisonCounter == recommendedPlanetInfoArrayLength)
                            {
                                return;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Waits until no message box is open, then lays out the page dots for 1 or 2 games. With
    /// several games it shows one planet per nextPageInterval, cycling until stopped; with one game
    /// it shows that planet once, hides the timer and pointer and ends.
    /// </summary>
    private IEnumerator RunShowingNextRecommendedGames(RecommendedPlanetInfo[] planetInfoArray)
    {
        yield return new WaitUntil(() => !GameMessageBox.HasMessageBox());

        planetInfoArrayForShowingNextRecommendedGames = planetInfoArray;

        int _numberOfGames = planetInfoArray.Length;
		if (_numberOfGames == 1)
        {
			int pageIndicatorPagesLength = pageIndicatorPages.Length;

			for (int i = 0; i < pageIndicatorPagesLength; i++)
			{
				Transform currentChildTransform = pageIndicatorPages[i];
				if (i == 0)
				{
					currentChildTransform.localPosition = new Vector3(0, currentChildTransform.localPosition.y, 0);
				}
				else
				{
					currentChildTransform.gameObject.SetActive(false);
				}
			}

        }
        else if (_numberOfGames == 2)
        {
            int pageIndicatorPagesLength = pageIndicatorPages.Length;
            for (int i = 0; i < pageIndicatorPagesLength; i++)
            {
				Transform currentChildTransform = pageIndicatorPages[i];
                if (i == 0)
                {
                    currentChildTransform.localPosition = new Vector3(-40f, currentChildTransform.localPosition.y, 0);
                }
                else if (i == 1)
                {
                    currentChildTransform.localPosition = new Vector3(40f, currentChildTransform.localPosition.y, 0);
                }
                else
                {
                    currentChildTransform.gameObject.SetActive(false);
                }
            }
        }
        pageIndicator.SetActive(true);

        do
        {
            // For 3 games the index runs 0, 1, 2, 0, … switching every nextPageInterval seconds.
            currentRecommendedPlanetInfo = planetInfoArray[pageIndexForShowingNextRecommendedGames];

            nextGamePlanetImage.sprite2D = Resources.Load<Sprite>("Sprites_Planet/" + currentRecommendedPlanetInfo.planetSpriteFileName);
            nextGameMessageLabel.text = GameSetting.GetLocalizedString("Next Up");
            if (GameUtilZap.GetSelectedLanguageCode() == "zh-CN")
            {
                nextGameNameLabel.text = GameSetting.GetLocalizedString(currentRecommendedPlanetInfo.planetName);
            }
            else
            {
                nextGameNameLabel.text = currentRecommendedPlanetInfo.planetName;
            }

            // The index is moved on only after this point, so during the wait
            // currentRecommendedPlanetInfo is still the planet on screen, which GoToNextGame then
            // launches.
            pageIndicatorPointer.transform.localPosition = pageIndicatorPages[pageIndexForShowingNextRecommendedGames].localPosition;

            if (_numberOfGames > 1)
            {
                pageIndexForShowingNextRecommendedGames = (pageIndexForShowingNextRecommendedGames + 1) % (_numberOfGames);

                nextPageTimerSprite.fillAmount = 1.0f;

                float _pageTimer = 0.0f;

                do
                {
                    yield return null;

                    _pageTimer += Time.deltaTime;

                    // The timer sprite drains from 1 to 0 over the interval; with 5 s, 2 s in it
                    // shows 0.6.
                    nextPageTimerSprite.fillAmount = 1.0f - (_pageTimer / nextPageInterval);
                }
                while (_pageTimer < nextPageInterval);
            }
            else
            {
                nextPageTimerSprite.gameObject.SetActive(false);
                pageIndicatorPointer.gameObject.SetActive(false);
            }
        } while (_numberOfGames > 1);
    }

    //From A to B
    private IEnumerator textIncreament(UILabel _text, int initialValue, int finalValue, float duration)
    {
        if (finalValue > 0)
        {
            float time = 0.0f;
            do
            {
                time = time + Time.deltaTime;
                yield return null;

                // Lerp clamps its fraction, and the int cast cuts off fractions: counting 0→300
                // over 1 s shows 150 at 0.5 s and 300 once time passes the duration.
                int value = (int)Mathf.Lerp(initialValue, finalValue, time / duration);
                thisAudioSource.PlayOneShot(s_starProgress, 0.55f);
                _text.text = value.ToString();
            } while (time < duration);
            _text.text = finalValue.ToString();
        }
        else
        {
            _text.text = "0";
        }

        //Scale Animation
        {
            TweenScale _textTweenScale = _text.GetComponent<TweenScale>();
            if (_textTweenScale != null)
            {
                _textTweenScale.PlayForward();
                yield return new WaitForSeconds(_textTweenScale.duration);
            }
        }
    }

    public void ClickToRestartGame()
    {
        PlayClickingSound();

        // The blocker stops further taps while the scene reloads.
        allBlockerObject = GameUtilZap.CreateAllBlocker(transform);

        SceneTransition.Instance.LoadScene(SceneManager.GetActiveScene().name);
    }

	public void ClickToNextGame()
    {
        // Stopping the rotation first keeps currentRecommendedPlanetInfo fixed on the planet the
        // player saw.
        StopCoroutine("RunShowingNextRecommendedGames");

        PlayClickingSound();

        allBlockerObject = GameUtilZap.CreateAllBlocker(transform);

		GoToNextGame();
    }

    /// <summary>
    /// Spends energy, plays the energy effect, hides the energy sprite after 0.8 s and calls
    /// GoToNextGame after 2.5 s; Invoke finds both methods by name.
    /// </summary>
    public void ClickToNextGameByUsingEnergy()
    {
        StopCoroutine("RunShowingNextRecommendedGames");

        PlayClickingSound();

        allBlockerObject = GameUtilZap.CreateAllBlocker(transform);

        {
            energyGateComponent.UseEnergy();

            {
                if(animatedEnergyContainer != null)
                {
                    animatedEnergyContainer.SetActive(true);
                }

                if (energyParticleSystem != null)
                {
                    energyParticleSystem.Play();
                }
            }

            Invoke("HideEnergySprite", 0.8f);

            Invoke("GoToNextGame", 2.5f);
        }
    }

    private void HideEnergySprite()
    {
        energySpriteTweenPosition.gameObject.SetActive(false);
    }

    /// <summary>
    /// After a pass it shows the loading page, finds the grade of the listing that holds the chosen
    /// ID, logs the choice and hands the scene name to onNextGameSelectedCallback. The grade lookup
    /// has no break, so a later listing with the same ID wins, and NONE is used if none match.
    /// After a fail it reloads the active scene.
    /// </summary>
    private void GoToNextGame()
    {
        if (resultData.GetIsPassed())
        {
            loadingPageObject.SetActive(true);

            GameSetup.GameGrade _gameGrade = GameSetup.GameGrade.NONE;

			int recommendedPlanetID = currentRecommendedPlanetInfo.planetID;

            int planetListingArrayLength = planetListingArray.Length;
            for (int i = 0; i < planetListingArrayLength; i++)
            {
                PlanetListing _planetDataListing = planetListingArray[i];
                List<PlanetData> _listPlanetData = _planetDataListing.listPlanetData;
                int _listPlanetDataLength = _listPlanetData.Count;
                for (int j = 0; j < _listPlanetDataLength; j++)
                {
                    if (_listPlanetData[j].planetID == recommendedPlanetID)
                    {
                        _gameGrade = _planetDataListing.planetGrade;
                    }
                }
            }

			TrackZapEvent.TrackEvent(TrackZapEvent.Category.GAME_RECOMMENDER, "select_game", currentRecommendedPlanetInfo.planetName + " ( ID: " + recommendedPlanetID + " )");

            if (onNextGameSelectedCallback != null)
            {
                onNextGameSelectedCallback(_gameGrade, currentRecommendedPlanetInfo.planetSceneName, loadingPageObject);
            }
        }
        else
        {
            SceneTransition.Instance.LoadScene(SceneManager.GetActiveScene().name);
        }
    }

    public void ClickToMainMenu()
    {
        PlayClickingSound();

		allBlockerObject = GameUtilZap.CreateAllBlocker(transform);

        // From a hub daily mission, DataManager is told first, then the recorded source scene is
        // loaded; an empty record only logs an error and loads nothing.
        if (followFromSceneInDailyMission)
        {
            if (DataManager.GetFromSceneInDailyMission() == "Hub" && currentPlanet != null && currentPlanet.daily_mission != null)
            {
                DataManager.OnComingOutFromDailyMissionGameResultToHub();
            }

            string _fromSceneInDailyMission = DataManager.GetFromSceneInDailyMission();
            if (_fromSceneInDailyMission != string.Empty)
            {
                SceneTransition.Instance.LoadScene(_fromSceneInDailyMission);
            }
            else
            {
                Debug.LogError("From Scene In Daily Mission is not set properly.");
            }
        }
        else
        {
            SceneTransition.Instance.LoadScene(mainMenuSceneName);
        }
    }

    /// <summary>
    /// Removes the input blocker and restarts the rotation with the stored array. Because the page
    /// index was already moved on, it resumes at the page after the one shown when the rotation
    /// stopped.
    /// </summary>
    public void OnPremiumGameDownloadFailed()
    {
        Debug.Log("OnPremiumGameDownloadFailed");

        if(allBlockerObject != null)
        {
            Destroy(allBlockerObject);
        }
        
        StartCoroutine("RunShowingNextRecommendedGames", planetInfoArrayForShowingNextRecommendedGames);
    }

    /// <summary>
    /// Relies on thisAudioSource, which ShowResult assigns.
    /// </summary>
    public void PlayClickingSound()
	{
		thisAudioSource.PlayOneShot(clickingSound);
	}
}
