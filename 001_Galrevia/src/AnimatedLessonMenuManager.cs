/*
 * Drives the animated-lesson menu scene: it gets the menu data from the asset bundle manager
 * singleton, or from inspector data, builds one grade panel per entry under the grid, and then
 * sets up the guided tutorial. Each panel reports its open, begin-close, close and current-panel
 * events back here. These handlers switch the dark blocker, the scroll bar and the return and
 * close buttons, and they turn off clicks on every panel while one is open. Pressing play checks
 * the current panel's scene with the asset bundle manager, and the panel then runs its ticket
 * animation and asks for the scene load. Both exits, to the hub or into a lesson, hand
 * unloadAssetBundle to the transition as a callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Galrevia.SystemActionExtensions;
using GoGo.Cosmos.Unity;
using UnityEngine;

public class AnimatedLessonMenuManager : MonoBehaviour {

    [Header("Menu Panel Component")]
    [SerializeField] private UIGrid gradePanelGroupUIGrid;
    [SerializeField] private UIPanel scrollviewPanel;
    [SerializeField] private AnimatedLesson_ScrollBar scrollBarPanel;
    [SerializeField] private UIButton returnToHubButton;
    [SerializeField] private UIButton closeGradePanelButton;
    [SerializeField] private TweenScale panelOpenDarkLayerBlocker;
    [SerializeField] private GameObject loadingObject;

    [Header("Audio Setting")]
    [SerializeField] private AudioSettingHandler soundEffectHandler;

    [Header("Prefab")]
    [SerializeField] private GameObject gradePanelPrefab;

    [Header("Animated Lesson Tutorial")]
    [SerializeField]
    private AnimatedLessonTutorial animatedLessonTutorial;

    [Header("Debug purpose")]
    [Tooltip("This field by default should be empty. If you add the data into this field, the asset bundle will disable. For Debug Only")]
    [SerializeField] private AnimatedLessonMenuData respondData;
    /// <summary>
    /// When ticked, Start wipes the stored bundle path and patch number, the download cache and
    /// unused assets before anything loads.
    /// </summary>
    [SerializeField] private bool isClearAssetBundleData;

    private AudioSource returnToHubButtonAudioSource;
    private AudioSource closeGradePanelBUttonAudioSource;
    /// <summary>
    /// Set through each panel's OnSetCurrentPanel when it opens and cleared in gradePanelClose;
    /// playButtonOnClick and readyToLoadAnimatedLesson read it without a null check, so they rely
    /// on a panel being open.
    /// </summary>
    private AnimatedLesson_GradePanel currentGradePanel;
    private GameSetup.GameGrade currentGrade;
    /// <summary>
    /// Filled by initializeMenuWithData; tutorial and the open and close handlers iterate it, so
    /// they must run after the menu is built.
    /// </summary>
    private List<AnimatedLesson_GradePanel> gradePanelGroup;

    private void Awake()
    {
        // Cached in Awake so both sources exist before initializeMenuWithData registers them with
        // soundEffectHandler.
        returnToHubButtonAudioSource = returnToHubButton.GetComponent<AudioSource>();
        closeGradePanelBUttonAudioSource = closeGradePanelButton.GetComponent<AudioSource>();
    }

    private void Start()
    {
        if (isClearAssetBundleData)
        {
            PlayerPrefs.SetString("animated_lesson_path", string.Empty);
            PlayerPrefs.SetInt("animated_lesson_patch_number", 0);
            Caching.CleanCache();
            Resources.UnloadUnusedAssets();
            Debug.Log("Clear ALL");
        }

        AudioSettingManager.SetUpAllToFollowAudioSettings();
        removeSpaceshipSceneTransition();

        // Data set in the inspector skips the download and builds the menu straight from it;
        // otherwise the download callback stores the received data in respondData and builds from
        // that.
        if (respondData == null)
        {
            initializeAssetBundle();
            downloadAssetBundle();
        }
        else
        {
            StartCoroutine(RunInitialize(respondData));
        }
    }

    private void initializeAssetBundle()
    {
        // Wired before the first download, so the error dialog's home button returns to the hub
        // and its retry button starts downloadAssetBundle again.
        Singleton<AnimatedLessonAssetBundleManager>.Instance.OnErrorMessageHomeButtonCallback = goBackToHub;
        Singleton<AnimatedLessonAssetBundleManager>.Instance.OnErrorMessageRetryButtonCallback = downloadAssetBundle;
    }

    private void downloadAssetBundle()
    {
        Singleton<AnimatedLessonAssetBundleManager>.Instance.DownloadAssetBundle((data) =>
        {
            respondData = data;
            StartCoroutine(RunInitialize(data));
        }, loadingObject);
    }

    private IEnumerator RunInitialize(AnimatedLessonMenuData data)
    {
        initializeMenuWithData(data);
        // The result post runs as its own coroutine alongside this one, and the tutorial is set up
        // one frame after the panels have been built and initialized.
        StartCoroutine(runPostTutorialResult());
        yield return null;
        tutorial();
    }

    private void unloadAssetBundle()
    {
        Singleton<AnimatedLessonAssetBundleManager>.Instance.UnloadAssetBundle();
    }

    /// <summary>
    /// A true status marks the tutorial complete locally, and the callback gets the status either
    /// way. RunInitialize calls this with no arguments; the tutorial's return button calls it with
    /// the loading object and a callback that goes to the hub.
    /// </summary>
    private IEnumerator runPostTutorialResult(GameObject loadingObject=null, Action<bool> onComplateCallback=null)
    {
        yield return AnimatedLessonTutorial.GetAndPostGuidedTutorialResult(loadingObject, status =>
        {
            if (status)
            {
                AnimatedLessonTutorial.SetTutorialStatus(true);
            }
            onComplateCallback.Execute(status);
        });
    }

    private void removeSpaceshipSceneTransition()
    {
        GameObject obj = null;
        // Any SceneTransition object still alive from the previous scene is destroyed when the
        // menu starts.
        var transition = FindObjectOfType<SceneTransition>();
        if (transition != null)
        {
            obj = transition.gameObject;
        }

        if (obj != null)
        {
            Destroy(obj);
            Debug.Log("DESTROY SPACESHIP SCENE TRANSITION");
        }
    }

    private void initializeMenuWithData(AnimatedLessonMenuData data)
    {
        // The return button gets goBackToHub here; tutorial may later clear this listener and put
        // its own in its place.
        returnToHubButton.onClick.Add(new EventDelegate(goBackToHub));
        closeGradePanelButton.onClick.Add(new EventDelegate(closeGradeButtonAction));

        gradePanelGroup = new List<AnimatedLesson_GradePanel>();
        var uiGridPanel = gradePanelGroupUIGrid.GetComponent<UIGrid>();
        // Each grade entry gives one panel; the grid is repositioned only after all of them are
        // added.
        foreach (var info in data.gradeList)
        {
            var go = NGUITools.AddChild(gradePanelGroupUIGrid.gameObject, gradePanelPrefab);
            var panel = go.GetComponent<AnimatedLesson_GradePanel>();
            panel.SetPanelLabelText(info.panelName);
            panel.SetUIGridPanel(scrollviewPanel);
            panel.GameGrade = info.gameGrade;
            // SetColors only stores the colors and Initialize applies them to the sprites, so this
            // call must come before Initialize.
            panel.SetColors(info.panelColor, info.panelInnerColor, info.panelThicknessColor);
            // These handlers are subscribed before tutorial adds its own OnPanelOpen handler, so
            // they run first when a panel opens.
            panel.OnPanelOpen += gradePanelOpen;
            panel.OnPanelClose += gradePanelClose;
            panel.OnPanelBeginClose += gradePanelBeginClose;
            panel.OnSetCurrentPanel += (_gradePanel) =>
            {
                setCurrentGradePanel(_gradePanel);
            };
            panel.OnLoadSceneEvent += loadAnimatedScene;
            panel.SetPlayButtonOnClick(playButtonOnClick);
            panel.GetVideoSelection().InstantiateVideoPreviews(info.videoInfoList);
            // Must be assigned before Initialize: the panel's setup sets
            // IsReadyToLoadAnimatedLesson to false, which turns this close button's collider on.
            // When a lesson gets ready the flag turns true and the collider is switched off.
            panel.OnReadyToLoadAnimatedLessonValueChanged = (status) =>
            {
                closeGradePanelButton.GetComponent<BoxCollider2D>().enabled = !status;
            };
            panel.Initialize();
            gradePanelGroup.Add(panel);

            // Each panel's four button audio sources, and after the loop the two menu buttons'
            // sources, are handed to soundEffectHandler as inactive sources.
            soundEffectHandler.AddInactiveAudioSource(panel.GetVideoSelection().PreviousButtonAudioSource);
            soundEffectHandler.AddInactiveAudioSource(panel.GetVideoSelection().NextButtonAudioSource);
            soundEffectHandler.AddInactiveAudioSource(panel.TicketSlot.AudioSource);
            soundEffectHandler.AddInactiveAudioSource(panel.PlayButton.AudioSource);
        }

        soundEffectHandler.AddInactiveAudioSource(closeGradePanelBUttonAudioSource);
        soundEffectHandler.AddInactiveAudioSource(returnToHubButtonAudioSource);

        gradePanelGroupUIGrid.Reposition();
        scrollBarPanel.Show();
    }

    /// <summary>
    /// Has three outcomes: a missing tutorial component logs an error, and a completed tutorial
    /// hides the tutorial object. Otherwise the object is activated and initialized before either
    /// the post-movie branch or the full guided flow is wired.
    /// </summary>
    private void tutorial()
    {
        if (animatedLessonTutorial == null)
        {
            Debug.LogError("Animated Lesson Tutorial no found!!");
            return;
        }

        if (AnimatedLessonTutorial.IsTutorialComplete())
        {
            animatedLessonTutorial.gameObject.SetActive(false);
            return;
        }

        animatedLessonTutorial.gameObject.SetActive(true);
        animatedLessonTutorial.Initialize();

        // After a movie has been watched, the menu is locked with no scrolling and no panel
        // clicks, and the back-to-cinema step runs. The return button's listener is then replaced:
        // it invokes the back-to-hub step, posts the tutorial result, and goes to the hub whatever
        // the status is.
        if (AnimatedLessonTutorial.IsMovieWatched)
        {
            animatedLessonTutorial.SetOnClickNextStepActive(false);
            scrollBarPanel.DisableScroll();
            foreach (var panel in gradePanelGroup)
            {
                panel.DisableClick();
            }
            animatedLessonTutorial.onGuidedStep_BackToCinema.Execute();

            returnToHubButton.onClick.Clear();
            returnToHubButton.onClick.Add(new EventDelegate(animatedLessonTutorial.onGuidedStep_BackToHub.Invoke));
            returnToHubButton.onClick.Add(new EventDelegate(() =>
            {
                StartCoroutine(runPostTutorialResult(loadingObject, status =>
                {
                    goBackToHub();
                }));
            }));
            Debug.Log("Finish movie back to cinema");
            return;
        }

        // In the full guided flow the close button stays unclickable. The Begin step also turns
        // off the return button and scrolling, and the watch-and-learn step turns scrolling back
        // on.
        closeGradePanelButton.GetComponent<BoxCollider2D>().enabled = false;
        animatedLessonTutorial.SetOnClickNextStepActive(true);

        animatedLessonTutorial.onGuidedStep_Begin += () =>
        {
            returnToHubButton.GetComponent<BoxCollider2D>().enabled = false;
            scrollBarPanel.DisableScroll();
        };

        animatedLessonTutorial.onGuidedStep_WatchAndLearn += () =>
        {
            scrollBarPanel.EnableScroll();
        };
        
        // One handler per panel is added to the shared TapPlayButtonStartMovie step, so when it
        // fires, every panel's OnPressNext is cleared and every play button is enabled. Opening
        // any panel runs the choose-movie step and locks that panel's play button and close
        // clicker until then.
        foreach(var panel in gradePanelGroup)
        {
            animatedLessonTutorial.onGuidedStep_TapPlayButtonStartMovie += () =>
            {
                panel.GetVideoSelection().OnPressNext = null;
                panel.PlayButton.EnableButton();
            };
            panel.OnPanelOpen += () =>
            {
                animatedLessonTutorial.onGuidedStep_ChooseMovie.Execute();
                panel.PlayButton.DisableButton();
                panel.DisableCloseClicker();
            };
            panel.GetVideoSelection().OnPressNext += () =>
            {
                animatedLessonTutorial.onGuidedStep_TapPlayButtonStartMovie.Execute();
            };

            // Adds the go-to-cinema step next to playButtonOnClick, so a tutorial press also runs
            // the normal scene check. The step's delegate is read at this point, so handlers added
            // to that step later are not included.
            panel.SetPlayButtonOnClick(animatedLessonTutorial.onGuidedStep_GoToCinema);
        }
        // Begin is raised only after all the handlers above are subscribed.
        animatedLessonTutorial.onGuidedStep_Begin.Execute();

        Debug.Log("RUN TUTORIAL");
    }

    /// <summary>
    /// Asks the asset bundle manager to check the open panel's selected scene;
    /// readyToLoadAnimatedLesson runs as the callback and starts that panel's ticket sequence.
    /// </summary>
    private void playButtonOnClick()
    {
        var scene = currentGradePanel.GetVideoSelection().CurrentScene;
        Debug.Log("SCENE: " + scene);
        Singleton<AnimatedLessonAssetBundleManager>.Instance.CheckSceneIsAvailable(scene, readyToLoadAnimatedLesson);
    }

    private void readyToLoadAnimatedLesson()
    {
        currentGradePanel.ReadyToLoadAnimatedLesson();
    }

    private void setCurrentGradePanel(AnimatedLesson_GradePanel gradePanel)
    {
        currentGradePanel = gradePanel;
        currentGrade = currentGradePanel.GameGrade;
    }

    private void closeGradeButtonAction()
    {
        if (currentGradePanel != null)
        {
            Debug.Log("Close current grade panel");
            currentGradePanel.Close();
        }
    }

    /// <summary>
    /// Raised from the panel's openReset before its scroll spring starts. It turns off clicks on
    /// every panel, the opening one included.
    /// </summary>
    private void gradePanelOpen()
    {
        panelOpenDarkLayerBlocker.PlayForward();
        scrollBarPanel.Hide();
        closeGradePanelButton.gameObject.SetActive(true);
        returnToHubButton.gameObject.SetActive(false);
        gradePanelGroup.ForEach(x =>
        {
            x.DisableClick();
        });
    }

    /// <summary>
    /// Raised at the very end of a panel's close sequence, after its spring back to the centre
    /// offset, so clicks and the scroll bar return only once the panel has settled.
    /// </summary>
    private void gradePanelClose()
    {
        scrollBarPanel.Show();
        gradePanelGroup.ForEach(panel =>
        {
            panel.EnableClick();
        });

        currentGradePanel = null;
    }

    /// <summary>
    /// Raised at the start of a panel's Close, before the close animation, so the buttons swap back
    /// at once.
    /// </summary>
    private void gradePanelBeginClose()
    {
        panelOpenDarkLayerBlocker.PlayReverse();
        returnToHubButton.gameObject.SetActive(true);
        closeGradePanelButton.gameObject.SetActive(false);
    }

    private void loadAnimatedScene(string scene)
    {
        // Wired to each panel's OnLoadSceneEvent, and the scene name comes from that panel's video
        // selection.
        AnimatedLessonTransition.LoadScene(scene, 0, unloadAssetBundle);
    }

    private void goBackToHub()
    {
        // The unload callback is assigned after LoadScene is called and runs when the transition
        // reports its end.
        SceneTransition.Instance.LoadScene("Hub");
        SceneTransition.Instance.OnTransitionEnded = unloadAssetBundle;
    }
}
