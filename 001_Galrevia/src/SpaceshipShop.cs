using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Item shop of the selected spaceship floor. It lists the floor's items; a locked item is bought
/// through the gachapon with coins and unlocked by the server, and an unlocked item is put on the
/// floor. Closing the shop sends the selected items to the server.
/// </summary>
public class SpaceshipShop : MonoBehaviour
{
    // Item slots in shop order; slots past the floor's item count are hidden.
    public SpaceshipShopItem[] shopItems;

    private Spaceship spaceshipRef;
    private SpaceshipFloor floorRef;

    public void ShowItemShop(Spaceship spaceshipRef, SpaceshipFloor floorRef)
    {
        this.spaceshipRef = spaceshipRef;
        this.floorRef = floorRef;

        CoinRewardSystem.SpaceshipResponseData_Spaceship_Item[] floorItems = spaceshipRef.GetResponseSpaceshipFloor(floorRef.GetFloorID()).items;

        for (int i = 0; i < shopItems.Length; i++)
        {
            bool hasItem = i < floorItems.Length;
            shopItems[i].gameObject.SetActive(hasItem);

            if (hasItem)
            {
                // Each reply holds new items: their group and place are worked out again, as the floor
                // does on its set-up.
                floorItems[i].SetUp(i, i / spaceshipRef.GetShopColumnCount(), i % spaceshipRef.GetShopColumnCount());
                shopItems[i].SetUp(this, floorItems[i]);
            }
        }

        gameObject.SetActive(true);
    }

    /// <summary>
    /// Sends the selected items of the floor to the server and hides the shop.
    /// </summary>
    public void HideItemShop()
    {
        List<string> selectedItemIDs = new List<string>();
        foreach (SpaceshipShopItem item in shopItems)
        {
            if (item.gameObject.activeSelf && item.GetIsSelected())
            {
                selectedItemIDs.Add(item.GetItemID());
            }
        }

        spaceshipRef.OnShopClosed(selectedItemIDs.ToArray(), (bool success, CoinRewardSystem.SpaceshipResponse response) =>
        {
            Debug.Log("Spaceship shop selections saved: " + success);
        });

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Back out of the shop: the floor closes, which hides the shop.
    /// </summary>
    public void Close()
    {
        spaceshipRef.ClickToCloseFloor();
    }

    public void OnShopItemClicked(SpaceshipShopItem item)
    {
        if (item.GetIsLocked())
        {
            BuyItem(item);
        }
        else
        {
            SelectItem(item);
        }
    }

    /// <summary>
    /// The gachapon takes the floor's next item price; only when it is turned all the way is the
    /// item unlocked on the server, and only a successful answer unlocks it here. The item is then
    /// shown on the preview board; once that hides, it is put on the floor, in the gift box of its
    /// group when it is the group's first item.
    /// </summary>
    private void BuyItem(SpaceshipShopItem item)
    {
        int price = int.Parse(spaceshipRef.GetResponseSpaceshipFloor(floorRef.GetFloorID()).next_item_coin);

        spaceshipRef.SetCurrentTransitionMode(Spaceship.TransitionModes.PURCHASING_ITEM);
        spaceshipRef.GetGachapon().Show(spaceshipRef.GetResponseProfileCoins(), price, () =>
        {
            spaceshipRef.OnGachaponHiddenComplete();
            spaceshipRef.OnShopItemUnlocked(item, (bool success, CoinRewardSystem.SpaceshipResponse response) =>
            {
                if (success)
                {
                    bool isNewGroup = !System.Array.Exists(shopItems, other => other.gameObject.activeSelf
                        && !other.GetIsLocked() && other.GetGroupId() == item.GetGroupId());
                    item.SetLocked(false);
                    spaceshipRef.GetItemPreviewBoard().Show(item.GetItemName(), item.itemImage, () =>
                    {
                        SelectItem(item);
                        if (isNewGroup)
                        {
                            floorRef.ShowGiftBox(item.GetGroupId(), item.GetIndexInGroup());
                        }
                    });
                }
            });
        });
    }

    private void SelectItem(SpaceshipShopItem item)
    {
        foreach (SpaceshipShopItem other in shopItems)
        {
            if (other.gameObject.activeSelf && other.GetGroupId() == item.GetGroupId())
            {
                other.SetSelected(other == item);
            }
        }

        floorRef.ChangeItem(item.GetGroupId(), item.GetIndexInGroup(), true);
    }
}
