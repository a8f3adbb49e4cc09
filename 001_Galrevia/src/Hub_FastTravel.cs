/*
 * Runs navigation inside the hub scene: jumping between rooms, short walks to doors, the fast
 * travel popup, and the exits to other scenes, including the planet select trip. The one live
 * instance stores itself in the static _this during Awake, so every static entry point works only
 * after that. Hub_SceneManager.isAnimating is a shared lock: each move checks it, sets it, and
 * clears it at the end, or leaves it set and hands control to Hub_GuidedTutorial. A room jump
 * reverses the blocker tween, turns on only the target area, places the camera and mathling, then
 * plays the blocker forward. Start reads lastScene and, after planet select, reverses the planet
 * tweens so ReturnFromPlanetSelect_IEnum can play the exit backwards.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using System.Collections;
using System.Collections.Generic;

public class Hub_FastTravel : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and read by every static member, so static calls need a live instance whose
    /// Awake has already run.
    /// </summary>
    private static Hub_FastTravel _this = null;
    /// <summary>
    /// Name of the scene the player came from. Start and GoToLastScene compare it with
    /// planetSelect, animatedLesson and multiplayer; null matches none of them. Inside this class
    /// it is written only when the planet select transition reloads the hub (loop-back branch).
    /// </summary>
    public static string lastScene = null;

    [Header("Rooms Stuff")]
    public GameObject room_Start;
    /// <summary>
    /// Compared by reference in FastTravel_Open_IEnum; only this button plays the teleport
    /// animation before the popup opens.
    /// </summary>
    public GameObject portalButton;
    public GameObject room_ExitToExterior;
    public GameObject room_ExitToInterior;
    public GameObject room_PlanetSelect;
    public GameObject room_Noticeboard;
    public GameObject room_AnimatedLesson;
    public GameObject room_Shop;
    public GameObject room_Multiplayer;

    [Header("Objects Stuff")]
    public GameObject obj_JoinAClassTerminal;
    public GameObject obj_DoorToExterior;

    [Header("Scene Names")]
    public string quiz;
    public string multiplayer;

    [Header("Door Stuff")]
    public Animator door_ToInterior;
    public Animator door_ToAnimatedLesson;
    public Animator door_ToQuiz;
    public Animator door_ToMultiplayer;
    public Animator door_ToShop;

    [Header("Fast Travel Pop Up Stuff")]
    public GameObject fastTravel;
    public GameObject fastTravel_TeleportAnim;
    public Transform fastTravel_ButtonsParent;
    public TweenScale fastTravel_TweenScale;
    /// <summary>
    /// Also used as a lock marker. SetUpFastTravel compares each button's color with it to decide
    /// whether the button's collider stays enabled.
    /// </summary>
    public Color room_NotUnlocked;
    /// <summary>
    /// Outside the guided tutorial, buttons in this list always get the locked color, whatever the
    /// floor data says.
    /// </summary>
    public List<GameObject> list_ButtonsToDisable = new List<GameObject>();

    [Header("Buttons Stuff")]
    public Transform button_RewardSystem1;
    public Transform button_RewardSystem2;
    public Transform button_RewardSystem3;
    public Transform button_RewardSystem4;

    [Header("Planet Select Transition Stuff")]
    public GameObject animBlocker;
    public Transform pivot;
    public TweenPosition loadingLabel_TweenPos;
    public TweenScale world_TweenScale;
    public Animator ufo_Animator;
    /// <summary>
    /// Both UFO figures are dressed in the user's current outfit before the planet select departure
    /// and again on return.
    /// </summary>
    public ZapZapMulti_MathlingParts ufo_Mathling;
    public ZapZapMulti_MathlingParts ufo_Mathling1;

    /// <summary>
    /// These three names are compared with lastScene and passed to SceneManager.LoadScene through
    /// GoToScene or GoToPlanetSelect_IEnum.
    /// </summary>
    private string login = "#newlogin";
    private string planetSelect = "PlanetSelectionMenuV3.1";
    private string animatedLesson = "AnimatedLessonMenuScene";

    [Header("Audio Stuff")]
    public AudioClip audio_DoorWhoosh;
    private AudioSource audioSource;

    [Header("Misc. Stuff")]
    private TweenPosition camera_TweenPos;

    [Header("Misc. Stuff")]
    private TweenPosition mathling_TweenPos;
    private Animator mathling_Animator;

    [Header("Area Stuff")]
    public List<GameObject> list_Areas = new List<GameObject>();

#region General
    /// <summary>
    /// Hiding the popup and resetting its tween to the start scale keeps the move coroutines' check
    /// "localScale == to" false until the popup is really opened.
    /// </summary>
    void Awake()
    {
        _this = this;

        fastTravel.SetActive(false);
        fastTravel_TweenScale.ResetToBeginning();

        fastTravel_TeleportAnim.SetActive(false);
    }

    /// <summary>
    /// Runs after every Awake, so Hub_SceneManager's shared references can be copied here. What
    /// follows depends on whether lastScene is planetSelect.
    /// </summary>
    void Start()
    {
        audioSource = Hub_SceneManager.GetAudioSourceSFX;
        camera_TweenPos = Hub_SceneManager.camera_TweenPos;
        mathling_TweenPos = Hub_SceneManager.mathling_TweenPos;
        mathling_Animator = Hub_SceneManager.mathling_Animator;

        if (lastScene != null)
        {
            Debug.Log("!!!!!!!!!!!!!!!!!!! " + lastScene);
        }

        // Any other value, null included, prepares a plain arrival: loading panel shown, blocker
        // at its start scale, world and loading label tweens at their start, and the label hidden.
        if (lastScene != planetSelect)
        {
            Debug.Log("Returning from not planet select!");
            Hub_SceneManager.GetPanelLoading.SetActive(true);
            Hub_SceneManager.GetBlockerTweenScale.ResetToBeginning();

            world_TweenScale.ResetToBeginning();
            loadingLabel_TweenPos.ResetToBeginning();
            loadingLabel_TweenPos.gameObject.SetActive(false);

        }
        else if (lastScene == planetSelect)
        {
            Debug.Log("Returning from planet select!");
            // Arrival from planet select rebuilds the screen as it was when the player left: start
            // area on, input blocker on, loading label visible, blocker fully at its "to" scale,
            // mathling and UFO hidden.
            GetRoomArea(GetRoomStart).SetActive(true);
            animBlocker.SetActive(true);
            loadingLabel_TweenPos.gameObject.SetActive(true);

            Hub_SceneManager.GetPanelLoading.SetActive(false);

            Hub_SceneManager.GetBlockerTweenScale.transform.localScale = Hub_SceneManager.GetBlockerTweenScale.to;

            // Swapping from and to means PlayForward in ReturnFromPlanetSelect_IEnum runs the exit
            // animation backwards, and ResetToBeginning puts the label at the position it had at
            // departure. The originals are put back at the end of that coroutine.
            Vector3 _swapVects = loadingLabel_TweenPos.from;
            loadingLabel_TweenPos.from = loadingLabel_TweenPos.to;
            loadingLabel_TweenPos.to = _swapVects;
            loadingLabel_TweenPos.ResetToBeginning();

            _swapVects = world_TweenScale.from;
            world_TweenScale.from = world_TweenScale.to;
            world_TweenScale.to = _swapVects;
            world_TweenScale.ResetToBeginning();

            // The camera starts at the planet room's x with y fixed at 265, the height
            // GoToPlanetSelect_IEnum raised it to, and tweens back down to the room position.
            camera_TweenPos.from = new Vector2(GetRoomPlanetSelect.transform.localPosition.x, 265);
            camera_TweenPos.to = GetRoomPlanetSelect.transform.localPosition;
            camera_TweenPos.ResetToBeginning();

            // This is the departure walk reversed: from the pivot offset inside the planet room to
            // the area's mathling_StartHeight at the room's x. ReturnFromPlanetSelect_IEnum
            // derives the walk duration from these two points.
            mathling_TweenPos.from = _this.pivot.localPosition + GetRoomPlanetSelect.transform.localPosition;
            mathling_TweenPos.to = new Vector2(GetRoomPlanetSelect.transform.localPosition.x, GetRoomPlanetSelect.transform.parent.GetComponent<Hub_AreaManager>().mathling_StartHeight);
            mathling_TweenPos.ResetToBeginning();

            // Both stay hidden until ReturnFromPlanetSelect_IEnum reveals the UFO and then the
            // mathling.
            Hub_SceneManager.GetMathlingObj.gameObject.SetActive(false);
            ufo_Animator.gameObject.SetActive(false);

        }
    }

    /// <summary>
    /// Colors each child of fastTravel_ButtonsParent and enables its collider only when the color
    /// is not the locked color. The floor array is read even during the tutorial, so the spaceship
    /// data must already be loaded. Each floors[i] is read only when its matching button is the
    /// current child, because &amp;&amp; short-circuits.
    /// </summary>
    public static void SetUpFastTravel()
    {
        SpaceshipResponseData_Spaceship_Floor[] floors = Hub_GetAPI.currentSpaceshipResponse.data.spaceship[0].floor;

        foreach (Transform child in _this.fastTravel_ButtonsParent)
        {
            UI2DSprite _button = child.GetComponent<UI2DSprite>();
            // Outside the tutorial, each button starts white and any matching rule below overrides
            // it. A floor counts as locked only when its string is exactly "1".
            if (!Hub_SceneManager.isGuidedTutorial)
            {
                _button.color = Color.white;

                if (child == _this.button_RewardSystem1 && floors[0].locked == "1")
                {
                    _button.color = _this.room_NotUnlocked;
                }
                if (child == _this.button_RewardSystem2 && floors[1].locked == "1")
                {
                    _button.color = _this.room_NotUnlocked;
                }
                if (child == _this.button_RewardSystem3 && floors[2].locked == "1")
                {
                    _button.color = _this.room_NotUnlocked;
                }
                if (child == _this.button_RewardSystem4 && floors[3].locked == "1")
                {
                    _button.color = _this.room_NotUnlocked;
                }

                if (_this.list_ButtonsToDisable.Contains(child.gameObject))
                {
                    _button.color = _this.room_NotUnlocked;
                }
            }
            else
            {
                // In the tutorial, step 13 locks every button. Every other step leaves only the
                // first child usable.
                if (Hub_GuidedTutorial.currStep == 13)
                {
                    _button.color = _this.room_NotUnlocked;
                }
                else
                {
                    if (child != _this.fastTravel_ButtonsParent.GetChild(0))
                    {
                        _button.color = _this.room_NotUnlocked;
                    }
                    else
                    {
                        _button.color = Color.white;
                    }
                }
            }

            // The collider follows the color, so room_NotUnlocked must differ from Color.white. If
            // it did not, every white button would lose its collider too.
            if (_button.color == _this.room_NotUnlocked)
            {
                child.GetComponent<BoxCollider2D>().enabled = false;
            }
            else
            {
                child.GetComponent<BoxCollider2D>().enabled = true;
            }
        }

        Debug.Log("Fast Travel Finished Set Up");
    }

    /// <summary>
    /// Picks a destination from lastScene. Planet select gets the reverse UFO animation; any other
    /// or null value jumps to the start room.
    /// </summary>
    public static void GoToLastScene()
    {
        if (lastScene == _this.animatedLesson)
        {
            _this.MoveToRoom(_this.room_AnimatedLesson);
        }
        else if (lastScene == _this.multiplayer)
        {
            _this.MoveToRoom(_this.room_Multiplayer);
        }
        else if (lastScene == _this.planetSelect)
        {
            _this.StartCoroutine(_this.ReturnFromPlanetSelect_IEnum());
        }
        else
        {
            _MoveToRoom(GetRoomStart);
        }
    }

    /// <summary>
    /// Linear search over each area's list_Containers. It returns the first area listing the room,
    /// or null when none does; MoveToRoom and MoveToObj use null to reject the move.
    /// </summary>
    public static GameObject GetRoomArea(GameObject room)
    {
        foreach(GameObject area in _this.list_Areas)
        {
            foreach(Transform child in area.GetComponent<Hub_AreaManager>().list_Containers)
            {
                if (child.gameObject == room)
                {
                    return area;
                }
            }
        }

        return null;
    }
#endregion

#region Static Moving Stuff
    public static void _MoveToShop()
    {
        _this.MoveToRoom(_this.room_Shop);
    }

    public static void _MoveToRoomStart()
    {
        _this.MoveToRoom(_this.room_Start);
    }

    /// <summary>
    /// The static wrappers only forward to the instance through _this, so the same isAnimating
    /// guard applies.
    /// </summary>
    public static void _MoveToRoom(GameObject room)
    {
        _this.MoveToRoom(room);
    }

    /// <summary>
    /// A call made while isAnimating is set is dropped silently. The lock is taken before the
    /// coroutine starts, so a second call in the same frame is also dropped. An unknown room logs
    /// and releases the lock at once.
    /// </summary>
    public void MoveToRoom(GameObject room)
    {
        if (!Hub_SceneManager.isAnimating)
        {
            Hub_SceneManager.isAnimating = true;

            Debug.Log("Moving to room: " + room.name);

            Hub_SceneManager.StopMathlingMove();

            if (GetRoomArea(room) == null)
            {
                Debug.Log("Invalid room: " + room.name + ", " + room.transform.localPosition);
                Hub_SceneManager.isAnimating = false;
            }
            else
            {
                StartCoroutine(MoveToRoom_IEnum(GetRoomArea(room), room));
            }
        }
    }

    /// <summary>
    /// At tutorial step 12 the lock is briefly released so _ContinueText can run. The coroutine
    /// waits until the lock is free again, then takes it back before moving.
    /// </summary>
    private IEnumerator MoveToRoom_IEnum(GameObject area, GameObject room)
    {
        if (Hub_SceneManager.isGuidedTutorial && Hub_GuidedTutorial.currStep == 12)
        {
            Hub_SceneManager.isAnimating = false;
            Hub_GuidedTutorial._ContinueText();
            yield return new WaitUntil(() => !Hub_SceneManager.isAnimating);
            Hub_SceneManager.isAnimating = true;
        }

        // Time tracking for the old room stops here and restarts for the new room on the last
        // line.
        Hub_TrackingTimers.StopTrackingTimeInArea();

        // A popup scale equal to its tween's "to" means the popup is open, so it is shrunk back
        // and hidden before the jump.
        if (fastTravel_TweenScale.transform.localScale == fastTravel_TweenScale.to)
        {
            fastTravel_TweenScale.PlayReverse();
            yield return new WaitForSeconds(fastTravel_TweenScale.duration);
            fastTravel.SetActive(false);
        }

        // The blocker is played back to its start scale before the area swap and forward again
        // after it, so the swap happens between the two tween runs.
        if (Hub_SceneManager.GetBlockerTweenScale.transform.localScale == Hub_SceneManager.GetBlockerTweenScale.to)
        {
            Hub_SceneManager.GetBlockerTweenScale.PlayReverse();
            yield return new WaitForSeconds(Hub_SceneManager.GetBlockerTweenScale.duration);
        }

        // Only the target area stays active, so rooms in other areas are hidden after the jump.
        foreach(GameObject child in list_Areas)
        {
            if (child != area)
            {
                child.SetActive(false);
            }
            else
            {
                child.SetActive(true);
            }
        }

        // The camera snaps to the room's local position. The mathling's y always comes from the
        // area's mathling_StartHeight.
        Hub_SceneManager.GetCameraObj.localPosition = room.transform.localPosition;

        // The tutorial sets positions by step. Step 0 puts the mathling 300 left of the camera.
        // Step 1 advances to step 2, puts the mathling 300 right and flipped, and starts the NPC
        // 300 left. Any other step jumps to step 13 with the same layout. For example, with the
        // camera at x 1200, the mathling goes to 1500 and the NPC starts from 900.
        if (Hub_SceneManager.isGuidedTutorial)
        {
            if (Hub_GuidedTutorial.currStep == 0)
            {
                Hub_SceneManager.GetMathlingObj.localPosition = new Vector2(
                                                                            Hub_SceneManager.GetCameraObj.localPosition.x - 300,
                                                                            area.GetComponent<Hub_AreaManager>().mathling_StartHeight);
            }
            else if (Hub_GuidedTutorial.currStep == 1)
            {
                Hub_GuidedTutorial.GoToStep(2);

                Hub_SceneManager.GetMathlingObj.localPosition = new Vector2(
                                                                            Hub_SceneManager.GetCameraObj.localPosition.x + 300,
                                                                            area.GetComponent<Hub_AreaManager>().mathling_StartHeight);
                Hub_SceneManager.GetMathlingObj.localScale = new Vector3(-1, 1, 1);

                Hub_GuidedTutorial.GetNPCTweenPos.from = new Vector2(
                                                                     Hub_SceneManager.GetCameraObj.localPosition.x - 300,
                                                                     area.GetComponent<Hub_AreaManager>().mathling_StartHeight);
                Hub_GuidedTutorial.GetNPCTweenPos.transform.localScale = new Vector3(-1, 1, 1);
            }
            else
            {
                Hub_GuidedTutorial.GoToStep(13);

                Hub_SceneManager.GetMathlingObj.localPosition = new Vector2(
                                                                            Hub_SceneManager.GetCameraObj.localPosition.x + 300,
                                                                            area.GetComponent<Hub_AreaManager>().mathling_StartHeight);
                Hub_SceneManager.GetMathlingObj.localScale = new Vector3(-1, 1, 1);

                Hub_GuidedTutorial.GetNPCTweenPos.from = new Vector2(
                                                                     Hub_SceneManager.GetCameraObj.localPosition.x - 300,
                                                                     area.GetComponent<Hub_AreaManager>().mathling_StartHeight);
                Hub_GuidedTutorial.GetNPCTweenPos.transform.localScale = new Vector3(-1, 1, 1);
            }

            Hub_GuidedTutorial.GetNPCTweenPos.gameObject.SetActive(true);
            Hub_GuidedTutorial.GetNPCTweenPos.ResetToBeginning();
        }
        else
        {
            Hub_SceneManager.GetMathlingObj.localPosition = new Vector2(
                                                                    Hub_SceneManager.GetCameraObj.localPosition.x,
                                                                    area.GetComponent<Hub_AreaManager>().mathling_StartHeight);
            Hub_SceneManager.GetMathlingObj.localScale = new Vector3(-1, 1, 1);
        }

        // Short pause before hiding the teleport effect and revealing the room.
        yield return new WaitForSeconds(0.25f);

        fastTravel_TeleportAnim.SetActive(false);

        // The start room resets the UFO to idle. The interior exit shows its door open so it can
        // be closed once the blocker has finished.
        if (room == room_Start)
        {
            ufo_Animator.Play("HubAnimation_SpaceshipIdle");
        }
        else if (room == room_ExitToInterior)
        {
            door_ToInterior.Play("DoorOpenLoop");
        }

        Hub_SceneManager.GetPanelLoading.SetActive(false);

        Hub_SceneManager.GetBlockerTweenScale.PlayForward();
        yield return new WaitForSeconds(Hub_SceneManager.GetBlockerTweenScale.duration);

        // Each door's close animation gets its own fixed wait: 0.6, 0.62, 0.6 and 0.2 seconds.
        // Rooms not listed skip this step.
        if (room == room_ExitToInterior)
        {
            door_ToInterior.Play("DoorClose");
            yield return new WaitForSeconds(0.6f);
        }
        else if (room == room_AnimatedLesson)
        {
            door_ToAnimatedLesson.Play("DoorClose");
            yield return new WaitForSeconds(0.62f);
        }
        else if (room == room_Multiplayer)
        {
            door_ToMultiplayer.Play("DoorClose");
            yield return new WaitForSeconds(0.6f);
        }
        else if (room == room_Shop)
        {
            door_ToShop.Play("DoorClose");
            yield return new WaitForSeconds(0.2f);
        }

        // In the tutorial the lock stays set and control passes to
        // Hub_GuidedTutorial.StartTutorial_IEnum after a 0.25 s pause. Outside it, the move
        // releases the lock itself.
        if (!Hub_SceneManager.isGuidedTutorial)
        {
            Hub_SceneManager.isAnimating = false;
        }
        else
        {
            yield return new WaitForSeconds(0.25f);
            StartCoroutine(Hub_GuidedTutorial.StartTutorial_IEnum());
        }

        Hub_TrackingTimers.StartTrackingTimeInArea(room);
    }

    /// <summary>
    /// The join-a-class terminal sits in the noticeboard room, so the camera centers on the
    /// terminal's offset inside that room.
    /// </summary>
    public static void _MoveToJoinAClassTerminal()
    {
        _this.MoveToObj(_this.room_Noticeboard, _this.obj_JoinAClassTerminal);
    }

    /// <summary>
    /// Same guard and validation as MoveToRoom. The area is looked up from the room, and obj only
    /// shifts where the camera lands.
    /// </summary>
    public void MoveToObj(GameObject room, GameObject obj)
    {
        if (!Hub_SceneManager.isAnimating)
        {
            Hub_SceneManager.isAnimating = true;

            Debug.Log("Moving to obj: " + obj.name);

            Hub_SceneManager.StopMathlingMove();

            if (GetRoomArea(room) == null)
            {
                Debug.Log("Invalid room: " + room.name + ", " + room.transform.localPosition);
                Hub_SceneManager.isAnimating = false;
            }
            else
            {
                StartCoroutine(MoveToObj_IEnum(GetRoomArea(room), room, obj));
            }
        }
    }

    /// <summary>
    /// Follows MoveToRoom_IEnum's sequence but has no tutorial branches and no door animations, and
    /// it always releases the lock at the end.
    /// </summary>
    private IEnumerator MoveToObj_IEnum(GameObject area, GameObject room, GameObject obj)
    {
        Hub_TrackingTimers.StopTrackingTimeInArea();

        if (fastTravel_TweenScale.transform.localScale == fastTravel_TweenScale.to)
        {
            fastTravel_TweenScale.PlayReverse();
            yield return new WaitForSeconds(fastTravel_TweenScale.duration);
            fastTravel.SetActive(false);
        }

        if (Hub_SceneManager.GetBlockerTweenScale.transform.localScale == Hub_SceneManager.GetBlockerTweenScale.to)
        {
            Hub_SceneManager.GetBlockerTweenScale.PlayReverse();
            yield return new WaitForSeconds(Hub_SceneManager.GetBlockerTweenScale.duration);
        }

        foreach (GameObject child in list_Areas)
        {
            if (child != area)
            {
                child.SetActive(false);
            }
            else
            {
                child.SetActive(true);
            }
        }

        // obj's local position is added to the room's. For example, a room at (2000, 0) and an
        // object at (150, 0) put the camera at (2150, 0), with the mathling below it at the area's
        // start height.
        Hub_SceneManager.GetCameraObj.localPosition = room.transform.localPosition + obj.transform.localPosition;
        Hub_SceneManager.GetMathlingObj.localPosition = new Vector2(
                                                                    Hub_SceneManager.GetCameraObj.localPosition.x,
                                                                    area.GetComponent<Hub_AreaManager>().mathling_StartHeight);
        Hub_SceneManager.GetMathlingObj.localScale = new Vector3(-1, 1, 1);

        yield return new WaitForSeconds(0.25f);

        fastTravel_TeleportAnim.SetActive(false);
        Hub_SceneManager.GetPanelLoading.SetActive(false);

        Hub_SceneManager.GetBlockerTweenScale.PlayForward();
        yield return new WaitForSeconds(Hub_SceneManager.GetBlockerTweenScale.duration);

        Hub_SceneManager.isAnimating = false;

        Hub_TrackingTimers.StartTrackingTimeInArea(room);
    }

    /// <summary>
    /// UI entry points. The coroutines check the lock themselves.
    /// </summary>
    public void FastTravel_Open(GameObject button)
    {
        StartCoroutine(FastTravel_Open_IEnum(button));
    }

    public void FastTravel_Close()
    {
        StartCoroutine(FastTravel_Close_IEnum());
    }

    /// <summary>
    /// The lock is checked once on entry. In the tutorial, step 13 first refreshes the buttons so
    /// all show locked, then waits for the tutorial text to release the lock before taking it.
    /// </summary>
    private IEnumerator FastTravel_Open_IEnum(GameObject button)
    {
        if (!Hub_SceneManager.isAnimating)
        {
            if (Hub_SceneManager.isGuidedTutorial)
            {
                if (Hub_GuidedTutorial.currStep == 13)
                {
                    SetUpFastTravel();
                }

                Hub_GuidedTutorial._ContinueText();
                yield return new WaitUntil(() => !Hub_SceneManager.isAnimating);
            }

            Hub_SceneManager.isAnimating = true;

            // Only the portal button plays the teleport effect, with 0.5 s allowed before the
            // popup grows.
            if (button == portalButton)
            {
                fastTravel_TeleportAnim.SetActive(true);
                yield return new WaitForSeconds(0.5f);
            }

            fastTravel.SetActive(true);
            fastTravel_TweenScale.PlayForward();
            yield return new WaitForSeconds(fastTravel_TweenScale.duration);

            // In the tutorial, opening advances step 11 to 12 or step 13 to 14 and hands the
            // still-held lock to StartTutorial_IEnum.
            if (!Hub_SceneManager.isGuidedTutorial)
            {
                Hub_SceneManager.isAnimating = false;
            }
            else
            {
                if (Hub_GuidedTutorial.currStep == 11)
                {
                    Hub_GuidedTutorial.GoToStep(12);
                }
                else if (Hub_GuidedTutorial.currStep == 13)
                {
                    Hub_GuidedTutorial.GoToStep(14);
                }
                StartCoroutine(Hub_GuidedTutorial.StartTutorial_IEnum());
            }
        }
    }

    /// <summary>
    /// Closing is allowed outside the tutorial or only at tutorial step 14. In that step the
    /// pointing hand is hidden, and after the lock is released the tutorial text continues.
    /// </summary>
    private IEnumerator FastTravel_Close_IEnum()
    {
        if (!Hub_SceneManager.isAnimating)
        {
            if (!Hub_SceneManager.isGuidedTutorial || (Hub_SceneManager.isGuidedTutorial && Hub_GuidedTutorial.currStep == 14))
            {
                if (Hub_SceneManager.isGuidedTutorial && Hub_GuidedTutorial.GetHand.activeSelf)
                {
                    Hub_GuidedTutorial.GetHand.SetActive(false);
                }

                Hub_SceneManager.isAnimating = true;

                fastTravel_TweenScale.PlayReverse();
                yield return new WaitForSeconds(fastTravel_TweenScale.duration);
                fastTravel.SetActive(false);
                fastTravel_TeleportAnim.SetActive(false);

                Hub_SceneManager.isAnimating = false;

                if (Hub_SceneManager.isGuidedTutorial)
                {
                    Hub_GuidedTutorial._ContinueText();
                    yield return new WaitUntil(() => !Hub_SceneManager.isAnimating);
                }
            }
        }
    }

    /// <summary>
    /// Static and instance entry points start the same coroutine on this instance.
    /// </summary>
    public static void _GoToExterior()
    {
        _this.StartCoroutine(_this.GoToExterior_IEnum());
    }

    public void GoToExterior()
    {
        StartCoroutine(GoToExterior_IEnum());
    }

    /// <summary>
    /// Walks the mathling to the door object's x inside room_ExitToExterior, at the area's maxYPos,
    /// then jumps with MoveToRoom to room_ExitToInterior.
    /// </summary>
    private IEnumerator GoToExterior_IEnum()
    {
        if (!Hub_SceneManager.isAnimating)
        {
            Hub_SceneManager.isAnimating = true;

            // After stopping any walk, it waits the tween's current duration before reusing the
            // tween, then fixes the walk to 0.25 s.
            Hub_SceneManager.StopMathlingMove();
            yield return new WaitForSeconds(mathling_TweenPos.duration);

            mathling_TweenPos.duration = 0.25f;

            mathling_TweenPos.from = Hub_SceneManager.GetMathlingObj.localPosition;
            mathling_TweenPos.to = new Vector2(
                                                             room_ExitToExterior.transform.localPosition.x + obj_DoorToExterior.transform.localPosition.x, 
                                                             GetRoomArea(room_ExitToExterior).GetComponent<Hub_AreaManager>().maxYPos);
            mathling_TweenPos.ResetToBeginning();

            // Faces the mathling in its walking direction: x scale -1 when moving left, 1 when
            // moving right, unchanged when the x values are equal.
            if (mathling_TweenPos.from.x > mathling_TweenPos.to.x)
            {
                Hub_SceneManager.GetMathlingObj.localScale = new Vector3(-1, 1, 1);
            }
            else if (mathling_TweenPos.from.x < mathling_TweenPos.to.x)
            {
                Hub_SceneManager.GetMathlingObj.localScale = Vector3.one;
            }

            // The camera follows only on x and keeps its current y, sharing the mathling's 0.25 s
            // duration.
            camera_TweenPos.from = Hub_SceneManager.GetCameraObj.localPosition;
            camera_TweenPos.to = new Vector2(mathling_TweenPos.to.x, camera_TweenPos.from.y);
            camera_TweenPos.ResetToBeginning();

            camera_TweenPos.PlayForward();
            mathling_TweenPos.PlayForward();
            mathling_Animator.Play("LoopWalk_ZapMulti_Player");
            yield return new WaitForSeconds(mathling_TweenPos.duration);

            mathling_Animator.Play("Idle01_ZapMulti_Player");

            // The lock is released just before MoveToRoom, because MoveToRoom refuses to start
            // while isAnimating is set.
            Hub_SceneManager.isAnimating = false;

            MoveToRoom(room_ExitToInterior);
            // The closing WaitUntil only ends this coroutine once the room jump has released the
            // lock.
            yield return new WaitForSeconds(Hub_SceneManager.GetBlockerTweenScale.duration);
            yield return new WaitUntil(() => !Hub_SceneManager.isAnimating);
        }
    }

    public void GoToInterior()
    {
        StartCoroutine(GoToInterior_IEnum());
    }

    /// <summary>
    /// Ignored during the guided tutorial. Walks to room_ExitToInterior's x at its area's maxYPos,
    /// then jumps with MoveToObj to the door object in room_ExitToExterior.
    /// </summary>
    private IEnumerator GoToInterior_IEnum()
    {
        if (!Hub_SceneManager.isAnimating && !Hub_SceneManager.isGuidedTutorial)
        {
            Hub_SceneManager.isAnimating = true;

            Hub_SceneManager.StopMathlingMove();
            yield return new WaitForSeconds(mathling_TweenPos.duration);

            mathling_TweenPos.duration = 0.25f;
            
            mathling_TweenPos.from = Hub_SceneManager.GetMathlingObj.localPosition;
            mathling_TweenPos.to = new Vector2(room_ExitToInterior.transform.localPosition.x, GetRoomArea(room_ExitToInterior).GetComponent<Hub_AreaManager>().maxYPos);
            mathling_TweenPos.ResetToBeginning();

            if (mathling_TweenPos.from.x > mathling_TweenPos.to.x)
            {
                Hub_SceneManager.GetMathlingObj.localScale = new Vector3(-1, 1, 1);
            }
            else if (mathling_TweenPos.from.x < mathling_TweenPos.to.x)
            {
                Hub_SceneManager.GetMathlingObj.localScale = Vector3.one;
            }

            var camera_TweenPos = Hub_SceneManager.GetCameraObj.GetComponent<TweenPosition>();
            camera_TweenPos.from = Hub_SceneManager.GetCameraObj.localPosition;
            camera_TweenPos.to = new Vector2(mathling_TweenPos.to.x, camera_TweenPos.from.y);
            camera_TweenPos.ResetToBeginning();

            camera_TweenPos.PlayForward();
            mathling_TweenPos.PlayForward();
            mathling_Animator.Play("LoopWalk_ZapMulti_Player");
            yield return new WaitForSeconds(mathling_TweenPos.duration);

            mathling_Animator.Play("Idle01_ZapMulti_Player");

            Hub_SceneManager.isAnimating = false;

            MoveToObj(room_ExitToExterior, obj_DoorToExterior);
            yield return new WaitForSeconds(Hub_SceneManager.GetBlockerTweenScale.duration);
        }
    }

    public void GoToShop()
    {
        StartCoroutine(GoToShop_IEnum());
    }

    /// <summary>
    /// Walks to the shop room's x using the maxYPos of the area holding room_ExitToInterior. It
    /// then releases the lock and opens the shop panel with no room jump.
    /// </summary>
    private IEnumerator GoToShop_IEnum()
    {
        if (!Hub_SceneManager.isAnimating)
        {
            Hub_SceneManager.isAnimating = true;

            Hub_SceneManager.StopMathlingMove();
            yield return new WaitForSeconds(mathling_TweenPos.duration);

            mathling_TweenPos.duration = 0.25f;

            mathling_TweenPos.from = Hub_SceneManager.GetMathlingObj.localPosition;
            mathling_TweenPos.to = new Vector2(
                                                             room_Shop.transform.localPosition.x,
                                                             GetRoomArea(room_ExitToInterior).GetComponent<Hub_AreaManager>().maxYPos);
            mathling_TweenPos.ResetToBeginning();

            if (mathling_TweenPos.from.x > mathling_TweenPos.to.x)
            {
                Hub_SceneManager.GetMathlingObj.localScale = new Vector3(-1, 1, 1);
            }
            else if (mathling_TweenPos.from.x < mathling_TweenPos.to.x)
            {
                Hub_SceneManager.GetMathlingObj.localScale = Vector3.one;
            }

            var camera_TweenPos = Hub_SceneManager.GetCameraObj.GetComponent<TweenPosition>();
            camera_TweenPos.from = Hub_SceneManager.GetCameraObj.localPosition;
            camera_TweenPos.to = new Vector2(mathling_TweenPos.to.x, camera_TweenPos.from.y);
            camera_TweenPos.ResetToBeginning();

            camera_TweenPos.PlayForward();
            mathling_TweenPos.PlayForward();
            mathling_Animator.Play("LoopWalk_ZapMulti_Player");
            yield return new WaitForSeconds(mathling_TweenPos.duration);

            mathling_Animator.Play("Idle01_ZapMulti_Player");

            Hub_SceneManager.isAnimating = false;

            Hub_Shop.Shop_Open();

        }
    }

    /// <summary>
    /// Only animatedLesson and multiplayer get a walk to their door and a door-open animation.
    /// Every other name, such as login or quiz, goes straight to the blocker and scene load. The
    /// lock is never released here, because the scene is replaced.
    /// </summary>
    private IEnumerator GoToScene(string sceneName)
    {
        if (!Hub_SceneManager.isAnimating)
        {
            Hub_SceneManager.isAnimating = true;

            if (sceneName == animatedLesson || sceneName == multiplayer)
            {
                Hub_SceneManager.StopMathlingMove();
                yield return new WaitForSeconds(mathling_TweenPos.duration);

                mathling_TweenPos.duration = 0.25f;

                // Stays null only for names outside the two checked above, which the enclosing
                // condition rules out.
                GameObject roomToGoTo = null;

                if (sceneName == animatedLesson)
                {
                    roomToGoTo = room_AnimatedLesson;
                }
                else if (sceneName == multiplayer)
                {
                    roomToGoTo = room_Multiplayer;
                }
                mathling_TweenPos.from = Hub_SceneManager.GetMathlingObj.localPosition;
                mathling_TweenPos.to = new Vector2(
                                                                 roomToGoTo.transform.localPosition.x,
                                                                 GetRoomArea(room_ExitToInterior).GetComponent<Hub_AreaManager>().maxYPos);
                mathling_TweenPos.ResetToBeginning();
                mathling_TweenPos.duration = 0.25f;

                if (mathling_TweenPos.from.x > mathling_TweenPos.to.x)
                {
                    Hub_SceneManager.GetMathlingObj.localScale = new Vector3(-1, 1, 1);
                }
                else if (mathling_TweenPos.from.x < mathling_TweenPos.to.x)
                {
                    Hub_SceneManager.GetMathlingObj.localScale = Vector3.one;
                }

                var camera_TweenPos = Hub_SceneManager.GetCameraObj.GetComponent<TweenPosition>();
                camera_TweenPos.from = Hub_SceneManager.GetCameraObj.localPosition;
                camera_TweenPos.to = new Vector2(mathling_TweenPos.to.x, camera_TweenPos.from.y);
                camera_TweenPos.ResetToBeginning();

                camera_TweenPos.PlayForward();
                mathling_TweenPos.PlayForward();
                mathling_Animator.Play("LoopWalk_ZapMulti_Player");
                yield return new WaitForSeconds(mathling_TweenPos.duration);

                mathling_Animator.Play("Idle01_ZapMulti_Player");

                // The door-open waits of 0.62 and 0.6 seconds match the close waits used when
                // MoveToRoom_IEnum arrives back in these rooms.
                if (sceneName == animatedLesson)
                {
                    door_ToAnimatedLesson.Play("DoorOpen");
                    yield return new WaitForSeconds(0.62f);
                }
                else if (sceneName == multiplayer)
                {
                    door_ToMultiplayer.Play("DoorOpen");
                    yield return new WaitForSeconds(0.6f);
                }
            }

            Hub_SceneManager.GetBlockerTweenScale.PlayReverse();
            yield return new WaitForSeconds(Hub_SceneManager.GetBlockerTweenScale.duration);

            // Tracking is stopped with the target scene name before the synchronous load.
            Hub_TrackingTimers.StopTrackingToGoToScene(sceneName);
            SceneManager.LoadScene(sceneName);
        }
    }

    public void GoToLogin()
    {
        StartCoroutine(GoToScene(login));
    }

    /// <summary>
    /// Static form for callers without an instance reference; it runs the coroutine on _this.
    /// </summary>
    public static void _GoToLogin()
    {
        _this.StartCoroutine(_this.GoToScene(_this.login));
    }

    public void GoToAnimatedLesson()
    {
        StartCoroutine(GoToScene(animatedLesson));
    }

    public void GoToQuiz()
    {
        StartCoroutine(GoToScene(quiz));
    }

    public void GoToMultiplayer()
    {
        StartCoroutine(GoToScene(multiplayer));
    }

    public void GoToPlanetSelect()
    {
        StartCoroutine(GoToPlanetSelect_IEnum());
    }

    /// <summary>
    /// Allowed outside the tutorial or only at tutorial step 0. It dresses both UFO figures, walks
    /// camera and mathling to the planet select room, plays the UFO intro, raises the camera while
    /// the world scale tween runs, shows the loading label, then loads planetSelect.
    /// </summary>
    private IEnumerator GoToPlanetSelect_IEnum()
    {
        if (!Hub_SceneManager.isAnimating)
        {
            if (!Hub_SceneManager.isGuidedTutorial || (Hub_SceneManager.isGuidedTutorial && Hub_GuidedTutorial.currStep == 0))
            {
                if (Hub_SceneManager.isGuidedTutorial)
                {
                    if (Hub_GuidedTutorial.currStep == 0 && Hub_GuidedTutorial.GetHand.activeSelf)
                    {
                        Hub_GuidedTutorial.GetHand.SetActive(false);
                    }

                    Hub_GuidedTutorial._ContinueText();
                    yield return new WaitUntil(() => !Hub_SceneManager.isAnimating);
                }

                Hub_SceneManager.isAnimating = true;
                
                animBlocker.SetActive(true);

                // Both UFO figures copy the user's current outfit and gender before the intro
                // animation shows them.
                Hub_ChangeClothes.SetCharSprites(ufo_Mathling, Hub_GetAPI.user_Profile.current, Hub_GetAPI.user_Profile.gender);
                Hub_ChangeClothes.SetCharSprites(ufo_Mathling1, Hub_GetAPI.user_Profile.current, Hub_GetAPI.user_Profile.gender);

                camera_TweenPos.from = Hub_SceneManager.GetCameraObj.localPosition;
                camera_TweenPos.to = GetRoomPlanetSelect.transform.localPosition;
                camera_TweenPos.ResetToBeginning();

                mathling_TweenPos.from = Hub_SceneManager.GetMathlingObj.localPosition;
                mathling_TweenPos.to = pivot.localPosition + GetRoomPlanetSelect.transform.localPosition;
                mathling_TweenPos.ResetToBeginning();

                // Camera and mathling share a duration of distance divided by the mathling speed.
                // For example, 600 units at speed 300 gives 2 s. The camera moves first and is
                // awaited only when it actually has to move.
                camera_TweenPos.duration = mathling_TweenPos.duration = Vector3.Distance(mathling_TweenPos.from, mathling_TweenPos.to) / Hub_SceneManager.GetMathlingSpeed;
                if (camera_TweenPos.from != camera_TweenPos.to)
                {
                    camera_TweenPos.PlayForward();
                    yield return new WaitForSeconds(camera_TweenPos.duration);
                }

                if (mathling_TweenPos.from.x > mathling_TweenPos.to.x)
                {
                    Hub_SceneManager.GetMathlingObj.localScale = new Vector3(-1, 1, 1);
                }
                else if (mathling_TweenPos.from.x < mathling_TweenPos.to.x)
                {
                    Hub_SceneManager.GetMathlingObj.localScale = Vector3.one;
                }

                mathling_Animator.Play("LoopWalk_ZapMulti_Player");
                mathling_TweenPos.PlayForward();
                yield return new WaitForSeconds(mathling_TweenPos.duration);

                // The walking mathling is hidden so the UFO intro, given a fixed 4.25 s, can play
                // in its place.
                Hub_SceneManager.GetMathlingObj.gameObject.SetActive(false);

                ufo_Animator.Play("HubAnimation_LoadingIntro");
                yield return new WaitForSeconds(4.25f);

                // The camera rises from the room position to y 265 at the same x, timed to finish
                // with the world scale tween.
                camera_TweenPos.duration = world_TweenScale.duration;
                camera_TweenPos.from = camera_TweenPos.to;
                camera_TweenPos.to = new Vector2(camera_TweenPos.from.x, 265);
                camera_TweenPos.ResetToBeginning();

                camera_TweenPos.PlayForward();
                world_TweenScale.PlayForward();
                yield return new WaitForSeconds(world_TweenScale.duration);

                loadingLabel_TweenPos.gameObject.SetActive(true);
                loadingLabel_TweenPos.PlayForward();
                // An extra 0.25 s after the label tween before tracking stops and the scene
                // changes.
                yield return new WaitForSeconds(loadingLabel_TweenPos.duration + 0.25f);

                Hub_TrackingTimers.StopTrackingToGoToScene(planetSelect);

                // The loop-back option reloads the hub with lastScene set to planetSelect, so
                // Start takes its return branch. Otherwise SceneTransition.lastScene records the
                // hub scene's name before planetSelect loads.
                if (Hub_SceneManager.GetLoopBackToHub)
                {
                    Debug.Log("Reloading scene for quick guided tutorial testing!");
                    lastScene = planetSelect;
                    SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                }
                else
                {
                    SceneTransition.lastScene = SceneManager.GetActiveScene().name;
                    SceneManager.LoadScene(planetSelect);
                }
            }
        }
    }

    /// <summary>
    /// Depends on Start's planet select branch: the label and world tweens are already swapped, and
    /// the camera and mathling tweens already point back toward the start room.
    /// </summary>
    private IEnumerator ReturnFromPlanetSelect_IEnum()
    {
        if(!Hub_SceneManager.isAnimating)
        {
            Hub_SceneManager.isAnimating = true;

            GetRoomArea(GetRoomStart).SetActive(true);
            Hub_ChangeClothes.SetCharSprites(ufo_Mathling, Hub_GetAPI.user_Profile.current, Hub_GetAPI.user_Profile.gender);
            Hub_ChangeClothes.SetCharSprites(ufo_Mathling1, Hub_GetAPI.user_Profile.current, Hub_GetAPI.user_Profile.gender);

            loadingLabel_TweenPos.PlayForward();
            yield return new WaitForSeconds(loadingLabel_TweenPos.duration + 0.25f);

            // Camera descent and world scale-back share the world tween's duration, then the
            // reverse UFO intro gets a fixed 4 s.
            camera_TweenPos.duration = world_TweenScale.duration;
            camera_TweenPos.PlayForward();
            world_TweenScale.PlayForward();
            yield return new WaitForSeconds(world_TweenScale.duration);

            ufo_Animator.gameObject.SetActive(true);
            ufo_Animator.Play("HubAnimation_LoadingIntroReverse");
            yield return new WaitForSeconds(4f);

            ufo_Animator.Play("HubAnimation_SpaceshipIdle");

            // The walk duration uses the from and to points Start set, divided by the mathling
            // speed, for both camera and mathling.
            camera_TweenPos.duration = mathling_TweenPos.duration = Vector3.Distance(mathling_TweenPos.from, mathling_TweenPos.to) / Hub_SceneManager.GetMathlingSpeed;
            Hub_SceneManager.GetMathlingObj.gameObject.SetActive(true);

            mathling_TweenPos.transform.localScale = new Vector3(-1, 1, 1);

            // In the tutorial the walk ends 300 left of the planet room's x instead, keeping the
            // height Start chose. The duration was already computed from the original target.
            if (Hub_SceneManager.isGuidedTutorial)
            {
                mathling_TweenPos.to = new Vector2(
                                                    GetRoomPlanetSelect.transform.localPosition.x - 300,
                                                    mathling_TweenPos.to.y);
            }

            mathling_Animator.Play("LoopWalk_ZapMulti_Player");
            mathling_TweenPos.PlayForward();
            yield return new WaitForSeconds(mathling_TweenPos.duration);

            mathling_TweenPos.transform.localScale = Vector3.one;

            if (Hub_SceneManager.isGuidedTutorial)
            {
                mathling_TweenPos.transform.localScale = Vector3.one;
            }

            // Restores the original orientation. Before this, from holds the old "to" and the
            // current value equals the old "from". Setting to = from and then start = current
            // gives from = old from and to = old to again.
            loadingLabel_TweenPos.to = loadingLabel_TweenPos.from;
            loadingLabel_TweenPos.SetStartToCurrentValue();
            loadingLabel_TweenPos.ResetToBeginning();

            world_TweenScale.to = world_TweenScale.from;
            world_TweenScale.SetStartToCurrentValue();
            world_TweenScale.ResetToBeginning();

            // Input blocking ends here. At tutorial step 1 the lock passes to StartTutorial_IEnum;
            // otherwise it is released.
            animBlocker.SetActive(false);

            if (Hub_SceneManager.isGuidedTutorial && Hub_GuidedTutorial.currStep == 1)
            {
                StartCoroutine(Hub_GuidedTutorial.StartTutorial_IEnum());
            }
            else
            {
                Hub_SceneManager.isAnimating = false;
            }

            Hub_TrackingTimers.StartTrackingTimeInArea(GetRoomStart);
        }
    }

    /// <summary>
    /// Deactivates every area. None comes back until a move coroutine activates its target area.
    /// </summary>
    public static void DisableAllAreas()
    {
        foreach (GameObject child in _this.list_Areas)
        {
            child.SetActive(false);
        }
    }

#endregion

#region Getter & Setter
    /// <summary>
    /// Static access to room references through _this, so these getters also need a live instance.
    /// </summary>
    public static GameObject GetRoomStart
    {
        get { return _this.room_Start; }
    }

    public static GameObject GetRoomPlanetSelect
    {
        get { return _this.room_PlanetSelect; }
    }

    public static GameObject GetRoomAnimatedLesson
    {
        get { return _this.room_AnimatedLesson; }
    }

    public static GameObject GetRoomMultiplayer
    {
        get { return _this.room_Multiplayer; }
    }
#endregion
}
