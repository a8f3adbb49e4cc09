/*
 * Drives a step-by-step tutorial that plays from a single child prefab under this object. Awake
 * turns that child into a UI panel, adds a blocker, and finds the Animator, three buttons and a
 * mode label by hierarchy path. It wires the buttons to ClickToNextStep, ClickToReplay and
 * ClickToExitTutorial, then hides everything, and sets hasTutorialAnimation only if all of that
 * succeeded. ShowAnimation reveals the panel and plays the appear state; each click plays the
 * state named Tutorial_Step_ plus tutorialIndex, and LateUpdate advances tutorialIndex when the
 * Animator reaches the next step on its own. Exiting hides the panel, starts the game through the
 * configured game manager and fires OnTutorialAnimationExited.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class GameTutorialAnimation : MonoBehaviour
{
    /// <summary>
    /// When true, button clicks and automatic step changes are written to the console.
    /// </summary>
    [SerializeField] private bool showDebugLog;

    /// <summary>
    /// The object whose game manager component gets StartGame when the tutorial exits; if it is
    /// unset or lacks that component, exiting only logs a warning.
    /// </summary>
    [SerializeField] private GameObject gameManagerObject;
    [SerializeField] private AudioClip buttonTappingSound;

    /// <summary>
    /// These paths are relative to the single child prefab and are resolved with Transform.Find in
    /// Awake; if any one does not resolve, the following member access throws and the whole setup
    /// is abandoned.
    /// </summary>
    [Header("Animation Setting")]
    [SerializeField] private string tutorialAnimatorPath = "Animator (Root Component)";
    [SerializeField] private string tutorialModeLabelPath = "Animator (Root Component)/Grouped Game/GameTutorial (Root)/Label_TutorialUI";
    [SerializeField] private string nextButtonPath = "Animator (Root Component)/Grouped Game/GameTutorial (Root)/MenuBlock_Game (Root)/MenuBlock (Anim)/Button_Next (Object)/Button_Next (Sprite)";
    [SerializeField] private string replayButtonPath = "Animator (Root Component)/Grouped Game/GameTutorial (Root)/MenuBlock_Game (Root)/MenuBlock (Anim)/Button_Replay (Object)/Button_Replay (Sprite)";
    [SerializeField] private string exitButtonPath = "Animator (Root Component)/Grouped Game/GameTutorial (Root)/MenuBlock_Game (Root)/MenuBlock (Anim)/Button_Exit (Object)/Button_Exit (Sprite)";

    /// <summary>
    /// Applied to the UIButton that Awake adds to each of the three buttons.
    /// </summary>
    [SerializeField] private Color buttonHoverColor = Color.white;
    [SerializeField] private Color buttonPressedColor = Color.white;
    [SerializeField] private Color buttonDisabledColor = Color.white;

    /// <summary>
    /// Gates LateUpdate's step tracking; true from ShowAnimation until ClickToExitTutorial.
    /// </summary>
    private bool isPlayingAnimation = false;
    /// <summary>
    /// The current step number: 0 during the appear state, so the first Next click plays
    /// Tutorial_Step_1.
    /// </summary>
    private int tutorialIndex;

    /// <summary>
    /// Set only at the very end of a successful Awake; it decides whether the game panel is hidden
    /// on show and shown again on exit.
    /// </summary>
    private bool hasTutorialAnimation;
    private Animator tutorialAnimator;
    /// <summary>
    /// Stays empty until PlayAnimation first finds a state, which keeps LateUpdate from reading the
    /// Animator before anything has been played.
    /// </summary>
    private string currentAnimationStateName = string.Empty;

    private GameObject animationRootObject;
    private GameObject animationBlockerObject;

    /// <summary>
    /// Invoked last in ClickToExitTutorial, after the game has been started and the music volume
    /// reset.
    /// </summary>
    public Action OnTutorialAnimationExited;

    //--------------------

    void Awake()
    {
        Transform thisTransform = transform;
        // Exactly one child is required; on any other count Awake returns early,
        // animationRootObject stays null and ShowAnimation will return false.
        if (thisTransform.childCount == 0)
        {
            Debug.LogWarning("Please attach the Prefab of Tutorial Animation as child to the GameObject of Panel_Tutorial.");
            return;
        }
        else if (thisTransform.childCount > 1)
        {
            Debug.LogWarning("Only ONE Prefab of Tutorial Animation is allowed in the GameObject of Panel_Tutorial.");
            return;
        }

        // A missing path or component throws inside this block and is caught below; objects
        // created before the failure stay in place, but animationRootObject and
        // hasTutorialAnimation remain unset.
        try
        {
            Transform childTransform = thisTransform.GetChild(0);

            UIPanel rootUIPanel = childTransform.gameObject.AddComponent<UIPanel>();
            rootUIPanel.depth = GameSetup.UI_PANEL_DEPTH_OF_GAME_TUTORIAL_ANIMATION;

            // The blocker is parented at the local origin, one unit along z, and gets its own
            // panel depth constant separate from the tutorial panel's.
            GameObject blockerObject = Instantiate(Resources.Load("Prefabs/Blocker")) as GameObject;
            blockerObject.transform.SetParent(thisTransform, false);
            blockerObject.transform.localPosition = new Vector3(0.0f, 0.0f, 1.0f);

            UIPanel blockerPanel = blockerObject.GetComponent<UIPanel>();
            blockerPanel.depth = GameSetup.UI_PANEL_DEPTH_OF_GAME_TUTORIAL_ANIMATION_BLOCKER;

            //Get Animator
            tutorialAnimator = childTransform.Find(tutorialAnimatorPath).GetComponent<Animator>();

            //Find Buttons
            Transform nextButtonTransform = childTransform.Find(nextButtonPath);
            Transform replayButtonTransform = childTransform.Find(replayButtonPath);
            Transform exitButtonTransform = childTransform.Find(exitButtonPath);

            //Setup Buttons
            List<Transform> buttonTransformList = new List<Transform>();
            buttonTransformList.Add(nextButtonTransform);
            buttonTransformList.Add(replayButtonTransform);
            buttonTransformList.Add(exitButtonTransform);

            // Each of the three buttons receives a UIButton with the configured colours, a
            // collider and a click sound played on OnClick at full volume and normal pitch.
            for (int i = 0; i < buttonTransformList.Count; i++)
            {
                GameObject buttonObject = buttonTransformList[i].gameObject;

                UIButton uiButton = buttonObject.AddComponent<UIButton>();
                uiButton.hover = buttonHoverColor;
                uiButton.pressed = buttonPressedColor;
                uiButton.disabledColor = buttonDisabledColor;

                buttonObject.AddComponent<UniversalCollider>();

                UIPlaySound uiPlaySound = buttonObject.AddComponent<UIPlaySound>();
                uiPlaySound.audioClip = buttonTappingSound;
                uiPlaySound.trigger = UIPlaySound.Trigger.OnClick;
                uiPlaySound.volume = 1.0f;
                uiPlaySound.pitch = 1.0f;
            }

            // These lookups rely on the UIButton components added in the loop above, so the
            // handlers must be attached after it.
            nextButtonTransform.GetComponent<UIButton>().onClick.Add(new EventDelegate(ClickToNextStep));
            replayButtonTransform.GetComponent<UIButton>().onClick.Add(new EventDelegate(ClickToReplay));
            exitButtonTransform.GetComponent<UIButton>().onClick.Add(new EventDelegate(ClickToExitTutorial));

            //Setup Label
            Transform tutorialModeLabelTransform = childTransform.Find(tutorialModeLabelPath);

            UILabel tutorialModeLabel = tutorialModeLabelTransform.GetComponent<UILabel>();
            // NGUI anchors take a relative edge (0 is the left or bottom of the child, 1 its top)
            // plus a pixel offset; for example, the label spans x 240 to 800 from the left (560
            // wide) and sits from 150 to 24 below the top (126 high).
            tutorialModeLabel.leftAnchor.Set(childTransform, 0.0f, 240.0f);
            tutorialModeLabel.rightAnchor.Set(childTransform, 0.0f, 800.0f);
            tutorialModeLabel.bottomAnchor.Set(childTransform, 1.0f, -150.0f);
            tutorialModeLabel.topAnchor.Set(childTransform, 1.0f, -24.0f);
            tutorialModeLabel.UpdateAnchors();
            // The anchors are applied once immediately, then kept up to date every frame.
            tutorialModeLabel.updateAnchors = UIRect.AnchorUpdate.OnUpdate;

            //Create ContentForGUI
            GameObject contentForGUIObject = Instantiate(Resources.Load("Prefabs/ContentForGUI")) as GameObject;
            contentForGUIObject.transform.SetParent(thisTransform, false);

            AnchoredUiBasedOnPlatform anchoredUiBasedOnPlatform = gameObject.AddComponent<AnchoredUiBasedOnPlatform>();
            anchoredUiBasedOnPlatform.UpdateAnchoredUIs(childTransform, childTransform, contentForGUIObject.transform, contentForGUIObject.transform);

            animationRootObject = childTransform.gameObject;
            // The tutorial and its blocker stay hidden until ShowAnimation.
            animationRootObject.SetActive(false);

            animationBlockerObject = blockerObject;
            animationBlockerObject.SetActive(false);

            hasTutorialAnimation = true;
        }
        catch (Exception)
        {
            // On this path hasTutorialAnimation stays false, so ShowAnimation and
            // ClickToExitTutorial leave the game panel alone.
            Debug.LogWarning("The Prefab of Tutorial Animation is in wrong format and cannot be set up properly.");
        }
    }

    void Start()
    {
        // Needs an object tagged NGUICamera; when its UICamera handles 3D events, this object is
        // moved to a fixed world z and x and y are kept.
        GameObject nguiCameraObject = GameObject.FindGameObjectWithTag("NGUICamera");
        UICamera.EventType eventType = nguiCameraObject.GetComponent<UICamera>().eventType;

        if (eventType == UICamera.EventType.UI_3D || eventType == UICamera.EventType.World_3D)
        {
            Vector3 thisTransformPosition = transform.position;
            thisTransformPosition.z = -5.1f;

            transform.position = thisTransformPosition;
        }
    }

    void LateUpdate()
    {
        if (!isPlayingAnimation)
        {
            return;
        }

        //To update current step immediately
        if (currentAnimationStateName != string.Empty)
        {
            AnimatorStateInfo currentAnimatorStateInfo = tutorialAnimator.GetCurrentAnimatorStateInfo(0);

            if (!currentAnimatorStateInfo.IsName("Tutorial_Appear") && !currentAnimatorStateInfo.IsName(currentAnimationStateName))
            {
                //Find next step name
                string nextStepStateName = "Tutorial_Step_" + (tutorialIndex + 1);

                if (currentAnimatorStateInfo.IsName(nextStepStateName))
                {
                    if (showDebugLog) { Debug.Log("Next Step."); }

                    currentAnimationStateName = nextStepStateName;
                    ++tutorialIndex;
                }
            }
        }
    }

    public bool ShowAnimation()
    {
        // The game panel is hidden only when setup succeeded, which matches the show call in
        // ClickToExitTutorial.
        if (hasTutorialAnimation)
        {
            UiManager_ZapZapMath.Instance.HideGamePanel();
        }

        // Null when Awake returned early or failed before reaching the end of its setup.
        if (animationRootObject == null)
        {
            Debug.LogWarning("Please attach the Prefab of Tutorial Animation as child to the GameObject of Panel_Tutorial.");

            return false;
        }

        animationRootObject.SetActive(true);
        animationBlockerObject.SetActive(true);

        isPlayingAnimation = true;
        // Reset on every show, so reopening the tutorial starts again from the appear state and
        // step 1.
        tutorialIndex = 0;

        PlayAnimation("Tutorial_Appear");

        return true;
    }

    public void ClickToNextStep()
    {
        if (showDebugLog) { Debug.Log("ClickToNextStep"); }
        // The index is increased before the state is looked up; past the last step no state
        // matches, so the Animator stays where it is while the index keeps growing.
        ++tutorialIndex;

        PlayAnimation("Tutorial_Step_" + tutorialIndex);
    }

    public void ClickToReplay()
    {
        if (showDebugLog) { Debug.Log("ClickToReplay"); }
        // Replay jumps to step 1 rather than replaying the appear state.
        tutorialIndex = 1;

        PlayAnimation("Tutorial_Step_" + tutorialIndex);
    }

    public void ClickToExitTutorial()
    {
        if (showDebugLog) { Debug.Log("ClickToExitTutorial"); }
        // Cleared first so LateUpdate stops tracking steps once the panel is hidden.
        isPlayingAnimation = false;

        animationRootObject.SetActive(false);
        animationBlockerObject.SetActive(false);

        if (hasTutorialAnimation)
        {
            UiManager_ZapZapMath.Instance.ShowGamePanel();
        }

        // Tracks whether StartGame ran, so that a missing object or component produces a single
        // warning.
        bool hasBeenCalledStartGame = false;
        if (gameManagerObject != null)
        {
            GameManager_ZapZapMath gameManager = gameManagerObject.GetComponent<GameManager_ZapZapMath>();
            if(gameManager != null)
            {
                gameManager.StartGame();

                hasBeenCalledStartGame = true;
            }
        }
        if (!hasBeenCalledStartGame)
        {
            Debug.LogWarning("Please set your GameManager which is in type of \"GameManager_ZapZapMath\" to the \"gameManagerObject\" in GameTutorialAnimation.");
        }

        // Sound System
        SoundManager_ZapZapMath.Instance.ResetBackgroundMusicVolumeToInitial();

        //Callback
        if(OnTutorialAnimationExited != null)
        {
            OnTutorialAnimationExited();
        }
    }

    /// <summary>
    /// Looks up the state by hash on layer 0 and plays it only if it exists, recording its name for
    /// LateUpdate; on a miss nothing changes and false is returned, and no caller here reads the
    /// result.
    /// </summary>
    bool PlayAnimation(string stateName)
    {
        if (tutorialAnimator.HasState(0, Animator.StringToHash(stateName)))
        {
            currentAnimationStateName = stateName;

            tutorialAnimator.Play(currentAnimationStateName);

            return true;
        }
        return false;
    }
}
