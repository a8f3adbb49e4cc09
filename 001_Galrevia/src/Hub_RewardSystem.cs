/*
 * Runs the hub's floor-building rewards. It draws each floor as locked or unlocked, with its
 * selected items, from the spaceship response held by Hub_GetAPI. It also runs the confirm-build
 * popup and the build sequence, and an edit mode where a floor's items are swapped through a row
 * of item buttons and saved back to the server. Static entry points reach the scene instance
 * through _this, so they need Awake to have run first. Every coroutine starts only while
 * Hub_SceneManager.isAnimating is false and sets it while it runs, so that flag is a shared lock
 * across the hub. buildingToBuildInt picks the floor for the build flow, and buildingListInt, set
 * when edit begins, picks the floor for every edit and gacha helper.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class Hub_RewardSystem : MonoBehaviour
{
    /// <summary>
    /// The single scene instance, stored in Awake. Every static member dereferences it, so calling
    /// one before Awake, or with no instance in the scene, throws a NullReferenceException.
    /// </summary>
    private static Hub_RewardSystem _this;

    public static GameObject building_Locked;
    public static GameObject building_Unlocked;
    
    [Header("Gacha Stuff")]
    public static int buildingListInt;
    /// <summary>
    /// Id of the floor being edited, set together with buildingListInt. GetRandomItemIdToUnlock
    /// uses it to find the floor, and EndEdit_IEnum sends it with the selected-items update.
    /// </summary>
    public static string buildingIdToGachaFor;
    
    [Header("Confirm Build Pop Up Stuff")]
    public GameObject smoke_Particles;
    public GameObject popUp_ConfirmBuild;
    public UILabel popUp_Label;
    public TweenScale popUp_ConfirmBuild_TweenScale;
    /// <summary>
    /// Id of the item last shown for the floor in edit mode, set by ItemEdit_Open and ChangeItem.
    /// When it is non-null at EndEdit, a server update is sent, and afterwards it is reset to null.
    /// </summary>
    private string itemIdToReplace;
    
    public GameObject popUp_BuildingEdit;
    [Header("Building Edit Pop Up Stuff")]
    public int maxIconWidth = 200;
    public int maxIconHeight = 200;
    /// <summary>
    /// Local y the camera moves to in the second leg of BeginEdit_IEnum. The first leg only pans
    /// horizontally.
    /// </summary>
    public float camOffsetY = 225;
    /// <summary>
    /// Item object whose edit panel is open. ItemEdit_Open ignores a repeat click on the same
    /// object, and the close and end flows clear this field so the object can be opened again.
    /// </summary>
    private GameObject lastObj;
    public TweenPosition ui;
    public TweenPosition backButton;
    public Animator gachaanim;
    public Color button_NotUnlocked;
    public Color button_Selected;
    public Color button_NotSelected;
    /// <summary>
    /// Button i shows item i of the clicked item's type in ItemEdit_Open and ChangeItem. Every item
    /// type therefore needs at least as many items as there are buttons.
    /// </summary>
    public List<ItemButton> list_Buttons = new List<ItemButton>();
    
    [Header("Building Unlocked Pop Up Stuff")]
    public GameObject popUp_BuildingUnlocked;
    public TweenScale popUp_BuildingUnlocked_TweenScale;
    
    [Header("Camera Stuff")]
    public TweenPosition camera;
    /// <summary>
    /// oldCamDur holds the camera tween duration from the inspector. newCamDur is private and
    /// starts at zero, so Awake sets it to 0.25. The popup and edit pans run at newCamDur, and the
    /// close and end flows restore oldCamDur.
    /// </summary>
    private float oldCamDur, newCamDur;
    
    [Header("Mathling Stuff Stuff")]
    private Transform mathling_Obj;
    private TweenPosition mathling_TweenPos;
    private TweenAlpha mathling_TweenAlpha;
    
    [Header("Misc.")]
    public TweenPosition overlay;
    public TweenAlpha npc_TweenAlpha;
    /// <summary>
    /// Index into list_Floors of the floor chosen for building. It is written by SetBuildingToBuild
    /// and read throughout BuildBuildingToBuild_IEnum.
    /// </summary>
    public static int buildingToBuildInt;
    /// <summary>
    /// Scene-side floors. Entry i is paired with floor i of the spaceship response wherever the two
    /// are read together.
    /// </summary>
    public List<Floor> list_Floors = new List<Floor>();
    
    [Header("Audio Stuff")]
    public AudioClip audio_BuildBuilding;
    public AudioClip audio_Tadaa;
    private AudioSource audioSource;
    
    /// <summary>
    /// Hides all popups and rewinds their tweens to the start state, so the first PlayForward
    /// animates from the beginning. The back button is given the item panel's duration so that
    /// sliding one out and the other in takes the same time.
    /// </summary>
    private void Awake()
    {
        _this = this;
        
        popUp_ConfirmBuild.SetActive(false);
        popUp_ConfirmBuild_TweenScale.ResetToBeginning();
        
        popUp_BuildingEdit.SetActive(false);
        ui.gameObject.SetActive(false);
        ui.ResetToBeginning();
        if (maxIconWidth <= 0)
        {
            maxIconWidth = 200;
        }
        if (maxIconHeight <= 0)
        {
            maxIconHeight = 200;
        }
        
        popUp_BuildingUnlocked.SetActive(false);
        popUp_BuildingUnlocked_TweenScale.ResetToBeginning();

        // Captured here, before any flow overwrites camera.duration, so PopUp_Close_IEnum and
        // EndEdit_IEnum can put the inspector value back.
        oldCamDur = camera.duration;
        if (newCamDur <= 0)
        {
            newCamDur = 0.25f;
        }
        
        overlay.ResetToBeginning();
        
        backButton.ResetToBeginning();
        backButton.duration = ui.duration;

        smoke_Particles.SetActive(false);
    }

    /// <summary>
    /// Looks up the audio source and the mathling object from Hub_SceneManager. The overlay and NPC
    /// fades get the same duration as the mathling fade, so the single wait on
    /// mathling_TweenAlpha.duration in BeginEdit_IEnum covers all three.
    /// </summary>
    private void Start()
    {
        audioSource = Hub_SceneManager.GetAudioSourceSFX;
        
        mathling_Obj = Hub_SceneManager.GetMathlingObj;
        mathling_TweenPos = mathling_Obj.GetComponent<TweenPosition>();
        mathling_TweenAlpha = mathling_Obj.GetComponent<TweenAlpha>();
        overlay.duration = npc_TweenAlpha.duration = mathling_TweenAlpha.duration;

        // Hides every gift box. Only the build flow and SetUpGiftBox arm and show one later.
        foreach (Floor floor in _this.list_Floors)
        {
            foreach (ItemType itemType in floor.list_ItemTypes)
            {
                itemType.giftbox.SetActive(false);
            }
        }
        
        DisableAllItems();
    }

    /// <summary>
    /// Resets every floor to its locked look with all item objects hidden. SetUpRewardSystem calls
    /// it first, so each setup is a full redraw from the server data.
    /// </summary>
    private static void DisableAllItems()
    {
        foreach (Floor floor in _this.list_Floors)
        {
            floor.building_Locked.SetActive(true);
            floor.building_Unlocked.SetActive(false);
            floor.unlockedObj.SetActive(false);
            foreach (ItemType itemType in floor.list_ItemTypes)
            {
                foreach (Item item in itemType.list_Items)
                {
                    item.obj.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Redraws all floors from the current spaceship response and then refreshes fast travel. The
    /// loop runs over the response's floor count and indexes list_Floors with the same index, so
    /// the response must not list more floors than the scene. In the guided tutorial the floor loop
    /// is skipped and every floor stays locked.
    /// </summary>
    public static void SetUpRewardSystem()
    {
        SpaceshipResponseData_Spaceship_Floor[] floors = Hub_GetAPI.currentSpaceshipResponse.data.spaceship[0].floor;

        Hub_SceneManager.SetUpCoinLabels();

        DisableAllItems();

        if (!Hub_SceneManager.isGuidedTutorial)
        {
            for (int bldgCount = 0; bldgCount < floors.Length; bldgCount++)
            {
                Floor floor = _this.list_Floors[bldgCount];
                
                // The server sends locked as a string. Only "1" counts as locked, and any other
                // value, including null, is treated as unlocked.
                if (floors[bldgCount].locked != "1")
                {
                    // DisableAllItems has just activated every locked building, so this check
                    // passes for every unlocked floor. As a result, each call replays the scale-in
                    // tween on all unlocked floors.
                    if(floor.building_Locked.activeSelf)
                    {
                        floor.building_Locked.SetActive(false);
                        floor.building_Unlocked.SetActive(true);
                        
                        floor.building_Unlocked.GetComponent<TweenScale>().ResetToBeginning();
                        floor.building_Unlocked.GetComponent<TweenScale>().PlayForward();
                    }

                    foreach (String itemId in floors[bldgCount].selected_items)
                    {
                        foreach (ItemType itemType in floor.list_ItemTypes)
                        {
                            foreach (Item item in itemType.list_Items)
                            {
                                // Skips the item that its type's gift box is armed to reveal, so
                                // that item stays hidden until the box is opened. The break only
                                // leaves the item loop, and the remaining types are still checked
                                // for the same id.
                                if (item.id == itemId && itemType.giftbox.GetComponent<Hub_GiftBox>().objToEnable != item.obj)
                                {
                                    item.obj.SetActive(true);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        Hub_FastTravel.SetUpFastTravel();
    }
    
    public void PopUp_Open(Transform room)
    {
        StartCoroutine(PopUp_Open_IEnum(room));
    }

    /// <summary>
    /// Pans the camera to the room, walks the mathling there when it is far away, then scales in
    /// the confirm-build popup with the floor's cost. In the tutorial it first advances to step 4
    /// and waits for the tutorial text to finish.
    /// </summary>
    private IEnumerator PopUp_Open_IEnum(Transform room)
    {
        if (!Hub_SceneManager.isAnimating)
        {
            if (Hub_SceneManager.isGuidedTutorial)
            {
                Hub_GuidedTutorial.GoToStep(4);
                
                Hub_GuidedTutorial._ContinueText();
                yield return new WaitUntil(() => !Hub_SceneManager.isAnimating);
            }

            
            Hub_SceneManager.isAnimating = true;
            
            // In the tutorial the cost is shown as 0 once the first floor is already unlocked.
            // Otherwise the next_floor_coin string from the response is shown.
            if (Hub_SceneManager.isGuidedTutorial && Hub_GetAPI.currentSpaceshipResponse.GetFloor(0).locked != "1")
            {
                popUp_Label.text = " 0";
            }
            else
            {
                popUp_Label.text = " " + Hub_GetAPI.currentSpaceshipResponse.data.spaceship[0].next_floor_coin;
            }

            // The pan keeps the camera's current y and only moves it horizontally to the room's x.
            camera.from = camera.transform.localPosition;
            camera.to = new Vector2(room.localPosition.x, camera.from.y);
            
            camera.ResetToBeginning();
            camera.PlayForward();

            if (!Hub_SceneManager.isGuidedTutorial)
            {
                // The mathling walks only when it is more than 175 units away horizontally. For
                // example, from x 0 to a room at x 400 the distance is 400, so it walks right with
                // scale 1. When the x values are equal, the scale is left as it was.
                if (Mathf.Abs(mathling_Obj.localPosition.x - room.localPosition.x) > 175)
                {
                    mathling_TweenPos.from = mathling_Obj.localPosition;
                    mathling_TweenPos.to = new Vector2(room.localPosition.x, mathling_TweenPos.from.y);
                    mathling_TweenPos.ResetToBeginning();
                    mathling_TweenPos.PlayForward();
                    
                    if (mathling_TweenPos.from.x > mathling_TweenPos.to.x)
                    {
                        mathling_Obj.localScale = new Vector3(-1, 1, 1);
                    }
                    else if (mathling_TweenPos.from.x < mathling_TweenPos.to.x)
                    {
                        mathling_Obj.localScale = Vector3.one;
                    }
                    
                    Hub_SceneManager.mathling_Animator.Play("LoopWalk_ZapMulti_Player");
                }
            }

            // Both tweens are already playing when these durations are assigned. The wait below
            // uses the value set here.
            camera.duration = mathling_TweenPos.duration = newCamDur;
            
            yield return new WaitForSeconds(camera.duration);
            
            popUp_ConfirmBuild.SetActive(true);
            
            // Yields at least one frame after activating the popup before its scale tween starts.
            yield return new WaitForSeconds(0.0001f);

            popUp_ConfirmBuild_TweenScale.PlayForward();
            
            yield return new WaitForSeconds(popUp_ConfirmBuild_TweenScale.duration);

            // In the tutorial the lock stays set and the tutorial coroutine takes over. Outside
            // it, the lock is released once the popup has finished scaling in.
            if (!Hub_SceneManager.isGuidedTutorial)
            {
                Hub_SceneManager.isAnimating = false;
            }
            else
            {
                StartCoroutine(Hub_GuidedTutorial.StartTutorial_IEnum());
            }
        }
    }

    public void PopUp_Close()
    {
        StartCoroutine(PopUp_Close_IEnum());
    }

    /// <summary>
    /// Scales the confirm popup out, hides it and restores the inspector camera duration. In the
    /// tutorial this is allowed only at step 5, and since &amp;&amp; binds tighter than ||, the
    /// condition reads "not in tutorial, or in tutorial at step 5".
    /// </summary>
    private IEnumerator PopUp_Close_IEnum()
    {
        if (!Hub_SceneManager.isAnimating)
        {
            if (!Hub_SceneManager.isGuidedTutorial || Hub_SceneManager.isGuidedTutorial && Hub_GuidedTutorial.currStep == 5)
            {
                Hub_SceneManager.isAnimating = true;
                
                popUp_ConfirmBuild_TweenScale.PlayReverse();
            
                yield return new WaitForSeconds(popUp_ConfirmBuild_TweenScale.duration);
            
                popUp_ConfirmBuild.SetActive(false);
                camera.duration = oldCamDur;
            
                Hub_SceneManager.isAnimating = false;
            
                Debug.Log("Pop up closed!");
            }
        }
    }

    /// <summary>
    /// Finds the floor whose locked and unlocked objects both match the arguments. If none matches,
    /// buildingToBuildInt keeps its previous value. If several match, the last one wins.
    /// </summary>
    public void SetBuildingToBuild(GameObject locked, GameObject unlocked)
    {
        for (int i = 0; i < list_Floors.Count; i++)
        {
            if (list_Floors[i].building_Locked == locked && list_Floors[i].building_Unlocked == unlocked)
            {
                buildingToBuildInt = i;
            }
        }
        
        Debug.Log("Setting up to build building " + buildingToBuildInt);
    }

    public void BuildBuildingToBuild()
    {
        StartCoroutine(BuildBuildingToBuild_IEnum());
    }

    /// <summary>
    /// Closes the confirm popup and waits for the lock to clear, then takes the lock and builds the
    /// chosen floor if the user has enough coins. In the tutorial, step 5 is set first, which is
    /// the step PopUp_Close_IEnum needs before it will run.
    /// </summary>
    private IEnumerator BuildBuildingToBuild_IEnum()
    {
        if (!Hub_SceneManager.isAnimating)
        {
            if (Hub_SceneManager.isGuidedTutorial)
            {
                Hub_GuidedTutorial.GoToStep(5);
                
                Hub_GuidedTutorial._ContinueText();
                yield return new WaitUntil(() => !Hub_SceneManager.isAnimating);
            }

            StartCoroutine(PopUp_Close_IEnum());
            
            yield return new WaitUntil(() => !Hub_SceneManager.isAnimating);

            Hub_SceneManager.isAnimating = true;
            
            // Both coin values arrive as strings, and int.Parse throws on non-numeric text. For
            // example, 120 coins against a cost of 100 builds the floor, while 80 coins opens the
            // not-enough-coins popup instead.
            int userCoins = int.Parse(Hub_GetAPI.user_Profile.coins);
            int spaceshipCoins = int.Parse(Hub_GetAPI.currentSpaceshipResponse.data.spaceship[0].next_floor_coin);
            if (userCoins >= spaceshipCoins)
            {
                Debug.Log("Building building " + buildingToBuildInt + " for " + Hub_GetAPI.currentSpaceshipResponse.data.spaceship[0].next_floor_coin + " coins");
                
                // Arms the first item type's gift box to reveal that type's first item. This needs
                // at least one item type with at least one item on the floor. Because this object
                // is now the box's objToEnable, SetUpRewardSystem keeps it hidden.
                list_Floors[buildingToBuildInt].list_ItemTypes[0].giftbox.GetComponent<Hub_GiftBox>().objToEnable = list_Floors[buildingToBuildInt].list_ItemTypes[0].list_Items[0].obj;
                list_Floors[buildingToBuildInt].list_ItemTypes[0].giftbox.SetActive(true);

                if (!Hub_SceneManager.isGuidedTutorial)
                {
                    Hub_SceneManager.GetPanelLoading.SetActive(true);

                    // Outside the tutorial the unlock is posted to the server, with the loading
                    // panel shown until isApiReady. In the tutorial coins are only deducted
                    // locally, so 120 minus 100 stores "20".
                    Hub_GetAPI.PostToUnlockFloor(list_Floors[buildingToBuildInt].id);
                    yield return new WaitUntil(() => Hub_GetAPI.isApiReady);
                }
                else
                {
                    Hub_GetAPI.user_Profile.coins = (userCoins - spaceshipCoins).ToString();
                }
                
                Hub_SceneManager.SetUpCoinLabels();
                
                Hub_SceneManager.GetPanelLoading.SetActive(false);

                smoke_Particles.SetActive(true);
                
                smoke_Particles.GetComponent<ParticleSystem>().Play();
                
                audioSource.PlayOneShot(audio_BuildBuilding);
                
                // The smoke runs in two halves of the particle system's duration. The building is
                // swapped at the midpoint so the change happens behind the smoke, and the smoke is
                // hidden after the second half.
                yield return new WaitForSeconds(smoke_Particles.GetComponent<ParticleSystem>().main.duration / 2);

                if (!Hub_SceneManager.isGuidedTutorial)
                {
                    // SetUpRewardSystem skips floors entirely in the tutorial, so there the built
                    // floor's objects are toggled and its scale tween replayed directly.
                    SetUpRewardSystem();
                }
                else
                {
                    list_Floors[buildingToBuildInt].building_Locked.SetActive(false);
                    list_Floors[buildingToBuildInt].building_Unlocked.SetActive(true);
                            
                    list_Floors[buildingToBuildInt].building_Unlocked.GetComponent<TweenScale>().ResetToBeginning();
                    list_Floors[buildingToBuildInt].building_Unlocked.GetComponent<TweenScale>().PlayForward();
                }
                
                yield return new WaitForSeconds(smoke_Particles.GetComponent<ParticleSystem>().main.duration / 2);
                    
                smoke_Particles.SetActive(false);
                
                audioSource.PlayOneShot(audio_Tadaa);
            
                yield return new WaitForSeconds(1);
                
                // unlockedObj and the unlocked popup appear one second after the second sound
                // starts.
                list_Floors[buildingToBuildInt].unlockedObj.SetActive(true);
            
                popUp_BuildingUnlocked.SetActive(true);
                popUp_BuildingUnlocked_TweenScale.PlayForward();
            
                yield return new WaitForSeconds(popUp_BuildingUnlocked_TweenScale.duration);

                if (!Hub_SceneManager.isGuidedTutorial)
                {
                    Hub_SceneManager.isAnimating = false;
                }
                else
                {
                    StartCoroutine(Hub_GuidedTutorial.StartTutorial_IEnum());
                }
            }
            else
            {
                // The not-enough-coins popup runs as its own coroutine, and the lock is released
                // straight away rather than after it finishes.
                Debug.Log("Not enough money to build building");
                
                StartCoroutine(Hub_SceneManager.NotEnoughCoins_Open_IEnum());
                
                Hub_SceneManager.isAnimating = false;
            }
        }
    }

    public void BuildingUnlocked_Close()
    {
        StartCoroutine(BuildingUnlocked_Close_IEnum());
    }

    /// <summary>
    /// Plays the unlocked popup's tween, waits its duration and hides the popup. In the tutorial it
    /// moves to step 6, which BeginEdit_IEnum requires.
    /// </summary>
    private IEnumerator BuildingUnlocked_Close_IEnum()
    {
        if (!Hub_SceneManager.isAnimating)
        {
            Hub_SceneManager.isAnimating = true;
            
            popUp_BuildingUnlocked_TweenScale.PlayForward();
            
            yield return new WaitForSeconds(popUp_BuildingUnlocked_TweenScale.duration);
            
            popUp_BuildingUnlocked.SetActive(false);
            
            if (Hub_SceneManager.isGuidedTutorial)
            {
                Hub_GuidedTutorial.GoToStep(6);
                
                StartCoroutine(Hub_GuidedTutorial.StartTutorial_IEnum());
            }
            
            Hub_SceneManager.isAnimating = false;
        }
    }
    
    public void BeginEdit(Transform room)
    {
        StartCoroutine(BeginEdit_IEnum(room));
    }

    /// <summary>
    /// Enters edit mode for a room. It runs only when the edit popup is not already open, and in
    /// the tutorial only at step 6. The camera pans horizontally to the room, the overlay, NPC and
    /// mathling fade out, and the camera then rises to camOffsetY. The gacha caller and the back
    /// button then come in.
    /// </summary>
    private IEnumerator BeginEdit_IEnum(Transform room)
    {
        if (!Hub_SceneManager.isAnimating && !popUp_BuildingEdit.activeSelf)
        {
            if (!Hub_SceneManager.isGuidedTutorial || Hub_SceneManager.isGuidedTutorial && Hub_GuidedTutorial.currStep == 6)
            {
                if (Hub_SceneManager.isGuidedTutorial)
                {
                    Hub_GuidedTutorial._ContinueText();
                    yield return new WaitUntil(() => !Hub_SceneManager.isAnimating);
                }
                
                Hub_SceneManager.isAnimating = true;
                
                Debug.Log("Begin Edit");

                if (Hub_SceneManager.isGuidedTutorial && Hub_GuidedTutorial.GetHand.activeSelf)
                {
                    Hub_GuidedTutorial.GetHand.SetActive(false);
                }
                
                popUp_BuildingEdit.SetActive(true);

                // Matches the room to a floor to set buildingListInt and buildingIdToGachaFor.
                // When no floor's room matches, both keep their previous values and edit mode
                // works on that earlier floor.
                for (int i = 0; i < list_Floors.Count; i++)
                {
                    if (room == list_Floors[i].room.transform)
                    {
                        buildingListInt = i;
                        buildingIdToGachaFor = list_Floors[buildingListInt].id;
                    }
                }

                camera.from = camera.transform.localPosition;
                camera.to = new Vector2(room.localPosition.x, camera.from.y);

                camera.duration = newCamDur;
                
                camera.ResetToBeginning();
                camera.PlayForward();
            
                yield return new WaitForSeconds(camera.duration);
                
                overlay.PlayForward();
                npc_TweenAlpha.PlayForward();
                mathling_TweenAlpha.PlayForward();
                
                yield return new WaitForSeconds(mathling_TweenAlpha.duration);
                
                overlay.gameObject.SetActive(false);
                
                // The second leg starts where the first ended, at the room's x and the original y,
                // and only changes y. EndEdit_IEnum later moves back to this from value.
                camera.from = camera.to;
                camera.to = new Vector2(camera.from.x, camOffsetY);
                
                camera.ResetToBeginning();
                camera.PlayForward();
            
                yield return new WaitForSeconds(camera.duration);

                // The gacha caller is shown only when the floor still has a locked item, except in
                // the tutorial, where it is always shown.
                if (CanGacha() || Hub_SceneManager.isGuidedTutorial)
                {
                    gachaanim.gameObject.SetActive(true);
                    gachaanim.Play("CallerIn", 0, 0);    
                }
                
                if (!Hub_SceneManager.isGuidedTutorial)
                {
                    backButton.PlayForward();
                }
                
                yield return new WaitForSeconds(1);
                
                if (!Hub_SceneManager.isGuidedTutorial)
                {
                    Hub_SceneManager.isAnimating = false;
                }
                else
                {
                    // In the tutorial the lock stays set while the tutorial moves on to step 7.
                    Hub_GuidedTutorial.GoToStep(7);
                    StartCoroutine(Hub_GuidedTutorial.StartTutorial_IEnum());
                }
            }
        }
    }
    
    public void ItemEdit_Open(GameObject obj)
    {
        StartCoroutine(ItemEdit_Open_IEnum(obj));
    }
    
    /// <summary>
    /// Opens the item panel for a clicked item object. When the edit popup is open and the tutorial
    /// is off, the buttons are filled from that item's type. Otherwise the floor owning the object
    /// is found and edit mode is started for it instead, so clicking an item outside edit mode
    /// enters edit mode first. Re-clicking lastObj does nothing.
    /// </summary>
    private IEnumerator ItemEdit_Open_IEnum(GameObject obj)
    {
        if (!Hub_SceneManager.isAnimating && obj != lastObj)
        {
            if (popUp_BuildingEdit.activeSelf && !Hub_SceneManager.isGuidedTutorial)
            {
                Hub_SceneManager.isAnimating = true;
                lastObj = obj;

                // The back button is slid out only when it sits fully at its shown position.
                if (!Hub_SceneManager.isGuidedTutorial && backButton.transform.localPosition == backButton.to)
                {
                    backButton.PlayReverse();
                
                    yield return new WaitForSeconds(backButton.duration);
                }
            
                // On the first open the panel is only activated. When it is already showing, it
                // first slides out so the buttons are refilled while it is hidden.
                if(!ui.gameObject.activeSelf)
                {
                    ui.gameObject.SetActive(true); 
                }
                else
                {
                    ui.PlayReverse();
                    yield return new WaitForSeconds(ui.duration);
                }

                bool isButtonsSetUp = false;
                // Finds the item type containing the clicked object and fills every button from
                // that type's items. The outer break stops the search after the first match.
                foreach (ItemType itemType in list_Floors[buildingListInt].list_ItemTypes)
                {
                    foreach (Item item in itemType.list_Items)
                    {
                        if (item.obj == obj)
                        {
                            itemIdToReplace = item.id;
                            
                            for (int i = 0; i < list_Buttons.Count; i++)
                            {
                                ItemButton itemBtn = list_Buttons[i];
                                // Button i takes item i of the type, so a type with fewer items
                                // than buttons would index past the end of list_Items.
                                itemBtn.icon.sprite2D = itemType.list_Items[i].icon;
        
                                // Scales oversized icons to fit with their aspect ratio kept. For
                                // example, 400x200 against a 200x200 box gives ratio 2, so the
                                // icon becomes 200x100. A 100x300 icon gives ratio about 0.33 and
                                // becomes 33x200. Icons within the box keep the widget's existing
                                // size.
                                if (itemType.list_Items[i].icon.rect.width > maxIconWidth || itemType.list_Items[i].icon.rect.height > maxIconHeight)
                                {
                                    float ratio = itemType.list_Items[i].icon.rect.width / itemType.list_Items[i].icon.rect.height;
                                    if (itemType.list_Items[i].icon.rect.width > maxIconWidth)
                                    {
                                        itemBtn.icon.width = maxIconWidth;
                                        itemBtn.icon.height = (int) (maxIconWidth / ratio);
                                    }
                                    else
                                    {
                                        itemBtn.icon.width = (int) (maxIconHeight * ratio);
                                        itemBtn.icon.height = maxIconHeight;
                                    }
                                }
        
                                // Lock state comes from the server's item list for this floor. A
                                // button whose item has no matching entry keeps the colours and
                                // collider state it was last given.
                                foreach (SpaceshipResponseData_Spaceship_Item responseItem in Hub_GetAPI.currentSpaceshipResponse.GetFloor(buildingListInt).items)
                                {
                                    if (itemType.list_Items[i].id == responseItem.item_id)
                                    {
                                        // A locked item gets its collider disabled, so the button
                                        // cannot be clicked, and gets the greyed colour.
                                        // ChangeItem recognises that colour and leaves the button
                                        // alone.
                                        if (responseItem.locked == "1") // LOCKED
                                        {
                                            itemBtn.highlight.GetComponent<BoxCollider2D>().enabled = false;
                                            Color color = button_NotUnlocked;
                                            itemBtn.icon.color = color;
                                            itemBtn.highlight.color = color;
                                        }
                                        else // NOT LOCKED
                                        {
                                            itemBtn.highlight.GetComponent<BoxCollider2D>().enabled = true;
                                            itemBtn.icon.color = Color.white;
                                            
                                            // Among unlocked buttons, only the one whose item is
                                            // the clicked object gets the selected highlight.
                                            if (itemType.list_Items[i].obj != obj)
                                            {
                                                itemBtn.highlight.color = button_NotSelected;
                                            }
                                            else
                                            {
                                                itemBtn.highlight.color = button_Selected;
                                            }
                                        }
                                        break;
                                    }
                                }
                            }

                            isButtonsSetUp = true;
                            break;
                        }
                    }
                    if (isButtonsSetUp)
                    {
                        break;
                    }
                }
            
                ui.PlayForward();
                yield return new WaitForSeconds(ui.duration);
            
                Hub_SceneManager.isAnimating = false;
            }
            else 
            {
                // Searches every floor for the clicked object and starts BeginEdit_IEnum for the
                // first floor that owns it. The flags break out of all three loops.
                bool isButtonsSetUp = false;
                for(int d = 0; d < list_Floors.Count; d ++)
                {
                    foreach (ItemType itemType in list_Floors[d].list_ItemTypes)
                    {
                        foreach (Item item in itemType.list_Items)
                        {
                            if (item.obj == obj)
                            {
                                isButtonsSetUp = true;
                                StartCoroutine(BeginEdit_IEnum(list_Floors[d].room.transform));
                                break;
                            }
                        }
                        if (isButtonsSetUp)
                        {
                            break;
                        }
                    }
                    if (isButtonsSetUp)
                    {
                        break;
                    }
                }
            }
        }
    }
    
    public void ItemEdit_Close()
    {
        StartCoroutine(ItemEdit_Close_IEnum());
    }

    /// <summary>
    /// Static wrapper so other scripts can close the item panel through the scene instance.
    /// </summary>
    public static void _ItemEdit_Close()
    {
        _this.StartCoroutine(_this.ItemEdit_Close_IEnum());
    }
    
    /// <summary>
    /// Runs only while the item panel is showing. It slides the panel out, clears lastObj so any
    /// item can be opened again, and slides the back button back in.
    /// </summary>
    private IEnumerator ItemEdit_Close_IEnum()
    {
        if (!Hub_SceneManager.isAnimating && ui.gameObject.activeSelf)
        {
            Hub_SceneManager.isAnimating = true;
            
            ui.PlayReverse();
            yield return new WaitForSeconds(ui.duration);
                
            ui.gameObject.SetActive(false);
            lastObj = null;
            
            backButton.PlayForward();
            yield return new WaitForSeconds(backButton.duration);
            
            Hub_SceneManager.isAnimating = false;
        }
    }
    
    public void EndEdit()
    {
        StartCoroutine(EndEdit_IEnum());
    }

    /// <summary>
    /// Static wrapper so other scripts can end edit mode through the scene instance.
    /// </summary>
    public static void _EndEdit()
    {
        _this.StartCoroutine(_this.EndEdit_IEnum());
    }

    /// <summary>
    /// Leaves edit mode, allowed in the tutorial only at step 9. If an item was chosen, the floor's
    /// new selection list is sent to the server first, with the loading panel shown until
    /// isApiReady. The gacha caller, item panel and back button are then dismissed, the camera
    /// moves back down, and the fades reverse.
    /// </summary>
    private IEnumerator EndEdit_IEnum()
    {
        if (!Hub_SceneManager.isAnimating)
        {
            if (!Hub_SceneManager.isGuidedTutorial || Hub_SceneManager.isGuidedTutorial && Hub_GuidedTutorial.currStep == 9)
            {
                Hub_SceneManager.isAnimating = true;

                if (itemIdToReplace != null)
                {
                    Hub_SceneManager.GetPanelLoading.SetActive(true);
                    Hub_GetAPI.PutToUpdateSelectedItems(buildingIdToGachaFor, GetUpdatedFloorSelectedItems(itemIdToReplace));
                    yield return new WaitUntil(() => Hub_GetAPI.isApiReady);
                    Hub_SceneManager.GetPanelLoading.SetActive(false);
                }

                itemIdToReplace = null;

                gachaanim.Play("CallerOut", 0, 0);

                if (ui.gameObject.activeSelf)
                {
                    ui.PlayReverse();
                }

                if (!Hub_SceneManager.isGuidedTutorial)
                {
                    backButton.PlayReverse();
                    // The one-second wait runs only outside the tutorial, so in the tutorial the
                    // caller is deactivated right after CallerOut starts.
                    yield return new WaitForSeconds(1); // wait until gacha is done animating
                }
                
                gachaanim.gameObject.SetActive(false);

                if (ui.gameObject.activeSelf)
                {
                    ui.gameObject.SetActive(false);
                }

                // Swaps the endpoints so the camera returns to the start of BeginEdit's second
                // leg, at the room's x and the original y. It does not pan back horizontally.
                camera.to = camera.from;
                camera.from = camera.transform.localPosition;
                camera.ResetToBeginning();
                camera.PlayForward();

                yield return new WaitForSeconds(camera.duration);

                // Restored only after the return move, so that move still runs at newCamDur.
                camera.duration = oldCamDur;
                // The overlay was deactivated in BeginEdit_IEnum and must be active again before
                // its fade is reversed.
                overlay.gameObject.SetActive(true);
                overlay.PlayReverse();
                npc_TweenAlpha.PlayReverse();
                mathling_TweenAlpha.PlayReverse();

                yield return new WaitForSeconds(overlay.duration);
                
                lastObj = null;
                
                popUp_BuildingEdit.SetActive(false);
                
                if (!Hub_SceneManager.isGuidedTutorial)
                {
                    Hub_SceneManager.isAnimating = false;
                }
                else
                {
                    StartCoroutine(Hub_GuidedTutorial.StartTutorial_IEnum());
                }

                Debug.Log("End Edit");
            }
        }
    }

    /// <summary>
    /// Draws random items of the edit floor until it hits a locked one and returns that id. The
    /// loop only ends on a locked item, so the floor needs at least one, which CanGacha checks.
    /// Random.Range with ints excludes the upper bound, so the index stays within items. It returns
    /// null when no scene floor has buildingIdToGachaFor as its id.
    /// </summary>
    public static string GetRandomItemIdToUnlock()
    {
        foreach (Floor floor in _this.list_Floors)
        {
            if (floor.id == buildingIdToGachaFor)
            {
                bool isFound = false;
                while (!isFound)
                {
                    SpaceshipResponseData_Spaceship_Floor defaultData = Hub_GetAPI.currentSpaceshipResponse.GetFloor(buildingListInt);
                    SpaceshipResponseData_Spaceship_Item newItem = defaultData.items[Random.Range(0, defaultData.items.Length)];
                    if (newItem.locked == "1")
                    {
                        isFound = true;
                        return newItem.item_id;
                    }
                }
            }
        }

        return null;
    }
    
    /// <summary>
    /// Looks up an item's icon on the edit floor by id, and returns null when no item on that floor
    /// has the id.
    /// </summary>
    public static Sprite GetItemSpriteById(string id)
    {
        bool isFound = false;
        
        foreach (ItemType itemType in _this.list_Floors[buildingListInt].list_ItemTypes)
        {
            foreach (Item item in itemType.list_Items)
            {
                if (item.id == id)
                {
                    isFound = true;
                    return item.icon;
                }
            }
            if (isFound)
            {
                break;
            }
        }

        return null;
    }

    /// <summary>
    /// Builds the floor's new selected-items list so that newItemId replaces whatever item of its
    /// type is selected. Phase one removes other selected ids that share a type with an earlier
    /// one. Phase two overwrites the selected id of newItemId's type, or appends newItemId if its
    /// type has none. For example, with A = {a1,a2,a3} and B = {b1,b2}, selecting ["a1","b2","a3"]
    /// with "a2" becomes ["a1","b2"] and then ["a2","b2"].
    /// </summary>
    public static string[] GetUpdatedFloorSelectedItems(string newItemId)
    {
        bool isFound = false;
        string[] updatedFloorSelectedItems = Hub_GetAPI.currentSpaceshipResponse.GetFloor(buildingListInt).selected_items;

        //delete all items first that share same type
        for (int i = 0; i < updatedFloorSelectedItems.Length; i++)
        {
            for (int j = 0; j < _this.list_Floors[buildingListInt].list_ItemTypes.Count; j++)
            {
                ItemType itemType = _this.list_Floors[buildingListInt].list_ItemTypes[j];
                foreach (Item item in itemType.list_Items)
                {
                    if(item.id == updatedFloorSelectedItems[i])
                    {
                        List<string> stringToBeDeleted = new List<string>();
                        // The foreach keeps walking the array it started with, while each deletion
                        // replaces updatedFloorSelectedItems with a filtered copy. The outer loop
                        // rereads Length, so it follows the shrinking array.
                        foreach (string selected_item in updatedFloorSelectedItems)
                        {
                            if (selected_item != item.id)
                            {
                                foreach (Item item2 in itemType.list_Items)
                                {
                                    if (selected_item == item2.id)
                                    {
                                        Debug.Log("FOUND ITEMS IN SELECTED ARRAY THAT SHARES A TYPE: " + selected_item + ", " + item2.id);
                                        stringToBeDeleted.Add(selected_item);
                                        break;
                                    }
                                }

                                if (stringToBeDeleted.Count > 0)
                                {
                                    Debug.Log("DELETING " + stringToBeDeleted.Count + " STRINGS THAT SHARES A TYPE");
                                    List<string> stringToBeKept = new List<string>();
                                    foreach (string finalString in updatedFloorSelectedItems)
                                    {
                                        if (!stringToBeDeleted.Contains(finalString))
                                        {
                                            stringToBeKept.Add(finalString);
                                        }
                                    }

                                    updatedFloorSelectedItems = stringToBeKept.ToArray();
                                    stringToBeDeleted.Clear();
                                }
                            }
                            
                        }
                    }
                }
            }
        }

        // Stops at the first selected id whose type also contains newItemId. The isFound flag
        // breaks out of all four loops, so only one slot is replaced.
        for (int i = 0; i < updatedFloorSelectedItems.Length; i++)   //check all items in selected items
        {
            foreach (ItemType itemType in _this.list_Floors[buildingListInt].list_ItemTypes)
            {
                foreach (Item item in itemType.list_Items)
                {
                    if(item.id == updatedFloorSelectedItems[i])
                    {
                        foreach (Item item2 in itemType.list_Items)
                        {
                            if (item2.id == newItemId)
                            {
                                Debug.Log("Replacing item " + updatedFloorSelectedItems[i] + " with item " + newItemId);
                                updatedFloorSelectedItems[i] = newItemId;
                                Debug.Log("Replaced: " + updatedFloorSelectedItems[i]);
                                isFound = true;
                                break;
                            }
                        }
                    }
                    if (isFound)
                    {
                        break;
                    }
                }
                if (isFound)
                {
                    break;
                }
            }
            if (isFound)
            {
                break;
            }
        }
        
        // No selected item shares newItemId's type, so a copy one slot longer is made with
        // newItemId in the last position. For example, ["a2","b2"] with "c1" becomes
        // ["a2","b2","c1"].
        if(!isFound)
        {
            Debug.Log("Adding new item " + newItemId + " into list");
            string[] newArray = new string[updatedFloorSelectedItems.Length + 1];
            for(int i = 0; i < newArray.Length; i++)
            {
                if(i < updatedFloorSelectedItems.Length)
                {
                    newArray[i] = updatedFloorSelectedItems[i];
                }
                else
                {
                    newArray[i] = newItemId;
                }
            }
            updatedFloorSelectedItems = newArray;
        }

        return updatedFloorSelectedItems;
    }
    
    /// <summary>
    /// Handles a click on an item button. The clicked sprite identifies the item type. Then, for
    /// every button not greyed out, item j of that type is shown and highlighted if its icon
    /// matches the clicked sprite, and hidden otherwise. The shown item's id becomes
    /// itemIdToReplace. The lookup relies on ItemEdit_Open having filled button j with item j of
    /// the same type.
    /// </summary>
    public void ChangeItem(UI2DSprite icon)
    {
        bool isFound = false;
        
        foreach (ItemType itemType in list_Floors[buildingListInt].list_ItemTypes)
        {
            foreach (Item item in itemType.list_Items)
            {
                if (item.icon == icon.sprite2D)
                {
                    for (int j = 0; j < list_Buttons.Count; j++)
                    {
                        ItemButton itemBtn = list_Buttons[j];
                        if (itemBtn.highlight.color != button_NotUnlocked)
                        {
                            if (itemType.list_Items[j].icon != icon.sprite2D)
                            {
                                itemType.list_Items[j].obj.SetActive(false);
                                list_Buttons[j].highlight.color = button_NotSelected;
                            }
                            else
                            {
                                itemType.list_Items[j].obj.SetActive(true);
                                list_Buttons[j].highlight.color = button_Selected;
                                itemIdToReplace = itemType.list_Items[j].id;
                            }
                        }
                    }
                    
                    isFound = true;
                    break;
                }
            }
            if (isFound)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Arms the gift box of newItem's type to reveal newItem and returns it, but only when no item
    /// of that type is currently active. If one is active, or no type on the edit floor contains
    /// newItem, it returns null.
    /// </summary>
    public static Hub_GiftBox SetUpGiftBox(string newItem)
    {
        bool isFound = false;
        foreach (ItemType itemType in _this.list_Floors[buildingListInt].list_ItemTypes)
        {
            foreach (Item item in itemType.list_Items)
            {
                if (item.id == newItem)
                {
                    foreach (Item item2 in itemType.list_Items)
                    {
                        if (item2.obj.activeSelf)
                        {
                            isFound = true;
                            break;
                        }
                    }

                    if (!isFound)
                    {
                        itemType.giftbox.GetComponent<Hub_GiftBox>().objToEnable = item.obj;
                        return itemType.giftbox.GetComponent<Hub_GiftBox>();
                    }
                }
                if (isFound)
                {
                    break;
                }
            }
            if (isFound)
            {
                break;
            }
        }

        return null;
    }
    
    private static void OnBoxOpen(GameObject item)
    {
        item.SetActive(true);
    }

    /// <summary>
    /// Gives other scripts access to the edit popup through the scene instance.
    /// </summary>
    public static GameObject GetBuildingEditPopUp => _this.popUp_BuildingEdit;

    /// <summary>
    /// Reports whether the edit floor has an item that exists in the scene list and is marked
    /// locked ("1") in the server's items for that floor. GetRandomItemIdToUnlock needs this to be
    /// true before it is called.
    /// </summary>
    public static bool CanGacha()
    {
        foreach (ItemType itemType in _this.list_Floors[buildingListInt].list_ItemTypes)
        {
            foreach (Item item in itemType.list_Items)
            {
                foreach (SpaceshipResponseData_Spaceship_Item responseItem in Hub_GetAPI.currentSpaceshipResponse.GetFloor(buildingListInt).items)
                {
                    if(item.id == responseItem.item_id && responseItem.locked == "1")
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }
}
