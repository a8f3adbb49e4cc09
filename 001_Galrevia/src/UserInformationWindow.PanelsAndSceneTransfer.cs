/*
 * Handles the window's popups, a class-code request, purchase and restore results, and the moves
 * to other scenes. Popups are shown and hidden together with SystemIdleFalse and SystemIdleTrue.
 * Every exit here that goes through _LoadScene first calls
 * InterruptCheckingForLatestPremiumContent. Most exits also call SaveLastNavigationInfo, which
 * writes the menu position, stars and grade to PlayerPrefs under keys prefixed with the profile's
 * unique ID. The play path is a coroutine that may spend energy and wait for an effect before it
 * hands the chosen planet scene to the premium content downloader. Two other coroutines slide the
 * current-grade panel across the screen and pulse the star art frame by frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DictString = System.Collections.Generic.Dictionary<string, string>;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;

public partial class UserInformationWindow : MonoBehaviour
{
	public void HideUpgradeInfo()
	{
		PlaySound(clipError);
		displayUpgradeInfo = false;

		// A profile whose paid field is 1 is led on to the sign-up close confirmation instead of
		// going straight back to idle.
		if (UserMap.currentUserMapResponse.data.profile.paid == 1)
			ShowSignUpCloseConfirmPanel();
		else
			SystemIdleTrue();
	}

	public void ShowRateGame()
	{
		// The rate prompt is held back while the reward intro is showing, but the counter is still
		// reset and the idle state is still cleared.
		if (!displayRewardIntro) displayRateGame = true;

		gamesPlayedConsecutively = 0;
		SystemIdleFalse();
	}

	public void HideRateGame()
	{
		displayRateGame = false;
		SystemIdleTrue();
	}

	/// <summary>
	/// This method and the next write the same key and differ only in the stored value. Each saves
	/// at once so the choice is kept even if the app quits.
	/// </summary>
	public void RateGameNotification0()
	{
		PlayerPrefs.SetInt("rateGameNotification", 0);
		PlayerPrefs.Save();
	}

	public void RateGameNotification1()
	{
		PlayerPrefs.SetInt("rateGameNotification", 1);
		PlayerPrefs.Save();
	}

	public void RateGameGoToPage()
	{
		// Only iOS and Android open a store page; any other platform just logs an error.
		switch (Application.platform)
		{
			case RuntimePlatform.IPhonePlayer:
				Application.OpenURL("https://itunes.apple.com/app/id0000000000");
				break;
			case RuntimePlatform.Android:
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.app");
				break;
			default:
				Debug.LogError("ERROR: No page defined with the current platform. Platform: " + Application.platform.ToString());
				break;
		}
	}

	public void ShowRewardIntro()
	{
		displayRewardIntro = true;
		panelRewardIntro.SetActive(true);
		SystemIdleFalse();
	}

	public void HideRewardIntro()
	{
		displayRewardIntro = false;
		SystemIdleTrue();
	}

	public void ShowQuiz()
	{
		DisplayMessage("This feature is in the works. Watch this space!",
			"Quiz in the Making");
	}

	public void ClassQuizSubmit()
	{
		// Spaces are stripped, and the result is written back to the field, before the length
		// check. A code made only of spaces therefore counts as empty.
		inputClassCode.value = inputClassCode.value.Replace (" ",string.Empty);

		if (inputClassCode.value.Length == 0) 
		{            
			DisplayMessage("Please put in your class code to continue.",
				"ATTENTION");
			return;
		}

		StartCoroutine(_ClassQuizSubmit());
	}
		
	IEnumerator _ClassQuizSubmit()
	{
		// The wait panel stays up until __ClassQuizSubmit hides it at its end, whatever the
		// response status.
		panelWait.SetActive(true);
		string stringClassCode = inputClassCode.value;
		string url = GameSetting.DOMAIN_NAME_NO_VERSION + "link-my-profile";

		var headers = new DictString();
		headers.Add ("Content-Type", "application/x-www-form-urlencoded");
		headers.Add ("X-username", GameUtilZap.GetProfileUniqueID());

		var form = new Dictionary<string, string>();
		form.Add ("class_code", stringClassCode);

		// The one-frame yield lets the wait panel become active before the request is issued.
		yield return null;

		WWWProcessorManager.CallAPI (url, form, headers, __ClassQuizSubmit, null, 60f);
	}

	void __ClassQuizSubmit(WWWProcessor.ResponseStatusType statusType, string jsonString)
	{		
		// Error responses are parsed as well, because their body carries the same status and
		// message fields.
		if (statusType == WWWProcessor.ResponseStatusType.SUCCESS ||
			statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_ERROR)	
		{
			ClassCodeFeedback result = JsonConvert.DeserializeObject<ClassCodeFeedback>(jsonString);

			// Status is compared case-insensitively. "success" closes the class-code panel, and
			// "fail" with the message "invalid class code" gets friendlier wording. Any other
			// status is shown using its upper-cased text as the title.
			if (result.status.ToLower () == "success") {
				DisplayMessage("You've successfully joined the class",
					              "SUCCESS");
				panelClassCode.CloseWindow ();
			}
			else 
			if (result.status.ToLower () == "fail") 
			{
				if (result.message.ToLower () == "invalid class code")
					DisplayMessage ("Please put in a valid class code to continue.",
						            "ATTENTION");
				else DisplayMessage (result.message, "ERROR");
			}
			else
				DisplayMessage (result.message, result.status.ToUpper());
		}
		else
		if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_TIME_OUT) 
			DisplayMessage("Server Timeout",
			              "ERROR");
		else
		if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_OFFLINE) 
			DisplayMessage("Failed To Connect To Server. Make Sure You're Connected To The Internet.",
			              "ERROR");

		panelWait.SetActive(false);
	}

	public void ButtonTappedPurchaseSubscription()
	{
		// Amazon builds open a URL instead of buying in-app. Elsewhere the tap does nothing if no
		// purchase object is assigned.
		if (isAmazonBuild)
			Application.OpenURL (uniformResourceLocatorButtonSubscriptionPurchase);
		else
		if (objectPurchaseSubscription != null) {
			objectPurchaseSubscription.ClickToPurchaseProfileSubscriptionForOneYear();
		}
	}

	public void OnPurchaseComplete(bool success, string resultMessage)
	{
		Debug.Log ("OnPurchaseComplete(" + success + ")");

		// Only failure leads to a message here; a successful purchase produces no UI from this
		// method.
		if (!success)
		{
			ShowPurchaseErrorMessageBox(resultMessage);
		}
	}

	public void OnRestoreComplete(List<PurchaseSubscription.RestoredTransactionData> restoredTransactionDataList)
	{
		Debug.Log ("OnRestoreComplete(" + restoredTransactionDataList.Count + ")");

		// A non-empty restore keeps the last user type and reloads the active scene. An empty list
		// shows the purchase error with an empty message.
		if (restoredTransactionDataList.Count > 0)
		{
			SaveLastNavigationInfo(true);

			Singleton<AssetBundleDownloaderV2>.Instance.InterruptCheckingForLatestPremiumContent();
			StartCoroutine(_LoadScene(SceneManager.GetActiveScene().name));
		}
		else
			ShowPurchaseErrorMessageBox(string.Empty);
	}

	public void ClickToSceneTransferButtonBack()
	{
		SceneTransferButtonBack();
	}

	public void SceneTransferButtonBack()
	{
		// The flag stops repeated taps from starting several loads. This file sets it but never
		// clears it.
		if (isPressedBack) return;

		SceneTransition.lastScene = "PlanetSelectionMenuV3.1";
		isPressedBack = true;

		// Both values are set to -1 here, while the play path sets them to the chosen star and the
		// current coin total.
		lastDifficulty = -1;
		previousTotalCoins = -1;
		SaveLastNavigationInfo();

		Singleton<AssetBundleDownloaderV2>.Instance.InterruptCheckingForLatestPremiumContent();
		Singleton<TotalPlayTimeCounter>.Instance.StopTimer();
		StartCoroutine(_LoadScene("#newlogin"));
	}

	public void SceneTransferButtonPlay()
	{
		// Navigation info is saved before the coroutine runs its checks, so it is written even
		// when the play attempt is later aborted.
		SaveLastNavigationInfo();
		StartCoroutine("cSceneTransferButtonPlay");
	}

	IEnumerator cSceneTransferButtonPlay()
	{
		if (displaySignUpPanel || displayTableOfContents) yield break;
		// For example, a selectedPlanetStar of "2" allows currentStar up to 3, while 4 aborts.
		// int.Parse throws if the string is not an integer.
		if (planetManager.currentStar > int.Parse(planetManager.selectedPlanetStar) + 1) yield break; //if the current star selected(while swiping) is higher than the avaiable star, do not proceed with loading the level

		if (boolEnableParticleUseEnergy)
		{
			// If no energy is spent, the warning window opens and nothing loads. Otherwise the
			// effect plays for 2.5 seconds before the scene is looked up.
			bool energyUse = mEnergyGate.UseEnergy();
			if (!energyUse)
			{
				PlaySound(clipSwitchSubsystem);
				NoEnergyWarningWindowOpen();
				yield break;
			}
			PlaySound(clipSwitchSubsystem);
			objectGroupUseEnergy.SetActive(true);
			particleUseEnergy.Play();
			yield return new WaitForSeconds(2.5f);
		}
		else PlaySound(clipSwitchSubsystem);

		string sceneName = string.Empty;

		// The search does not stop at the first match, so if several planets share the touched ID
		// the last one wins. When nothing matches, the name stays empty and an error is logged.
		foreach (var item in planetList)
		{
			foreach (var p in item.listPlanetData)
			{
				if (PlanetDisplayAndSelect.planetTouchedID == p.planetID)
					sceneName = p.planetSceneName;
			}
		}

		if (sceneName != string.Empty) 
		{
			// The no-load flag only takes effect in debug builds. In release builds the scene
			// always loads.
			if (playButtonDoesNotLoadScene && Debug.isDebugBuild)
			{
				Debug.Log("Planet ID: " + PlanetDisplayAndSelect.planetTouchedID + " | Selected Difficulty: " + planetManager.currentStar);
				Debug.Log("Scene name: " + sceneName);
			}
			else
			{
				//Play button works(loads a scene)
				audioSourceBGM.Stop();
				loadingPage.SetActive(true);
				DataManager.SetFromSceneInDailyMission("PlanetSelectionMenuV3.1");

				// These two keys are not followed by an explicit Save call here.
				PlayerPrefs.SetString("playerSelectedDiff", planetManager.currentStar.ToString()); //store the difficulty string
				PlayerPrefs.SetInt("flashNewStar", 1); //flashes new star when player comes back. This uses the playerSelectedDiff string as a reference.

				lastDifficulty = planetManager.currentStar;
				++gamesPlayedConsecutively;

				// The coin total is parsed with int.Parse, which throws on a non-integer string
				// before the scene load starts.
				previousTotalCoins = int.Parse(UserMap.currentUserMapResponse.data.profile.coin);

				Debug.Log("Loading scene: " + sceneName);

				EventTrack("Load game scene: " + sceneName + " (Difficulty " + planetManager.currentStar + ")");
				Singleton<AssetBundleDownloaderV2>.Instance.LoadSceneFromPremiumContent(
					 GetCurrentSelectedGrade(),
					 sceneName,
					 loadingPage,
					 false);
			}
		}
		else
		{
			Debug.LogError ("ERROR: No scene name returned. Planet ID: " + PlanetDisplayAndSelect.planetTouchedID);
		}
	}

	public void SceneTransferButtonMultiplayer()
	{
		//remember that user has entered multiplayer mode so that the game will ask them if they want to rejoin their multiplayer lobby room after logging back in
		PlayerPrefs.SetInt(GameUtilZap.GetProfileUniqueID() + "_entered_multiplayer", 1);
		PlayerPrefs.Save();

		Singleton<AssetBundleDownloaderV2>.Instance.InterruptCheckingForLatestPremiumContent();
		StartCoroutine(_LoadScene("ZapZapMulti_MainMenu"));
	}

	public void NoEnergyWarningWindowOpen()
	{
		// When playerUserType is 1, no warning is shown at all.
		if (playerUserType == 1) return; 

		EnergyGate.mEnergyGate.ApplyFirebaseValues();
		windowEnergyGateNoEnergyWarning.OpenWindow();
	}

	public void NoEnergyWarningWindowClose()
	{
		windowEnergyGateNoEnergyWarning.CloseWindow();
	}

	void SaveLastNavigationInfo(bool rememberLastUserType = false)
	{
		//having this condition makes it so that the latest playerUserType isn't remembered
		//this is done so that OnSceneLoaded knows that the current user is a new player
		//example: User goes from non premium to premium but doesn't go back to the planet map scene.
		//previously, planet map remembered the locked lessons for non premium users even if the user is now premium.
		//assigning playerUserTypeLast to -1 fixes this.
		if (!rememberLastUserType) playerUserTypeLast = -1;

		// Every key is prefixed with the profile's unique ID, so different profiles on one device
		// keep separate values. The scroll position is stored as the panel's local x.
		PlayerPrefs.SetInt(GameUtilZap.GetProfileUniqueID() + "_currentStars", UserMap.currentUserMapResponse.data.profile.total_best_stars);
		PlayerPrefs.SetInt(GameUtilZap.GetProfileUniqueID() + "_planetMenuLastSystem", currentSystem);
		PlayerPrefs.SetInt(GameUtilZap.GetProfileUniqueID() + "_planetMenuLastSubsystem", currentSubsystem);
		PlayerPrefs.SetInt(GameUtilZap.GetProfileUniqueID() + "_planetMenuLastPlanet", PlanetDisplayAndSelect.currentSelectedPlanetID);
		PlayerPrefs.SetFloat(GameUtilZap.GetProfileUniqueID() + "_scrollBarLastPosition", systemBoxScrollViewPanel.transform.localPosition.x);
		PlayerPrefs.SetInt(GameUtilZap.GetProfileUniqueID() + "_displayGrade", displayGrade);
		PlayerPrefs.Save();
	}

	public void TogglePanelGameExit()
	{
		// Each call flips the panel's current active state.
		panelGameExit.gameObject.SetActive(!panelGameExit.gameObject.activeSelf);
	}

	/// <summary>
	/// Works in three phases. First the panel slides right from its initial position until x passes
	/// 0, then snaps to exactly 0. Next it waits while both selection numbers are -1. Finally it
	/// slides on until x passes the mirror of its start; from an initial x of -500 it leaves at x
	/// &gt; 500.
	/// </summary>
	IEnumerator DisplayPanelCurrentGrade()
	{
		panelCurrentGradeIsActive = true;
		//move towards the right
		panelCurrentGrade.transform.localPosition = panelCurrentGradeInitialPosition;
		yield return null;
		while (true)
		{
			panelCurrentGrade.transform.localPosition += Vector3.right * panelCurrentGradeMoveSpeed * Time.deltaTime;
			if (panelCurrentGrade.transform.localPosition.x > 0.0f) break;
			yield return null;
		}

		//reset the panel's position to 0 and wait until the player stops scrolling the system box scroll view
		Vector3 tempPos = panelCurrentGradeInitialPosition;
		tempPos.x = 0.0f;
		panelCurrentGrade.transform.localPosition = tempPos;
		int lastGrade = displayGrade;
		while (selectedSystemNumber == -1 && selectedSubsystemNumber == -1) //this is set to -1 when the player scrolls
		{
			// A grade change triggers one full grow-and-shrink pulse. Changes made during the
			// pulse are merged, because lastGrade is only updated after the pulse ends.
			if (lastGrade != displayGrade)
			{
				//scale the panel
				for (float f = 1.0f; f < spriteGradeArtScaleMaximum; f += Time.deltaTime * spriteGradeArtScaleChangeRate) 
				{
					spriteGradeArt.transform.localScale = Vector3.one * f;
					yield return null;
				}
				spriteGradeArt.transform.localScale = Vector3.one * spriteGradeArtScaleMaximum;

				yield return null;
				for (float f = spriteGradeArtScaleMaximum; f > 1.0f; f -= Time.deltaTime * spriteGradeArtScaleChangeRate) 
				{
					spriteGradeArt.transform.localScale = Vector3.one * f; 
					yield return null;
				}
				spriteGradeArt.transform.localScale = Vector3.one;

				lastGrade = displayGrade;
			}
			yield return null;
		}

		//keep moving towards the right until the panel leaves the view
		while (true)
		{
			panelCurrentGrade.transform.localPosition += Vector3.right * panelCurrentGradeMoveSpeed * Time.deltaTime;
			if (panelCurrentGrade.transform.localPosition.x > -panelCurrentGradeInitialPosition.x) break;
			yield return null;
		}
		yield return null;

		panelCurrentGradeIsActive = false;
	}

	IEnumerator AnimationStarObtained()
	{
		// The animation waits one frame plus the configured delay, then shows the effect objects,
		// plays the sound and starts the rotation tween. It grows the star to its maximum, holds,
		// and shrinks it back. The assignments after each loop snap to exact scales.
		yield return null;
		yield return new WaitForSeconds(timeBeforeAnimationStarObtain);

		foreach (GameObject item in objectAnimationStarObtain) item.SetActive(true);
		PlaySound(clipExplosionStarGet);
		yield return new WaitForSeconds(objectExpandingStarScaleChangeDelay1);
		objectExpandingStar.GetComponent<TweenRotation>().enabled = true;
		objectExpandingStar.GetComponent<TweenRotation>().PlayForward();
		for (float f = 1.0f; f < objectExpandingStarScaleMaximumValue; f += Time.deltaTime * objectExpandingStarScaleChangeRate)
		{
			objectExpandingStar.transform.localScale = Vector3.one * f;
			yield return null;
		}
		objectExpandingStar.transform.localScale = Vector3.one * objectExpandingStarScaleMaximumValue;

		yield return new WaitForSeconds(objectExpandingStarScaleChangeDelay2);
		for (float f = objectExpandingStarScaleMaximumValue; f > 1.0f; f -= Time.deltaTime * objectExpandingStarScaleChangeRate)
		{
			objectExpandingStar.transform.localScale = Vector3.one * f;
			yield return null;
		}
		objectExpandingStar.transform.localScale = Vector3.one;
	}

	public void BeginPreTest()
	{
		// The value 1 is kept only in memory. EndPreTest later stores 2 in PlayerPrefs under a key
		// that includes currentSystem.
		intPreTestOpened = 1;
		boolPreTestOpen = true;
		SaveLastNavigationInfo(true);

		Singleton<AssetBundleDownloaderV2>.Instance.InterruptCheckingForLatestPremiumContent();
		StartCoroutine(_LoadScene("PrePostTest_v1"));
	}

	public void EndPreTest()
	{
		intPreTestOpened = 2;
		boolPreTestOpen = false;

		// The key combines the profile ID with currentSystem, so each system keeps its own test
		// state.
		PlayerPrefs.SetInt(GameUtilZap.GetProfileUniqueID() + "_intPreTestOpened_" + currentSystem, intPreTestOpened);
		PlayerPrefs.Save();
	}

	public void BeginPostTest()
	{
		// This mirrors BeginPreTest, but for the post-test flags; EndPostTest stores its state per
		// system in the same way.
		intPostTestOpened = 1;
		boolPostTestOpen = true;
		SaveLastNavigationInfo(true);

		Singleton<AssetBundleDownloaderV2>.Instance.InterruptCheckingForLatestPremiumContent();
		StartCoroutine(_LoadScene("PrePostTest_v1"));
	}

	public void EndPostTest()
	{
		intPostTestOpened = 2;
		boolPostTestOpen = false;

		PlayerPrefs.SetInt(GameUtilZap.GetProfileUniqueID() + "_intPostTestOpened_" + currentSystem, intPostTestOpened);
		PlayerPrefs.Save();
	}

	private void EventTrack(string x)
	{
		// The same event string is sent to both loggers.
		Singleton<FacebookManager>.Instance.LogEvent(x);
		Singleton<FirebaseManager>.Instance.LogEvent(x);
	}
}
