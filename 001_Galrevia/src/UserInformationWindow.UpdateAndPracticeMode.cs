/*
 * Drives the user map window each frame and handles its practice-mode connection actions. Update
 * routes the back key to the topmost open panel. It also moves each panel's scale toward shown or
 * hidden from its display flag and pages the table of contents with wraparound. It grows or
 * shrinks the planets, tints subsystem art, and shows the idle finger hint. Reconnecting in
 * practice mode tries up to three endpoints in turn through one callback, keeping the step count
 * in reconnectingToInternetInPracticeModeAttemptNumber. _LoadScene either plays the Hub exit
 * tweens before running the Hub transition, or hands any other scene to SceneTransition.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Firebase.RemoteConfig;
using I2.Loc;
using TMPro;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class UserInformationWindow : MonoBehaviour {
	
	/// <summary>
	/// Every frame: update the logic
	/// </summary>
	private void Update () {

		// The back key does nothing while the asset bundle downloader has disabled it; the guards
		// below also swallow the press while any blocking panel is open.
		if (Input.GetKeyDown(KeyCode.Escape) && !AssetBundleDownloaderV2.Instance.IsBackButtonDisabled()) {

			// return if currently showing OFFLINE panel
			if (OfflineChecker.Instance.HasOfflineMessageObject())
				return;

			// if currently showing learning pages
			foreach (IndividualWindow individualWindow in listIndividualWindowUserFeatures) {
				// An open learning page takes the back key for itself, so this window ignores it.
				if (individualWindow.gameObject.activeInHierarchy)
					return;
			}

			if (panelIntroduction != null && panelIntroduction.activeSelf) {
				return;
			}

			// Test, class-code and wait panels handle their own closing, so the press is dropped
			// here.
			if (panelPreTest.IsWindowOpened() || panelPreTestFinish.IsWindowOpened() ||
			    panelPostTest.IsWindowOpened() || panelPostTestFinish.IsWindowOpened() ||
			    panelClassCode.IsWindowOpened() || panelWait.activeInHierarchy) {
				return;
			}

			if (PanelPracticeModeDescription.gameObject.activeInHierarchy) {

				// Only the first open panel in this chain is closed per press, so the order of
				// branches sets the closing priority.
				PanelPracticeModeDescription.Close();

			} else if (panelPracticeModeNotificationPopUp.gameObject.activeInHierarchy) {
				
				panelPracticeModeNotificationPopUp.Close();
				
			} else if (panelConnectionFailedPopUp.gameObject.activeInHierarchy) {
				
				panelConnectionFailedPopUp.Close();
				
			} else if (logInFormRef.GetIsShowing()) {

				logInFormRef.Hide();
				// Closing the login form also cancels a pending subscription purchase that was
				// waiting on the login.
				isProccessingToPurchaseSubscription = false;

			} else if (signUpFormRef.GetIsShowing()) {

				signUpFormRef.Hide();

			} else if (worldPercentilePopUpPageRef.GetIsShowing()) {

				worldPercentilePopUpPageRef.Hide();

			} else if (panelLanguageSelection.IsWindowOpened()) {

				panelLanguageSelection.CloseWindow();

			} else if (panelTableOfContentsTopicDetailsDisplay) {

				// Clearing this flag lets the topic-details block further down shrink the details
				// panel over the next frames.
				panelTableOfContentsTopicDetailsDisplay = false;

			} else if (displayTableOfContents) {

				HideTableOfContents();

			} else if (displaySignUpPanel) {

				HideSignUpPanel();

			} else if (displayUserFeatures) {

				HideUserFeatures();

			} else if (displayUpgradeInfo) {

				HideUpgradeInfo();

			} else if (displayRateGame) {

				HideRateGame();

			} else if (displayRewardIntro) {

            // do nothing

			} else if (panelSignedUpThankYou.activeSelf && panelSignedUpThankYouTweenAlpha.value > 0.9f) {

				// Only a thank-you panel that has nearly finished fading in is dismissed; during
				// its fade-in the press falls through to nothing.
				panelSignedUpThankYouTweenAlpha.PlayForward();

			} else if (mSystemMenuButtonTray.CheckState()) {

				mSystemMenuButtonTray.ForceClose();

			} else if (windowEnergyGateNoEnergyWarning.gameObject.activeSelf) {

				NoEnergyWarningWindowClose();

			} else {
			
				// With nothing else open, the back key toggles the exit-game panel.
				TogglePanelGameExit();
				
			}
			
			// Every handled back press (not the ones the guards returned on) counts as user
			// activity and restarts the idle timer.
			SystemIdleTrue();
			
			SystemIdleTimerReset();
		}

		if (isNotIdle) {
		
			systemIdlePeriod = 0;
			animButtonGradeSwipe.transform.localPosition = animButtonGradeSwipePosInit;
		
		} else {
		
			systemIdlePeriod = 0;
			
		}

		// The idle period is fed to the grade swipe animator only while that object is active.
		if (animButtonGradeSwipe.gameObject.activeInHierarchy) {
		
			animButtonGradeSwipe.SetFloat("idle", systemIdlePeriod);
		
		}

		// Both background colors are indexed by grade and skipped when the grade is past the end
		// of the array, e.g. displayGrade 7 with a 7-entry array.
		if (displayGrade < backgroundGradeColor1.Length)
			BackgroundColorChange.displayColor[0] = backgroundGradeColor1[displayGrade];

		if (displayGrade < backgroundGradeColor2.Length)
			BackgroundColorChange.displayColor[1] = backgroundGradeColor2[displayGrade];

		// Grade 0 is shown with the "K" key; others use the number, so grade 3 looks up
		// labelCurrentGradePrefix + "3" + labelCurrentGradeSuffix.
		switch(displayGrade) {
			case 0 :
				labelCurrentGrade.text = ScriptLocalization.Get(labelCurrentGradePrefix + "K" + labelCurrentGradeSuffix);
				break;
			default :
				labelCurrentGrade.text = ScriptLocalization.Get(labelCurrentGradePrefix + displayGrade + labelCurrentGradeSuffix);
				break;
		}
		if (listGradeArtSprite.Length > displayGrade && listGradeArtSprite[displayGrade] != null) {
		
			spriteGradeArt.sprite2D = listGradeArtSprite[displayGrade];
		
		}
		
		// A planet refresh requested while the sign-up panel is up waits here until that panel is
		// closed, then runs once.
		if (getPlanetsInSelectedSubsystem && !displaySignUpPanel) {
		
			getPlanetsInSelectedSubsystem = false;
			SubsystemSelected(selectedSystemNumber, selectedSubsystemNumber, false);
		
		}

		if (displaySignUpPanel) {
			
			spriteScreenBlind.gameObject.SetActive(true);
			// The sign-up panel grows and shrinks at separate rates; with increment 4 and 0.05 s
			// frames it gains 0.2 per frame and is full after five frames.
			panelSignUpScale += Time.deltaTime * panelSignUpScaleIncrement;
			
		}
		else {
			
			spriteScreenBlind.gameObject.SetActive(false);
			panelSignUpScale -= Time.deltaTime * panelSignUpScaleDecrement;
		}
		
		// Clamping keeps the scale in 0..1 so repeated frames in one direction cannot overshoot.
		panelSignUpScale = Mathf.Clamp01(panelSignUpScale);
		panelSignUp.transform.localScale = Vector3.one * panelSignUpScale;


		// The sign-up window tween plays forward only on mobile while the input value is positive,
		// and reverses otherwise.
		if (panelSignUpWindowTweenInput > 0 && Application.isMobilePlatform) {
			
			panelSignUpWindowTween.PlayForward();
			
		}
		else {

			panelSignUpWindowTween.PlayReverse();
			
		}


		// The close-confirm panel uses one rate both ways, so it opens and closes in the same
		// time.
		if (displaySignUpCloseConfirmPanel) {
			
			panelSignUpCloseConfirmScale += Time.deltaTime * panelSignUpCloseConfirmScaleAdjustRate;

			
		}
		else {
			
			panelSignUpCloseConfirmScale -= Time.deltaTime * panelSignUpCloseConfirmScaleAdjustRate;
		}
		
		panelSignUpCloseConfirmScale = Mathf.Clamp01(panelSignUpCloseConfirmScale);
		panelSignUpCloseConfirm.transform.localScale = Vector3.one * panelSignUpCloseConfirmScale;

		if (displayTableOfContents) {		

			// While shown, the table of contents slides toward the origin; the lerp eases in,
			// covering a fixed share of the remaining distance each frame.
			panelTableOfContents.transform.localPosition = Vector3.Lerp(panelTableOfContents.transform.localPosition,
			                                                            Vector3.zero,
			                                                            Time.deltaTime * panelTableOfContentsLerpRate);
			// A drag in progress only marks that a page switch must be decided once the finger
			// lifts.
			if (panelTableOfContentsIsDragging)
				panelTableOfContentsIsSwitchingPage = true;
			else {
			
				//do snap swiping
				Vector3 targetPos = new Vector3(panelTableOfContentsCurrentPage * panelTableOfContentsPageWidth + panelTableOfContentsType * -10000, 0, 0);
				
				if(panelTableOfContentsIsSwitchingPage && !panelTableOfContentsTopicDetailsDisplay){
					
					panelTableOfContentsIsSwitchingPage = false;
					
					// Because && binds tighter than ||, a pending page delta overrides the drag
					// distance; with no delta, a drag past the threshold moves one page.
					if (panelTableOfContentsScrollView.transform.localPosition.x - targetPos.x > panelTableOfContentsPageSwitchThreshold && panelTableOfContentsCurrentPageDelta == 0 || panelTableOfContentsCurrentPageDelta<0) {
						
						panelTableOfContentsCurrentPage -= 1;
						Debug.Log("Page " + panelTableOfContentsCurrentPage);
						
					} else if (panelTableOfContentsScrollView.transform.localPosition.x - targetPos.x < -panelTableOfContentsPageSwitchThreshold && panelTableOfContentsCurrentPageDelta == 0 || panelTableOfContentsCurrentPageDelta>0) {
						
						panelTableOfContentsCurrentPage += 1;
						Debug.Log("Page " + panelTableOfContentsCurrentPage);
						
					}
					// Paging past either end wraps around; e.g. 3 pages, page -1 becomes page 2
					// and the scroll view jumps to pageWidth*3 so the lerp carries on from there.
					if (panelTableOfContentsCurrentPage < 0) {
						panelTableOfContentsCurrentPage = panelTableOfContentsPageQuantity[panelTableOfContentsType]-1;
						panelTableOfContentsScrollView.transform.localPosition = 
						Vector3.right * (panelTableOfContentsPageWidth*panelTableOfContentsPageQuantity[panelTableOfContentsType]-panelTableOfContentsType*10000);
						// The clip offset is set to the opposite of the scroll position so the
						// visible region moves with the content.
						panelTableOfContentsScrollView.GetComponent<UIPanel>().clipOffset = 
						Vector2.left * (panelTableOfContentsPageWidth*panelTableOfContentsPageQuantity[panelTableOfContentsType]-panelTableOfContentsType*10000);

					}
					else if (panelTableOfContentsCurrentPage >= panelTableOfContentsPageQuantity[panelTableOfContentsType]) {
						// Past the last page wraps to page 0, with the view placed one page width
						// before it so it slides in from the same side.
						panelTableOfContentsCurrentPage = 0;
						panelTableOfContentsScrollView.transform.localPosition =
						Vector3.right * (-panelTableOfContentsPageWidth-panelTableOfContentsType*10000);
						panelTableOfContentsScrollView.GetComponent<UIPanel>().clipOffset = 
						Vector2.left * (-panelTableOfContentsPageWidth-panelTableOfContentsType*10000);
					}
					
					// The pending delta is cleared so the next release is judged by drag distance
					// again.
					panelTableOfContentsCurrentPageDelta = 0;
					targetPos = new Vector3(panelTableOfContentsCurrentPage * panelTableOfContentsPageWidth + panelTableOfContentsType * 100000, 0, 0);
				}
				else {
					
					// Without a pending switch the view eases toward the current page; with width
					// 500, type 1 and page 2 the target x is 1000 - 10000 = -9000.
					panelTableOfContentsScrollView.transform.localPosition = Vector3.Lerp(panelTableOfContentsScrollView.transform.localPosition,
					                                                                      targetPos,
					                                                                      panelTableOfContentsLerpRate * Time.deltaTime);

					panelTableOfContentsScrollView.GetComponent<UIPanel>().clipOffset = Vector3.Lerp(panelTableOfContentsScrollView.GetComponent<UIPanel>().clipOffset,
					                                                                          -targetPos,
					                                                                          panelTableOfContentsLerpRate * Time.deltaTime);

					
				}
			}
		}
		else {

			// While hidden, the table of contents slides to its hide position and any open topic
			// details are dropped.
			panelTableOfContents.transform.localPosition = Vector3.Lerp(panelTableOfContents.transform.localPosition,
			                                                            panelTableOfContentsHidePosition,
			                                                            Time.deltaTime * panelTableOfContentsLerpRate);

			panelTableOfContentsTopicDetailsDisplay = false;

			// The object stays active until it has reached the hide position, then is deactivated.
			if (panelTableOfContents.activeInHierarchy)
				panelTableOfContents.SetActive(Vector3.Distance(panelTableOfContents.transform.localPosition, panelTableOfContentsHidePosition) > Mathf.Epsilon);

		}

		// The user features panel is activated before it scales up so the growth is visible from
		// the first frame.
		if (displayUserFeatures) {		

			if (!panelUserFeatures.activeSelf)
				panelUserFeatures.SetActive(true);

			panelUserFeaturesCurrentScale += Time.deltaTime * panelUserFeaturesScaleChangeRate;
		}
		else {
			
			panelUserFeaturesCurrentScale -= Time.deltaTime * panelUserFeaturesScaleChangeRate;

			if (panelUserFeatures.activeSelf && panelUserFeaturesCurrentScale > Mathf.Epsilon)
				panelUserFeatures.SetActive(false);

			// Hiding user features also reverses every non-null subscription scale tween.
			if (tweenerUserFeaturesSubscription != null && tweenerUserFeaturesSubscription.Length > 0)
			{
				foreach (TweenScale t in tweenerUserFeaturesSubscription)
				{
					if(t != null)
					t.PlayReverse();
				}
			}
		}
		
		panelUserFeaturesCurrentScale = Mathf.Clamp01(panelUserFeaturesCurrentScale);
		panelUserFeatures.transform.localScale = Vector3.one * panelUserFeaturesCurrentScale;


		// The upgrade info and rate game panels follow the same scale-and-activate pattern as user
		// features.
		if (displayUpgradeInfo) {		

			if (!panelUpgradeInfo.activeSelf)
				panelUpgradeInfo.SetActive(true);

			panelUpgradeInfoCurrentScale += Time.deltaTime * panelUpgradeInfoScaleChangeRate;
		}
		else {
			
			panelUpgradeInfoCurrentScale -= Time.deltaTime * panelUpgradeInfoScaleChangeRate;

			if (panelUpgradeInfo.activeSelf && panelUpgradeInfoCurrentScale > Mathf.Epsilon)
				panelUpgradeInfo.SetActive(false);
		}

		panelUpgradeInfoCurrentScale = Mathf.Clamp01(panelUpgradeInfoCurrentScale);
		panelUpgradeInfo.transform.localScale = Vector3.one * panelUpgradeInfoCurrentScale;





		if (displayRateGame) {		

			if (!panelRateGame.activeSelf)
				panelRateGame.SetActive(true);

			panelRateGameCurrentScale += Time.deltaTime * panelRateGameScaleChangeRate;
		}
		else {
			
			panelRateGameCurrentScale -= Time.deltaTime * panelRateGameScaleChangeRate;
			
			if (panelRateGame.activeSelf && panelRateGameCurrentScale > Mathf.Epsilon)
				panelRateGame.SetActive(false);
		}
		
		panelRateGameCurrentScale = Mathf.Clamp01(panelRateGameCurrentScale);
		panelRateGame.transform.localScale = Vector3.one * panelRateGameCurrentScale;
		
		// The reward intro panel only scales; its active state is not changed here.
		if (displayRewardIntro) {
			
			panelRewardIntroCurrentScale += Time.deltaTime * panelRewardIntroScaleChangeRate;
		}
		else {
			
			panelRewardIntroCurrentScale -= Time.deltaTime * panelRewardIntroScaleChangeRate;
			
		}
		
		panelRewardIntroCurrentScale = Mathf.Clamp01(panelRewardIntroCurrentScale);
		panelRewardIntro.transform.localScale = Vector3.one * panelRewardIntroCurrentScale;

		// At most one badge is shown, matching subsystem 1 to 4; any other value hides all four.
		if (badgeBasic != null) {
			badgeBasic.SetActive(selectedSubsystemNumber == 1);
		}
		if (badgeAccuracy != null) {
			badgeAccuracy.SetActive(selectedSubsystemNumber == 2);
		}
		if (badgeSpeed != null) {
			badgeSpeed.SetActive(selectedSubsystemNumber == 3);
		}
		if (badgeMission != null) {
			badgeMission.SetActive(selectedSubsystemNumber == 4);
		}

		// Subsystem numbers start at 1, so the color and arrow arrays are read at
		// selectedSubsystemNumber - 1; subsystem 2 reads index 1.
		if (selectedSubsystemNumber > 0) {
			
			if (planetManager.spriteWindowPlanetMain != null && planetManager.spriteWindowPlanetMain.Length > 0) {
				
				foreach (UI2DSprite spriteWindowPlanetMainToAdjustColor in planetManager.spriteWindowPlanetMain) {
					spriteWindowPlanetMainToAdjustColor.color = spriteWindowPlanetMainColor[selectedSubsystemNumber-1];
				}
				
			}
			
			if (planetManager.spriteStarSelectMain != null && planetManager.spriteStarSelectMain.Length > 0) {
				
				foreach (UI2DSprite spriteStarSelectMainToAdjustColor in planetManager.spriteStarSelectMain) {
					spriteStarSelectMainToAdjustColor.color = spriteWindowPlanetMainColor[selectedSubsystemNumber-1];
				}
				
			}
			
			if (planetManager.spriteWindowPlanetBack != null && planetManager.spriteWindowPlanetBack.Length > 0) {
				
				foreach (UI2DSprite spriteWindowPlanetBackToAdjustColor in planetManager.spriteWindowPlanetBack) {
					spriteWindowPlanetBackToAdjustColor.color = spriteWindowPlanetBackColor[selectedSubsystemNumber-1];
				}
				
			}
			
			if (planetManager.spriteStarSelectBack != null && planetManager.spriteStarSelectBack.Length > 0) {
				
				foreach (UI2DSprite spriteStarSelectBackToAdjustColor in planetManager.spriteStarSelectBack) {
					spriteStarSelectBackToAdjustColor.color = spriteWindowPlanetBackColor[selectedSubsystemNumber-1];
				}
				
			}
			
			if (planetManager.spriteWindowPlanetBackBtm != null && planetManager.spriteWindowPlanetBackBtm.Length > 0) {
				
				foreach (UI2DSprite spriteWindowPlanetBackBtmToAdjustColor in planetManager.spriteWindowPlanetBackBtm) {
					spriteWindowPlanetBackBtmToAdjustColor.color = spriteWindowPlanetBackBtmColor[selectedSubsystemNumber-1];
				}
				
			}
			
			if (planetManager.spriteStarSelectBackBtm != null && planetManager.spriteStarSelectBackBtm.Length > 0) {
				
				foreach (UI2DSprite spriteStarSelectBackBtmToAdjustColor in planetManager.spriteStarSelectBackBtm) {
					spriteStarSelectBackBtmToAdjustColor.color = spriteWindowPlanetBackBtmColor[selectedSubsystemNumber-1];
				}
				
			}
			
			if (planetManager.spriteWindowPlanetArrows != null && planetManager.spriteWindowPlanetArrows.Length > 0) {
				
				foreach (UI2DSprite spriteWindowPlanetArrowsToAdjustSprite in planetManager.spriteWindowPlanetArrows) {
					spriteWindowPlanetArrowsToAdjustSprite.sprite2D = planetManager.spriteWindowPlanetArrowsSprites[selectedSubsystemNumber-1];
				}
				
			}
		}
		
		// Topic details scale at 8 per second, so they fully open or close in 0.125 s.
		if (panelTableOfContentsTopicDetailsDisplay) {
			
			panelTableOfContentsTopicDetails.alpha = 1;
			panelTableOfContentsTopicDetailsScale += Time.deltaTime * 8f;
			
		}
		else {
			
			panelTableOfContentsTopicDetailsScale -= Time.deltaTime * 8f;
			// This tests the scale applied last frame, so alpha reaches 0 one frame after the
			// details shrink to zero.
			if (panelTableOfContentsTopicDetails.transform.localScale == Vector3.zero) {
				
				panelTableOfContentsTopicDetails.alpha = 0;
				
			}
			
		}
		
		panelTableOfContentsTopicDetailsScale = Mathf.Clamp01(panelTableOfContentsTopicDetailsScale);
		panelTableOfContentsTopicDetails.transform.localScale = Vector3.one * panelTableOfContentsTopicDetailsScale;
		

		// While planets are shown they grow and the current-grade panel is hidden.
		if (displayingPlanets) {

			planetScale += Time.deltaTime * planetScaleAdjustRate;
			planetWIPScale += Time.deltaTime * planetScaleAdjustRate;
			panelCurrentGrade.SetActive(false);
	
			// Scrolling the system box more than 10 units from where the planets were opened
			// closes them and resets all four selection indexes to -1.
			if (Mathf.Abs(systemBoxScrollViewPanel.transform.localPosition.x - scrollBarLastDisplayPosition) > 10) {

				displayingPlanets = false;
				panelCurrentGrade.SetActive(true);
				currentSystem = -1;
				currentSubsystem = -1;
				selectedSystemNumber = -1;
				selectedSubsystemNumber = -1;		
			}		
			
		}
		else {
			
			planetScale -= Time.deltaTime * planetScaleAdjustRate;
			planetWIPScale -= Time.deltaTime * planetScaleAdjustRate;

			foreach (PlanetInfo objectPlanet in planetManager.objectPlanetList) {
				// Hiding planets drift downward at 2 units per second while they shrink; the list
				// is reset once the scale reaches 0.
				objectPlanet.transform.localPosition += Vector3.down * 2 * Time.deltaTime;
			}

			if (planetScale <= 0 && planetManager.objectPlanetList.Count > 0) {

				planetManager.ResetPlanetList();
			}
			
		}

		planetScale = Mathf.Clamp01(planetScale);
		planetWIPScale = Mathf.Clamp01(planetWIPScale);

		// Once planets are gone and nothing is selected, the current-grade panel is brought back
		// through its coroutine.
		if (!displayingPlanets && !panelCurrentGradeIsActive && selectedSystemNumber == -1 && selectedSubsystemNumber == -1) {
			
			displayingPlanets = false;
			StartCoroutine(DisplayPanelCurrentGrade());
			
		}
		
		if (spriteGradeBar != null && displayGrade < spriteGradeBarColor.Length) {
			
			// The grade bar color eases toward the grade's color at rate 8, skipped when the grade
			// is past the color array.
			spriteGradeBar.color = Color.Lerp(spriteGradeBar.color, spriteGradeBarColor[displayGrade], Time.deltaTime * 8f);
			
		}

		foreach (PlanetInfo objectPlanet in planetManager.objectPlanetList) {

			// Every planet's size is the shared planetScale times the manager's base scale.
			objectPlanet.transform.localScale = Vector3.one * planetScale * planetManager.objectPlanetScale;
		}

		// Any Rigidbody found on the UI root is destroyed each frame.
		Rigidbody rigidbody = uiRoot.GetComponent<Rigidbody>();

		if (rigidbody != null)
			Destroy(rigidbody);

		// Debug builds only: Q plays the reward effect and counts the coin display up by 1000 from
		// the profile value; W opens the rate game panel.
		if (Debug.isDebugBuild) {
		
			if (Input.GetKeyDown(KeyCode.Q)) {
				particleQuizRewardGain.Play();
				int targetCoin = int.Parse(UserMap.currentUserMapResponse.data.profile.coin) + 1000;
				StartCoroutine(CoinIncreaseEffect (int.Parse (UserMap.currentUserMapResponse.data.profile.coin), targetCoin));
			}
			if(Input.GetKeyDown(KeyCode.W)) {
				ShowRateGame();
			}
		}

		time += Time.deltaTime;

		// The finger hint appears each time the timer reaches timelimit while fingerbool is set,
		// and the timer restarts.
		if (fingerbool && time >= timelimit) {

			if (Finger != null) {

				Finger.SetActive (true);
			}
			time = 0;
		}

	}

	/// <summary>
	/// Hides the finger hint and restarts its timer, so it can come back only after another full
	/// timelimit.
	/// </summary>
	public void StopFinger3Sec() {

		if (Finger != null) {

			Finger.SetActive (false);
		}
		time = 0;
	}
	/// <summary>
	/// This methods checks all the Subjects tweenScale start at the begining everytime
	/// </summary>
	public void TweenScrolling()
	{
		// Labels are set up before the tweens restart so they are in place when the movement
		// begins.
		SetUpSubsystemLabelsOnTweenStart();
		
		foreach (var item in listTopicListGradeK)
		{
			// Each topic item is expected to carry a TweenPosition; rewinding before PlayForward
			// makes the slide start from its first frame every time.
			TweenPosition positionTweener = item.GetComponent<TweenPosition>();
			positionTweener.ResetToBeginning();
			positionTweener.PlayForward();
		}
		foreach (var item in listTopicListGrade1)
		{
			TweenPosition positionTweener = item.GetComponent<TweenPosition>();
			positionTweener.ResetToBeginning();
			positionTweener.PlayForward();
		}
		
		foreach (var item in listTopicListGrade2)
		{
			TweenPosition positionTweener = item.GetComponent<TweenPosition>();
			positionTweener.ResetToBeginning();
			positionTweener.PlayForward();
		}
		
		foreach (var item in listTopicListGrade3)
		{
			TweenPosition positionTweener = item.GetComponent<TweenPosition>();
			positionTweener.ResetToBeginning();
			positionTweener.PlayForward();
		}
		
		foreach (var item in listTopicListGrade4)
		{
			TweenPosition positionTweener = item.GetComponent<TweenPosition>();
			positionTweener.ResetToBeginning();
			positionTweener.PlayForward();
		}
		
		foreach (var item in listTopicListGrade5)
		{
			TweenPosition positionTweener = item.GetComponent<TweenPosition>();
			positionTweener.ResetToBeginning();
			positionTweener.PlayForward();
		}
		
		foreach (var item in listTopicListGrade6)
		{
			TweenPosition positionTweener = item.GetComponent<TweenPosition>();
			positionTweener.ResetToBeginning();
			positionTweener.PlayForward();
		}
	}

	/// <summary>
	/// Logs the raw response text and does nothing else with it.
	/// </summary>
	private void postStackReturned(string jsonStr)
	{
		print("PostStackReturnResponseJson : "+ jsonStr);
	}

	public void DisplayMessage(string body, string header = "") {

		// Without a message window in the scene, the text goes to
		// ZapRalbeMexUtility.ShowGameMessageBox as given, without GameSetting localization.
		if (windowMessage == null) {
			
			ZapRalbeMexUtility.ShowGameMessageBox(header, body, true);
			return;
		}
			
		windowMessage.OpenWindow();
		labelWindowMessageBody.text = GameSetting.GetLocalizedString(body);
		labelWindowMessageHeader.text = GameSetting.GetLocalizedString(header);

	}

	/// <summary>
	/// Setting selectedSystemNumber to -2 keeps Update from re-opening the current-grade panel,
	/// which it does only when both selections are -1.
	/// </summary>
	IEnumerator _LoadScene(string scene) {
		
		displayingPlanets = false;
		selectedSystemNumber = -2;
		
		if (scene == "Hub") {

			boolIsLeavingScene = true;
			// For the Hub, the grade is set to 7 and the labels and colors that Update derives
			// from displayGrade follow it.
			displayGrade = 7;
			
			foreach(GameObject objectEnableOnLoadUsermap in listObjectEnableOnLoadUsermap) {
				
				objectEnableOnLoadUsermap.SetActive(false);
			}
			
			float time = 0;
			
			// Exit tweens are replayed in reverse each frame until the delay has passed; with no
			// tweens it waits one frame and stops.
			while (time < floatTweenerPlayOnLoadUsermapDelay) {
			
				if (listTweenerPlayOnLoadUsermap.Length > 0) {
				
					foreach(UITweener tweenPlayOnLoadUsermap in listTweenerPlayOnLoadUsermap) {
						
						tweenPlayOnLoadUsermap.PlayReverse();
					}
				
				}
				else {
				
					yield return null;
					break;
				}

				yield return null;
				time += Time.deltaTime;
			}
		}
		if (scene == "Hub") {
			
			// The transition object is activated one frame before Execute so it has a frame to
			// start up.
			transitionHub.gameObject.SetActive(true);
			yield return null;
			
			transitionHub.Execute();

		}
		else {
			
			SceneTransition.Instance.LoadScene(scene);
		}
	}
	
	/// <summary>
	/// Clicks the on disabled feature button in practice mode.
	/// </summary>
	private void ClickOnDisabledFeatureButtonInPracticeMode() {
		
		// Tells a practice-mode player that the feature needs the internet.
		panelPracticeModeNotificationPopUpLabel.text = GameSetting.GetLocalizedString("Please connect to the internet to use this feature.");
		panelPracticeModeNotificationPopUp.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Clicks to show internet reconnection in practice mode.
	/// </summary>
	public void ClickToShowInternetReconnectionInPracticeMode() {
		
		panelEnterNormalModePopUp.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Clicks to reconnect to internet in practice mode.
	/// </summary>
	public void ClickToReconnectToInternetInPracticeMode() {
		
		// close unnecessary popups
		if (panelPracticeModeNotificationPopUp.gameObject.activeInHierarchy) {
			
			panelPracticeModeNotificationPopUp.Close();
			
		}
		
		if (panelEnterNormalModePopUp.gameObject.activeInHierarchy) {
			
			panelEnterNormalModePopUp.Close();
			
		}
		
		// disable the claim coin button
		if (claimCoinButton.gameObject.activeInHierarchy) {
			
			claimCoinButton.isEnabled = false;
		}
				
		// show the loading pape
		loadingPage.SetActive(true);
		
		// use the reconnect attempt number to indicate the current API calling
		
		// reconnect to server
		reconnectingToInternetInPracticeModeAttemptNumber = 0;
		// The counter starts at 0 so the completion callback knows this was the first endpoint and
		// falls back through the next two on offline failures.
		WWWProcessorManager.CallAPI ("https://www.app.example", this.OnReconnectingToInternetInPracticeModeComplete);
	}
	
	/// <summary>
	/// Raises the reconnecting to internet in practice mode complete event.
	/// </summary>
	/// <param name="statusType">Status type.</param>
	/// <param name="jsonString">Json string.</param>
	private void OnReconnectingToInternetInPracticeModeComplete(WWWProcessor.ResponseStatusType statusType, string jsonString) {
		
		// retry to connect to the server if first time is fail
		if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_OFFLINE) {
			
			// Counter 0 means the first endpoint failed, so the second is tried; counter 1 leads
			// to the third; after that the failure stands.
			if (reconnectingToInternetInPracticeModeAttemptNumber == 0) {
				
				// use secondary link to reconnect
				reconnectingToInternetInPracticeModeAttemptNumber++;
				WWWProcessorManager.CallAPI ("http://processing.app.example", this.OnReconnectingToInternetInPracticeModeComplete);

				return;
				
			}
			
			if (reconnectingToInternetInPracticeModeAttemptNumber == 1) {
				
				// use backup link to reconnect
				reconnectingToInternetInPracticeModeAttemptNumber++;
				WWWProcessorManager.CallAPI ("http://backup.app.example", this.OnReconnectingToInternetInPracticeModeComplete);

				return;
				
			}
			
		}
		
		// Only the final attempt reaches here, so the loading page stays up through all retries.
		loadingPage.SetActive(false);
		
		// Any status other than FAILED_WITH_OFFLINE counts as reconnected: login mode switches to
		// INTERNET and the scene is reset.
		if (statusType != WWWProcessor.ResponseStatusType.FAILED_WITH_OFFLINE) {
			
			UserProfileManager.SetCurrentPlayerLoginMode(UserProfileManager.PlayerLoginMode.INTERNET);
		
			ResetScene();
			
		}
		else {
			
			// When all three endpoints are offline, the failure popup is shown and the claim
			// button is re-enabled.
			panelConnectionFailedPopUp.gameObject.SetActive(true);
			claimCoinButton.isEnabled = true;
		}
	}
	
	/// <summary>
	/// Clicks to show practice mode information.
	/// </summary>
	public void ClickToShowPracticeModeInformation() {
		
		PanelPracticeModeDescription.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Clicks to claim accumulated coins in practice mode.
	/// </summary>
	public void ClickToClaimAccumulatedCoinsInPracticeMode() {

		// Practice-mode players are only told to connect; coins are claimed only once the login
		// mode is no longer PRACTICE.
		if (UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.PRACTICE) {
			
			// check if the player has no internet
			
			// show connection info popup
			panelPracticeModeNotificationPopUpLabel.text = GameSetting.GetLocalizedString("Please connect to the internet to claim the coins from Practice Mode.");
			panelPracticeModeNotificationPopUp.gameObject.SetActive(true);
			
		}
		else {
		
			// The button is disabled and the loading page shown for the whole claim process.
			claimCoinButton.isEnabled = false;
			loadingPage.SetActive(true);

			// get all game results from all users
			UserProfileManager.AllGameResultsInPracticeMode allGameResults = UserProfileManager.GetPracticeModeAllGameResultsForCurrentPlayer();

			// Results are grouped under a string key, each with its list of practice-mode results,
			// and are passed as-is to the claiming step.
			Dictionary<string, List<UserProfileManager.GameResultInPracticeMode>> listGameResult = allGameResults.game_results;

			// calculate the coins needed to be added per userId
			ProcessClaimingAccumulatedCoinsInPracticeMode(listGameResult);

		}
	}
}
