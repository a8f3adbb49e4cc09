/*
 * Fills the user information window from UserMap.currentUserMapResponse and prepares the planet
 * selection menu around it. The GetUserInformation coroutine reads the profile for labels, grade,
 * avatar and premium state. It turns the subscription list into per-grade unlock flags that drive
 * the gate and tray objects, and picks at most one thank-you or greeting popup by comparing the
 * current profile with the playerUserTypeLast and playerSignedUpLast values stored on the previous
 * call. It then builds planet shortcut entries, creates the topic lists per grade and animates a
 * popup button in, and finally waits for list_CurrentSubsystem to fill. PlayerPrefs carries state
 * between runs, such as the spaceship tutorial step (1 in progress, 2 finished), the per-user
 * pre/post toggle and the last selected grade.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using I2.Loc;

public partial class UserInformationWindow : MonoBehaviour 
{
    // spaceship tutorial function
    public void SpaceshipTutorial_Step2()
    {
        // Runs only in Zap login mode while the tutorial flag is 1; once
        // SpaceshipTutorial_Finished stores 2, this step no longer fires.
        if(UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.Zap && PlayerPrefs.GetInt("IsSpaceshipTutorial", 0) == 1)
        {
            // Only the PlanetSelectionMenuV3.1 scene swaps these objects; in any other scene the
            // call changes nothing.
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "PlanetSelectionMenuV3.1")
            {
                // Swaps which marker and which blocker is shown, moving the tutorial display from
                // its first step to its second.
                eMark1.SetActive(false);
                eMark2.SetActive(true);

                blocker1.SetActive(false);
                blocker2.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Only moves the flag from 1 to 2, so a tutorial that was never started (0 or missing key) is
    /// not recorded as finished.
    /// </summary>
    public void SpaceshipTutorial_Finished()
    {
        // swap  
        if(PlayerPrefs.GetInt("IsSpaceshipTutorial", 0) == 1)
            PlayerPrefs.SetInt("IsSpaceshipTutorial", 2);
    }

    // get all user information from UserMap server
    private IEnumerator GetUserInformation()
    {
        // The pre/post toggle is stored per user under a key built from user_id plus "
        // PrePostToggleBool".
        if (UserMap.currentUserMapResponse != null)
        {
            // GetInt without a default returns 0 for a missing key, so a user with no stored
            // toggle gets hasPrePostTest false.
            if(PlayerPrefs.GetInt(UserMap.currentUserMapResponse.data.profile.user_id + " PrePostToggleBool") == 1)
            {
                hasPrePostTest = true;
            }
            else
            {
                // Any stored value other than 0 or 1 is rewritten as 0, so the key ends up holding
                // only 0 or 1.
                if(PlayerPrefs.GetInt(UserMap.currentUserMapResponse.data.profile.user_id + " PrePostToggleBool") != 0)
                {
                    PlayerPrefs.SetInt(UserMap.currentUserMapResponse.data.profile.user_id + " PrePostToggleBool", 0);
                }
                hasPrePostTest = false;
            }
        }


        
        // The pre/post button is hidden only for the role "parent"; every other role string shows
        // it.
        if (UserMap.currentUserMapResponse.data.profile.user_role != "parent")
        {
            buttonPrePost.gameObject.SetActive(true);
        } else {
            buttonPrePost.gameObject.SetActive(false);
        }
        
        
        // Yields one frame before the quiz-return check and the rest of the setup.
        yield return null;
        // get return from quiz game or proper scene loading
        if (_QuizControl.isMenuEnteredFromQuizGame)
        {
            // stop the check for premium content
            AssetBundleDownloaderV2.Instance.InterruptCheckingForLatestPremiumContent();

            // When coming back from the quiz game, the premium content check is interrupted and
            // the QuizMenu scene is loaded; yield break then skips the label, subscription and
            // topic list setup below.
            StartCoroutine(_LoadScene("QuizMenu"));
            yield break;
        }

        // get user information from UserMap    
        labelUserName.text = UserMap.currentUserMapResponse.data.profile.first_name;
        // The two nick name parts are joined with a single space.
        labelUserInfo1.text = UserMap.currentUserMapResponse.data.profile.nick_name1 + " " + UserMap.currentUserMapResponse.data.profile.nick_name2;

        // set grade
        string userCurrentGradeString = UserMap.currentUserMapResponse.data.profile.grade;
        // Grade text is mapped to a number: "K" or "k" gives 0, "6+" gives 6, anything else goes
        // through int.Parse, which throws on other non-numeric text and ends the coroutine at this
        // point.
        if (userCurrentGradeString == "K" || userCurrentGradeString == "k")
        {
            userCurrentGrade = 0;
        }
        else if (userCurrentGradeString == "6+")
        {
            userCurrentGrade = 6;
        }
        else
        {
            userCurrentGrade = int.Parse(UserMap.currentUserMapResponse.data.profile.grade);
        }
        // The label key comes from the raw grade text, not the number. For example, "3" gives
        // "GRADE 3" and "6+" gives "GRADE 6+". Values of 0 or less, or above 12, including "K",
        // fall back to "GRADE K".
        if (userCurrentGrade <= 0 || userCurrentGrade > 12)
        {
            labelUserInfo2.text = ScriptLocalization.Get("GRADE K");
        }
        else
        {
            labelUserInfo2.text = ScriptLocalization.Get("GRADE " + UserMap.currentUserMapResponse.data.profile.grade);
        }
        // Zap mode shows the profile's star total and coin text. Regular mode moves both labels to
        // fixed positions and shows "_" placeholders instead of values.
        if (UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.Zap)
        {
            labelUserInfo3.text = UserMap.currentUserMapResponse.data.profile.total_best_stars.ToString();
            labelUserInfo4.text = UserMap.currentUserMapResponse.data.profile.coin;
        }
        else if (UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.Regular)
        {
           
            labelUserInfo3.transform.localPosition = new Vector3(257.1f, 857f, 0);
            labelUserInfo3.text = "_";   
            labelUserInfo4.transform.localPosition = new Vector3(257.1f, 782f, 0);
            labelUserInfo4.text = "_";
        }
        // A paid value of 1 is treated as premium here; the thank-you checks below also compare it
        // against 0 and 2.
        playerUserType = UserMap.currentUserMapResponse.data.profile.paid;

        // user avatar
        for (int i = 0; i < objectUpgradeToPremium.Length; i++)
        {
            objectUpgradeToPremium[i].SetActive(playerUserType != 1); // only show the upgrade option if this user is not a premium user  
        }
        // A null avatar leaves the sprites as they were. Id "999" maps to the imgAvatar6 sprite,
        // and any other id is inserted into the name, so id "3" gives "imgAvatar3@sprite".
        if (UserMap.currentUserMapResponse.data.profile.avatar != null)
        {
            if (UserMap.currentUserMapResponse.data.profile.avatar.id == "999")
            {
                foreach(UISprite avatarSprite in spriteUserProfile)
                {
                    avatarSprite.spriteName = "imgAvatar6@sprite";
                }
            }
            else
            {
                foreach(UISprite avatarSprite in spriteUserProfile)
                {
                    avatarSprite.spriteName = "imgAvatar" + UserMap.currentUserMapResponse.data.profile.avatar.id + "@sprite";
                }
                
            }
        }

        // reset power variable
        intPreTestOpened = 0;
        intPostTestOpened = 0;
        int currentVersion = 0;
        int powerhookVersion = 0;
        string powerhookVersionString = string.Empty;

        // && binds tighter than ||, so this runs either for the debug-build force flag or, in any
        // build, whenever previousTotalCoins is above -1.
        if (Debug.isDebugBuild && forceShowRewardIntro || previousTotalCoins > -1)
        {
            currentVersion = 0;
            if (PlayerPrefs.HasKey("PowerhookRewardIntroVersion"))
                currentVersion = PlayerPrefs.GetInt("PowerhookRewardIntroVersion");
            powerhookVersion = 0;
            System.Int32.TryParse(powerhookVersionString, out powerhookVersion);
            
            // The forced debug path stores the version into PlayerPrefs, saves, and shows the
            // reward intro immediately, without comparing coins.
            if (Debug.isDebugBuild && forceShowRewardIntro)
            {
                PlayerPrefs.SetInt("PowerhookRewardIntroVersion", powerhookVersion);
                PlayerPrefs.Save();
                
                ShowRewardIntro();
            }
            else
            {
                // Integer division by 500 counts completed 500-coin blocks. Going from 980 to 1020
                // coins gives 1 then 2, so the spaceship highlights turn on. Going from 1020 to
                // 1400 stays at 2 in both cases, so nothing changes. The coin field is text and is
                // parsed with int.Parse.
                int currentCoins = int.Parse(UserMap.currentUserMapResponse.data.profile.coin) / 500;
                int previousCoins = previousTotalCoins / 500;
                Debug.Log("500 coins: " + currentCoins + " currently, " + previousCoins + " previously.");
                // earned 500 coins
                if (currentCoins > previousCoins)
                {
                    foreach (var i in objectButtonSpaceshipHighlight)
                    {
                        i.SetActive(true);
                    }
                }
            }            
        }

        // The debug override lights every spaceship highlight whatever the coin comparison
        // decided.
        if(Debug.isDebugBuild && forceShowRewardHighlight){
            for (int i = 0; i < objectButtonSpaceshipHighlight.Length; i++){
                objectButtonSpaceshipHighlight[i].SetActive(true);
            }
        }
        currentVersion = 0;
        if (PlayerPrefs.HasKey("PowerhookSignUpVersion"))
            currentVersion = PlayerPrefs.GetInt("PowerhookSignUpVersion");
        powerhookVersion = 0;
        System.Int32.TryParse(powerhookVersionString, out powerhookVersion);
        // These two flags make sure CallToCheckForLatestPremiumContent is requested at most once.
        // The call itself is delayed until after the topic lists are created.
        bool _hasCheckedForLatestPremiumContent = false;
        bool _needToCallToCheckForLatestPremiumContent = false;

        // The gate window is shown by default and is hidden only when every grade turns out to be
        // unlocked; an empty subscription list leaves it shown and leaves the tray button
        // untouched.
        objectEnergyGateWindow.SetActive(true); // assume user doesn't have all subscription
        bool gradeUnlockK = false;
        bool gradeUnlock1 = false;
        bool gradeUnlock2 = false;
        bool gradeUnlock3 = false;
        bool gradeUnlock4 = false;
        bool gradeUnlock5 = false;
        bool gradeUnlock6 = false;
        // Each subscription either unlocks everything ("all") or sets one grade flag. Values other
        // than k, K and 1 to 6 set no flag but still trigger the visibility update at the end of
        // the iteration.
        foreach (var g in UserMap.currentUserMapResponse.data.profile.subscriptions)
        {
            if (g.unlocked_grade == "all" || (g.unlocked_grade == "all" && UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.Regular))
            {
                objectEnergyGateWindow.SetActive(false);
				if(objectButtonTrayPurchaseGrade != null) {
					objectButtonTrayPurchaseGrade.SetActive(false);
				}
                // A chained assignment sets all seven grade flags at once.
                gradeUnlockK = gradeUnlock1 = gradeUnlock2 = gradeUnlock3 = gradeUnlock4 = gradeUnlock5 = gradeUnlock6 = true;
                if (!_hasCheckedForLatestPremiumContent)
                {
                    _needToCallToCheckForLatestPremiumContent = true;
                    _hasCheckedForLatestPremiumContent = true;
                }
                // break skips the visibility update at the bottom of the loop, which is why the
                // gate and the tray button are hidden explicitly just above.
                break;
            }
            else if (g.unlocked_grade == "k" || g.unlocked_grade == "K")
            {
                gradeUnlockK = true;
            }
            else if (g.unlocked_grade == "1")
            {
                gradeUnlock1 = true;
            }
            else if (g.unlocked_grade == "2")
            {
                gradeUnlock2 = true;
            }
            else if (g.unlocked_grade == "3")
            {
                gradeUnlock3 = true;
            }
            else if (g.unlocked_grade == "4")
            {
                gradeUnlock4 = true;
            }
            else if (g.unlocked_grade == "5")
            {
                gradeUnlock5 = true;
            }
            else if (g.unlocked_grade == "6")
            {
                gradeUnlock6 = true;
            }
            // The gate and the tray button are recomputed after each entry. For example, with
            // entries "k" and "1" through "6" in any order, they hide only after the seventh
            // distinct grade has been seen.
            objectEnergyGateWindow.SetActive(!(gradeUnlockK && gradeUnlock1 && gradeUnlock2 && gradeUnlock3 && gradeUnlock4 && gradeUnlock5 && gradeUnlock6));
			if(objectButtonTrayPurchaseGrade != null) {
				objectButtonTrayPurchaseGrade.SetActive(!(gradeUnlockK && gradeUnlock1 && gradeUnlock2 && gradeUnlock3 && gradeUnlock4 && gradeUnlock5 && gradeUnlock6));
			}
        }

        // user is subscribed to all grades
        for (int i = 0; i < listObjectUserAllGradeSubEnable.Length; i++)
        {
            // Both object lists are switched off first, then exactly one of them is switched on,
            // so no state carries over from an earlier call.
            listObjectUserAllGradeSubEnable[i].SetActive(false);
        }
        for (int i = 0; i < listObjectUserAllGradeSubDisable.Length; i++)
        {
            listObjectUserAllGradeSubDisable[i].SetActive(false);
        }
        if (gradeUnlockK && gradeUnlock1 && gradeUnlock2 && gradeUnlock3 && gradeUnlock4 && gradeUnlock5 && gradeUnlock6)
        {
            for (int i = 0; i < listObjectUserAllGradeSubEnable.Length; i++)
            {
                listObjectUserAllGradeSubEnable[i].SetActive(true);
            }
        } 
        else
        {
            for (int i = 0; i < listObjectUserAllGradeSubDisable.Length; i++)
            {
                listObjectUserAllGradeSubDisable[i].SetActive(true);
            }
        }

        
        // Check if this user is upgrading from not a premium user to a paid user
        Debug.Log("Current user type: " + playerUserType + " | Previous user type: " + playerUserTypeLast);
        
        // NOTE: Sign up and Parent Subscribed pop ups should be mutually exclusive
        // Sign up pop up should take precedence over Parent Subscribed pop up
        
        // Check if need to show sign up thanks (overridden by force if in debug mode)
        if (UserMap.currentUserMapResponse.data.profile.signed_up == 0 && !seenIntroduction)
        {
            // do nothing if the user has not signed up and should be redirected to the introduction video
        }
        else if ((playerUserType == 0 && playerUserTypeLast == 2) ||
            (playerSignedUpLast == 0 && UserMap.currentUserMapResponse.data.profile.signed_up == 1) ||
            (Debug.isDebugBuild && forceShowSignedUpThankYou))
        {
            // Sign-up thanks appears when paid drops from 2 to 0, when signed_up changes from 0 to
            // 1 since the previous call, or when forced in a debug build. Because of the empty
            // first branch, no popup appears while the user is not signed up and has not seen the
            // introduction.
            panelSignedUpThankYou.SetActive(true);
        }
        // Check if need to show subscribed thanks (overridden by force if in debug)
        else if ((playerUserType == 1 && playerUserTypeLast != -1 && playerUserTypeLast != 1) || 
            (Debug.isDebugBuild && forceShowSubscribedThankYou))
        {
            // Subscribed thanks appears only when paid becomes 1 from a previous value that was
            // neither 1 nor -1, so a previous value of -1 never triggers it.
            panelSubscribedThankYou.SetActive(true);
            // Without a signed-up account, the second body label is swapped for the localized
            // no-account message.
            if (UserMap.currentUserMapResponse.data.profile.signed_up == 0)
            {
                panelSubscribedThankYouLabelBody2.text = GameSetting.GetLocalizedString(panelSubscribedThankYouLabelBody2NoAccountMessage);
            }
        }
        // Check if need to show Season-specific thanks
        else if (currentSeason != SeasonEvent.None && !seenSeasonGreetings)
        {
            // The flag is set before the switch, so the greeting is offered once per value of the
            // field. Only ChristmasTheme has a case; any other season sets the flag and shows
            // nothing.
            seenSeasonGreetings = true;
            switch (currentSeason)
            {
                case SeasonEvent.ChristmasTheme:
                    notificationGreetingChristmas.SetActive(true);
                    break;
            }
        }
        // Check for Powerhook stuff
        else if (playerUserType != 1)
        {
            currentVersion = 0;
            if (PlayerPrefs.HasKey("PowerhookSubscribeVersion"))
                currentVersion = PlayerPrefs.GetInt("PowerhookSubscribeVersion");
            powerhookVersion = 0;
            System.Int32.TryParse(powerhookVersionString, out powerhookVersion);
        }
        // Unlocking any single grade is enough to request the premium content check. With no
        // unlocked grade the user is handled as free, and the pending purchase update is sent with
        // false.
        if (gradeUnlockK || gradeUnlock1 || gradeUnlock2 || gradeUnlock3 || gradeUnlock4 || gradeUnlock5 || gradeUnlock6)
        {
            if (!_hasCheckedForLatestPremiumContent)
            {
                _needToCallToCheckForLatestPremiumContent = true;
                _hasCheckedForLatestPremiumContent = true;
            }
        }
        else if (objectPurchaseSubscription != null)
        { // free user
            objectPurchaseSubscription.UpdatePendingPurchaseToServer(false);
        }


        
        // Set last player type for future use
        playerUserTypeLast = playerUserType;
        // These are stored for the next call, so the thank-you popups above fire on a change of
        // state rather than on every refresh.
        playerSignedUpLast = UserMap.currentUserMapResponse.data.profile.signed_up;

        // set proper player parent prefs
        PlayerPrefs.SetString("X-Parent-Id", UserMap.currentUserMapResponse.data.profile.user_id);

        // avatar stuff
        if (UserMap.currentUserMapResponse.data.profile.avatar != null)
            PlayerPrefs.SetString("AvatarID", UserMap.currentUserMapResponse.data.profile.avatar.id);

        // make an indexer for making sure that some not-enabled sets of systems ('Next Unit Coming Soon') won't mess with the correct indexer
        // this is because incorrect system set IDs will be skipped in the code below
        // let incorrectPlanetCount be the amount to be subtracted from the total amount
        for (int i = 0; i < UserMap.currentUserMapResponse.data.system_planet.Count; i++)
        {

            // Each planet adds a "planetID|systemIndex|subsystemIndex|planetIndex" entry to
            // listTableOfContentsShortcut. Entries are appended, and this method does not clear
            // the list beforehand.
            for (int j = 0; j < UserMap.currentUserMapResponse.data.system_planet[i].subsystem.Count; j++)
            {
                // The disabled-planet counter restarts for every subsystem, so planet indices
                // count enabled planets within their own subsystem only.
                int incorrectPlanetCount = 0;
                for (int k = 0; k < UserMap.currentUserMapResponse.data.system_planet[i].subsystem[j].planet.Count; k++)
                {

                    string planetID = UserMap.currentUserMapResponse.data.system_planet[i].subsystem[j].planet[k].planet_id;
                    if (UserMap.currentUserMapResponse.data.system_planet[i].subsystem[j].planet[k].enable != 1)
                    {
                        incorrectPlanetCount++; // add another incorrect planet count
                        listTableOfContentsShortcut.Add(planetID + "|" + 
                            i.ToString() + "|" + 
                            j.ToString() + "|0"); // 0 for planetIndex - it's not selectable anyway
                    }
                    else
                    {
                        // Enabled planets get their position among enabled ones. For enable flags
                        // 1, 0, 1, the entries get indices 0, 0 (disabled, fixed) and 1 (k = 2
                        // minus one disabled).
                        listTableOfContentsShortcut.Add(planetID + "|" + 
                            i.ToString() + "|" + 
                            j.ToString() + "|" + (k - incorrectPlanetCount).ToString()); // index ID
                    }
                }
            }

        }

        if (UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.Zap)
        {
            // The multiplayer popup keeps appearing until the profile's "_entered_multiplayer" key
            // holds 1.
            if (tweenerMultiplayerPopup != null && PlayerPrefs.GetInt(GameUtilZap.GetProfileUniqueID() + "_entered_multiplayer", 0) != 1)
            {
                tweenerMultiplayerPopup.gameObject.SetActive(true);
                tweenerMultiplayerPopup.PlayForward();
            }
        }
        else if (UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.Regular)
        {
            // Regular mode hides the purchase tray and plays the practice mode popup in its place.
            objectButtonTrayPurchaseGrade.SetActive(false);
            if (tweenerPracticeModePopup != null)
            {
                tweenerPracticeModePopup.gameObject.SetActive(true);
                tweenerPracticeModePopup.PlayForward();
            }
        }


        // These tweens and objects are triggered only once the user map data has been applied
        // above.
        for (int i = 0; i < listTweenerPlayOnLoadUsermap.Length; i++)
        {
            listTweenerPlayOnLoadUsermap[i].PlayForward();
        }
        for (int i = 0; i < listObjectEnableOnLoadUsermap.Length; i++)
        {
            listObjectEnableOnLoadUsermap[i].SetActive(true);
        }

        int grade = 0;
        // TryParse leaves 0 for text such as "K" or "6+", so the last-selected-grade lookup falls
        // back to grade 0 in those cases.
        Int32.TryParse(UserMap.currentUserMapResponse.data.profile.grade, out grade);
        Debug.Log("Before Generate");

        // precreate topic list per grade for easier repositioning/animation
        CreateTopicList(0);
        // All seven grade lists are created up front, so switching grades later only repositions
        // and animates them.
        CreateTopicList(1);
        CreateTopicList(2);
        CreateTopicList(3);
        CreateTopicList(4);
        CreateTopicList(5);
        CreateTopicList(6);

        // Spawning the topic lists animates their position to spawn and go up, this will just correct them later on
        foreach(var listTopicListGradeKComponents in listTopicListGradeK){
            // The tween ends where the box already sits, and its start is moved left by the
            // spacing times (count − 1). With 4 boxes and an x spacing of 200, each box starts 600
            // to the left of its resting spot.
            var component = listTopicListGradeKComponents.GetComponent<TweenPosition>();
            component.to = component.from = listTopicListGradeKComponents.transform.localPosition;
            component.from.x -= systemBoxSpawnPointPerOther.x * (listTopicListGradeK.Count - 1);
        }
        foreach(var listTopicListGrade1Components in listTopicListGrade1){
            var component = listTopicListGrade1Components.GetComponent<TweenPosition>();
            component.to = component.from = listTopicListGrade1Components.transform.localPosition;
            component.from.x -= systemBoxSpawnPointPerOther.x * (listTopicListGrade1.Count - 1);
        }
        foreach(var listTopicListGrade2Components in listTopicListGrade2){
            var component = listTopicListGrade2Components.GetComponent<TweenPosition>();
            component.to = component.from = listTopicListGrade2Components.transform.localPosition;
            component.from.x -= systemBoxSpawnPointPerOther.x * (listTopicListGrade2.Count - 1);
        }
        foreach(var listTopicListGrade3Components in listTopicListGrade3){
            var component = listTopicListGrade3Components.GetComponent<TweenPosition>();
            component.to = component.from = listTopicListGrade3Components.transform.localPosition;
            component.from.x -= systemBoxSpawnPointPerOther.x * (listTopicListGrade3.Count - 1);
        }
        foreach(var listTopicListGrade4Components in listTopicListGrade4){
            var component = listTopicListGrade4Components.GetComponent<TweenPosition>();
            component.to = component.from = listTopicListGrade4Components.transform.localPosition;
            component.from.x -= systemBoxSpawnPointPerOther.x * (listTopicListGrade4.Count - 1);
        }
        foreach(var listTopicListGrade5Components in listTopicListGrade5){
            var component = listTopicListGrade5Components.GetComponent<TweenPosition>();
            component.to = component.from = listTopicListGrade5Components.transform.localPosition;
            component.from.x -= systemBoxSpawnPointPerOther.x * (listTopicListGrade5.Count - 1);
        }
        foreach(var listTopicListGrade6Components in listTopicListGrade6){
            var component = listTopicListGrade6Components.GetComponent<TweenPosition>();
            component.to = component.from = listTopicListGrade6Components.transform.localPosition;
            component.from.x -= systemBoxSpawnPointPerOther.x * (listTopicListGrade6.Count - 1);
        }
        
        // load last selection 
        CreateTopicList(PlayerPrefs.GetInt(GameUtilZap.GetProfileUniqueID() + "_lastSelectedGrade", grade));
        // The list for the grade saved under the profile's "_lastSelectedGrade" key, or the
        // profile grade when none is saved, is created just above; this coroutine then restores
        // the rest of the previous selection.
        StartCoroutine(RememberLastSelection());

        // Calling CallToCheckForLatestPremiumContent here allows the loading text to load on top of the planet menu
        if (_needToCallToCheckForLatestPremiumContent)
        {
            CallToCheckForLatestPremiumContent();
        }

        // Holds the button to slide in: the claim coin button in Zap mode when coins and game
        // results exist, or the reconnect button in Regular mode. It stays null otherwise, and no
        // slide-in happens.
        GameObject _popUpButtonObject = null;

		

        if (UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.Zap)
        {
            int coinsEarnedInPracticeModeInt = UserProfileManager.GetCoinsInPractiseModeForCurrentPlayer();
            UserProfileManager.AllGameResultsInPracticeMode allGameResultsInPractiseObject = UserProfileManager.GetPracticeModeAllGameResultsForCurrentPlayer();
            Dictionary<string, List<UserProfileManager.GameResultInPracticeMode>> dictionaryOfAllGameResultsInPractiseObject = allGameResultsInPractiseObject.game_results;

            // Both a positive coin total and at least one stored game result are needed before the
            // claim button is offered.
            if (coinsEarnedInPracticeModeInt > 0 && dictionaryOfAllGameResultsInPractiseObject.Count > 0)
            {
                claimCoinButtonLabel.text = coinsEarnedInPracticeModeInt.ToString();
                _popUpButtonObject = claimCoinButton.gameObject;
            }
        }
        else if (UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.Regular)
        {
            _popUpButtonObject = reconnectButton.gameObject;
        }
        if (_popUpButtonObject != null)
        {
            // The button starts 250 units to the right of its resting spot, waits
            // claimCoinButtonComingInDelay, and then bounces back to claimCoinButtonPos. The true
            // argument makes the tween use the world-space position that it is given.
            claimCoinButtonStartingPos = claimCoinButtonPos.localPosition + new Vector3(250, 0, 0);
            _popUpButtonObject.transform.localPosition = claimCoinButtonStartingPos;
            _popUpButtonObject.SetActive(true);
            // The coroutine is suspended here, so the badge, scene-specific and energy window
            // setup below are applied only after this delay.
            yield return new WaitForSeconds(claimCoinButtonComingInDelay);
            UITweener claimCoinButtonTween = TweenPosition.Begin(_popUpButtonObject, claimCoinButtonComingInDuration, claimCoinButtonPos.position, true);
            claimCoinButtonTween.method = UITweener.Method.BounceIn;
        }

        // The practice mode badge is shown only in Regular login mode and hidden in Zap mode.
        if (practiceModeBadgeObject != null)
        {
            if (UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.Zap)
            {
                practiceModeBadgeObject.SetActive(false);
            }
            else if (UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.Regular)
            {
                practiceModeBadgeObject.SetActive(true);
            }
        }
        

        // disable both buttons to get scene
        // check which scene it is
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "PlanetSelectionMenuV3.2")
        {
            // In the PlanetSelectionMenuV3.2 scene the grade scroll buttons are hidden. Until the
            // profile's guided tutorial key holds 1, the logout and table of contents buttons are
            // greyed out and their colliders disabled, so they cannot be clicked.
            quickScrollGradeButtons.SetActive(false);
            if (PlayerPrefs.GetInt(GameUtilZap.GetProfileUniqueID() + "GuidedTutorialInt", 0) != 1)
            {
                UI2DSprite logoutSprite = button_LogOut.GetComponent<UI2DSprite>();
                UI2DSprite tocSprite = button_TOC.GetComponent<UI2DSprite>();
                UnityEngine.Color greyColor = Color.grey;

                tocSprite.color = greyColor;
                logoutSprite.color = greyColor;

                BoxCollider logoutButtonCollider = button_LogOut.GetComponent<BoxCollider>();
                BoxCollider tocButtonCollider = button_TOC.GetComponent<BoxCollider>();

                tocButtonCollider.enabled = false;
                logoutButtonCollider.enabled = false;
            }
            
        }

        // spriteEnergyWindowOutlineObject
        if (spriteEnergyWindowOutlineObject != null)
        {
            // The energy window outline follows hasEnergyBar.
            if (hasEnergyBar)
            {
                spriteEnergyWindowOutlineObject.SetActive(true);
            } else
            {
                spriteEnergyWindowOutlineObject.SetActive(false);
            }
        }
        
        Debug.Log("1");
        // The coroutine suspends here, checking every frame until list_CurrentSubsystem has at
        // least one entry; while it stays empty, the WebGL step below never runs.
        yield return new WaitUntil(() => list_CurrentSubsystem.Count > 0);
        Debug.Log("2");
        if (isWebGl)
        {
            // On WebGL the subsystem position is reset to the first one before the move buttons
            // are set up.
            subsystemInt = 0;
            SetUpSubsystemMoveButtons();
        }

    }

	// play sounds
	public void PlaySound(AudioClip clip)
	{
        // Missing audio sources and null clips are ignored; PlayOneShot lets clips overlap instead
        // of replacing the current one.
        if (audioSourceSFX != null && clip != null)
        {
            audioSourceSFX.PlayOneShot(clip);
        }
	}

    //
    // Powerhook callbacks
    //
    private void RegisterPowerhook()
    {
    }

    /// <summary>
    /// After one frame the coroutine loops indefinitely, and once per second it keeps only the
    /// element at index 0 of spriteRateGameBody active and hides the others. Null entries are
    /// skipped, and it runs until the coroutine is stopped.
    /// </summary>
    private System.Collections.IEnumerator ApplyPowerhook()
    {
        yield return null;
        while (true)
        {
            yield return new WaitForSeconds(1.0f);
            if (spriteRateGameBody.Length > 0)
            {
                int index = 0;
                for (int i = 0; i < spriteRateGameBody.Length; i++)
                {
                    if (spriteRateGameBody[i] != null)
                    {
                        spriteRateGameBody[i].gameObject.SetActive(i == index);
                    }
                }
            }           
        }

    }
}
