using UnityEngine;

/// <summary>
/// One item of a spaceship floor's shop. A locked item is bought with coins; an unlocked one is
/// put on the floor when tapped. Items of one group take the same place on the floor, so only one
/// of them is selected at a time.
/// </summary>
public class SpaceshipShopItem : MonoBehaviour
{
    public GameObject lockedObject;
    public GameObject selectedObject;
    // The item's picture, shown on the preview board when it is bought.
    public Sprite itemImage;

    private SpaceshipShop shopRef;
    private CoinRewardSystem.SpaceshipResponseData_Spaceship_Item itemData;
    private bool isLocked;
    private bool isSelected;

    public void SetUp(SpaceshipShop shopRef, CoinRewardSystem.SpaceshipResponseData_Spaceship_Item itemData)
    {
        this.shopRef = shopRef;
        this.itemData = itemData;

        // "0" is unlocked; any other value counts as locked, as on the floor.
        SetLocked(itemData.locked != "0");
        SetSelected(itemData.selected == "1");
    }

    public string GetItemID()
    {
        return itemData.item_id;
    }

    public string GetItemName()
    {
        return itemData.item_name;
    }

    public int GetGroupId()
    {
        return itemData.GetGroupId();
    }

    public int GetIndexInGroup()
    {
        return itemData.GetIndexInGroup();
    }

    public bool GetIsLocked()
    {
        return isLocked;
    }

    public bool GetIsSelected()
    {
        return isSelected;
    }

    public void SetLocked(bool isLocked)
    {
        this.isLocked = isLocked;
        lockedObject.SetActive(isLocked);
    }

    public void SetSelected(bool isSelected)
    {
        this.isSelected = isSelected;
        selectedObject.SetActive(isSelected);
    }

    // This function is linked to by the UIButton.
    public void ClickToSelect()
    {
        shopRef.OnShopItemClicked(this);
    }
}
