/*
 * Runs the hub scene. Awake caches the camera and mathling tweens and the mathling's animator in
 * static fields. Start disables every area, requests data through Hub_GetAPI and runs Anim_Start.
 * Anim_Start waits for that data, fills the labels and the daily mission, chooses the
 * guided-tutorial step, sets up the shop, noticeboard and rewards, and then hands over to
 * Hub_FastTravel. Every static member reads the instance stored in _this, so none of them can be
 * used before Awake runs. The static isAnimating flag works as a shared lock: coroutines here and
 * in Hub_Settings set it while a transition plays and skip their work if it is already set.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Serializable so its highlight and icon sprites can be assigned in the inspector.
/// </summary>
[System.Serializable]
public class ItemButton
{
    public UI2DSprite highlight;
    public UI2DSprite icon;
}

/// <summary>
/// Inspector data for one building: its id, its room, its locked and unlocked objects, and the item
/// types it offers.
/// </summary>
[System.Serializable]
public class Floor
{
    public string id;
    public GameObject room;
    public GameObject unlockedObj;
    public GameObject building_Locked;
    public GameObject building_Unlocked;
    public List<ItemType> list_ItemTypes = new List<ItemType>();
}

[System.Serializable]
public class ItemType
{
    public GameObject giftbox;
    public List<Item> list_Items = new List<Item>();
}

[System.Serializable]
public class Item
{
    public string id;
    public Sprite icon;
    public GameObject obj;
}

public class Hub_SceneManager : MonoBehaviour
{
    /// <summary>
    /// Starts true and is set true again in Awake, so Char_MoveToPos and the guarded popups stay
    /// blocked until Anim_Start finishes setup and clears it.
    /// </summary>
    public static bool isAnimating = true;

    //Static
    private static Hub_SceneManager _this;
    public static bool doAvatarCreate = false;
    public static bool isWalking = false;

    /// <summary>
    /// forceAvatarSelect clears the profile's avatar selection after data arrives.
    /// forceGuidedTutorial starts the tutorial whatever PlayerPrefs says.
    /// </summary>
    [Header("Testing Only Stuff - Please Set Before Running")]
    public bool loopBackToHub = false;
    public bool forceAvatarSelect = false;
    public bool forceGuidedTutorial = false;
    public GameObject button_GetCoins;

    [Header("Basic Blockers Stuff")]
    public GameObject panel_Loading;
    public Transform forPopUps;
    public TweenScale circleBlocker;

    [Header("Camera Stuff")]
    public Transform sceneCamera;
    /// <summary>
    /// Set in Awake from sceneCamera and shared with the mathling tween, so the static movement
    /// methods can drive both.
    /// </summary>
    public static TweenPosition camera_TweenPos;

    [Header("Overlay Stuff")]
    public UILabel stars_Label;
    public List<UILabel> list_CoinLabels = new List<UILabel>();

    [Header("Mathling Stuff")]
    public Transform mathling;
    /// <summary>
    /// Clicks closer than this to the mathling's current local position are ignored by
    /// Char_MoveToPos.
    /// </summary>
    public float minDist = 100;
    public static Animator mathling_Animator;
    public static TweenPosition mathling_TweenPos;
    public static TweenScale mathling_TweenScale;
    /// <summary>
    /// Used as units per second: a move of 500 units at 1000 takes 0.5 s for both the mathling and
    /// the camera.
    /// </summary>
    public float mathlingSpeed = 1000;

    [Header("Set Up Stuff")]
    public DailyMission dailyMission;
    public Hub_Noticeboard hub_Noticeboard;
    public Hub_RewardSystem hub_RewardSystem;

    [Header("Not Enough Coins Stuff")]
    public GameObject notEnoughCoins;
    public TweenScale notEnoughCoins_TweenScale;

    [Header("Guided Tutorial Stuff")]
    public static bool isGuidedTutorial = false;

    [Header("Misc. Stuff")]
    public AudioSource audioSource_SFX;

    private void Awake()
    {      
        // Each hub load overwrites _this, so the static members act on the manager loaded most
        // recently.
        _this = this;
        isAnimating = true;

        //Set up the audio settings, apply script to audio sources which want to use this and sync it
        AudioSettingManager.SetUpAllToFollowAudioSettings();

        // The popup is hidden and its scale tween rewound so the first PlayForward starts from the
        // closed state.
        notEnoughCoins.SetActive(false);
        notEnoughCoins_TweenScale.ResetToBeginning();

        camera_TweenPos = sceneCamera.GetComponent<TweenPosition>();
        camera_TweenPos.ResetToBeginning();

        mathling_TweenPos = mathling.GetComponent<TweenPosition>();
        mathling_TweenScale = mathling.GetComponent<TweenScale>();
        mathling_Animator = mathling.GetChild(0).GetComponent<Animator>();

        // Gives both tweens the same length so they start in step. Char_MoveToPos later replaces
        // both durations with a value based on distance.
        mathling_TweenPos.duration = camera_TweenPos.duration;

        // The coin cheat button is shown only when DOMAIN_NAME contains "develop.".
        if (GameSetting.DOMAIN_NAME.Contains("develop.") == false)
        {
            button_GetCoins.SetActive(false);
        }
        else
        {
            button_GetCoins.SetActive(true);
        }
    }

    private void Start()
    {
        //Disable all areas
        Hub_FastTravel.DisableAllAreas();

        //When hub loads for the first time
        Hub_GetAPI.GetAllAPI();
        // Anim_Start must follow GetAllAPI because everything it reads comes from UserMap and
        // user_Profile.
        StartCoroutine(Anim_Start());
    }

    private IEnumerator Anim_Start()
    {
        // Every line below reads currentUserMapResponse.data.profile, so nothing may run until
        // isApiReady is true.
        yield return new WaitUntil(() => Hub_GetAPI.isApiReady);

        //For testing only
        if (forceAvatarSelect)
        {
            Debug.Log("TESTING ONLY - Forcing Avatar Select!");
            UserMap.currentUserMapResponse.data.profile.avatar_Selection = null;
        }
        if (forceGuidedTutorial)
        {
            Debug.Log("TESTING ONLY - Forcing Guided Tutorial!");
            // Returning from the scene with this name skips step 0, because the tutorial branch
            // below resumes that case at step 1.
            if (Hub_FastTravel.lastScene != "PlanetSelectionMenuV3.1")
            {
                Hub_GuidedTutorial.GoToStep(0);
            }
        }

        //Set labels that cannot wait for tutorials
        stars_Label.text = UserMap.currentUserMapResponse.data.profile.total_best_stars.ToString();
        // Coin labels are filled before the tutorial check, because the first-visit tutorial
        // branch then overwrites them with "0".
        SetUpCoinLabels();

        //Set up daily mission
        dailyMission.SetPlanet(
            UserMap.currentUserMapResponse.data.profile.daily_missions[0].planet_id,
            UserMap.currentUserMapResponse.data.profile.daily_missions[0].is_completed,
            UserMap.currentUserMapResponse.data.profile.daily_missions[0].game_name,
            UserMap.currentUserMapResponse.data.profile.daily_missions[1].planet_id,
            UserMap.currentUserMapResponse.data.profile.daily_missions[1].is_completed,
            UserMap.currentUserMapResponse.data.profile.daily_missions[1].game_name);

        //If this is the user's first time, or if it is force on
        if (forceGuidedTutorial || PlayerPrefs.GetInt(GameUtilZap.GetProfileUniqueID() + "GuidedTutorialInt", 0) != 1)
        {
            // The tutorial runs when it is forced or when the per-profile PlayerPrefs key is not
            // 1. The key defaults to 0, so a profile that has never stored it gets the tutorial.
            isGuidedTutorial = true;
            Hub_GuidedTutorial.DisableObjectsForTutorial();
            // On a first visit the tutorial starts at step 0 with stars and coins shown as 0.
            // Coming back from planet selection resumes at step 1 and grants 600 coins.
            if (Hub_FastTravel.lastScene != "PlanetSelectionMenuV3.1")
            {
                Hub_GuidedTutorial.GoToStep(0);
                stars_Label.text = "0";
                foreach (UILabel label in _this.list_CoinLabels)
                {
                    label.text = "0";
                }
            }
            else
            {
                Hub_GuidedTutorial.GoToStep(1);
                Hub_GetAPI.SetCoins(600);
                // Waits for isApiReady again after the SetCoins request, before the shop and
                // rewards are set up.
                yield return new WaitUntil(() => Hub_GetAPI.isApiReady);
            }
        }
        else
        {
            // Outside the tutorial the tutorial NPC object is hidden.
            Hub_GuidedTutorial.GetNPCTweenPos.gameObject.SetActive(false);
        }

        Hub_Shop.SetUpShop();
        hub_Noticeboard.SetUpNoticeboard();
        Hub_RewardSystem.SetUpRewardSystem();

        // Dresses the mathling in the profile's current outfit for its gender.
        Hub_ChangeClothes.SetCharSprites(GetMathlingScript, Hub_GetAPI.user_Profile.current, Hub_GetAPI.user_Profile.gender);

        // Movement and popups are released here, before fast travel restores the last scene.
        isAnimating = false;

        Hub_FastTravel.GoToLastScene();

        // The daily login popup opens only outside the tutorial, and not before isAnimating is
        // false.
        if (isGuidedTutorial == false)
        {
            yield return new WaitUntil(() => !isAnimating);
            DailyLoginRewardSystem.OpenDailyLogin();
        }
    }

    /// <summary>
    /// Flips the mathling toward pos even when movement is blocked. It then clamps targets: camera
    /// x to ±maxCamXPos, mathling x to ±maxXPos, and mathling y only from above by maxYPos. For
    /// example, with the mathling at (0,0), pos (1500,300), maxCamXPos 800, maxXPos 1200 and
    /// maxYPos 200, the camera goes to (800,0,0) and the mathling to (1200,200,0). The distance is
    /// about 1216.6, so at speed 1000 both tweens last about 1.22 s.
    /// </summary>
    public static void Char_MoveToPos(Vector3 pos, float maxCamXPos, float maxXPos, float maxYPos)
    {
        //Flip character according to position
        if (_this.mathling.localPosition.x > pos.x)
        {
            // An x scale of -1 mirrors the mathling to face left. An equal x keeps the current
            // facing.
            _this.mathling.localScale = new Vector3(-1, 1, 1);
        }
        else if (_this.mathling.localPosition.x < pos.x)
        {
            _this.mathling.localScale = Vector3.one;
        }

        //Mathling can only move around when not in guided tutorial
        if (isGuidedTutorial == false && isAnimating == false && Hub_RewardSystem.GetBuildingEditPopUp.activeSelf == false)
        {
            //Move Mathling only if distance is further than min. distance, to stop moving when already close to clicked pos
            if (Vector3.Distance(_this.mathling.localPosition, pos) >= _this.minDist)
            {
                //Reset tweens
                mathling_TweenPos.to = pos;
                // The camera follows only along x. Its y and z stay 0.
                camera_TweenPos.to = new Vector3(pos.x, 0, 0);

                //Camera tween stuff
                if (pos.x > maxCamXPos || pos.x < -maxCamXPos)
                {
                    if (pos.x > maxCamXPos)
                    {
                        camera_TweenPos.to = new Vector3(maxCamXPos, 0, 0);
                    }
                    else
                    {
                        camera_TweenPos.to = new Vector3(-maxCamXPos, 0, 0);
                    }
                }

                //Mathling tween stuff
                if (pos.x > maxXPos || pos.x < -maxXPos)
                {
                    if (pos.x < -maxXPos)
                    {
                        mathling_TweenPos.to = new Vector3(-maxXPos, pos.y, 0);
                    }
                    else
                    {
                        mathling_TweenPos.to = new Vector3(maxXPos, pos.y, 0);
                    }
                }

                //Always set mathling_tween to max y if it exceeds limit
                if (pos.y > maxYPos)
                {
                    // Only the upper y bound is enforced. Targets below are not limited.
                    mathling_TweenPos.to = new Vector3(mathling_TweenPos.to.x, maxYPos, 0);
                }

                //Set tween duration according to distance
                mathling_TweenPos.duration = camera_TweenPos.duration =
                    Vector3.Distance(_this.mathling.localPosition, mathling_TweenPos.to) / _this.mathlingSpeed;

                //Only if duration is more than 0, to prevent constant trigger the On_Finished_TweenPos function
                if (mathling_TweenPos.duration != 0)
                {
                    //Move mathling
                    mathling_TweenPos.from = _this.mathling.localPosition;
                    // from is reset to the current positions so an interrupted move continues from
                    // where the objects are now.
                    mathling_TweenPos.ResetToBeginning();
                    mathling_TweenPos.PlayForward();

                    //Move camera
                    camera_TweenPos.from = _this.sceneCamera.localPosition;
                    camera_TweenPos.ResetToBeginning();
                    camera_TweenPos.PlayForward();

                    //Set up mathling walk anim
                    mathling_Animator.Play("LoopWalk_ZapMulti_Player");
                }
            }
        }
    }

    /// <summary>
    /// Restores normal animator speed and switches to idle. StopMathlingMove also calls this.
    /// </summary>
    public void Char_OnFinishedTweenPos()
    {
        mathling_Animator.speed = 1;
        mathling_Animator.Play("Idle01_ZapMulti_Player");
    }

    /// <summary>
    /// Each label shows the profile coins, less rewards for completed missions whose local
    /// PlayerPrefs records say they are not settled. Take 1000 coins with both missions completed,
    /// both string keys "0" and the all-completed int not 1: the label shows 1000-100-100-500 =
    /// 300. A missing string key reads as "", so nothing is subtracted for it. Each later step
    /// parses the running label text, and int.Parse throws if coins is not numeric.
    /// </summary>
    public static void SetUpCoinLabels()
    {
        Debug.Log("Updating Coin Labels");
        foreach (UILabel label in _this.list_CoinLabels)
        {
            label.text = Hub_GetAPI.user_Profile.coins;

            // Zero coins and the tutorial skip every deduction.
            if (int.Parse(Hub_GetAPI.user_Profile.coins) > 0 && isGuidedTutorial == false)
            {
                if (UserMap.currentUserMapResponse.data.profile.daily_missions[0].is_completed == 1
                    && PlayerPrefs.GetString(PlayerPrefs.GetString("X-game-code") + "mission1_id&completed") == "0")
                {
                    label.text = (int.Parse(label.text) - 100).ToString();
                }
                if (UserMap.currentUserMapResponse.data.profile.daily_missions[1].is_completed == 1
                    && PlayerPrefs.GetString(PlayerPrefs.GetString("X-game-code") + "mission2_id&completed") == "0")
                {
                    label.text = (int.Parse(label.text) - 100).ToString();
                }

                if (UserMap.currentUserMapResponse.data.profile.daily_missions[0].is_completed == 1
                    && UserMap.currentUserMapResponse.data.profile.daily_missions[1].is_completed == 1
                    && PlayerPrefs.GetInt(PlayerPrefs.GetString("X-game-code") + "DailyMissionAllCompleted") != 1)
                {
                    label.text = (int.Parse(label.text) - 500).ToString();
                }
            }
        }
    }

    /// <summary>
    /// Does not touch isAnimating. Callers start it as a coroutine and can yield on it until the
    /// popup has finished scaling in.
    /// </summary>
    public static IEnumerator NotEnoughCoins_Open_IEnum()
    {
        _this.notEnoughCoins.SetActive(true);
        _this.notEnoughCoins_TweenScale.PlayForward();
        yield return new WaitForSeconds(_this.notEnoughCoins_TweenScale.duration);
    }

    public void NotEnoughCoins_Close()
    {
        StartCoroutine(NotEnoughCoins_Close_IEnum());
    }
    private IEnumerator NotEnoughCoins_Close_IEnum()
    {
        // If another animation holds isAnimating, the close is dropped rather than queued.
        if (isAnimating == false)
        {
            isAnimating = true;
            notEnoughCoins_TweenScale.PlayReverse();

            yield return new WaitForSeconds(notEnoughCoins_TweenScale.duration);
            notEnoughCoins.SetActive(false);
            isAnimating = false;
        }
    }

    public static void StopMathlingMove()
    {
        // Disabling the tweens freezes the mathling and camera where they stand, and the animator
        // then returns to idle.
        camera_TweenPos.enabled = mathling_TweenPos.enabled = false;
        _this.Char_OnFinishedTweenPos();
    }

    /// <summary>
    /// Functions for cheat buttons
    /// </summary>
    public void Cheat_GetCoins()
    {
        StartCoroutine(Cheat_GetCoins_IEnum());
    }
    /// <summary>
    /// Sets the coins to 100000 through the API behind the loading panel, then refreshes the labels
    /// once isApiReady is true.
    /// </summary>
    private IEnumerator Cheat_GetCoins_IEnum()
    {
        if (isAnimating == false)
        {
            isAnimating = true;
            Debug.Log("TESTING ONLY - Setting Coins!");
            panel_Loading.SetActive(true);
            Hub_GetAPI.SetCoins(100000);

            yield return new WaitUntil(() => Hub_GetAPI.isApiReady);
            SetUpCoinLabels();
            panel_Loading.SetActive(false);
            isAnimating = false;
        }
    }


    //StaticFunctions
    public static AudioSource GetAudioSourceSFX { get { return _this.audioSource_SFX; } }
    public static TweenScale GetBlockerTweenScale { get { return _this.circleBlocker; } }
    public static GameObject GetPanelLoading { get { return _this.panel_Loading; } }
    public static Transform GetForPopUpsObj { get { return _this.forPopUps; } }
    public static Transform GetCameraObj { get { return _this.sceneCamera; } }
    public static Transform GetMathlingObj { get { return _this.mathling; } }
    /// <summary>
    /// Calls GetComponent on every access.
    /// </summary>
    public static ZapZapMulti_MathlingParts GetMathlingScript { get { return _this.mathling.GetComponent<ZapZapMulti_MathlingParts>(); } }
    public static float GetMathlingSpeed { get { return _this.mathlingSpeed; } }
    /// <summary>
    /// The setter writes through to the instance's inspector flag. Anim_Start reads that flag when
    /// it runs.
    /// </summary>
    public static bool GetForcedGuidedTutorialBool { get { return _this.forceGuidedTutorial; } set { _this.forceGuidedTutorial = value; } }

    public static bool GetLoopBackToHub { get { return _this.loopBackToHub; } }
}
