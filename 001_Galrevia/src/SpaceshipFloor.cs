/*
 * Builds and drives one floor of the spaceship. SetUp must run first: it wires the gate, numbers
 * the gift boxes, and restores each group's opened box and selected item from the server item
 * list, with pending local selections taking precedence. Unlocking is a round trip. When the
 * gate's progress completes, OnOpeningGateProgressComplete asks the spaceship to unlock the floor,
 * and the spaceship answers through OpenGate. A successful answer plays the gate animation, then
 * shows the first gift box and queues group 0's first item. Opened gift boxes call back into
 * ShowCurrentItem, and each AnimatorGroup tracks which of its item objects is chosen.
 */
using static CoinRewardSystem;
using System;
using UnityEngine;
using System.Collections.Generic;

public class SpaceshipFloor : MonoBehaviour
{
    [SerializeField]
    private SpaceshipFloorGate floorGate;
    [SerializeField]
    private SpaceshipGiftBox[] giftBoxes;
    [SerializeField]
    private GameObject floorObjectContainer;
    [SerializeField]
    private GameObject editButtonObject;
    [SerializeField]
    private AnimatorGroup[] animatorGroups;

    private string floorID;
    private Spaceship spaceshipRef;

    /// <summary>
    /// Captured in Start. MoveBackToOriginal tweens the floor back to this pose after it has been
    /// moved or scaled.
    /// </summary>
    private Vector3 originalLocalPosition;
    private Vector3 originalLocalScale;

    private GameObject thisGameObject;
    private Transform thisTransform;

    private bool isUnlocked;
    /// <summary>
    /// Stays false while an unlock request is waiting on the spaceship, so repeated completion
    /// events from the gate start only one request.
    /// </summary>
    private bool isAvailableToUnlockFloor = true;
    
    /// <summary>
    /// World position recorded in ShowFloorItems just before the floor is handed to the spaceship.
    /// Unlike originalLocalPosition, it is in world space.
    /// </summary>
    private Vector3 originalPos;

    private void Awake()
    {
        thisGameObject = gameObject;
        thisTransform = transform;
    }

    /// <summary>
    /// Start runs after every Awake, so thisTransform is already cached when the pose is read here.
    /// </summary>
    private void Start()
    {
        //Backup original position
        originalLocalPosition = thisTransform.localPosition;
        originalLocalScale = thisTransform.localScale;
    }

    public void SetUp(Spaceship spaceshipRef, string floorID, CoinRewardSystem.SpaceshipResponseData_Spaceship_Item[] floorItems)
    {
        // Value that pending-list membership must equal for an item to count as selected. Because
        // it is true, an item is selected exactly when its ID is pending.
        bool _itemDefaultSelection = true;

        this.spaceshipRef = spaceshipRef;
        this.floorID = floorID;

        floorGate.SetUp(spaceshipRef);

        for (int _giftBoxIndex = 0; _giftBoxIndex < giftBoxes.Length; _giftBoxIndex++)
        {
            giftBoxes[_giftBoxIndex].SetUp(this, _giftBoxIndex);
        }

        // Item IDs chosen locally but not yet confirmed. When any exist, they replace the server's
        // "selected" flags below.
        string[] _pendingSelectedItemIDs = spaceshipRef.GetCoinRewardSystem().GetPendingSelectedItemIDs(floorID);
        List<string> _pendingSelectedItemIDList = new List<string>();

        for (int _itemIndex = 0; _itemIndex < _pendingSelectedItemIDs.Length; _itemIndex++)
        {
            _pendingSelectedItemIDList.Add(_pendingSelectedItemIDs[_itemIndex]);
        }

        // Initial Game Objects
        int _floorItemCount = floorItems.Length;
        int _shopColumnCount = spaceshipRef.GetShopColumnCount();

        for (int _floorItemIndex = 0; _floorItemIndex < _floorItemCount; _floorItemIndex++)
        {
            // Each gift box and animator group takes _shopColumnCount consecutive items. With 3
            // columns, item 4 lands in group 4 / 3 = 1 at column 4 % 3 = 1. giftBoxes and
            // animatorGroups need an entry for every resulting group, and the column count must be
            // non-zero because of the modulo.
            int _arrayIndex = Mathf.FloorToInt((float)_floorItemIndex / (float)_shopColumnCount);

            CoinRewardSystem.SpaceshipResponseData_Spaceship_Item _spaceshipResponseDataSpaceshipItem = floorItems[_floorItemIndex];

            _spaceshipResponseDataSpaceshipItem.SetUp(_floorItemIndex, _arrayIndex, _floorItemIndex % _shopColumnCount);

            bool _isUnlock = _spaceshipResponseDataSpaceshipItem.locked == "0"; // "0" = "Unlock", "1" = "Lock"
            bool _isSelectingItem = _spaceshipResponseDataSpaceshipItem.selected == "1";

            if (_pendingSelectedItemIDList.Count > 0)
            {
                // With pending IDs present, an item is selected only if its ID is among them, even
                // if the server marked it selected.
                _isSelectingItem = _pendingSelectedItemIDList.Contains(_spaceshipResponseDataSpaceshipItem.item_id) == _itemDefaultSelection;
            }

            if (_isUnlock)
            {
                // This must come before ChangeItem, which reads GetIsOpened to decide whether the
                // item is shown. An unlocked item means its group's box counts as already opened.
                giftBoxes[_arrayIndex].SetIsOpened(true);

                if (_isSelectingItem)
                {
                    // If several items of one group are selected, each call hides the previous
                    // one, so the last in array order stays shown.
                    ChangeItem(_arrayIndex, _spaceshipResponseDataSpaceshipItem.GetIndexInGroup(), false);
                }
            }
        }
    }

    /// <summary>
    /// Unlocks without the gate animation: the floor contents appear and the gate object is
    /// deactivated at once.
    /// </summary>
    public void Unlock()
    {
        isUnlocked = true;
        floorObjectContainer.SetActive(true);
        floorGate.Hide();
    }

    #region Open Gate related methods
    /// <summary>
    /// Called when the gate's unlock progress fills. It stops the rotator and the wheel sound, then
    /// asks the spaceship to unlock the floor with OpenGate as the answer callback. The guard
    /// blocks further calls until OpenGate runs.
    /// </summary>
    public void OnOpeningGateProgressComplete()
    {
        if (isAvailableToUnlockFloor == false)
        {
            return;
        }

        isAvailableToUnlockFloor = false;

        //Disable Gate Sound If Needed!
        floorGate.DisableRotator();
        SpaceshipSoundController.InheritedInstance.StopGateWheelTurningSound();
        SpaceshipSoundController.InheritedInstance.PlayRotatingCompleteSound();

        spaceshipRef.OnFloorUnlocked(this, OpenGate);
    }

    /// <summary>
    /// On success, the colliders go off so the gate can no longer be touched, and the contents
    /// appear. The first gift box is shown only after the gate animation ends. ChangeItem(0, 0)
    /// there only records item 0, because that box is not opened yet; the box's own opening later
    /// reveals the item. On failure, the bar and rotator are reset so the player can try again.
    /// Either way the guard is released.
    /// </summary>
    public void OpenGate(bool success, CoinRewardSystem.SpaceshipResponse result)
    {
        if (success)
        {
            isUnlocked = true;

            DisableGateCollider();
            DisableDoorVaultCollider();

            floorObjectContainer.SetActive(true);

            SpaceshipGiftBox _firstGiftBox = giftBoxes[0];
            // Only the first box gets this callback, so leaving the current mode and showing the
            // edit button happen after the first unlock.
            _firstGiftBox.OnShowingBoxCompleteCallback = OnShowingFirstGiftBoxComplete;

            floorGate.Open(() =>
            {
                _firstGiftBox.gameObject.SetActive(true);

                _firstGiftBox.ShowBox();
                ChangeItem(0, 0, false);
            });

            spaceshipRef.CloseGateProgressBar();
        }
        else
        {
            spaceshipRef.ResetGateProgressBar();
            floorGate.EnableRotator();
        }

        isAvailableToUnlockFloor = true;
    }
    #endregion

    #region Box related method
    /// <summary>
    /// Reveals the box for a group and selects an item in it. The item appears now only if that box
    /// is already opened.
    /// </summary>
    public void ShowGiftBox(int giftGroupIndex, int giftItemIndex)
    {
        SpaceshipGiftBox _giftBox = giftBoxes[giftGroupIndex];

        _giftBox.gameObject.SetActive(true);
        _giftBox.ShowBox();

        ChangeItem(giftGroupIndex, giftItemIndex, false);
    }

    private void OnShowingFirstGiftBoxComplete()
    {
        spaceshipRef.GoBackToPreviousMode();

        // Invoke looks the method up by name, so renaming ShowEditButtonObject silently stops this
        // 0.3 second delayed call.
        Invoke("ShowEditButtonObject", 0.3f);
    }
    #endregion

    #region Item replacement related method
    public void ShowCurrentItem(int groupIndex, bool needToShowParticle)
    {
        Debug.Log("groupIndex = " + groupIndex);

        animatorGroups[groupIndex].ShowCurrentItem(spaceshipRef, needToShowParticle);
    }

    /// <summary>
    /// Shows the new item only when the group's gift box is opened. Before that, the choice is only
    /// recorded and appears when the box finishes opening.
    /// </summary>
    public void ChangeItem(int groupIndex, int itemIndex, bool needToShowParticle)
    {
        Debug.Log("ChangeItem = " + groupIndex + ", " + itemIndex);

        bool _hasShowItem = giftBoxes[groupIndex].GetIsOpened();
        ChangeItem(groupIndex, itemIndex, _hasShowItem, needToShowParticle);
    }

    public void ChangeItem(int groupIndex, int itemIndex, bool needToShowItem, bool needToShowParticle)
    {
        animatorGroups[groupIndex].ChangeItem(spaceshipRef, itemIndex, needToShowItem, needToShowParticle);
    }
    #endregion

    #region Focus and Return Original Position related method
    public void Focus()
    {
        SpaceshipSoundController.InheritedInstance.PlayZoomingInSound();

        spaceshipRef.FocusSelectedFloor(this);
    }
    #endregion

    #region Gate method
    /// <summary>
    /// Both enable methods do nothing once the floor is unlocked, so an opened gate stays
    /// untouchable. The disable methods always apply.
    /// </summary>
    public void EnableGateCollider()
    {
        if (isUnlocked == false)
            floorGate.EnableGateCollider();
    }

    public void DisableGateCollider()
    {
        floorGate.DisableGateCollider();
    }
    #endregion

    #region DoorVaultWheel related methods
    public void EnableDoorVaultCollider()
    {
        if (isUnlocked == false)
            floorGate.EnableDoorVaultCollider();
    }

    public void DisableDoorVaultCollider()
    {
        floorGate.DisableDoorVaultCollider();
    }
    #endregion

    #region UI method
    public void ShowEditButtonObject()
    {
        editButtonObject.SetActive(true);
    }

    public void HideEditButtonObject()
    {
        editButtonObject.SetActive(false);
    }
    #endregion

    #region Get and Set related methods
    public SpaceshipFloorGate GetGate()
    {
        return floorGate;
    }

    /// <summary>
    /// Tweens back to the local pose captured in Start over moveDuration seconds.
    /// </summary>
    public void MoveBackToOriginal(float moveDuration)
    {
        TweenPosition.Begin(thisGameObject, moveDuration, originalLocalPosition, false);
        TweenScale.Begin(thisGameObject, moveDuration, originalLocalScale);
    }

    /// <summary>
    /// Locked floors ignore the click. UpdatePendingItemSelection receives ShowFloorItems as its
    /// callback. When it returns true, the floor waits for that callback; otherwise it proceeds at
    /// once as a success.
    /// </summary>
    public void ClickToSelectFloor()
    {
        if (isUnlocked)
        {
            if (spaceshipRef.GetCoinRewardSystem().UpdatePendingItemSelection(ShowFloorItems))
            {
                // Waiting for communicate to server
            }
            else
            {
                ShowFloorItems(true);
            }
        }
    }

    private void ShowFloorItems(bool success)
    {
        Debug.Log("ShowFloorItems: " + success);

        // The zoom sound plays even when success is false; only the focus step depends on success.
        SpaceshipSoundController.InheritedInstance.PlayZoomingInSound();

        if (success)
        {
            DisableButton();
            HideEditButtonObject();

            //Move To Focus Place
            originalPos = thisTransform.position;
            spaceshipRef.OnSpaceshipFloorSelected(this);
        }
    }

    public void EnableButton()
    {
        // Irrelevant feature but keep it
    }

    public void DisableButton()
    {
        // Irrelevant feature but keep it
    }

    /// <summary>
    /// Returns the world position saved in ShowFloorItems, or the zero vector if the floor was
    /// never selected.
    /// </summary>
    public Vector3 GetOriginalPosition()
    {
        return originalPos;
    }

    public string GetFloorID()
    {
        return floorID;
    }

    public bool GetIsUnlocked()
    {
        return isUnlocked;
    }

    public Spaceship GetSpaceship()
    {
        return spaceshipRef;
    }
    #endregion

    /// <summary>
    /// Holds the alternative item objects for one group, at most one of them shown.
    /// currentItemIndex -1 means no item has been chosen yet.
    /// </summary>
    [Serializable]
    public class AnimatorGroup
    {
        [SerializeField]
        private AnimatorData[] objectAnimatorData;

        private AnimatorData currentAnimatorData;
        private int currentItemIndex = -1;

        /// <summary>
        /// Hides the shown item first, then records the new index. The new item stays hidden unless
        /// needToShowItem is true; ShowCurrentItem can reveal it later.
        /// </summary>
        public void ChangeItem(Spaceship spaceshipRef, int itemIndex, bool needToShowItem, bool needToShowParticle)
        {
            // Hide Current Item!
            if (currentAnimatorData != null)
            {
                currentAnimatorData.Hide();

                currentAnimatorData = null;
            }

            currentItemIndex = itemIndex;

            if (needToShowItem)
            {
                ShowCurrentItem(spaceshipRef, needToShowParticle);
            }
        }

        /// <summary>
        /// Does nothing while no item has been chosen. Otherwise it shows that item's objects, with
        /// switching particles if asked.
        /// </summary>
        public void ShowCurrentItem(Spaceship spaceshipRef, bool needToShowParticle)
        {
            if (currentItemIndex != -1)
            {
                currentAnimatorData = objectAnimatorData[currentItemIndex];
                currentAnimatorData.Show();

                if (needToShowParticle)
                {
                    currentAnimatorData.ShowParticle(spaceshipRef);
                }
            }
        }

        public AnimatorData GetAnimationData(int itemIndex)
        {
            return objectAnimatorData[itemIndex];
        }
    }

    [Serializable]
    public class AnimatorData
    {
        [SerializeField]
        private GameObject containerObject;
        [SerializeField]
        private Animator[] animators;

        [SerializeField]
        private Transform[] effectPoints;
        [SerializeField]
        private float effectScale = 1f;

        /// <summary>
        /// Plays "Appear" on every animator after activating the container, so each animator needs
        /// a state of that name.
        /// </summary>
        public void Show()
        {
            containerObject.SetActive(true);

            foreach (Animator _animator in animators)
            {
                _animator.Play("Appear");
            }
        }

        public void Hide()
        {
            containerObject.SetActive(false);
        }

        /// <summary>
        /// Asks the spaceship for one switching effect per effect point, at that point's world
        /// position and at effectScale.
        /// </summary>
        public void ShowParticle(Spaceship spaceshipRef)
        {
            for (int _pointIndex = 0; _pointIndex < effectPoints.Length; _pointIndex++)
            {
                spaceshipRef.ShowItemSwitchingEffect(effectPoints[_pointIndex].position, effectScale);
            }
        }

        public GameObject GetContainerObject()
        {
            return containerObject;
        }
    }
}
