using UnityEngine;

/// <summary>
/// Shelf item of the smart shopping game. It shows its price; dropped into the basket it is bought
/// (the game adds its price to the spending), and dragged back out it is returned.
/// </summary>
public class SmartShopItemScript : MonoBehaviour
{
    public GameObject parentBlock;
    public GameObject parentBucket;
    public int price;
    // Position of the item in the game's shelf list.
    public int index;

    public UILabel priceLabel;

    private bool isOverBucket;
    private bool isInBucket;

    void Start()
    {
        if (priceLabel != null)
        {
            priceLabel.text = price.ToString();
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject == parentBucket)
        {
            isOverBucket = true;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject == parentBucket)
        {
            isOverBucket = false;
        }
    }

    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            return;
        }

        GameObject item = GetItemObject();
        GameManagerP124 gameManager = FindObjectOfType<GameManagerP124>();

        if (isOverBucket && !isInBucket)
        {
            isInBucket = true;
            item.transform.parent = parentBucket.transform;
            gameManager.addSpending(price, item.name, item);
        }
        else if (!isOverBucket && isInBucket)
        {
            isInBucket = false;
            item.transform.parent = parentBlock.transform;
            gameManager.minusSpending(price, item.name, item);
        }
    }

    /// <summary>
    /// The shelf item this script belongs to: the object placed directly under the shelf or basket.
    /// </summary>
    private GameObject GetItemObject()
    {
        Transform item = transform;
        while (item.parent != null && item.parent.gameObject != parentBlock && item.parent.gameObject != parentBucket)
        {
            item = item.parent;
        }

        return item.gameObject;
    }
}
