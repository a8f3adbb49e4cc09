/*
 * Builds and shows the horizontal row of topic boxes for one school grade on the planet selection
 * window, and handles the scrolling, table-of-contents jumps and idle hint that go with it. A
 * grade button stores the chosen grade and calls CreateTopicList. On the first visit to a grade,
 * that method creates one box per matching system from UserMap.currentUserMapResponse and caches
 * the list; later visits just re-activate the cached boxes. The subscription data decides which
 * subsystems are unlocked. Every jump, whether from the scroll buttons, the remembered selection
 * or the table of contents, goes through ScrollToHere, which moves the panel and its clip offset
 * together and resets the idle timer.
 */
using I2.Loc;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class UserInformationWindow : MonoBehaviour
{
    #region Initial Setup
    /// <summary>
    /// Hides whatever boxes are showing, optionally restores or resets the scroll position, then
    /// either re-activates the cached boxes for this grade or builds them from the user map
    /// response. Only grades 0 to 6 (0 is kindergarten) have a cache slot and a grade flag.
    /// </summary>
    private void CreateTopicList(int grade, bool rememberLastSelection = false, bool useAutoscroll = false)
    {
        // Asking for the grade already shown does nothing at all, including the
        // remembered-selection and scroll steps below.
        if (intLastGrade == grade) { return; }
        intLastGrade = grade;

        // FindObjectsOfType only returns active objects, so this hides the boxes of the grade
        // currently on screen; the cached boxes of other grades are already inactive.
        SubsystemSelectModifier[] obj = FindObjectsOfType<SubsystemSelectModifier>();
        for (int i = 0; i < obj.Length; i++)
        {
            obj[i].gameObject.SetActive(false);
        }

        // Restoring the last selection runs as a coroutine, so it completes on later frames, after
        // this method has filled list_CurrentSubsystem.
        if (rememberLastSelection)
        {
            StartCoroutine(RememberLastSelection());
        }
        else if (!useAutoscroll)
        {
            scrollBarLastDisplayPosition = 100000;
            // Default start position derived from the UI width: with manualWidth 1200 this is -400
            // - 17 = -417.
            ScrollToHere(-uiRoot.manualWidth / 3 - 17);
        }

        if (spriteBoxBack != null)
        {
            // systemBoxGradeColor is indexed by grade, so it needs an entry for every grade that
            // can be passed in.
            spriteBoxBack.color = systemBoxGradeColor[grade];
        }

        // Picks the cached list for the grade; if it is still empty, the build path below fills
        // it. Grades outside 0–6 leave list_CurrentSubsystem unchanged.
        switch (grade)
        {
            case 0:
                list_CurrentSubsystem = listTopicListGradeK;
                break;

            case 1:
                list_CurrentSubsystem = listTopicListGrade1;
                break;

            case 2:
                list_CurrentSubsystem = listTopicListGrade2;
                break;

            case 3:
                list_CurrentSubsystem = listTopicListGrade3;
                break;

            case 4:
                list_CurrentSubsystem = listTopicListGrade4;
                break;

            case 5:
                list_CurrentSubsystem = listTopicListGrade5;
                break;

            case 6:
                list_CurrentSubsystem = listTopicListGrade6;
                break;
        }

        // SUBSYSTEM MOVEMENT SETUP
        if (isWebGl)
        {
            // The WebGL subsystem stepping starts again from the first box for each grade shown.
            subsystemInt = 0;
            SetUpSubsystemMoveButtons();
        }

        // Do check here to use GetComponent or CreateNewSubsystemPanel
        if (list_CurrentSubsystem.Count > 0)
        {
            // Cache hit: the boxes keep the lock state and layout they were built with; nothing is
            // recomputed from the user map.
            foreach (SubsystemSelectModifier ssm in list_CurrentSubsystem)
            {
                ssm.gameObject.SetActive(true);
            }
            // This return also skips PlayerPrefs.Save at the end of the method.
            return;
        }
        else
        {
            // Counts only the boxes built for this grade, so the first one sits at the initial
            // spawn point no matter where its system falls in the full list.
            int offset = 0;

            loadingPage.SetActive(false);

            List<SubsystemSelectModifier> tmpList = new List<SubsystemSelectModifier>();
            for (int i = 0; i < UserMap.currentUserMapResponse.data.system_planet.Count; i++)
            {
                // system_id encodes grade and system together: "305" gives grade 305 / 100 = 3
                // here and system 305 % 100 = 5 further down.
                int gradeNumber = int.Parse(UserMap.currentUserMapResponse.data.system_planet[i].system_id) / 100;

                if (grade != gradeNumber)
                {
                    continue;
                }


                // Set only for the first box ever built for each grade, since the grade flags stay
                // true afterwards. That box hides its separator sprites further down.
                bool displayGradeBanner = false;
                switch (gradeNumber)
                {
                    case 0:
                        if (systemGradeDisplayK == false)
                        {
                            systemGradeDisplayK = displayGradeBanner = true;
                        }
                        break;
                    case 1:
                        if (systemGradeDisplay1 == false)
                        {
                            systemGradeDisplay1 = displayGradeBanner = true;
                        }
                        break;
                    case 2:
                        if (systemGradeDisplay2 == false)
                        {
                            systemGradeDisplay2 = displayGradeBanner = true;
                        }
                        break;
                    case 3:
                        if (systemGradeDisplay3 == false)
                        {
                            systemGradeDisplay3 = displayGradeBanner = true;
                        }
                        break;
                    case 4:
                        if (systemGradeDisplay4 == false)
                        {
                            systemGradeDisplay4 = displayGradeBanner = true;
                        }
                        break;
                    case 5:
                        if (systemGradeDisplay5 == false)
                        {
                            systemGradeDisplay5 = displayGradeBanner = true;
                        }
                        break;
                    case 6:
                        if (systemGradeDisplay6 == false)
                        {
                            systemGradeDisplay6 = displayGradeBanner = true;
                        }
                        break;
                    default:
                        break;
                }

                // Every box is cloned from the prefab at index 1 of systemBoxPrefab.
                SubsystemSelectModifier tmp = Instantiate(systemBoxPrefab[1]);
                tmp.gameObject.name = "SystemBox" + i;
                tmp.transform.SetParent(systemBoxScrollViewPanel.transform);
                tmp.transform.localPosition = systemBoxSpawnPointInitial + systemBoxSpawnPointPerOther * offset;
                tmp.transform.localScale = Vector3.one;
                // systemNumber is the index into the full system_planet list, not into this
                // grade's list. The subsystem buttons copy it below, so a selection can be looked
                // up in the response again.
                tmp.systemNumber = i;

                // On WebGL the box cannot be clicked directly. The end of its position tween hands
                // over to SetUpTurnOnSubsystemLabelsOnTweenEnd, and the separators are tinted per
                // grade, which needs a list_SeperatorColors entry for the grade.
                if (isWebGl)
                {
                    tmp.GetComponent<BoxCollider>().enabled = false;
                    tmp.GetComponent<TweenPosition>().onFinished.Clear();
                    tmp.GetComponent<TweenPosition>().onFinished.Add(new EventDelegate(SetUpTurnOnSubsystemLabelsOnTweenEnd));
                    tmp.GetComponent<SubsystemSelectModifier>().objectSeparatorSpriteLeft.transform.parent.gameObject.SetActive(false);

                    UI2DSprite sR = tmp.GetComponent<SubsystemSelectModifier>().seperatorR;
                    UI2DSprite sL = tmp.GetComponent<SubsystemSelectModifier>().seperatorL;
                    Color c = list_SeperatorColors[grade];
                    sR.color = c;
                    sL.color = c;
                }
                else
                {
                    // Other platforms show no separator sprites on the boxes.
                    tmp.GetComponent<SubsystemSelectModifier>().seperatorL.gameObject.SetActive(false);
                    tmp.GetComponent<SubsystemSelectModifier>().seperatorR.gameObject.SetActive(false);
                }



                // Any grade outside 0–6 is stored on the box as 0.
                if (gradeNumber < 0)
                {
                    tmp.gradeNumber = 0;
                }
                else if (gradeNumber > 6)
                {
                    tmp.gradeNumber = 0;
                }
                else
                {
                    tmp.gradeNumber = gradeNumber;
                }

                tmp.systemID = int.Parse(UserMap.currentUserMapResponse.data.system_planet[i].system_id) % 100;

                tmp.labelSystemName.text = GameSetting.GetLocalizedString(UserMap.currentUserMapResponse.data.system_planet[i].name);

                // Each draggable child is pointed at the shared scroll view so that dragging on it
                // scrolls the whole row.
                tmp.GetComponent<UIDragScrollView>().scrollView = systemBoxScrollViewPanel.GetComponent<UIScrollView>();

                // The grade counts as subscribed if any subscription unlocks "all" grades or this
                // exact grade. Grade 0 and below are looked up as "k", so a subscription with
                // unlocked_grade "k" unlocks kindergarten.
                bool unsubscribedToTopic = true;
                foreach (UserMap.UserSubscription obtainedSubscription in UserMap.currentUserMapResponse.data.profile.subscriptions)
                {
                    string gradeToLookUp = gradeNumber.ToString();

                    if (gradeNumber <= 0)
                    {
                        gradeToLookUp = "k";
                    }

                    if (obtainedSubscription.unlocked_grade == "all" || obtainedSubscription.unlocked_grade == gradeToLookUp)
                    {
                        unsubscribedToTopic = false;
                        break;
                    }
                }
                // In development builds, ignoreGradeRequirement unlocks every grade.
                if (ignoreGradeRequirement && Debug.isDebugBuild)
                {
                    unsubscribedToTopic = false;
                }
                // In development builds, forceGradeRequirement (without ignoreGradeRequirement)
                // unlocks only the grade stored in the profile and locks all others, overriding
                // the subscription result.
                if (!ignoreGradeRequirement && forceGradeRequirement && Debug.isDebugBuild)
                {
                    unsubscribedToTopic = int.Parse(UserMap.currentUserMapResponse.data.profile.grade) != tmp.gradeNumber;
                }
                // Locked grade: gift boxes linked back to this window are shown and every
                // subsystem button is hidden, with its selection highlights off, before the
                // exceptions below turn some of them back on.
                if (unsubscribedToTopic)
                {
                    foreach (GiftBoxClick gb in tmp.signUpGiftBoxList)
                    {
                        gb.playerManager = this.gameObject;
                        gb.gameObject.SetActive(true);
                        gb.GetComponent<UIDragScrollView>().scrollView = systemBoxScrollViewPanel.GetComponent<UIScrollView>();
                    }

                    for (int j = 0; j < tmp.subsystemButtonList.Length; j++)
                    {
                        foreach (GameObject g in tmp.subsystemButtonList[j].objectEnableOnSelect)
                        {
                            g.SetActive(false);
                        }

                        tmp.subsystemButtonList[j].gameObject.SetActive(false);
                    }


                    // && binds tighter than ||, so this holds in the V3.1 scene, or in the V3.2
                    // scene once the guided tutorial value is 1.
                    if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "PlanetSelectionMenuV3.2" && PlayerPrefs.GetInt(GameUtilZap.GetProfileUniqueID() + "GuidedTutorialInt", 0) == 1 ||
                        UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "PlanetSelectionMenuV3.1")
                    {
                        // Button j maps to subsystem j + 1 in the response, so each system needs
                        // at least five subsystem entries. A subsystem with any playable planet
                        // shows its button and free marker; otherwise its gift box stays visible.
                        for (int j = 0; j < 4; j++)
                        {
                            bool hasPlayablePlanet = false;
                            foreach (UserMap.SystemPlanets planet in UserMap.currentUserMapResponse.data.system_planet[i].subsystem[j + 1].planet)
                            {
                                if (planet.playable > 0)
                                {
                                    hasPlayablePlanet = true;
                                    break;
                                }
                            }

                            // Returns true if the subsystem has at least one playable planet in it, then display it
                            tmp.subsystemButtonList[j].gameObject.SetActive(hasPlayablePlanet);
                            tmp.objectFreeIndicatorBack[j].SetActive(hasPlayablePlanet);
                            tmp.signUpGiftBoxList[j].gameObject.SetActive(!hasPlayablePlanet);
                        }
                    }
                    else if (grade == userCurrentGrade)
                    {
                        tmp.subsystemButtonList[0].gameObject.SetActive(true);
                        tmp.objectFreeIndicatorBack[0].SetActive(true);
                        tmp.signUpGiftBoxList[0].gameObject.SetActive(false);

                        oldHandPos = tmp.subsystemButtonList[0].transform.parent;
                    }
                }
                else
                {
                    // Subscribed grade: gift boxes and free markers are hidden, labels turn white,
                    // and the subsystem buttons keep the state they have in the prefab.
                    foreach (GiftBoxClick gb in tmp.signUpGiftBoxList)
                    {
                        gb.playerManager = this.gameObject;
                        gb.gameObject.SetActive(false);
                    }

                    foreach (UILabel label in tmp.labelList)
                    {
                        label.color = Color.white;
                    }

                    for (int i2 = 0; i2 < 4; i2++)
                    {
                        tmp.objectFreeIndicatorBack[i2].SetActive(false);
                        tmp.signUpGiftBoxList[i2].gameObject.SetActive(false);
                    }
                }

                // Only buttons that ended up visible are wired back to this window and the shared
                // scroll view, and drawn at depth 5.
                foreach (SubsystemSelect ss in tmp.subsystemButtonList)
                {
                    if (ss.gameObject.activeSelf)
                    {
                        ss.systemNumber = tmp.systemNumber;
                        ss.userInfoWindow = this;
                        ss.dragScrollView.scrollView = systemBoxScrollViewPanel.GetComponent<UIScrollView>();
                        ss.GetComponent<UI2DSprite>().depth = 5;
                    }
                }

                // A subsystem with no enabled planet (planet.enable, not playable) shows its
                // disable overlay, whether or not the grade is subscribed.
                for (int i2 = 0; i2 < tmp.objectButtonDisable.Length; i2++)
                {
                    int countPlayablePlanet = 0;
                    foreach (UserMap.SystemPlanets planet in UserMap.currentUserMapResponse.data.system_planet[i].subsystem[i2 + 1].planet)
                    {
                        if (planet.enable > 0)
                        {
                            countPlayablePlanet++;
                        }
                    }
                    tmp.objectButtonDisable[i2].GetComponent<UIDragScrollView>().scrollView = systemBoxScrollViewPanel.GetComponent<UIScrollView>();

                    tmp.objectButtonDisable[i2].SetActive(countPlayablePlanet < 1);
                }

                tmp.panelSignUpBox.SetActive(false);

                if (tmp.objectSeparatorSpriteLeft != null && tmp.objectSeparatorSpriteRight != null)
                {
                    tmp.objectSeparatorSpriteRight.SetActive(!displayGradeBanner);
                    tmp.objectSeparatorSpriteLeft.SetActive(!displayGradeBanner);

                    if (i == UserMap.currentUserMapResponse.data.system_planet.Count)
                    {
                        tmp.objectSeparatorSpriteRight.SetActive(false);
                    }
                }

                // Right edge of this box: with x = 900 and width 400 it reaches 900 + 200 = 1100.
                // The largest edge seen so far sets scrollViewPanelMaxPosX, which limits how far
                // ScrollAlpha can scroll.
                float furthestWidthXPos = tmp.transform.localPosition.x + tmp.GetComponent<UIWidget>().width / 2;
                if (scrollViewPanelMaxPosX < furthestWidthXPos)
                {
                    scrollViewPanelMaxPosX = furthestWidthXPos;
                }

                offset++;
                tmpList.Add(tmp);

                // During the guided tutorial in the V3.2 scene, the hand is shown at oldHandPos
                // and the loop stops after the first box of the grade, so only that box is built
                // and cached.
                if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "PlanetSelectionMenuV3.2" && PlayerPrefs.GetInt(GameUtilZap.GetProfileUniqueID() + "GuidedTutorialInt", 0) != 1)
                {
                    hand.transform.parent = oldHandPos;
                    hand.transform.localPosition = Vector3.zero;
                    hand.SetActive(true);
                    break;
                }
            }

            // Caches the new list so the next visit to this grade takes the early re-activate
            // path; grades outside 0–6 are not cached.
            switch (grade)
            {
                case 0:
                    listTopicListGradeK = tmpList;
                    break;
                case 1:
                    listTopicListGrade1 = tmpList;
                    break;
                case 2:
                    listTopicListGrade2 = tmpList;
                    break;
                case 3:
                    listTopicListGrade3 = tmpList;
                    break;
                case 4:
                    listTopicListGrade4 = tmpList;
                    break;
                case 5:
                    listTopicListGrade5 = tmpList;
                    break;
                case 6:
                    listTopicListGrade6 = tmpList;
                    break;
                default:
                    break;
            }
            list_CurrentSubsystem = tmpList;

            // SUBSYSTEM MOVEMENT SETUP
            if (isWebGl)
            {
                subsystemInt = 0;
                SetUpSubsystemMoveButtons();
            }
        }

        // Writes PlayerPrefs to disk, including the last selected grade that the grade buttons
        // store before calling here.
        PlayerPrefs.Save();
    }
    #endregion

    #region Buttons
    /// <summary>
    /// Each grade button below saves the grade under the profile-prefixed key that remembers the
    /// last grade, builds or shows that grade's boxes, and then checks for new premium content.
    /// Only the grade number differs between them.
    /// </summary>
    public void CreateTopicListGrade0()
    {
        int grade = 0;
        PlayerPrefs.SetInt(GameUtilZap.GetProfileUniqueID() + "_lastSelectedGrade", grade);
        CreateTopicList(grade);
        ProcessCheckingForLatestPremiumContent();
    }

    public void CreateTopicListGrade1()
    {
        int grade = 1;
        PlayerPrefs.SetInt(GameUtilZap.GetProfileUniqueID() + "_lastSelectedGrade", grade);
        CreateTopicList(grade);
        ProcessCheckingForLatestPremiumContent();
    }

    public void CreateTopicListGrade2()
    {
        int grade = 2;
        PlayerPrefs.SetInt(GameUtilZap.GetProfileUniqueID() + "_lastSelectedGrade", grade);
        CreateTopicList(grade);
        ProcessCheckingForLatestPremiumContent();
    }

    public void CreateTopicListGrade3()
    {
        int grade = 3;
        PlayerPrefs.SetInt(GameUtilZap.GetProfileUniqueID() + "_lastSelectedGrade", grade);
        CreateTopicList(grade);
        ProcessCheckingForLatestPremiumContent();
    }

    public void CreateTopicListGrade4()
    {
        int grade = 4;
        PlayerPrefs.SetInt(GameUtilZap.GetProfileUniqueID() + "_lastSelectedGrade", grade);
        CreateTopicList(grade);
        ProcessCheckingForLatestPremiumContent();
    }

    public void CreateTopicListGrade5()
    {
        int grade = 5;
        PlayerPrefs.SetInt(GameUtilZap.GetProfileUniqueID() + "_lastSelectedGrade", grade);
        CreateTopicList(grade);
        ProcessCheckingForLatestPremiumContent();
    }

    public void CreateTopicListGrade6()
    {
        int grade = 6;
        PlayerPrefs.SetInt(GameUtilZap.GetProfileUniqueID() + "_lastSelectedGrade", grade);
        CreateTopicList(grade);
        ProcessCheckingForLatestPremiumContent();
    }
    #endregion

    #region Scroll Bar DIRECT Controls
    /// <summary>
    /// Restores the previous planet menu state once the window is up: the loading overlay is hidden
    /// and music starts one frame in, then the state is restored after about 0.06 s of frame time.
    /// </summary>
    private IEnumerator RememberLastSelection()
    {
        yield return null;

        if (hubLoadingObject != null)
        {
            hubLoadingObject.SetActive(false);
        }

        audioSourceBGM.Play();

        for (float i = 0; i < 0.06f; i += Time.deltaTime)
        {
            yield return null;
        }

        // On non-WebGL platforms this runs even without a saved system; the missing keys then read
        // as 0, which selects system 0, subsystem 0 and scroll position 0.
        if (PlayerPrefs.HasKey(GameUtilZap.GetProfileUniqueID() + "_planetMenuLastSystem") || !isWebGl)
        {
            selectedSystemNumber = PlayerPrefs.GetInt(GameUtilZap.GetProfileUniqueID() + "_planetMenuLastSystem");
            selectedSubsystemNumber = PlayerPrefs.GetInt(GameUtilZap.GetProfileUniqueID() + "_planetMenuLastSubsystem");
            Debug.Log("Before System");

            // SubsystemSelected runs before the saved planet ID is set, and the scroll is applied
            // last, so the saved position wins over any scrolling the selection causes.
            SubsystemSelected(selectedSystemNumber, selectedSubsystemNumber, true, false);
            PlanetDisplayAndSelect.currentSelectedPlanetID = PlayerPrefs.GetInt(GameUtilZap.GetProfileUniqueID() + "_planetMenuLastPlanet");

            float tmp = PlayerPrefs.GetFloat(GameUtilZap.GetProfileUniqueID() + "_scrollBarLastPosition");

            Debug.Log("Scrollbar position: " + tmp);
            scrollBarLastDisplayPosition = tmp;
            ScrollToHere(tmp);
        }
        else
        {
            // With nothing saved, the default start position is stored as the grade K scroll
            // target, so ScrollToSystemK returns here later.
            scrollBarValueGradeK = -uiRoot.manualWidth / 3 - 17;
            Debug.Log("Default scrollbar position: " + scrollBarValueGradeK);
            ScrollToHere(scrollBarValueGradeK);
        }

        // Plays the star animation when the flash flag is set and the locally stored star count is
        // below the server's total_best_stars, or when a development build forces it. The flag is
        // then cleared, so the animation plays at most once per flag.
        if ((PlayerPrefs.HasKey("flashNewStar") && PlayerPrefs.GetInt("flashNewStar") >= 1 &&
             PlayerPrefs.GetInt(GameUtilZap.GetProfileUniqueID() + "_currentStars") < UserMap.currentUserMapResponse.data.profile.total_best_stars) ||
             (Debug.isDebugBuild && forceShowStarObtainAnimation))
        {
            StartCoroutine(AnimationStarObtained());
        }

        PlayerPrefs.SetInt("flashNewStar", 0);

        // The quiz status is checked only for players logged in with player mode, and only when
        // hasQuiz is set.
        if (UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.PLAYER)
        {
            if (hasQuiz)
            {
                StartCoroutine(CheckQuizStatus(false));
            }
        }
    }
    #endregion

    #region Table of Contents
    /// <summary>
    /// Jumps to a topic chosen in the table of contents: closes the contents and the system tray,
    /// scrolls to scrollViewPos, then selects the subsystem and planet.
    /// </summary>
    public void TableOfContents_TopicSelected(float scrollViewPos, int systemNumber, int subsystemNumber, int planetNumber, int planetID = -1)
    {
        panelTableOfContentsTopicDetailsDisplay = false;

        HideTableOfContents();

        // Close the system menu button tray
        if (mSystemMenuButtonTray != null)
        {
            mSystemMenuButtonTray.ForceClose();
        }

        scrollBarLastDisplayPosition = scrollViewPos;
        ScrollToHere(scrollViewPos);

        bool hasSkippedSubsystemSelectProcessBecauseNonBackground = false;

        // A positive planetID is looked up in listTableOfContentsShortcut, whose entries read
        // "planetID|system|subsystem|planet". For example, "1203|2|3|7" selects system 2,
        // subsystem 3 and planet 7, and those values replace the passed arguments.
        if (planetID > 0)
        {
            foreach (string g in listTableOfContentsShortcut)
            {
                string[] i = g.Split('|');
                if (planetID.ToString() == i[0])
                {
                    selectedSystemNumber = int.Parse(i[1]);
                    selectedSubsystemNumber = int.Parse(i[2]);
                    SubsystemSelected(selectedSystemNumber, selectedSubsystemNumber, true, true);
                    PlanetDisplayAndSelect.currentSelectedPlanetID = int.Parse(i[3]);

                    hasSkippedSubsystemSelectProcessBecauseNonBackground = true;

                    break;
                }
            }
        }

        // Optimization 2x Onwards: Process SubsystemSelected only if necessary
        if (!hasSkippedSubsystemSelectProcessBecauseNonBackground)
        {
            // The pair -1, -1 switches to the weekly planet view: the planet information list is
            // emptied and nothing is selected.
            if (systemNumber == -1 && subsystemNumber == -1)
            {
                // This process is reserved for 'Planets Made/Available For The Week'
                displayingPlanets = true;
                planetManager.planetInformationList.Clear();

                return;
            }
            else
            {
                selectedSystemNumber = systemNumber;
                selectedSubsystemNumber = subsystemNumber;
                SubsystemSelected(selectedSystemNumber, selectedSubsystemNumber, true, true);
                PlanetDisplayAndSelect.currentSelectedPlanetID = planetNumber;
            }
        }

        // Shows an error when the selection in effect, from the arguments or from a shortcut
        // entry, is -1 for both system and subsystem.
        if (selectedSystemNumber == -1 && selectedSubsystemNumber == -1)
        {
            DisplayMessage("The planet you have requested is not available right now.", "ERROR");
        }
    }

    /// <summary>
    /// Rebuilds the topic detail panel. While it is marked open, further calls are ignored until
    /// TableOfContents_TopicSelected or TableOfContents_CloseTopicDetails clear the flag.
    /// </summary>
    public void TableOfContents_OpenTopicDetails(string header, string body, List<string> items)
    {
        if (panelTableOfContentsTopicDetailsDisplay)
        {
            return;
        }
        panelTableOfContentsTopicDetailsDisplay = true;

        // Items from the previous topic are destroyed before the new ones are created, so the list
        // holds only the current topic's entries.
        foreach (TableOfContents_TopicChangeOnTap topic in listTopicDetailItem)
        {
            Destroy(topic.gameObject);
        }
        listTopicDetailItem.Clear();

        labelTableOfContentsTopicDetailsHeader.text = GameSetting.GetLocalizedString(header);
        labelTableOfContentsTopicDetailsBody.text = GameSetting.GetLocalizedString(body);
        // A body that localizes to an empty string is replaced by the configured placeholder text.
        if (labelTableOfContentsTopicDetailsBody.text == string.Empty)
        {
            labelTableOfContentsTopicDetailsBody.text = GameSetting.GetLocalizedString(labelTableOfContentsTopicDetailsBodyEmptyDescReplace);
        }

        for (int i = 0; i < items.Count; i++)
        {
            // Each item reads "planetID|name|scrollPos|system|subsystem|planetNumber", and all
            // fields except the name must parse as numbers. Items are spaced by
            // topicDetailItemOtherPos times their index.
            string[] info = items[i].Split('|');

            TableOfContents_TopicChangeOnTap tmp = Instantiate(prefabTopicDetailItem);
            listTopicDetailItem.Add(tmp);
            tmp.transform.SetParent(parentTopicDetailItem);
            tmp.transform.localPosition = topicDetailItemOtherPos * i;
            tmp.transform.localScale = Vector3.one;
            tmp.GetComponent<UIDragScrollView>().scrollView = scrollViewTopicDetailItem;

            tmp.spriteRenderer.sprite2D = planetManager.GetPlanetSprite(int.Parse(info[0]));

            // The name is passed through localization for Simplified Chinese, Russian and US
            // English; every other language shows the raw text.
            if (LocalizationManager.CurrentLanguage.ToLower() == "zh-cn") // Chinese
            {
                tmp.labelPlanetName.text = GameSetting.GetLocalizedString(info[1]);
            }
            else if (LocalizationManager.CurrentLanguage.ToLower() == "ru") // Russian
            {
                tmp.labelPlanetName.text = GameSetting.GetLocalizedString(info[1]);
            }
            else if (LocalizationManager.CurrentLanguage.ToLower() == "en-us") // English
            {
                tmp.labelPlanetName.text = GameSetting.GetLocalizedString(info[1]);
            }
            else
            {
                tmp.labelPlanetName.text = info[1];
            }

            // In the V3.2 scene every item scrolls to the same fixed position, and the scroll
            // field of the entry is not parsed.
            if (SceneManager.GetActiveScene().name == "PlanetSelectionMenuV3.2")
            {
                tmp.scrollViewPos = -375f;
            }
            else
            {
                tmp.scrollViewPos = float.Parse(info[2]);
            }
            tmp.systemNumber = int.Parse(info[3]);
            tmp.subsystemNumber = int.Parse(info[4]);
            tmp.planetNumber = int.Parse(info[5]);
            tmp.planetID = int.Parse(info[0]);

            // Development builds warn when a planet ID does not appear in any PlanetListing asset.
            if (Debug.isDebugBuild)
            {
                bool linkResult = false;
                foreach (PlanetListing pL in planetList)
                {
                    foreach (PlanetData pD in pL.listPlanetData)
                    {
                        if (tmp.planetID == pD.planetID)
                        {
                            linkResult = true;
                            break;
                        }
                    }
                }

                if (!linkResult)
                {
                    Debug.LogWarning("WARNING: Planet ID " + tmp.planetID + " has NOT been linked in any PlanetListing Scriptable Object.");
                }
            }
        }

        // Returns the item list to its starting scroll position and clip offset, so a new topic
        // always opens at the top.
        scrollViewTopicDetailItem.transform.localPosition = scrollViewTopicDetailItemInitPos;
        UIPanel panel = scrollViewTopicDetailItem.GetComponent<UIPanel>();
        panel.clipOffset = new Vector2(0, -125);

        SystemIdleTimerReset();
    }

    public void TableOfContents_CloseTopicDetails()
    {
        panelTableOfContentsTopicDetailsDisplay = false;
    }
    #endregion

    #region Scroll Bar Button Controls
    /// <summary>
    /// Each button below scrolls to the stored position for one grade. Only the grade K value is
    /// set in this code, in RememberLastSelection.
    /// </summary>
    public void ScrollToSystemK()
    {
        ScrollToHere(scrollBarValueGradeK);
    }

    public void ScrollToSystem1()
    {
        ScrollToHere(scrollBarValueGrade1);
    }

    public void ScrollToSystem2()
    {
        ScrollToHere(scrollBarValueGrade2);
    }

    public void ScrollToSystem3()
    {
        ScrollToHere(scrollBarValueGrade3);
    }

    public void ScrollToSystem4()
    {
        ScrollToHere(scrollBarValueGrade4);
    }

    public void ScrollToSystem5()
    {
        ScrollToHere(scrollBarValueGrade5);
    }

    public void ScrollToSystem6()
    {
        ScrollToHere(scrollBarValueGrade6);
    }
    #endregion

    #region System Timer Stuff
    /// <summary>
    /// Marks the window idle. During the guided tutorial in the V3.2 scene, it also shows the hint
    /// hand at the spot saved in oldHandPos.
    /// </summary>
    public void SystemIdleTrue()
    {
        isNotIdle = false;

        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "PlanetSelectionMenuV3.2" &&
            PlayerPrefs.GetInt(GameUtilZap.GetProfileUniqueID() + "GuidedTutorialInt", 0) != 1)
        {
            hand.transform.parent = oldHandPos;
            hand.transform.localPosition = Vector3.zero;
            hand.transform.localScale = Vector3.one;
            hand.SetActive(true);
        }
    }

    public void SystemIdleFalse()
    {
        isNotIdle = true;

        if (hand != null)
        {
            hand.SetActive(false);
        }
    }

    /// <summary>
    /// Called by ScrollToHere and TableOfContents_OpenTopicDetails, so any jump or opened topic
    /// restarts the idle period.
    /// </summary>
    public void SystemIdleTimerReset()
    {
        systemIdlePeriod = 0;
    }
    #endregion

    private IEnumerator _ScrollHere(float f)
    {
        // Distance from the current position to the target x. The clip offset is lerped toward
        // its start minus this distance, as in the direct scroll methods.
        float amount = -systemBoxScrollViewPanel.transform.localPosition.x + f;
        // Moves by the same amount as ScrollToHere, but eases there over several frames.
        Vector3 newPos = systemBoxScrollViewPanel.transform.localPosition + (Vector3.right * amount);

        Vector2 offset = systemBoxScrollViewPanel.clipOffset;
        float targetOffsetX = offset.x - amount;

        // The loop stops once the panel is within 3 units of the target and does not snap. The
        // position and the clip offset are eased separately, so both can end slightly short of
        // their targets.
        while (Vector3.Distance(systemBoxScrollViewPanel.transform.localPosition, newPos) > 3f)
        {
            systemBoxScrollViewPanel.transform.localPosition = Vector3.Lerp(systemBoxScrollViewPanel.transform.localPosition, newPos, AUTOSCROLL_LERP_RATE * Time.deltaTime);
            offset.x = Mathf.Lerp(offset.x, targetOffsetX, AUTOSCROLL_LERP_RATE * Time.deltaTime);
            systemBoxScrollViewPanel.clipOffset = offset;
            yield return null;
        }
        yield return null;
    }

    /// <summary>
    /// Scrolls the row by f units relative to where it is now. Positive f moves the panel right, up
    /// to -scrollViewPanelMinPosX; negative f moves it left, down to -scrollViewPanelMaxPosX + 1.5
    /// × scrollViewPanelMinPosX.
    /// </summary>
    public void ScrollAlpha(float f)
    {
        if ((f > 0 && systemBoxScrollViewPanel.transform.localPosition.x > -scrollViewPanelMinPosX) ||
            (f < 0 && systemBoxScrollViewPanel.transform.localPosition.x < -scrollViewPanelMaxPosX + scrollViewPanelMinPosX * 1.5f))
        {
            return;
        }
        float amount = f; // Set a flat Number
        
        // A step that would cross a bound is dropped entirely rather than shortened. With Min 100
        // and Max 2000, the left limit is -1850, so f = -50 at x = -1820 is refused because -1820
        // < -1800.
        if (((f > 0 && systemBoxScrollViewPanel.transform.localPosition.x > -scrollViewPanelMinPosX - amount) ||
            (f < 0 && systemBoxScrollViewPanel.transform.localPosition.x < -scrollViewPanelMaxPosX + scrollViewPanelMinPosX * 1.5f - amount)))
        {
            return;
        }

        // The panel and its clip offset move by opposite amounts, so the clipped area stays in
        // place on screen while the content inside it scrolls.
        systemBoxScrollViewPanel.transform.localPosition = systemBoxScrollViewPanel.transform.localPosition + (Vector3.right * amount);

        Vector2 offset = systemBoxScrollViewPanel.clipOffset;
        offset.x -= amount;
        systemBoxScrollViewPanel.clipOffset = offset;
    }

    /// <summary>
    /// Sets the panel's x to exactly f. For example, at x = -200 with f = -417, amount is -217, so
    /// x becomes -417 and clipOffset.x grows by 217.
    /// </summary>
    private void ScrollToHere (float f)
    {
        if (isWebGl)
        {
            // On WebGL the subsystem labels are first prepared for a move.
            SetUpSubsystemLabelsOnTweenStart();
        }

        float amount = -systemBoxScrollViewPanel.transform.localPosition.x + f;
        systemBoxScrollViewPanel.transform.localPosition = systemBoxScrollViewPanel.transform.localPosition + (Vector3.right * amount);

        Vector2 tmp = systemBoxScrollViewPanel.clipOffset;
        tmp.x -= amount;
        systemBoxScrollViewPanel.clipOffset = tmp;

        SystemIdleTimerReset();
    }
}
