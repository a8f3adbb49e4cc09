/*
 * Handles the planet-selection screen's response to choosing a subsystem, the introduction slides,
 * quiz-result notifications with their coin reward, and the sign-up form. SubsystemSelected reads
 * the static UserMap.currentUserMapResponse, fills planetManager.planetInformationList with
 * pipe-joined planet records, rebuilds the planets and may open pre-test or post-test panels. Quiz
 * checking runs as a chain: CheckQuizStatus calls the API, a callback starts _CheckQuizStatus, and
 * that coroutine walks the expired quizzes one at a time, waiting on the static sQuizNotification
 * that __CheckQuizStatus fills. CloseQuizNotification claims the shown reward and counts the coin
 * label up through CoinIncreaseEffect. The introduction and sign-up panels use
 * objectsDisableOnSignUp and planetManager.isDisabled to block the map while they are open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class UserInformationWindow : MonoBehaviour
{
	/// <summary>
	/// Loads one subsystem's planets into the planet manager and sets up the surrounding UI. The
	/// guards run in this order: choosing the current pair again plays the error clip, an open
	/// sign-up or introduction panel blocks the call, and negative indices return silently. All
	/// three return before any selection state changes.
	/// </summary>
	public void SubsystemSelected(int system, int subsystem, bool doNotPlaySound = false, bool useAutoscroll = false)
	{
		UnityEngine.Debug.Log("Subsystem loaded. ID: " + system + "-" + subsystem);
		// The idle timer is reset even when a guard below rejects the call.
		this.SystemIdleTimerReset();
		if (system == this.currentSystem && subsystem == this.currentSubsystem)
		{
			this.PlaySound(this.clipError);
			return;
		}
		if (UserInformationWindow.displaySignUpPanel || (this.panelIntroduction != null && this.panelIntroduction.activeSelf))
		{
			return;
		}
		if (system < 0 || subsystem < 0)
		{
			return;
		}
		// Integer division turns the system_id into a grade, so "305" gives grade 3 and "50" gives
		// grade 0.
		int grade = int.Parse(UserMap.currentUserMapResponse.data.system_planet[system].system_id) / 100;
		// The topic list is rebuilt for this grade before the lock check, so it changes even when
		// the system then turns out to be locked.
		this.CreateTopicList(grade, false, useAutoscroll);
		// A system can only be locked in a debug build with forceGradeRequirement set and
		// ignoreGradeRequirement clear. In every other case it stays false and every grade loads.
		bool systemLocked = false;
		if (this.ignoreGradeRequirement && UnityEngine.Debug.isDebugBuild)
		{
			systemLocked = false;
		}
		if (!this.ignoreGradeRequirement && this.forceGradeRequirement && UnityEngine.Debug.isDebugBuild)
		{
			systemLocked = this.userCurrentGrade != grade;
		}
		if (systemLocked)
		{
			UnityEngine.Debug.LogWarning("System locked! The function will not load the planets from the subsystem. System " + system + "-" + subsystem);
			return;
		}
		// The selection is stored only after the lock check, so a locked system leaves the
		// previous pair as current.
		this.currentSystem = system;
		this.currentSubsystem = subsystem;
		this.scrollBarLastDisplayPosition = this.systemBoxScrollViewPanel.transform.localPosition.x;
		UserInformationWindow.displayingPlanets = true;
		this.planetScale = 0f;
		this.planetWIPScale = 0f;
		if (!doNotPlaySound)
		{
			this.PlaySound(this.clipSwitchSubsystem);
		}
		// gradeUnlocked becomes true when any subscription unlocks "all" or names this grade. A
		// value that fails to parse reads as 0, so it matches grade 0 only.
		bool gradeUnlocked = false;
		foreach (UserMap.UserSubscription userSubscription in UserMap.currentUserMapResponse.data.profile.subscriptions)
		{
			if (userSubscription.unlocked_grade == "all")
			{
				gradeUnlocked = true;
				break;
			}
			int unlockedGrade = 0;
			int.TryParse(userSubscription.unlocked_grade, out unlockedGrade);
			if (unlockedGrade == grade)
			{
				gradeUnlocked = true;
				break;
			}
		}
		// The list and the selected planet are cleared before the range checks, so an index that
		// is out of range leaves an empty list rather than the previous planets.
		this.planetManager.planetInformationList.Clear();
		PlanetDisplayAndSelect.currentSelectedPlanetID = 0;
		if (system >= UserMap.currentUserMapResponse.data.system_planet.Count)
		{
			UnityEngine.Debug.LogError("ERROR. System number argument is out of range. The planet list will remain cleared.");
			return;
		}
		if (subsystem >= UserMap.currentUserMapResponse.data.system_planet[system].subsystem.Count)
		{
			UnityEngine.Debug.LogError("ERROR. Subsystem number argument is out of range. The planet list will remain cleared.");
			return;
		}
		UnityEngine.Debug.Log("Planets in subsystem: " + UserMap.currentUserMapResponse.data.system_planet[system].subsystem[subsystem].planet.Count);
		int playableCount = 0;
		int count = UserMap.currentUserMapResponse.data.system_planet[system].subsystem[subsystem].planet.Count;
		// Each enabled planet becomes one record of six fields joined by '|': id, stars, name,
		// description, playable and premium flag. In a debug build with ignorePlanetIsEnabled,
		// every planet becomes a record.
		for (int i = 0; i < count; i++)
		{
			int enable = UserMap.currentUserMapResponse.data.system_planet[system].subsystem[subsystem].planet[i].enable;
			if (enable == 1 || (this.ignorePlanetIsEnabled && UnityEngine.Debug.isDebugBuild))
			{
				string planetId = UserMap.currentUserMapResponse.data.system_planet[system].subsystem[subsystem].planet[i].planet_id;
				string stars = string.Empty;
				string planetName = UserMap.currentUserMapResponse.data.system_planet[system].subsystem[subsystem].planet[i].name;
				string description = UserMap.currentUserMapResponse.data.system_planet[system].subsystem[subsystem].planet[i].description;
				string playable = UserMap.currentUserMapResponse.data.system_planet[system].subsystem[subsystem].planet[i].playable.ToString();
				// Stars come from result_progress.best_stars when progress exists. Otherwise the
				// planet's own star string is used unchanged.
				if (UserMap.currentUserMapResponse.data.system_planet[system].subsystem[subsystem].planet[i].result_progress != null)
				{
					stars = UserMap.currentUserMapResponse.data.system_planet[system].subsystem[subsystem].planet[i].result_progress.best_stars.ToString();
				}
				else
				{
					stars = UserMap.currentUserMapResponse.data.system_planet[system].subsystem[subsystem].planet[i].star;
				}
				string isPremium = UserMap.currentUserMapResponse.data.system_planet[system].subsystem[subsystem].planet[i].is_premium_game.ToString();
				char separator = '|';
				this.planetManager.planetInformationList.Add(string.Concat(new string[]
				{
					planetId,
					separator.ToString(),
					stars,
					separator.ToString(),
					planetName,
					separator.ToString(),
					description,
					separator.ToString(),
					playable,
					separator.ToString(),
					isPremium
				}));
				// playableCount counts only planets whose playable value is above 0. It later
				// decides whether the planet selection group is shown.
				if (UserMap.currentUserMapResponse.data.system_planet[system].subsystem[subsystem].planet[i].playable > 0)
				{
					playableCount++;
				}
			}
			else
			{
				// For a skipped planet, planetAvailability is false when enable is 0 and true for
				// any other value except 1. The last skipped planet sets the final value.
				this.planetManager.planetAvailability = (enable != 0);
			}
		}
		this.planetManager.CreatePlanets();
		if (this.hasPrePostTest)
		{
			// These counters are stored per profile and per system. Each key joins the profile id,
			// a fixed name and the system index. A value of 0 means not opened, and a pre-test
			// value of 2 is what allows the post-test below.
			UserInformationWindow.intPreTestOpened = PlayerPrefs.GetInt(GameUtilZap.GetProfileUniqueID() + "_intPreTestOpened_" + system, 0);
			UserInformationWindow.intPostTestOpened = PlayerPrefs.GetInt(GameUtilZap.GetProfileUniqueID() + "_intPostTestOpened_" + system, 0);
			string gradeLabel = grade.ToString();
			// Grades of 0 and below are labelled K.
			if (grade <= 0)
			{
				gradeLabel = "K";
			}
			// A pending boolPreTestOpen flag takes priority: it is cleared and the finish panel
			// opens instead. Otherwise the pre-test is offered to a logged-in, non-guest teacher
			// whose counter is 0, or is forced in a debug build.
			if (UserInformationWindow.boolPreTestOpen)
			{
				UserInformationWindow.boolPreTestOpen = false;
				this.panelPreTestFinish.OpenWindow();
			}
			else if ((UserProfileManager.GetCurrentPlayerLoginMode() != UserProfileManager.PlayerLoginMode.GUEST && UserInformationWindow.intPreTestOpened == 0 && UserMap.currentUserMapResponse.data.profile.user_role == "teacher") || (UnityEngine.Debug.isDebugBuild && this.forceShowPreTest))
			{
				PrePostTest_Manager.SetDetailForPreTest(gradeLabel, UserMap.currentUserMapResponse.data.system_planet[system].name, "pre-test");
				this.panelPreTest.OpenWindow();
			}
			// The post-test works the same way. A pending flag opens the finish panel. Otherwise a
			// teacher is offered the post-test once the pre-test counter is 2 and the post-test
			// counter is 0.
			if (UserInformationWindow.boolPostTestOpen)
			{
				UserInformationWindow.boolPostTestOpen = false;
				this.panelPostTestFinish.OpenWindow();
			}
			else if ((UserInformationWindow.intPreTestOpened == 2 && UserInformationWindow.intPostTestOpened == 0 && UserMap.currentUserMapResponse.data.profile.user_role == "teacher") || (UnityEngine.Debug.isDebugBuild && this.forceShowPostTest))
			{
				UnityEngine.Debug.Log("Checking planet starss");
				bool allPlanetsFullStars = true;
				// Forcing the post-test in a debug build skips the star check, so
				// allPlanetsFullStars stays true.
				if (!UnityEngine.Debug.isDebugBuild || !this.forceShowPostTest)
				{
					UserMap.SystemsData systemsData = UserMap.currentUserMapResponse.data.system_planet[system];
					// The check covers subsystems from index 1 to Count-2 and leaves out the first
					// and last; with 5 subsystems it reads 1, 2 and 3. A playable planet with
					// fewer than 3 stars ends both loops. A star string that fails to parse reads
					// as 0 and also ends them.
					for (int j = 1; j < systemsData.subsystem.Count - 1; j++)
					{
						foreach (UserMap.SystemPlanets systemPlanets in systemsData.subsystem[j].planet)
						{
							if (systemPlanets.playable == 1)
							{
								string starText = systemPlanets.star;
								int planetStars = 0;
								int.TryParse(starText, out planetStars);
								UnityEngine.Debug.Log(systemPlanets.name + " - " + systemPlanets.planet_id + ": " + planetStars);
								if (planetStars < 3)
								{
									allPlanetsFullStars = false;
									break;
								}
							}
						}
						if (!allPlanetsFullStars)
						{
							break;
						}
					}
				}
				if (allPlanetsFullStars)
				{
					// The post-test details are passed through SetDetailForPreTest as well; the
					// third argument tells the two tests apart.
					PrePostTest_Manager.SetDetailForPreTest(gradeLabel, UserMap.currentUserMapResponse.data.system_planet[system].name, "post test");
					this.panelPostTest.OpenWindow();
				}
			}
		}
		// The free-grade objects are shown when the grade is not unlocked, and the matching
		// disable list is shown when it is. Null entries are skipped.
		foreach (GameObject gameObject in this.listObjectUserFreeGradeEnable)
		{
			if (gameObject != null)
			{
				gameObject.SetActive(!gradeUnlocked);
			}
		}
		foreach (GameObject gameObject in this.listObjectUserFreeGradeDisable)
		{
			if (gameObject != null)
			{
				gameObject.SetActive(gradeUnlocked);
			}
		}
		// With an energy bar, the energy particle runs only for grades that are not unlocked.
		// Without one, the particle is off, the cost button is hidden and the free play button is
		// shown.
		if (this.hasEnergyBar)
		{
			this.boolEnableParticleUseEnergy = !gradeUnlocked;
		}
		else
		{
			this.boolEnableParticleUseEnergy = false;
			if (this.buttonPlayCostEnergyObject != null)
			{
				this.buttonPlayCostEnergyObject.SetActive(false);
			}
			if (this.buttonPlayFreeEnergyObject != null)
			{
				this.buttonPlayFreeEnergyObject.SetActive(true);
			}
		}
		bool showPlanetSelection = playableCount > 1;
		this.objectGroupPlanetSelection.SetActive(showPlanetSelection);
		// In the planet selection scene, while the profile's GuidedTutorialInt is not 1, the
		// tutorial hand is moved under the play button at offset (0, 20).
		if (SceneManager.GetActiveScene().name == "PlanetSelectionMenuV3.2" && PlayerPrefs.GetInt(GameUtilZap.GetProfileUniqueID() + "GuidedTutorialInt", 0) != 1)
		{
			this.hand.transform.parent = this.button_Play;
			this.hand.transform.localPosition = new Vector2(0f, 20f);
		}
	}

	/// <summary>
	/// Marks the introduction as seen for this session only, then disables the blocking objects,
	/// the planet manager and idling. It shows the panel one frame later. The persistent flag is
	/// written only by CloseIntroductionSlides.
	/// </summary>
	private IEnumerator ViewIntroductionSlides()
	{
		UserInformationWindow.seenIntroduction = true;
		this.PlaySound(this.clipIntroductionPanel);
		GameObject[] array = this.objectsDisableOnSignUp;
		for (int i = 0; i < array.Length; i++)
		{
			array[i].SetActive(false);
		}
		this.planetManager.isDisabled = true;
		this.SystemIdleFalse();
		yield return null;
		this.panelIntroduction.SetActive(true);
		yield break;
	}

	/// <summary>
	/// Reverses ViewIntroductionSlides. It stores seenIntroduction as 1 and saves PlayerPrefs at
	/// once, so the flag persists even if the app quits soon after.
	/// </summary>
	public void CloseIntroductionSlides()
	{
		this.panelIntroduction.SetActive(false);
		GameObject[] array = this.objectsDisableOnSignUp;
		for (int i = 0; i < array.Length; i++)
		{
			array[i].SetActive(true);
		}
		this.planetManager.isDisabled = false;
		PlayerPrefs.SetInt("seenIntroduction", 1);
		PlayerPrefs.Save();
	}

	public void CloseIntroductionSlidesAndSubscribe()
	{
		this.ShowUserFeaturesAlt2();
		this.CloseIntroductionSlides();
	}

	/// <summary>
	/// Requests the quiz list, using the guest URL when isGuest is set. The reply goes to callback
	/// A for the member pass or callback B for the guest pass, so _CheckQuizStatus knows which pass
	/// it is handling. The request is sent one frame after the coroutine starts.
	/// </summary>
	private IEnumerator CheckQuizStatus(bool isGuest)
	{
		string url = GameSetting.DOMAIN_NAME + this.JSONQuizListInfoURL;
		if (isGuest)
		{
			url = GameSetting.DOMAIN_NAME + this.JSONQuizGuestListInfoURL;
		}
		UnityEngine.Debug.Log(url);
		Dictionary<string, string> header = new Dictionary<string, string>();
		header.Add("Content-Type", "application/x-www-form-urlencoded");
		header.Add(GameUtilZap.GetApiHeaderXGameCodeKey(), UserProfileManager.GetCurrentLoggedInGameCode());
		yield return null;
		if (!isGuest)
		{
			WWWProcessorManager.CallAPI(url, header, new Action<WWWProcessor.ResponseStatusType, string>(this.CheckQuizStatusCallbackA), null, 60f);
		}
		else
		{
			WWWProcessorManager.CallAPI(url, header, new Action<WWWProcessor.ResponseStatusType, string>(this.CheckQuizStatusCallbackB), null, 60f);
		}
		yield break;
	}

	private void CheckQuizStatusCallbackA(WWWProcessor.ResponseStatusType statusType, string jsonString)
	{
		base.StartCoroutine(this._CheckQuizStatus(statusType, jsonString, false));
	}

	private void CheckQuizStatusCallbackB(WWWProcessor.ResponseStatusType statusType, string jsonString)
	{
		base.StartCoroutine(this._CheckQuizStatus(statusType, jsonString, true));
	}

	/// <summary>
	/// Processes one quiz-list reply. After a member pass that ends on a fail status, with no
	/// expired quizzes, or after the expired loop, the guest pass is started. The guest pass starts
	/// nothing further, so the chain runs at most twice. A network error ends the chain at once.
	/// </summary>
	private IEnumerator _CheckQuizStatus(WWWProcessor.ResponseStatusType statusType, string jsonString, bool isGuest)
	{
		if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_ERROR)
		{
			yield break;
		}
		// HandleServerCommand receives a callback that clears the flag, and the loop waits frame
		// by frame until that happens. When HandleServerCommand returns true, the loading page is
		// hidden.
		bool isProcessingServerCommand = true;
		if (ServerCommandHandler.Instance.HandleServerCommand(jsonString, delegate
		{
			isProcessingServerCommand = false;
		}))
		{
			this.loadingPage.SetActive(false);
		}
		while (isProcessingServerCommand)
		{
			yield return null;
		}
		this.sQuizInfo = JsonConvert.DeserializeObject<_QuizControl.JsonQuiz>(jsonString);
		if (this.sQuizInfo.status == "fail")
		{
			if (!isGuest)
			{
				base.StartCoroutine(this.CheckQuizStatus(true));
			}
			yield break;
		}
		if (this.sQuizInfo.data.active_quiz != null)
		{
			// Counts the active quizzes ranked "none". Only a positive count turns on the unplayed
			// badges and writes the number into each label; a count of zero leaves them as they
			// were.
			int unplayedCount = 0;
			foreach (_QuizControl.QuizListItem quizListItem in this.sQuizInfo.data.active_quiz)
			{
				if (quizListItem.rank == "none")
				{
					unplayedCount++;
				}
			}
			if (unplayedCount > 0)
			{
				foreach (GameObject gameObject in this.objectQuizButtonUnplayed)
				{
					gameObject.SetActive(true);
				}
				foreach (UILabel uilabel in this.labelQuizButtonUnplayedQuantity)
				{
					uilabel.text = unplayedCount.ToString();
				}
			}
		}
		if (this.sQuizInfo.data.expired_quiz == null)
		{
			if (!isGuest)
			{
				UnityEngine.Debug.Log("No inactive quizzes present in quiz data. Checking guest quiz data now.");
				base.StartCoroutine(this.CheckQuizStatus(true));
			}
			else
			{
				UnityEngine.Debug.Log("No inactive quizzes present in guest quiz data.");
			}
			yield break;
		}
		foreach (_QuizControl.QuizListItem quizListItem in this.sQuizInfo.data.expired_quiz)
		{
			// The shared notification is created once, and its status is emptied before each
			// request. The WaitUntil below therefore passes only after __CheckQuizStatus stores a
			// new reply.
			if (UserInformationWindow.sQuizNotification == null)
			{
				UserInformationWindow.sQuizNotification = new UserInformationWindow.QuizNotification();
			}
			UserInformationWindow.sQuizNotification.status = string.Empty;
			this.currentQuizID = quizListItem.quiz_id.ToString();
			string url = GameSetting.DOMAIN_NAME + this.JSONQuizNotificationURLPrefix + this.currentQuizID + this.JSONQuizNotificationURLSuffix;
			Dictionary<string, string> header = new Dictionary<string, string>();
			header.Add("Content-Type", "application/x-www-form-urlencoded");
			header.Add(GameUtilZap.GetApiHeaderXGameCodeKey(), UserProfileManager.GetCurrentLoggedInGameCode());
			WWWProcessorManager.CallAPI(url, header, new Action<WWWProcessor.ResponseStatusType, string>(this.__CheckQuizStatus), null, 60f);
			// Expired quizzes are handled one at a time. The coroutine waits for each reply, shows
			// the panel if a reward can be claimed, and waits until the panel is hidden before
			// moving to the next quiz.
			yield return new WaitUntil(() => UserInformationWindow.sQuizNotification.status.Length > 0);
			// Only the first reward entry is read. The panel appears only for a success reply
			// whose reward status equals stringQuizNotificationStatusClaimableReward.
			if (UserInformationWindow.sQuizNotification.status == "success" && UserInformationWindow.sQuizNotification.data.reward[0].status == this.stringQuizNotificationStatusClaimableReward)
			{
				this.labelQuizNotificationHeader.text = UserInformationWindow.sQuizNotification.data.reward[0].quiz_title + " " + GameSetting.GetLocalizedString("ENDED");
				this.labelQuizNotificationUserRank.text = GameSetting.GetLocalizedString(UserInformationWindow.sQuizNotification.data.reward[0].position) + " " + GameSetting.GetLocalizedString("RANKED");
				this.intQuizCoinReward = 0;
				// A coin string that fails to parse leaves the reward at 0, which shows the
				// no-reward label.
				int.TryParse(UserInformationWindow.sQuizNotification.data.reward[0].coins, out this.intQuizCoinReward);
				if (this.intQuizCoinReward > 0)
				{
					this.labelQuizNotificationRewardValue.gameObject.SetActive(true);
					this.labelQuizNotificationRewardValue.text = this.intQuizCoinReward.ToString();
					this.labelQuizNotificationNoReward.gameObject.SetActive(false);
				}
				else
				{
					this.labelQuizNotificationRewardValue.gameObject.SetActive(false);
					this.labelQuizNotificationNoReward.gameObject.SetActive(true);
				}
				this.labelQuizNotificationMathlingSpeech.text = string.Empty;
				bool showConfetti = false;
				// First, Second and Third each get their own praise line plus confetti. Any other
				// position gets "Good try!" without confetti.
				switch (UserInformationWindow.sQuizNotification.data.reward[0].position)
				{
				case "First":
					this.labelQuizNotificationMathlingSpeech.text = GameSetting.GetLocalizedString("Perfect!");
					showConfetti = true;
					break;
				case "Second":
					this.labelQuizNotificationMathlingSpeech.text = GameSetting.GetLocalizedString("Excellent!");
					showConfetti = true;
					break;
				case "Third":
					this.labelQuizNotificationMathlingSpeech.text = GameSetting.GetLocalizedString("Nice!");
					showConfetti = true;
					break;
				default:
					this.labelQuizNotificationMathlingSpeech.text = GameSetting.GetLocalizedString("Good try!");
					break;
				}
				if (showConfetti)
				{
					foreach (ParticleSystem particleSystem in this.listQuizNotificationParticle)
					{
						particleSystem.Play();
					}
				}
				yield return null;
				this.tweenScaleQuizNotification.gameObject.SetActive(true);
				this.tweenScaleQuizNotification.PlayForward();
				yield return null;
				// The wait lasts while the panel is active and ends when CloseQuizNotification
				// turns it off.
				yield return new WaitWhile(() => this.tweenScaleQuizNotification.gameObject.activeInHierarchy);
			}
		}
		if (!isGuest)
		{
			UnityEngine.Debug.Log("Checking guest quiz data now.");
			base.StartCoroutine(this.CheckQuizStatus(true));
		}
		yield break;
	}

	/// <summary>
	/// Stores the reply in the shared notification. Each of the three failure types stores a
	/// minimal fail object, which gives status a non-empty value so the waiting coroutine moves on.
	/// </summary>
	private void __CheckQuizStatus(WWWProcessor.ResponseStatusType statusType, string jsonString)
	{
		if (statusType == WWWProcessor.ResponseStatusType.SUCCESS)
		{
			UserInformationWindow.sQuizNotification = JsonConvert.DeserializeObject<UserInformationWindow.QuizNotification>(jsonString);
			return;
		}
		if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_ERROR)
		{
			UserInformationWindow.sQuizNotification = JsonConvert.DeserializeObject<UserInformationWindow.QuizNotification>("{\"status\":\"fail\"}");
			return;
		}
		if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_OFFLINE)
		{
			UserInformationWindow.sQuizNotification = JsonConvert.DeserializeObject<UserInformationWindow.QuizNotification>("{\"status\":\"fail\"}");
			return;
		}
		if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_TIME_OUT)
		{
			UserInformationWindow.sQuizNotification = JsonConvert.DeserializeObject<UserInformationWindow.QuizNotification>("{\"status\":\"fail\"}");
		}
	}

	/// <summary>
	/// Stops the confetti and hides and rewinds the panel, which also ends the WaitWhile in
	/// _CheckQuizStatus. The reward particle plays before any server reply. The claim request then
	/// goes out for currentQuizID, the quiz whose panel was shown last.
	/// </summary>
	public void CloseQuizNotification()
	{
		foreach (ParticleSystem particleSystem in this.listQuizNotificationParticle)
		{
			particleSystem.Stop();
		}
		this.tweenScaleQuizNotification.gameObject.SetActive(false);
		this.tweenScaleQuizNotification.ResetToBeginning();
		this.particleQuizRewardGain.Play();
		string url = GameSetting.DOMAIN_NAME + this.JSONQuizNotificationURLPrefix + this.currentQuizID + this.JSONQuizNotificationClaimURLSuffix;
		Dictionary<string, string> header = new Dictionary<string, string>();
		header.Add("Content-Type", "application/x-www-form-urlencoded");
		header.Add(GameUtilZap.GetApiHeaderXGameCodeKey(), UserProfileManager.GetCurrentLoggedInGameCode());
		WWWProcessorManager.CallAPI(url, header, new Action<WWWProcessor.ResponseStatusType, string>(this._CloseQuizNotification), null, 60f);
	}

	/// <summary>
	/// On success, the coin label counts up from its current parsed value by intQuizCoinReward; for
	/// example, 120 shown plus a reward of 30 counts to 150. Errors and offline failures show a
	/// fixed connection message, while a time-out shows the reply text itself, in both a message
	/// box and DisplayMessage.
	/// </summary>
	private void _CloseQuizNotification(WWWProcessor.ResponseStatusType statusType, string jsonString)
	{
		if (statusType == WWWProcessor.ResponseStatusType.SUCCESS)
		{
			int coinEnd = this.intQuizCoinReward + int.Parse(this.labelUserInfo4.text);
			base.StartCoroutine(this.CoinIncreaseEffect(int.Parse(this.labelUserInfo4.text), coinEnd));
			return;
		}
		if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_ERROR)
		{
			ZapRalbeMexUtility.ShowGameMessageBox("ERROR", "Failed To Connect To Server. Make Sure You're Connected To The Internet.", true, null);
			this.DisplayMessage("Failed To Connect To Server. Make Sure You're Connected To The Internet.", "ERROR");
			return;
		}
		if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_OFFLINE)
		{
			ZapRalbeMexUtility.ShowGameMessageBox("ERROR", "Failed To Connect To Server. Make Sure You're Connected To The Internet.", true, null);
			this.DisplayMessage("Failed To Connect To Server. Make Sure You're Connected To The Internet.", "ERROR");
			return;
		}
		if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_TIME_OUT)
		{
			ZapRalbeMexUtility.ShowGameMessageBox("ERROR", jsonString, true, null);
			this.DisplayMessage(jsonString, "ERROR");
		}
	}

	/// <summary>
	/// A coroutine form of the claim that sends its own request to the given url. After the request
	/// yields, it polls for up to 10 seconds of game time. A request that is not done or reports an
	/// error is only logged.
	/// </summary>
	public IEnumerator cCloseQuizNotification(string url)
	{
		UnityEngine.Debug.Log(url);
		Dictionary<string, string> header = new Dictionary<string, string>();
		header.Add("Content-Type", "application/x-www-form-urlencoded");
		header.Add(GameUtilZap.GetApiHeaderXGameCodeKey(), UserProfileManager.GetCurrentLoggedInGameCode());
		WWW www = new WWW(url, null, header);
		yield return www;
		float _processStartedTime = Time.time;
		while (!www.isDone && Time.time - _processStartedTime < 10f)
		{
			yield return null;
		}
		if (www.isDone && www.error == null)
		{
			int coinEnd = this.intQuizCoinReward + int.Parse(this.labelUserInfo4.text);
			base.StartCoroutine(this.CoinIncreaseEffect(int.Parse(this.labelUserInfo4.text), coinEnd));
		}
		else
		{
			UnityEngine.Debug.Log("ERROR: Could not claim reward. " + www.error);
		}
		yield break;
	}

	/// <summary>
	/// Plays the coin bounce, then waits quizRewardGainIncreaseDelay frames' worth of time at 60
	/// frames per second. It then counts up over quizRewardGainIncreaseDuration frames' worth. With
	/// a delay of 30 the wait lasts about half a second.
	/// </summary>
	public IEnumerator CoinIncreaseEffect(int coinStart, int coinEnd)
	{
		this.tweenScaleSpriteCoin.ResetToBeginning();
		this.tweenScaleSpriteCoin.PlayForward();
		int coinDifference = coinEnd - coinStart;
		yield return null;
		float f = 0f;
		while (f < 1f)
		{
			yield return null;
			// A setting of 0 makes the step infinite, so that phase ends after a single frame.
			f += Time.deltaTime * 60f / (float)this.quizRewardGainIncreaseDelay;
		}
		f = 0f;
		while (f < 1f)
		{
			// The value is floored while counting, and the label is then set to coinEnd exactly,
			// so it finishes on the target.
			this.labelUserInfo4.text = Mathf.FloorToInt((float)coinStart + (float)coinDifference * f).ToString("0");
			yield return null;
			f += Time.deltaTime * 60f / (float)this.quizRewardGainIncreaseDuration;
		}
		this.labelUserInfo4.text = coinEnd.ToString();
		yield break;
	}

	/// <summary>
	/// A signed_up value of 0 means not signed up: the form's cancel button becomes SKIP and the
	/// upgrade info is shown. Any other value does nothing.
	/// </summary>
	public void CheckIfUserHasRegistered()
	{
		if (UserMap.currentUserMapResponse.data.profile.signed_up == 0)
		{
			this.submissionFormSignUp.SetCancelButtonLabel("SKIP");
			this.ShowUpgradeInfo();
		}
	}

	/// <summary>
	/// Clears all four inputs and all three checkboxes. It then sets the static displaySignUpPanel,
	/// which makes SubsystemSelected ignore choices, and connects the form's close and submit
	/// callbacks. Finally it blocks the map the same way the introduction does.
	/// </summary>
	public void ShowSignUpPanel()
	{
		UIInput nameInput = this.labelSignUpName;
		string emptyValue;
		this.labelSignUpPassword2.value = (emptyValue = string.Empty);
		this.labelSignUpPassword1.value = emptyValue;
		this.labelSignUpEmail.value = emptyValue;
		nameInput.value = emptyValue;
		this.panelSignUpCheckbox[0].gameObject.SetActive(false);
		this.panelSignUpCheckbox[1].gameObject.SetActive(false);
		this.panelSignUpCheckbox[2].gameObject.SetActive(false);
		UserInformationWindow.displaySignUpPanel = true;
		this.signUpFormRef.onCloseCallback = new Action(this.OnSignUpFormClosed);
		this.signUpFormRef.onSubmissionCompleteCallback = new Action<bool, SubmissionForm.JsonResponse_SubmissionForm>(this.OnSignUpFormSubmissionComplete);
		this.signUpFormRef.Show(SignUpForm.ActionTypes.NORMAL);
		this.PlaySound(this.clipShowSignUpPanel);
		GameObject[] array = this.objectsDisableOnSignUp;
		for (int i = 0; i < array.Length; i++)
		{
			array[i].SetActive(false);
		}
		this.planetManager.isDisabled = true;
		this.SystemIdleFalse();
	}

	/// <summary>
	/// Undoes the blocking done by ShowSignUpPanel and turns idling back on. The error clip serves
	/// as its close sound.
	/// </summary>
	public void HideSignUpPanel()
	{
		UserInformationWindow.displaySignUpPanel = false;
		this.PlaySound(this.clipError);
		GameObject[] array = this.objectsDisableOnSignUp;
		for (int i = 0; i < array.Length; i++)
		{
			array[i].SetActive(true);
		}
		this.planetManager.isDisabled = false;
		this.SystemIdleTrue();
	}

	/// <summary>
	/// Items 0 and 1 work as a radio pair: tapping one shows and replays its tick and hides the
	/// other, even when it was already ticked. A negative item hides both. Item 2 toggles on its
	/// own and animates only when it turns on. Items above 2 only play the sound.
	/// </summary>
	private void TappedSignUpCheckbox(int item)
	{
		this.PlaySound(this.clipTappedCheckbox);
		if (item < 2)
		{
			int i = 0;
			while (i < 2)
			{
				if (item == i)
				{
					this.panelSignUpCheckbox[i].gameObject.SetActive(true);
					this.panelSignUpCheckbox[i].ResetToBeginning();
					this.panelSignUpCheckbox[i].PlayForward();
				}
				else
				{
					this.panelSignUpCheckbox[i].gameObject.SetActive(false);
				}
				i++;
			}
			return;
		}
		if (item == 2)
		{
			this.panelSignUpCheckbox[item].gameObject.SetActive(!this.panelSignUpCheckbox[item].gameObject.activeSelf);
			if (this.panelSignUpCheckbox[item].gameObject.activeSelf)
			{
				this.panelSignUpCheckbox[item].ResetToBeginning();
				this.panelSignUpCheckbox[item].PlayForward();
			}
		}
	}

	public void TappedSignUpCheckbox0()
	{
		this.TappedSignUpCheckbox(0);
	}

	public void TappedSignUpCheckbox1()
	{
		this.TappedSignUpCheckbox(1);
	}

	public void TappedSignUpCheckbox2()
	{
		this.TappedSignUpCheckbox(2);
	}

	public void TappedInputField()
	{
		this.PlaySound(this.clipTappedInputField);
	}

	/// <summary>
	/// The checks stop at the first failure, in this order: any empty field or no role ticked, a
	/// password under 6 characters, mismatched passwords, then the adult checkbox. For example,
	/// filled fields, "abc123" entered twice, teacher ticked and the adult box ticked pass every
	/// check.
	/// </summary>
	public void TappedSignUpSubmitForm()
	{
		if (this.labelSignUpName.value == string.Empty || this.labelSignUpEmail.value == string.Empty || this.labelSignUpPassword1.value == string.Empty || this.labelSignUpPassword2.value == string.Empty || (!this.panelSignUpCheckbox[0].gameObject.activeSelf && !this.panelSignUpCheckbox[1].gameObject.activeSelf))
		{
			ZapRalbeMexUtility.ShowGameMessageBox("ERROR", "Please Fill In All The Fields.", true, null);
			return;
		}
		if (this.labelSignUpPassword1.GetComponent<UIInput>().value.Length < 6)
		{
			ZapRalbeMexUtility.ShowGameMessageBox("ERROR", "You Need At Least 6 Characters For Your Password.", true, null);
			return;
		}
		if (this.labelSignUpPassword1.GetComponent<UIInput>().value != this.labelSignUpPassword2.GetComponent<UIInput>().value)
		{
			ZapRalbeMexUtility.ShowGameMessageBox("ERROR", "Password and Confirm Password Do Not Match.", true, null);
			return;
		}
		if (!this.panelSignUpCheckbox[2].gameObject.activeSelf)
		{
			ZapRalbeMexUtility.ShowGameMessageBox("ERROR", "Please Inform An Adult To Sign You Up.", true, null);
			return;
		}
		this.panelWait.SetActive(true);
		Dictionary<string, string> postData = new Dictionary<string, string>();
		postData.Add("email", this.labelSignUpEmail.value);
		postData.Add("name", this.labelSignUpName.value);
		postData.Add("password", this.labelSignUpPassword1.value);
		// device and register_from follow the runtime platform, and each editor counts as its
		// desktop platform.
		switch (Application.platform)
		{
		case RuntimePlatform.WindowsPlayer:
		case RuntimePlatform.WindowsEditor:
			postData.Add("device", "windows");
			postData.Add("register_from", "desktop");
			break;
		case RuntimePlatform.OSXEditor:
		case RuntimePlatform.OSXPlayer:
			postData.Add("device", "mac_os");
			postData.Add("register_from", "desktop");
			break;
		case RuntimePlatform.Android:
			postData.Add("device", "android");
			postData.Add("register_from", "app");
			break;
		case RuntimePlatform.IPhonePlayer:
			postData.Add("device", "ios");
			postData.Add("register_from", "app");
			break;
		default:
			postData.Add("device", "others");
			postData.Add("register_from", "others");
			break;
		}
		// The first check guarantees that one of the pair is ticked. If both were active, parent
		// would take precedence.
		if (this.panelSignUpCheckbox[0].gameObject.activeSelf)
		{
			UnityEngine.Debug.Log("User is parent.");
			postData.Add("role", "parent");
		}
		else if (this.panelSignUpCheckbox[1].gameObject.activeSelf)
		{
			UnityEngine.Debug.Log("User is teacher.");
			postData.Add("role", "teacher");
		}
		else
		{
			UnityEngine.Debug.LogError("ERROR: Unable to determine if user is parent or teacher.");
			postData.Add("role", "unknown");
		}
		Dictionary<string, string> headers = new Dictionary<string, string>();
		// The form fields go as post data with a method-override header of POST, and the reply is
		// passed to _SignUpFormGetID.
		headers.Add("X-HTTP-Method-Override", "POST");
		headers.Add("Content-Type", "application/x-www-form-urlencoded");
		headers.Add(GameUtilZap.GetApiHeaderXGameCodeKey(), UserProfileManager.GetCurrentLoggedInGameCode());
		WWWProcessorManager.CallAPI(GameSetting.DOMAIN_NAME + "game/sign-up", postData, headers, new Action<WWWProcessor.ResponseStatusType, string>(this._SignUpFormGetID), null, 60f);
	}

	/// <summary>
	/// Whatever the status, this shows the same fixed error message box and does nothing else with
	/// the reply.
	/// </summary>
	private void _SignUpFormGetID(WWWProcessor.ResponseStatusType statusType, string jsonString)
	{
		ZapRalbeMexUtility.ShowGameMessageBox("ERROR", "This is obsolete! Don't bother!", true, null);
	}
}
