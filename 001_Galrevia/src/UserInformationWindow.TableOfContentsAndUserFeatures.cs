/*
 * Handles the account side of this window: sign-up results, the table of contents, the grade-key
 * store and key swaps, and the upgrade notice. Sign-up and anonymous-code requests run as
 * coroutines that wait on a WWW request, parse its JSON with Newtonsoft and save the returned code
 * in PlayerPrefs. Opening an overlay turns off the objects in objectsDisableOnSignUp, disables
 * planetManager and calls SystemIdleFalse; closing it reverses all three, so each Show needs its
 * matching Hide. The grade-key methods share fields across calls: stringSelectedGrade is set
 * before a purchase, and stringGradeKeySwap1 then stringGradeKeySwap2 are set before a swap is
 * performed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GameAnalyticsSDK;
using TMPro;
using System;
using Newtonsoft.Json;

public partial class UserInformationWindow : MonoBehaviour
{
#region Sign-up
	
	/// <summary>
	/// Yielding the WWW waits until the request finishes. On success it logs the sign-up, requests
	/// a new anonymous code and saves the returned code. It then waits one second before hiding the
	/// sign-up panel and tweening in the label that shows the code. Server rejections are shown in
	/// a message box, with two known messages given friendlier text.
	/// </summary>
	private IEnumerator SignUpFormGetID(WWW www)
    {
        yield return www;
		Debug.Log(www.text);
		panelWait.SetActive(false);

        // check for errors
        if (www.error == null)
        {
            Debug.Log("www.text " + www.text);
			JsonResponseSignUpGet jsonXgameCode = JsonConvert.DeserializeObject<JsonResponseSignUpGet>(www.text);

			if (jsonXgameCode.status == "success")
			{
				// Both analytics calls read the e-mail from the form, so the form must still hold
				// its value at this point.
				Singleton<FacebookManager>.Instance.LogSignUp("Successful Signup", signUpFormRef.GetEmailInputValue());
				Singleton<FirebaseManager>.Instance.LogSignUp("Successful Signup", signUpFormRef.GetEmailInputValue());
				// This starts a separate coroutine and does not wait for it, so the anonymous
				// profile may be added before or after the code is saved below.
				GetNewAnonymousCode();
				Debug.Log("Success: " + jsonXgameCode.data);
				PlayerPrefs.SetString("SignUpNote", "1");
				PlayerPrefs.SetString("X-game-code", jsonXgameCode.data);
				Debug.Log("Saved Code: " + PlayerPrefs.GetString("X-game-code"));

                yield return new WaitForSeconds(1.0f);

				HideSignUpPanel();
				panelSignUpZapIDLabel.text = PlayerPrefs.GetString("X-game-code");
				panelSignUpZapID.gameObject.SetActive(true);
				panelSignUpZapID.ResetToBeginning();
				panelSignUpZapID.PlayForward();
			}
			else
			{
				if (jsonXgameCode.message == "invalid email format")
				{
					ZapRalbeMexUtility.ShowGameMessageBox("ERROR", "Invalid Email Format.", true);
				}
				else if (jsonXgameCode.message == "email used")
				{
					ZapRalbeMexUtility.ShowGameMessageBox("ERROR", "Email Has Been Used. Please Try Another Email.", true);
				}
				else
				{
					ZapRalbeMexUtility.ShowGameMessageBox("ERROR", jsonXgameCode.message, true);
				}
			}
        }
        else
        {
            Debug.Log("Get Game Code Failed, Post Error: " + www.error);
			// The connectivity check runs synchronously, so this frame waits until it returns. Its
			// result only chooses which error text the player sees.
			if (!CheckForInternetConnection()) {
				ZapRalbeMexUtility.ShowGameMessageBox("ERROR", "Failed To Connect To Server. Make Sure You're Connected To The Internet.", true);
			} else {
				ZapRalbeMexUtility.ShowGameMessageBox("ERROR", "Obtaining The Game Code Has Failed. Please Try Again.", true);
			}
        }

        yield return new WaitForSeconds(1f);
    }

	/// <summary>
	/// Returns true only if a stream to the test address opens without throwing. Any exception
	/// gives false, and both using blocks dispose the stream and client on either path.
	/// </summary>
	bool CheckForInternetConnection()
	{
		try
		{
			using (System.Net.WebClient client = new System.Net.WebClient())
			using (client.OpenRead("http://www.mathgame.example")) {
				return true;
			}
		}
		catch {
			return false;
		}
	}

	/// <summary>
	/// Sends the device's unique identifier as a form field. Because a WWWForm is passed, WWW sends
	/// it as a POST, and GetGameCode handles the reply.
	/// </summary>
	void GetNewAnonymousCode()
	{
		string URL = GameSetting.DOMAIN_NAME + "game/student-id/anonymous" + GameUtilZap.ApiVersion;
		Debug.Log("GET anonymous Code url: " + URL);
		
		var form = new WWWForm();
		form.AddField("device_Id", SystemInfo.deviceUniqueIdentifier);
		Debug.Log(SystemInfo.deviceUniqueIdentifier);

        var www = new WWW(URL, form);
		StartCoroutine(GetGameCode(www));
	}

	/// <summary>
	/// On a "success" status it adds a placeholder profile for the returned student id with fixed
	/// default values and moves it to the top of the profile list. Every other outcome is only
	/// logged.
	/// </summary>
	IEnumerator GetGameCode(WWW www)
	{
		yield return www;

		// check for errors
        if (www.error == null)
        {
            Debug.Log("getStudent ID Ok!: " + www.text);
			JsonResponseGenerateXGameCode jsonXgameCode = JsonConvert.DeserializeObject<JsonResponseGenerateXGameCode>(www.text);
			if (jsonXgameCode.status == "success")
			{
				Debug.Log("ID: " + jsonXgameCode.data.student_id);
				GameUtilZap.addOnePlayerProfile(jsonXgameCode.data.student_id, "Anonymous", "Zap", "-", "0", "Awesome", "Zapiens", "6");
				GameUtilZap.movePlayerProfileToTop(jsonXgameCode.data.student_id);
			}
			else
			{
				Debug.Log("getGameCode get Error: " + www.error);
			}
        }
        else
        {
            Debug.Log("getGameCode get Error: " + www.error);
        }
	}

	/// <summary>
	/// Stops the premium-content check before reloading the active scene by name, so that work is
	/// not still running across the reload.
	/// </summary>
	public void ResetScene()
	{
		Singleton<AssetBundleDownloaderV2>.Instance.InterruptCheckingForLatestPremiumContent();
		StartCoroutine(_LoadScene(SceneManager.GetActiveScene().name));
	}
#endregion

#region Sign-up Keyboard

	/// <summary>
	/// The press and release handlers must come in pairs so the counter returns to where it
	/// started. A missed release leaves it raised by one.
	/// </summary>
	public void TappedDownSignUpFormInputField()
	{
		panelSignUpWindowTweenInput++;
	}

	public void TappedUpSignUpFormInputField()
	{
		panelSignUpWindowTweenInput--;
	}

#endregion

#region Sign-up Close Confirm Panel
	public void ShowSignUpCloseConfirmPanel()
	{
		// Only user type 1 who has not signed up gets the confirmation. Anyone else returns
		// without changing any state.
		if (playerUserType != 1 || UserMap.currentUserMapResponse.data.profile.signed_up == 1) return;

		displaySignUpCloseConfirmPanel = true;

		panelSignUpCloseConfirm.SetActive(true);

		foreach (GameObject go in objectsDisableOnSignUp)
		{
			go.SetActive(false);
		}

		planetManager.isDisabled = true;
		SystemIdleFalse();
	}

	public void HideSignUpCloseConfirmPanel()
	{
		displaySignUpCloseConfirmPanel = false;

		foreach (GameObject go in objectsDisableOnSignUp)
		{
			go.SetActive(true);
		}

		planetManager.isDisabled = false;
		SystemIdleTrue();
	}
#endregion

#region Table of Contents

	public void ShowTableOfContents()
	{
		StartCoroutine(RunShowingTableOfContents());
	}

	/// <summary>
	/// When the CCSS contents have not been created yet, the loading page is shown and the
	/// coroutine yields one frame so the page can draw before the heavy Instantiate call. The setup
	/// runs only once, guarded by hasTocSetUp.
	/// </summary>
	IEnumerator RunShowingTableOfContents()
	{
		if (ccssTocObj == null) {
			loadingPage.SetActive(true);
			yield return null;
		}

		if (!hasTocSetUp) {
			SetUpTableOfContentsForCCSS();
			hasTocSetUp = true;
		}

		TrackZapEvent.TrackEvent(
			TrackZapEvent.Category.SYSTEM_MENU, 
			"Click on Table of Content", 
			"Good Job"
		);
		
		displayTableOfContents = true;
		panelTableOfContents.SetActive(true);
		PlaySound(clipShowSignUpPanel);
		panelTableOfContentsButton.SetActive(true);

		foreach (GameObject go in objectsDisableOnSignUp)
		{
			go.SetActive(false);
		}

		planetManager.isDisabled = true;
		SystemIdleFalse();
 
		tocButtonToggleListRef.SetUp();
		// The loading page stays up for one more frame after setup, then hides, so the player
		// never sees a half-built list.
		if (loadingPage.activeSelf) {
			yield return null;
			loadingPage.SetActive(false);
		}
	}

	public void HideTableOfContents()
	{
		// Closing is blocked while a topic's details are open. The details view has to be closed
		// first.
		if (panelTableOfContentsTopicDetailsDisplay) return;

		displayTableOfContents = false;
		PlaySound(clipShowSignUpPanel);
		panelTableOfContentsButton.SetActive(false);

		foreach (GameObject go in objectsDisableOnSignUp)
		{
			go.SetActive(true);
		}

		planetManager.isDisabled = false;
		SystemIdleTrue();
	}

	/// <summary>
	/// Only a step from page 0 is handled here: the page jumps to the last page of the current
	/// type, and the view snaps there. Example: with 5 pages, page 0 becomes 4. Any other step only
	/// records the delta and sets the switching flag.
	/// </summary>
	public void TableOfContentsSwitchPageLeft()
	{
		if (panelTableOfContentsTopicDetailsDisplay) return;

		panelTableOfContentsIsSwitchingPage = true;
		panelTableOfContentsCurrentPageDelta--;

		if (panelTableOfContentsCurrentPage == 0) {
			panelTableOfContentsCurrentPage = panelTableOfContentsPageQuantity[panelTableOfContentsType] - 1;
			OnTableOfContentsPageWrappedAround();
		} 
	}

	/// <summary>
	/// Mirror of the left switch. Only a step from the last page is handled here, wrapping to page
	/// 0. Example: with 5 pages, page 4 becomes 0.
	/// </summary>
	public void TableOfContentsSwitchPageRight()
	{
		if (panelTableOfContentsTopicDetailsDisplay) return;

		panelTableOfContentsIsSwitchingPage = true;
		panelTableOfContentsCurrentPageDelta++;

		if (panelTableOfContentsCurrentPage == panelTableOfContentsPageQuantity[panelTableOfContentsType] - 1) {
			panelTableOfContentsCurrentPage = 0;
			OnTableOfContentsPageWrappedAround();
		}
	}

	/// <summary>
	/// Snaps the scroll view with no animation. X is the page times the page width, plus type times
	/// -10000. Example: page 4, width 1000, type 1 gives 4000 - 10000 = -6000. Clearing the flag
	/// and the delta stops any page switch in progress.
	/// </summary>
	void OnTableOfContentsPageWrappedAround()
	{
		panelTableOfContentsIsSwitchingPage = false;
		panelTableOfContentsScrollView.transform.localPosition = new Vector3(panelTableOfContentsCurrentPage * panelTableOfContentsPageWidth + panelTableOfContentsType * -10000f, 0f, 0f);
		panelTableOfContentsCurrentPageDelta = 0;
	}

	/// <summary>
	/// Builds the CCSS contents from Resources the first time and reactivates them after that.
	/// Passing false to SetParent keeps the prefab's local layout inside the container. The KSSR
	/// contents are hidden so only one set is visible.
	/// </summary>
	void SetUpTableOfContentsForCCSS() {
		Transform ccssTocTransform;
		if (ccssTocObj == null) {
			ccssTocObj = Instantiate(Resources.Load ("TableOfContents/TableOfContents_CCSS_ON")) as GameObject;
			ccssTocTransform = ccssTocObj.transform;
			ccssTocTransform.SetParent(ccssTocContainer, false);
		} else {
			ccssTocObj.SetActive(true);
			ccssTocTransform = ccssTocObj.transform;
		}
		if (kssrTocObj != null) {
			kssrTocObj.SetActive(false);
		}
		// The enabler is off while its list is replaced with every direct child of the contents,
		// and turned back on only once the list is complete.
		tocObjectEnablerWithinRange.enabled = false;
		tocObjectEnablerWithinRange.listObject = new List<GameObject>();
		int ccssChildrenCount = ccssTocTransform.childCount;
		for (int i = 0; i < ccssChildrenCount; i++) {
			tocObjectEnablerWithinRange.listObject.Add(ccssTocTransform.GetChild(i).gameObject);
		}
		tocObjectEnablerWithinRange.enabled = true;
	}

	public void TableOfContentsChangeType0()
	{
		StartCoroutine(RunTableOfContentsChangeType0());
	}

	/// <summary>
	/// Choosing the type already shown plays the error sound and does nothing else. Otherwise the
	/// page is clamped to the new type's count. Example: page 7 with 5 pages becomes 4.
	/// </summary>
	IEnumerator RunTableOfContentsChangeType0()
	{
		if (panelTableOfContentsType != 0) {
			panelTableOfContentsType = 0;
			PlaySound(clipSwitchSubsystem);

			if (panelTableOfContentsCurrentPage >= panelTableOfContentsPageQuantity[panelTableOfContentsType]) {
				panelTableOfContentsCurrentPage = panelTableOfContentsPageQuantity[panelTableOfContentsType] - 1;
			}

			// With type 0 the type term is zero, so X is just the page times the width.
			Vector3 currentPage = new Vector3(panelTableOfContentsCurrentPage * panelTableOfContentsPageWidth + panelTableOfContentsType * -100000f, 0f, 0f);
			panelTableOfContentsScrollView.transform.localPosition = currentPage;
			// The clip offset is set to the opposite of the move, so the visible window stays in
			// place while the content shifts to the chosen page.
			panelTableOfContentsScrollView.GetComponent<UIPanel>().clipOffset = -currentPage;

			if (ccssTocObj == null) {
				loadingPage.SetActive(true);
				yield return null;
			}

			SetUpTableOfContentsForCCSS();
			if (loadingPage.activeSelf) {
				yield return null;
				loadingPage.SetActive(false);
			}
		} else {
			PlaySound(clipError);
		}
	}

	public void TableOfContentsChangeType1()
	{
		StartCoroutine(RunTableOfContentsChangeType1());
	}

	/// <summary>
	/// Works like the type 0 switch but with the type 1 offset. Example: page 2, width 1000 gives
	/// 2000 - 10000 = -8000. It then builds or reactivates the CCSS contents in the same steps as
	/// SetUpTableOfContentsForCCSS.
	/// </summary>
	IEnumerator RunTableOfContentsChangeType1()
	{
		if (panelTableOfContentsType != 1)
		{
			panelTableOfContentsType = 1;
			PlaySound(clipSwitchSubsystem);

			if (panelTableOfContentsCurrentPage >= panelTableOfContentsPageQuantity[panelTableOfContentsType]) {
				panelTableOfContentsCurrentPage = panelTableOfContentsPageQuantity[panelTableOfContentsType] - 1;
			}
			
			Vector3 currentPage = new Vector3(panelTableOfContentsCurrentPage * panelTableOfContentsPageWidth + panelTableOfContentsType * -10000f, 0f, 0f);
			panelTableOfContentsScrollView.transform.localPosition = currentPage;
			panelTableOfContentsScrollView.GetComponent<UIPanel>().clipOffset = -currentPage;

			if (ccssTocObj == null) {
				loadingPage.SetActive(true);
				yield return null;
			}

			Transform _ccssTocTransform;
			if (ccssTocObj == null) {
				ccssTocObj = Instantiate(Resources.Load ("TableOfContents/TableOfContents_CCSS_ON")) as GameObject;
				_ccssTocTransform = ccssTocObj.transform;
				_ccssTocTransform.SetParent(ccssTocContainer, false);
			} else {
				ccssTocObj.SetActive(true);
				_ccssTocTransform = ccssTocObj.transform;
			}
			if (kssrTocObj != null) {
				kssrTocObj.SetActive(false);
			}
			tocObjectEnablerWithinRange.enabled = false;
			tocObjectEnablerWithinRange.listObject = new List<GameObject>();
			int _childrenCount = _ccssTocTransform.childCount;
			for (int i = 0; i < _childrenCount; i++) {
				tocObjectEnablerWithinRange.listObject.Add(_ccssTocTransform.GetChild(i).gameObject);
			}
			tocObjectEnablerWithinRange.enabled = true;
			if (loadingPage.activeSelf) {
				yield return null;
				loadingPage.SetActive(false);
			}
		} else {
			PlaySound(clipError);
		}
	}

	public void TableOfContentsChangeType2()
	{
		StartCoroutine(RunTableOfContentsChangeType2());
	}

	/// <summary>
	/// Switches to the KSSR contents. The X offset uses the fixed value -10000 rather than type
	/// times -10000. The CCSS contents are hidden, and the KSSR prefab is loaded once into its own
	/// container.
	/// </summary>
	IEnumerator RunTableOfContentsChangeType2()
	{
		if (panelTableOfContentsType != 2)
		{
			panelTableOfContentsType = 2;
			PlaySound(clipSwitchSubsystem);

			if (panelTableOfContentsCurrentPage >= panelTableOfContentsPageQuantity[panelTableOfContentsType]) {
				panelTableOfContentsCurrentPage = panelTableOfContentsPageQuantity[panelTableOfContentsType] - 1;
			}
			
			Vector3 currentPage = new Vector3(panelTableOfContentsCurrentPage * panelTableOfContentsPageWidth + -10000f, 0f, 0f);
			panelTableOfContentsScrollView.transform.localPosition = currentPage;
			panelTableOfContentsScrollView.GetComponent<UIPanel>().clipOffset = -currentPage;

			if (kssrTocObj == null) {
				loadingPage.SetActive(true);
				yield return null;
			}

			Transform _kssrTocTransform;
			if (ccssTocObj != null) {
				ccssTocObj.SetActive(false);
			}
			if (kssrTocObj == null) {
				kssrTocObj = Instantiate(Resources.Load ("TableOfContents/TableOfContents_KSSR")) as GameObject;
				_kssrTocTransform = kssrTocObj.transform;
				_kssrTocTransform.SetParent(kssrTocContainer, false);
			} else {
				kssrTocObj.SetActive(true);
				_kssrTocTransform = kssrTocObj.transform;
			}
			// The enabler list is rebuilt from the KSSR children, so only those objects are
			// managed while this type is shown.
			tocObjectEnablerWithinRange.enabled = false;
			tocObjectEnablerWithinRange.listObject = new List<GameObject>();
			int _childrenCount = _kssrTocTransform.childCount;
			for (int i = 0; i < _childrenCount; i++) {
				tocObjectEnablerWithinRange.listObject.Add(_kssrTocTransform.GetChild(i).gameObject);
			}
			tocObjectEnablerWithinRange.enabled = true;
			if (loadingPage.activeSelf) {
				yield return null;
				loadingPage.SetActive(false);
			}
		} else {
			PlaySound(clipError);
		}
	}

	public void TableOfContentsDragOn()
	{
		panelTableOfContentsIsDragging = true;
	}

	public void TableOfContentsDragOff()
	{
		panelTableOfContentsIsDragging = false;
	}
#endregion

#region User Features

	/// <summary>
	/// Does nothing while the table of contents or the sign-up panel is shown. The first window and
	/// the subscription tween appear only for unpaid profiles. The tween needs at least one entry
	/// in its array.
	/// </summary>
	public void ShowUserFeatures()
	{
		if (displayTableOfContents || displaySignUpPanel) return;

		EnergyGate.mEnergyGate.ApplyFirebaseValues();

		PlaySound(clipShowSignUpPanel);
		displayUserFeatures = true;

		windowUserFeatures[0].SetActive(UserMap.currentUserMapResponse.data.profile.paid != 1);

		if (UserMap.currentUserMapResponse.data.profile.paid != 1 && tweenerUserFeaturesSubscription.Length > 0)
		{
			if (individualWindowFirst != null)
				individualWindowFirst.OpenWindow();
			
			tweenerUserFeaturesSubscription[0].PlayForward();
		}

		// Shows the close button and hides the cancel-swap button, leaving swap mode whenever the
		// features window opens.
		objectGradeListClose.SetActive(true);
		objectGradeListCancelKeySwap.SetActive(false);

		AdjustScrollViewPremiumUpgrade(0f);
		SystemIdleFalse();
	}


	/// <summary>
	/// Like ShowUserFeatures, but with no guard and no sound. It also toggles the second window for
	/// paid profiles, so windowUserFeatures needs at least two entries.
	/// </summary>
	void ShowUserFeaturesAlt()
	{
		EnergyGate.mEnergyGate.ApplyFirebaseValues();

		displayUserFeatures = true;

		windowUserFeatures[0].SetActive(UserMap.currentUserMapResponse.data.profile.paid != 1);
		windowUserFeatures[1].SetActive(UserMap.currentUserMapResponse.data.profile.paid == 1);

		if (UserMap.currentUserMapResponse.data.profile.paid != 1 && tweenerUserFeaturesSubscription.Length > 0)
		{
			if (individualWindowFirst != null)
				individualWindowFirst.OpenWindow();
			
			tweenerUserFeaturesSubscription[0].PlayForward();
		}

		objectGradeListClose.SetActive(true);
		objectGradeListCancelKeySwap.SetActive(false);

		AdjustScrollViewPremiumUpgrade(0f);
		SystemIdleFalse();
	}


	void ShowUserFeaturesAlt2()
	{
		EnergyGate.mEnergyGate.ApplyFirebaseValues();
		
		displayUserFeatures = true;

		windowUserFeatures[0].SetActive(UserMap.currentUserMapResponse.data.profile.paid != 1);
		windowUserFeatures[1].SetActive(UserMap.currentUserMapResponse.data.profile.paid == 1);

		if (UserMap.currentUserMapResponse.data.profile.paid != 1 && tweenerUserFeaturesSubscription.Length > 0)
		{
			if (individualWindowFirst != null)
				individualWindowFirst.OpenWindow();

			tweenerUserFeaturesSubscription[0].PlayForward();
		}

		objectGradeListClose.SetActive(true);
		objectGradeListCancelKeySwap.SetActive(false);

		AdjustScrollViewPremiumUpgrade(0f);
		SystemIdleFalse();
	}


	/// <summary>
	/// Closes each window in the list before clearing the flag, and reuses the error clip as its
	/// closing sound.
	/// </summary>
	public void HideUserFeatures()
	{
		foreach (IndividualWindow iw in listIndividualWindowUserFeatures)
		{
			iw.CloseWindow();
		}

		PlaySound(clipError);
		displayUserFeatures = false;
		SystemIdleTrue();
	}

	/// <summary>
	/// Moves the scroll view up by dist and its clip offset down by the same amount, so the visible
	/// area stays put. A dist of 0 resets both to the top.
	/// </summary>
	void AdjustScrollViewPremiumUpgrade(float dist)
	{
		scrollViewPremiumUpgrade.transform.localPosition = Vector3.up * dist;
		scrollViewPremiumUpgrade.clipOffset = Vector2.down * dist;
	}

    public void ViewPrivacyPolicy()
    {
        Application.OpenURL("https://www.mathgame.example/privacy");
    }

    public void ViewTermsOfUse()
    {
        Application.OpenURL("https://www.mathgame.example/terms");
    }

	public void ShowSubscriptionMoreInfo()
	{
		panelUserTermsAndPricingInfo.SetActive(true);
	}

	public void HideSubscriptionMoreInfo()
	{
		panelUserTermsAndPricingInfo.SetActive(false);
	}

	/// <summary>
	/// Teachers get a message and the window closes. For others, each grade button is first reset
	/// to locked with no swap markers. When every grade is unlocked, all buttons are shown as
	/// unlocked and unswappable. Otherwise the subscriptions decide each button's markers.
	/// </summary>
	public void RefreshSubscriptionButtons(string gradeSwap="")
	{

		if (UserMap.currentUserMapResponse.data.profile.user_role == "teacher")
		{
			DisplayMessage("Teachers, please unlock more grades for your students via the web dashboard.","ATTENTION");
			HideUserFeatures();
			return;
		}

		bool hasUnlockedAllGrades = false;
		bool hasUnlockedGradeK = false;
		bool hasUnlockedGrade1 = false;
		bool hasUnlockedGrade2 = false;
		bool hasUnlockedGrade3 = false;
		bool hasUnlockedGrade4 = false;
		bool hasUnlockedGrade5 = false;
		bool hasUnlockedGrade6 = false;

		foreach (UserMap.UserSubscription sub in UserMap.currentUserMapResponse.data.profile.subscriptions)
		{
			// "all" ends the scan at once. Otherwise the all-unlocked flag is recomputed after
			// each subscription, so it is true only once grades K and 1 through 6 each appear.
			if (sub.unlocked_grade == "all") { hasUnlockedAllGrades = true; break; }
			if (sub.unlocked_grade == "k" || sub.unlocked_grade == "K") {hasUnlockedGradeK = true;}
			else if (sub.unlocked_grade == "1") {hasUnlockedGrade1 = true;}
			else if (sub.unlocked_grade == "2") {hasUnlockedGrade2 = true;}
			else if (sub.unlocked_grade == "3") {hasUnlockedGrade3 = true;}
			else if (sub.unlocked_grade == "4") {hasUnlockedGrade4 = true;}
			else if (sub.unlocked_grade == "5") {hasUnlockedGrade5 = true;}
			else if (sub.unlocked_grade == "6") {hasUnlockedGrade6 = true;}

			hasUnlockedAllGrades = hasUnlockedGradeK && hasUnlockedGrade1 && hasUnlockedGrade2 && hasUnlockedGrade3 && hasUnlockedGrade4 && hasUnlockedGrade5 && hasUnlockedGrade6;
		}

		foreach (PurchaseGradeButton pgb in arrayGradeButton)
		{
			if (pgb.objectBlocker != null)
				pgb.objectBlocker.SetActive(false);

			if (pgb.objectSwapMain != null)
				pgb.objectSwapMain.SetActive(false);
			
			if (pgb.objectSwapFrom != null)
				pgb.objectSwapFrom.SetActive(false);
			
			if (pgb.objectSwapHighlight != null)
				pgb.objectSwapHighlight.SetActive(false);
			
			if (pgb.objectSwapTo != null)
				pgb.objectSwapTo.SetActive(false);
			
			if (pgb.objectUnswappable != null)
				pgb.objectUnswappable.SetActive(false);
			
			if (pgb.objectStatusLocked != null)
				pgb.objectStatusLocked.SetActive(true);
			
			if (pgb.objectStatusUnlocked != null)
				pgb.objectStatusUnlocked.SetActive(false);

			if (hasUnlockedAllGrades)
			{
				if (pgb.objectUnswappable != null)
					pgb.objectUnswappable.SetActive(true);

				if (pgb.objectStatusLocked != null)
					pgb.objectStatusLocked.SetActive(false);
				
				if (pgb.objectStatusUnlocked != null)
					pgb.objectStatusUnlocked.SetActive(true);


			}
			else
			{
				// With no subscriptions this loop does not run, so every button stays locked.
				foreach (UserMap.UserSubscription sub in UserMap.currentUserMapResponse.data.profile.subscriptions)
				{
					// Swap mode is chosen by a non-empty gradeSwap, but the comparison uses the
					// field stringGradeKeySwap1. In this branch every subscription is visited,
					// because there is no break.
					if (gradeSwap != null && gradeSwap.Length > 0)
					{
						if (stringGradeKeySwap1 == pgb.stringGrade.ToLower())
						{
							if (pgb.objectSwapHighlight != null)
								pgb.objectSwapHighlight.SetActive(true);

							if (pgb.objectSwapFrom != null)
								pgb.objectSwapFrom.SetActive(true);
						}
						else 
						if (sub.unlocked_grade == pgb.stringGrade.ToLower())
						{
							if (pgb.objectUnswappable != null)
								pgb.objectUnswappable.SetActive(true);
						}
						else
						{
							if (pgb.objectSwapTo != null)
								pgb.objectSwapTo.SetActive(true);
						}
					}
					else if (sub.unlocked_grade.ToLower() == pgb.stringGrade.ToLower())
					{
						if (sub.remaining_transfers <= 0)
						{
							if (pgb.objectUnswappable != null)
								pgb.objectUnswappable.SetActive(true);
						}
						else
						{
							if (pgb.objectSwapMain != null)
								pgb.objectSwapMain.SetActive(true);
						}

						if (pgb.objectStatusLocked != null)
							pgb.objectStatusLocked.SetActive(false);
						
						if (pgb.objectStatusUnlocked != null)
							pgb.objectStatusUnlocked.SetActive(true);

						break;
					}
				}
			}

		}
	}

	/// <summary>
	/// Maps the grade to an index into the info and price arrays: "all" takes the last index, and K
	/// or k takes 0. Any other text is parsed as a number, so "3" gives 3. Text that fails to parse
	/// gives 0, because TryParse sets its out value to 0 on failure.
	/// </summary>
	public void PurchaseGradeKey(string grade)
	{
		stringSelectedGrade = grade;

		int ix = 0;
		if (grade == "all")
		{
			ix = stringPurchaseGradeInfoBody.Length-1;
			labelPurchaseGradeInfoHeader.text = GameSetting.GetLocalizedString("ALL GRADES");
		}
		else if (grade == "K" || grade == "k")
		{
			ix = 0;
			labelPurchaseGradeInfoHeader.text = GameSetting.GetLocalizedString("GRADE K");
		}
		else
		{
			int.TryParse(grade, out ix);
			labelPurchaseGradeInfoHeader.text = GameSetting.GetLocalizedString("GRADE " + grade);
		}

		labelPurchaseGradeInfoBody.text = GameSetting.GetLocalizedString(stringPurchaseGradeInfoBody[ix]);
		labelPurchaseGradeInfoPrice.text = GameSetting.GetLocalizedString(stringPurchaseGradeInfoPrice[ix]);
	}

	/// <summary>
	/// Relies on PurchaseGradeKey having already set stringSelectedGrade. "all" buys the master
	/// key, and any other grade buys that single key.
	/// </summary>
	public void PurchaseGradeKeySubscribe()
	{
        TrackZapEvent.TrackEvent(TrackZapEvent.Category.PURCHASE_SUBSCRIPTION, "Press Buy", "Grade" + stringSelectedGrade);
		Debug.Log("PurchaseGradeKeySubscribe");

		if (stringSelectedGrade == "all")
			zzmiap.clickedBuyMasterKey();
		else
			zzmiap.clickedBuyIndividualKey(stringSelectedGrade);
	}

	/// <summary>
	/// Stores the grade to swap from. Once a parent login has succeeded, the login window is
	/// skipped.
	/// </summary>
	public void KeySwapButton(string grade)
	{
		stringGradeKeySwap1 = grade;
		labelInfoSwapHeader.text = GameSetting.GetLocalizedString("GRADE " + grade + " UNLOCKED");

		if (boolParentLoginSuccess)
			individualWindowOnParentLoginSuccess.OpenWindow();
		else
			individualWindowOnParentLogin.OpenWindow();
	}

	/// <summary>
	/// E-mail is checked before password. Each empty field shows its own error and stops before any
	/// login is sent.
	/// </summary>
	public void KeySwapLogin()
	{
		if (inputParentLoginEmail.value.Length == 0)
		{
			DisplayMessage("Please enter your e-mail address.","ERROR");
			return;
		}

		if (inputParentLoginPassword.value.Length == 0)
		{
			DisplayMessage("Please enter your password.","ERROR");
			return;
		}

		zzmiap.parentLogin(inputParentLoginEmail.value,inputParentLoginPassword.value);
	}

	/// <summary>
	/// Passing stringGradeKeySwap1 switches the grade list into swap mode. If that field is empty,
	/// the list stays in normal mode.
	/// </summary>
	public void KeySwapBegin()
	{
		objectGradeListClose.SetActive(false);
		objectGradeListCancelKeySwap.SetActive(true);
		RefreshSubscriptionButtons(stringGradeKeySwap1);
	}

	public void KeySwapCancel()
	{
		objectGradeListClose.SetActive(true);
		objectGradeListCancelKeySwap.SetActive(false);
		// An empty string makes RefreshSubscriptionButtons draw the list in normal mode again.
		RefreshSubscriptionButtons(string.Empty);
	}

	public void KeySwapButtonOther(string grade)
	{
		stringGradeKeySwap2 = grade;
		string msg = GameSetting.GetLocalizedString("Are you sure you want to swap your @1 key to @2 key?");
		msg = msg.Replace("@1",GameSetting.GetLocalizedString("GRADE " + stringGradeKeySwap1));
		msg = msg.Replace("@2",GameSetting.GetLocalizedString("GRADE " + stringGradeKeySwap2));
		labelInfoSwapConfirmBody.text = msg;
		individualWindowOnSubscriptionSwapConfirm.OpenWindow();
	}

	/// <summary>
	/// Takes the product id of the first subscription whose grade matches the from grade, ignoring
	/// case. If none matches, the id stays empty. The profile id, user id, product id and both
	/// grades are then passed on.
	/// </summary>
	public void KeySwapPerform()
	{
		string mProductID = string.Empty;

		foreach (UserMap.UserSubscription sub in UserMap.currentUserMapResponse.data.profile.subscriptions)
		{
			if (sub.unlocked_grade.ToLower() == stringGradeKeySwap1.ToLower())
			{
				mProductID = sub.product_id;
				break;
			}
		}

		zzmiap.swapSubscription(GameUtilZap.GetProfileUniqueID(),UserMap.currentUserMapResponse.data.profile.user_id,mProductID,stringGradeKeySwap1,stringGradeKeySwap2);
	}

	/// <summary>
	/// Each completion handler takes a success flag and a message. On failure the message is
	/// localized into the failure label before that window opens.
	/// </summary>
	void OnPurchasedComplete(bool isSuccessful,string messageResult)
	{
		if (isSuccessful)
		{
			if (individualWindowOnPurchaseCompleteSuccess != null)
				individualWindowOnPurchaseCompleteSuccess.OpenWindow();
		}
		else
		{
			labelOnPurchaseCompleteFailure.text = GameSetting.GetLocalizedString(messageResult);
			
			if (individualWindowOnPurchaseCompleteFailure != null)
				individualWindowOnPurchaseCompleteFailure.OpenWindow();
		}
	}

	void OnPostingSubscriptionToServerComplete(bool isSuccessful,string messageResult)
	{
		if (isSuccessful)
		{
			if (individualWindowOnSubscriptionPostSuccess != null)
				individualWindowOnSubscriptionPostSuccess.OpenWindow();
		}
		else
		{
			labelOnSubscriptionPostFailure.text = GameSetting.GetLocalizedString(messageResult);
			
			if (individualWindowOnSubscriptionPostFailure != null)
				individualWindowOnSubscriptionPostFailure.OpenWindow();
		}
	}

	void OnParentLoginComplete(bool isSuccessful,string messageResult)
	{
		if (isSuccessful)
		{
			// This flag is never cleared here, so later key swaps skip the login window for the
			// rest of this object's life.
			boolParentLoginSuccess = true;
			
			if (individualWindowOnParentLoginSuccess != null)
				individualWindowOnParentLoginSuccess.OpenWindow();
		}
		else
		{
			labelOnParentLoginFailure.text = GameSetting.GetLocalizedString(messageResult);
			
			if (individualWindowOnParentLoginFailure != null)
				individualWindowOnParentLoginFailure.OpenWindow();
		}
	}

	void OnSwapSubscriptionComplete(bool isSuccessful,string messageResult)
	{
		if (isSuccessful)
		{
			if (individualWindowOnSubscriptionSwapSuccess != null)
				individualWindowOnSubscriptionSwapSuccess.OpenWindow();
		}
		else
		{
			// Swap failures show the raw message in a box as well as opening the failure window.
			DisplayMessage(messageResult,"ERROR");
			
			if (individualWindowOnSubscriptionSwapFailure != null)
				individualWindowOnSubscriptionSwapFailure.OpenWindow();
		}
	}
#endregion

#region Upgrade Info

	/// <summary>
	/// A profile that has not signed up only sets the upgrade flag. A signed-up profile gets the
	/// thank-you panel instead. Both of its tweens are reset, but only the scale tween is played.
	/// </summary>
	public void ShowUpgradeInfo()
	{
		PlaySound(clipShowSignUpPanel);

		if (UserMap.currentUserMapResponse.data.profile.signed_up == 0) {
			displayUpgradeInfo = true;
		} else {
			panelSignedUpThankYou.SetActive(true);
			panelSignedUpThankYouTweenScale.ResetToBeginning();
			panelSignedUpThankYouTweenAlpha.ResetToBeginning();
			panelSignedUpThankYouTweenScale.PlayForward();
		}
 
		SystemIdleFalse();
	}

#endregion

}
