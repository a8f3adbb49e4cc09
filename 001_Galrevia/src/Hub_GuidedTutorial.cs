/*
 * Runs a first-login tutorial, step by step, through static state (currStep and currText) on the
 * single instance stored in Awake. StartTutorial_IEnum shows a step: it brings the NPC in, plays
 * an NPC reaction, slides in the text box and shows the hand. ContinueText moves through the
 * current step's texts, and after the last one CloseText_IEnum hides the box and either moves NPC,
 * camera and Mathling to another room or, on the final step, sends results to the API and restores
 * the hidden objects. Hub_SceneManager.isAnimating works as a shared lock that each sequence
 * releases when it finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Terrible way (or perhaps a good way?) of making an animated tutorial/description for players during their first time logging in
/// </summary>
public class Hub_GuidedTutorial : MonoBehaviour
{
    private static Hub_GuidedTutorial _this;
    /// <summary>
    /// Index into list_TutorialSteps; it changes only through GoToStep.
    /// </summary>
    public static int currStep = 0;
    /// <summary>
    /// Index into the current step's texts; only CloseText_IEnum resets it to 0, so a step's texts
    /// must run out before the next step starts at its first text.
    /// </summary>
    private static int currText = 0;
    /// <summary>
    /// This value and newSelectedList are read only in the final step's API calls and must be
    /// filled before the tutorial ends.
    /// </summary>
    public static string itemToUnlock;
    public static string[] newSelectedList;
    [Header("Guided Tutorial Stuff")]
    public GameObject guidedTutorial_Obj;
    public GameObject guidedTutorial_Blocker;
    public UILabel guidedTutorial_Label;
    public TweenPosition guidedTutorial_TextBox;
    private UI2DSprite guidedTutorial_TextBox_Sprite;
    /// <summary>
    /// Indexed by currStep; any step at or past the last index counts as the end of the tutorial.
    /// </summary>
    public List<TutorialTextList> list_TutorialSteps = new List<TutorialTextList>();
    [Header("Room Stuff")]
    public GameObject room_ToShipInterior;
    public GameObject room_ToShipExterior;
    public Transform room_RewardSystem1;
    public Transform room_Shop;
    public Transform fastTravelPortal;
    public Transform obj_Door;
    [Header("NPC Stuff")]
    public Animator npc_Animator;
    public TweenPosition npc_TweenPos;
    [Header("Misc. Stuff")]
    public GameObject hand;
    [Header("Misc. Stuff")]
    public GameObject button_FastTravel;
    /// <summary>
    /// Hidden by DisableObjectsForTutorial and shown again once the tutorial ends.
    /// </summary>
    public List<GameObject> list_ObjectsToDisableDuringGuidedTutorial = new List<GameObject>();
    public Animator door_ToExterior;

    #region Unity Basic Methods

    private void Awake()
    {
        // The static members all go through this instance; a later Awake would replace it.
        _this = this;
        hand.SetActive(false);
        npc_TweenPos.ResetToBeginning();
        guidedTutorial_Obj.SetActive(false);
        // The blocker starts on, and TurnOnHand turns it off only while the hand is shown.
        guidedTutorial_Blocker.SetActive(true);
        guidedTutorial_TextBox.ResetToBeginning();
        guidedTutorial_TextBox.gameObject.SetActive(false);
        guidedTutorial_TextBox_Sprite = guidedTutorial_TextBox.GetComponent<UI2DSprite>();
    }

    #endregion

    #region Guided Tutorial Animations

    /// <summary>
    /// Never takes the isAnimating lock itself; it only releases it once the step is on screen.
    /// </summary>
    public static IEnumerator StartTutorial_IEnum()
    {
        Debug.Log("Starting Guided Tutorial Step " + currStep);

        _this.SetUpText();
        _this.guidedTutorial_Obj.SetActive(true);

        // Slides the NPC in from the right of the planet-select room, e.g. with that room at x 0
        // it goes from 1400 to 300. Step 0 keeps the NPC's own y, while step 1 uses Mathling's
        // tween target y.
        if (currStep == 0 || currStep == 1)
        {
            float yPos = 0;
            if (currStep == 0) { yPos = GetNPCTweenPos.from.y; }
            else { yPos = Hub_SceneManager.GetMathlingObj.GetComponent<TweenPosition>().to.y; }
            GetNPCTweenPos.from = new Vector2(Hub_FastTravel.GetRoomPlanetSelect.transform.localPosition.x + 1400, yPos);
            GetNPCTweenPos.to = new Vector2(Hub_FastTravel.GetRoomPlanetSelect.transform.localPosition.x + 300, yPos);
            GetNPCTweenPos.ResetToBeginning();
            GetNPCTweenPos.PlayForward();
            yield return new WaitForSeconds(GetNPCTweenPos.duration);
        }
        else if (currStep == 13)
        {
            _this.button_FastTravel.SetActive(true);
        }

        if (currStep == 0 || currStep == 1) 
        {
            _this.npc_Animator.Play("NPC Guide - Hello");
            yield return new WaitForSeconds(1.75f);
        }
        else if (currStep == 2) 
        {
            _this.npc_Animator.Play("NPC Guide - Excited");
            yield return new WaitForSeconds(2.0f);
        }
        else if (currStep == 6 || currStep == 10) 
        {
            _this.npc_Animator.Play("NPC Guide - Happy");
            yield return new WaitForSeconds(2.0f);
        }

        // Flip text box if Mathling is out of screen
        if (currStep == 2 || currStep == 3 || currStep == 6 || currStep == 7 || currStep == 9 || currStep == 10 || currStep == 13 || currStep == 14)
        {
            _this.guidedTutorial_TextBox_Sprite.flip = UIBasicSprite.Flip.Horizontally;
        }
        else
        {
            _this.guidedTutorial_TextBox_Sprite.flip = UIBasicSprite.Flip.Nothing;
        }

        // Check if script has tutorial text for current step
        if (_this.guidedTutorial_Label.text != string.Empty && !_this.guidedTutorial_TextBox.gameObject.activeSelf)
        {
            Debug.Log("Displaying '" + _this.guidedTutorial_Label.text + "'");
            _this.guidedTutorial_TextBox.gameObject.SetActive(true);
            _this.guidedTutorial_TextBox.PlayForward();
            yield return new WaitForSeconds(_this.guidedTutorial_TextBox.duration);
        }

        // Sets the hand and blocker for the current text before letting input through again.
        _this.TurnOnHand();
        Hub_SceneManager.isAnimating = false;
    }

    /// <summary>
    /// Static entry point to the instance method for callers that only have static access.
    /// </summary>
    public static void _ContinueText()
    {
        _this.ContinueText();
    }

    /// <summary>
    /// Display the text info for the current guided tutorial section
    /// </summary>
    public void ContinueText()
    {
        // Taps made while a sequence is running are ignored, so text cannot be skipped during
        // transitions.
        if (!Hub_SceneManager.isAnimating)
        {
            Hub_SceneManager.isAnimating = true;
            currText++;
            // Example: for a step with 3 texts, taps move currText to 1 and then 2 and show those
            // texts; the third tap makes it 3, equal to Count, and the box closes.
            if (currText < list_TutorialSteps[currStep].list_TutorialTexts.Count)
            {
                Debug.Log("Continuing text for step " + currStep + "!");
                SetUpText();
                TurnOnHand();
                Hub_SceneManager.isAnimating = false;
            }
            else
            {
                // The lock stays taken here; CloseText_IEnum releases it when it finishes.
                StartCoroutine(CloseText_IEnum());
            }
        }
    }

    private IEnumerator CloseText_IEnum()
    {
        Debug.Log("Closing text for step " + currStep + "!");

        currText = 0;
        TurnOffHand();
        guidedTutorial_TextBox.PlayReverse();
        yield return new WaitForSeconds(guidedTutorial_TextBox.duration);
        guidedTutorial_TextBox.gameObject.SetActive(false);

        if (currStep == 1 || currStep == 2 || currStep == 10) // Teleport To Mathling Ship, Teleport Back To Hub, or Teleport To Shop
        {
            TweenPosition camera_TweenPos = Hub_SceneManager.GetCameraObj.GetComponent<TweenPosition>();
            TweenPosition mathling_TweenPos = Hub_SceneManager.GetMathlingObj.GetComponent<TweenPosition>();

            // A linear curve keeps the camera at a constant speed, matching the distance-based
            // duration below.
            camera_TweenPos.animationCurve = AnimationCurve.Linear(0, 0, 1, 1);

            // Each tween starts from wherever its object is now, not from an earlier target.
            npc_TweenPos.from = npc_TweenPos.transform.localPosition;
            camera_TweenPos.from = camera_TweenPos.transform.localPosition;
            mathling_TweenPos.from = mathling_TweenPos.transform.localPosition;  

            npc_TweenPos.ResetToBeginning();
            camera_TweenPos.ResetToBeginning();
            mathling_TweenPos.ResetToBeginning();

            if (currStep == 1)
            {
                // Step 1: the NPC stops 300 right of the door, the camera centres on the door and
                // Mathling stops 300 to its left; the -1 x scale flips the NPC to face left.
                npc_TweenPos.to = new Vector2(room_ToShipExterior.transform.localPosition.x + obj_Door.localPosition.x + 300f, npc_TweenPos.from.y);
                camera_TweenPos.to = new Vector2(room_ToShipExterior.transform.localPosition.x + obj_Door.localPosition.x, camera_TweenPos.from.y);
                mathling_TweenPos.to = new Vector2(room_ToShipExterior.transform.localPosition.x + obj_Door.localPosition.x - 300f, mathling_TweenPos.from.y);
                npc_TweenPos.transform.localScale = new Vector3(-1, 1, 1);
            }
            else if (currStep == 2)
            {
                // Step 2 places the NPC left and Mathling right of the reward room, with the NPC
                // unflipped.
                npc_TweenPos.to = new Vector2(room_RewardSystem1.localPosition.x - 300f, npc_TweenPos.from.y);
                camera_TweenPos.to = new Vector2(room_RewardSystem1.localPosition.x, camera_TweenPos.from.y);
                mathling_TweenPos.to = new Vector2(room_RewardSystem1.localPosition.x + 300f, mathling_TweenPos.from.y);
                npc_TweenPos.transform.localScale = Vector3.one;
            }
            else if (currStep == 10)
            {
                npc_TweenPos.to = new Vector2(room_Shop.localPosition.x + fastTravelPortal.localPosition.x + 300f, npc_TweenPos.from.y);
                camera_TweenPos.to = new Vector2(room_Shop.localPosition.x + fastTravelPortal.localPosition.x, camera_TweenPos.from.y);
                mathling_TweenPos.to = new Vector2(room_Shop.localPosition.x + fastTravelPortal.localPosition.x - 300f, mathling_TweenPos.from.y);
                npc_TweenPos.transform.localScale = new Vector3(-1, 1, 1);
            }

            // The speed is 1000 units per second, e.g. a 2000-unit move takes 2 s. The camera
            // reuses Mathling's duration so the two arrive together.
            npc_TweenPos.duration = (Vector3.Distance(npc_TweenPos.from, npc_TweenPos.to) / 1000);
            camera_TweenPos.duration = mathling_TweenPos.duration = Vector3.Distance(mathling_TweenPos.from, mathling_TweenPos.to) / 1000;

            // Mathling and Camera Move Stuff
            npc_TweenPos.PlayForward();
            // The NPC sets off 0.2 s before Mathling and the camera.
            yield return new WaitForSeconds(0.2f);
            if (currStep == 10) { mathling_TweenPos.transform.localScale = Vector3.one; }
            camera_TweenPos.PlayForward();
            mathling_TweenPos.PlayForward();
            Hub_SceneManager.mathling_Animator.Play("LoopWalk_ZapMulti_Player");
            // Mathling plays its walk loop for exactly the tween time, then switches back to idle.
            yield return new WaitForSeconds(mathling_TweenPos.duration);
            Hub_SceneManager.mathling_Animator.Play("Idle01_ZapMulti_Player");

            if (currStep == 10) { npc_TweenPos.transform.localScale = Vector3.one; }
            else { npc_TweenPos.transform.localScale = new Vector3(-1, 1, 1); }

            if (currStep == 1)
            {
                // Mathling Ship Stuff
                int npc_OldDepth = npc_TweenPos.GetComponent<UIPanel>().depth;
                npc_TweenPos.GetComponent<UIPanel>().depth = mathling_TweenPos.GetComponent<UIPanel>().depth - 1;
                mathling_TweenPos.duration = npc_TweenPos.duration = 0.25f;
                // Move Mathling And Guide To Door For Exterior
                npc_TweenPos.from = npc_TweenPos.to;
                // The second leg moves the NPC onto the door's x position at a fixed y of -460,
                // taking 0.25 s.
                npc_TweenPos.to = new Vector2(room_ToShipExterior.transform.localPosition.x + obj_Door.localPosition.x, -460);
                npc_TweenPos.ResetToBeginning();
                npc_TweenPos.transform.localScale = Vector3.one;
                npc_TweenPos.PlayForward();
                yield return new WaitForSeconds(npc_TweenPos.duration + 0.25f);
                // Open NPC Door
                door_ToExterior.Play("HangarDoor_Open");
                yield return new WaitForSeconds(0.6f);
                // The NPC is hidden only after the door has had 0.6 s to open, and the door then
                // closes.
                npc_TweenPos.gameObject.SetActive(false);
                npc_TweenPos.GetComponent<UIPanel>().depth = npc_OldDepth;
                door_ToExterior.Play("HangarDoor_Close");
                yield return new WaitForSeconds(0.6f);
            }
        }
        else if (currStep >= list_TutorialSteps.Count - 1) // End This Guided Tutorial Stuff
        {
            Debug.Log("Guided tutorial is ending!");

            npc_TweenPos.transform.localScale = Vector3.one;
            npc_TweenPos.from = npc_TweenPos.transform.localPosition;
            // Sends the NPC 3000 units left of the reward room in 0.25 s, then hides it with the
            // tutorial overlay.
            npc_TweenPos.to = new Vector2(room_RewardSystem1.localPosition.x - 3000f, npc_TweenPos.from.y);
            npc_TweenPos.duration = 0.25f;
            npc_TweenPos.ResetToBeginning();
            npc_TweenPos.PlayForward();
            yield return new WaitForSeconds(npc_TweenPos.duration);
            npc_TweenPos.gameObject.SetActive(false);
            guidedTutorial_Obj.SetActive(false);

            // Close Blocker
            Hub_SceneManager.GetBlockerTweenScale.PlayReverse();
            yield return new WaitForSeconds(Hub_SceneManager.GetBlockerTweenScale.duration);

            // Each API request waits for isApiReady before the next one starts, so the calls run
            // in order.
            if (Hub_GetAPI.currentSpaceshipResponse.GetFloor(0).locked == "1")
            {
                Debug.Log("Posting API To Unlock Floor After Guided Tutorial");
                Hub_GetAPI.PostToUnlockFloor(Hub_GetAPI.currentSpaceshipResponse.GetFloor(Hub_RewardSystem.buildingToBuildInt).floor_id);
                yield return new WaitUntil(() => Hub_GetAPI.isApiReady == true);
            }

            // The gacha unlock and selected-items update run only when floor 0 has exactly one
            // selected item.
            if (Hub_GetAPI.currentSpaceshipResponse.GetFloor(0).selected_items.Length == 1)
            {
                Debug.Log("Posting API For Gacha After Guided Tutorial");
                Hub_GetAPI.PostToUnlockItem(Hub_RewardSystem.buildingIdToGachaFor, itemToUnlock);
                yield return new WaitUntil(() => Hub_GetAPI.isApiReady == true);
                Hub_GetAPI.PutToUpdateSelectedItems(Hub_RewardSystem.buildingIdToGachaFor, newSelectedList);
                yield return new WaitUntil(() => Hub_GetAPI.isApiReady == true);
            }

            Hub_GetAPI.SetCoins(100);
            yield return new WaitUntil(() => Hub_GetAPI.isApiReady == true);

            // Marks the guided tutorial as done with "1" and passes the other four progress values
            // back unchanged.
            Hub_GetAPI.PostUserGuidedTutorial("1", Hub_GetAPI.guidedTutorial.GetDailyMission,
                Hub_GetAPI.guidedTutorial.GetShop, Hub_GetAPI.guidedTutorial.GetMultiplayer, Hub_GetAPI.guidedTutorial.GetAnimatedLesson);
            Hub_SceneManager.isGuidedTutorial = false;
            Hub_FastTravel.SetUpFastTravel();
            Hub_RewardSystem.SetUpRewardSystem();
            foreach (GameObject obj in list_ObjectsToDisableDuringGuidedTutorial) { obj.SetActive(true); }

            Hub_SceneManager.GetBlockerTweenScale.PlayForward();
            yield return new WaitForSeconds(Hub_SceneManager.GetBlockerTweenScale.duration);

            Debug.Log("Guided tutorial has ended!");
        }

        // Chains on from here: step 1 hands off to fast travel, steps 2 and 10 start steps 3 and
        // 11 directly, and the final step opens the daily login.
        Hub_SceneManager.isAnimating = false;
        if (currStep == 1) { Hub_FastTravel._GoToExterior(); }
        else if (currStep == 2) 
        {
            GoToStep(3);
            StartCoroutine(StartTutorial_IEnum());
        }
        else if (currStep == 10)
        {
            GoToStep(11);
            StartCoroutine(StartTutorial_IEnum());
        }
        else if (currStep >= list_TutorialSteps.Count - 1)
        {
            DailyLoginRewardSystem.OpenDailyLogin();
        }
    }

    /// <summary>
    /// Set up the text and other info for the text box at the bottom of the screen
    /// </summary>
    private void SetUpText()
    {
        // Uses List indexers, so a currStep or currText out of range throws
        // ArgumentOutOfRangeException.
        guidedTutorial_Label.text = list_TutorialSteps[currStep].list_TutorialTexts[currText].text;
    }

    /// <summary>
    /// Turn on the hand after text box has been set up
    /// </summary>
    private void TurnOnHand()
    {
        // Puts the hand at the text's handPos; the blocker is lifted only while the hand is shown.
        if (list_TutorialSteps[currStep].list_TutorialTexts[currText].enableHand)
        {
            hand.SetActive(true);
            hand.transform.localPosition = list_TutorialSteps[currStep].list_TutorialTexts[currText].handPos;
            guidedTutorial_Blocker.SetActive(false);
        }
        else
        {
            hand.SetActive(false);
            guidedTutorial_Blocker.SetActive(true);
        }
    }

    /// <summary>
    /// Turn off the hand right before text box disappears.
    /// </summary>
    public void TurnOffHand()
    {
        if (Hub_SceneManager.isGuidedTutorial && hand.activeSelf)
        {
            hand.SetActive(false);
        }
    }

    #endregion

    #region Other Methods

    /// <summary>
    /// Just disable everything that the list has on it
    /// </summary>
    public static void DisableObjectsForTutorial()
    {
        foreach (GameObject obj in _this.list_ObjectsToDisableDuringGuidedTutorial) { obj.SetActive(false); }
    }

    /// <summary>
    /// Go directly to a specific step in the guided tutorial
    /// </summary>
    /// <param name="i">The step to be on</param>
    public static void GoToStep(int i)
    {
        // Changes only the index; currText is left as it is and no step is started, so the caller
        // has to run StartTutorial_IEnum.
        currStep = i;
    }

    #endregion

    #region Gets

    /// <summary>
    /// Lets other scripts reach the hand and the NPC tween through the static instance.
    /// </summary>
    public static GameObject GetHand { get { return _this.hand; } }
    public static TweenPosition GetNPCTweenPos { get { return _this.npc_TweenPos; } }

    #endregion
}

#region Tutorial List Data Structure

/// <summary>
/// Specific data to hold for each part of the guided tutorial
/// </summary>
[System.Serializable]
public class TutorialText
{
    /// <summary>
    /// enableHand and handPos control the hand for one text bubble; handPos is used as the hand's
    /// local position.
    /// </summary>
    [Header("Hand Settings")]
    public bool enableHand;
    public Vector2 handPos;
    [Header("Text Settings")]
    public string text;
}

/// <summary>
/// Data that holds each text snippet that are all in the same step of the guided tutorial
/// </summary>
[System.Serializable]
public class TutorialTextList
{
    /// <summary>
    /// One step's texts, shown in list order as ContinueText advances currText.
    /// </summary>
    public List<TutorialText> list_TutorialTexts = new List<TutorialText>();
}

#endregion
