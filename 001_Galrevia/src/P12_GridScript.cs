/*
 * Sets up and drives one cell of a farm grid. SetUpGridData stores the cell's position IDs and ID,
 * sizes its sprite, picks a crop sprite and resets the cell to unoccupied, night-colored and
 * collidable. Other code then toggles occupancy and the collider, and switches the cell and its
 * plant between night, day, normal and black colors. SetUpGridData must run before any reset or
 * color method, because it is where the cell's sprite component is cached.
 */
using UnityEngine;

public class P12_GridScript : MonoBehaviour
{
    public enum GridStatus
    {
        IS_OCCUPIED,
        NOT_OCCUPIED,
    }
    [Header("Game Object")]
    public GridStatus currentGridStatus;
    public GameObject gridParent;
    public UI2DSprite plantSpriteObject;

    [Header("Farm Sprite First Island")]
    public Sprite alienCarrotFarmSprite;
    public Sprite alienOnionFarmSprite;
    public Sprite alienPotatoFarmSprite;
    public Sprite alienTurnipFarmSprite;
    public Sprite alienPumpkinFarmSprite;

    [Header("Color")]
    public Color nightGridColor;
    public Color dayGridColor;

    [Header("Grid Data")]
    public int posXID;
    public int posYID;
    public int gridID;
    public string gridName;
    public int gridSize;

    private UI2DSprite gridSpriteClass;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void SetUpGridData(int in_posXID, int in_posYID, int in_gridID, int in_farmSpriteID, int in_gridSize)
    {
        posXID = in_posXID;
        posYID = in_posYID;
        gridID = in_gridID;
        gridSize = in_gridSize;

        // Cached only here; ResetGridStatus and the color methods dereference it, so they depend
        // on this setup having run.
        gridSpriteClass = gridParent.GetComponent<UI2DSprite>();
        gridSpriteClass.width = in_gridSize;
        gridSpriteClass.height = in_gridSize;

        // adjust Box Collider
        BoxCollider2D objGridCollider = gridParent.GetComponent<BoxCollider2D>();
        // The collider is always 50 by 50, whatever in_gridSize is, while the sprite above follows
        // in_gridSize.
        objGridCollider.size = new Vector2(50, 50);
        
        // get object(this) name
        gridName = gridParent.name;

        // set up farm sprite
        SetUpFarmSprite(in_farmSpriteID);

        ResetGridStatus();
    }

    private void SetUpFarmSprite(int in_farmSpriteID)
    {
        plantSpriteObject.keepAspectRatio = UIWidget.AspectRatioSource.Free;
        // IDs map 1 carrot, 2 onion, 3 potato, 4 pumpkin, 5 turnip; any other ID is logged and
        // shown as carrot.
        switch (in_farmSpriteID)
        {
            case 1:
                plantSpriteObject.sprite2D = alienCarrotFarmSprite;
                break;

            case 2:
                plantSpriteObject.sprite2D = alienOnionFarmSprite;
                break;

            case 3:
                plantSpriteObject.sprite2D = alienPotatoFarmSprite;
                break;

            case 4:
                plantSpriteObject.sprite2D = alienPumpkinFarmSprite;
                break;

            case 5:
                plantSpriteObject.sprite2D = alienTurnipFarmSprite;
                break;

            default:
                Debug.Log("error, invalid farm ID: " + in_farmSpriteID);
                plantSpriteObject.sprite2D = alienCarrotFarmSprite;
                break;
        }

        // With a free aspect the sprite first takes its native size; switching to width-based
        // aspect then lets the width assignment scale height in proportion, so a 64 by 96 sprite
        // on a 100 cell ends at 100 by 150.
        plantSpriteObject.MakePixelPerfect();
        plantSpriteObject.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
        plantSpriteObject.width = gridSize;
    }

    public void ResetGridStatus()
    {
        currentGridStatus = GridStatus.NOT_OCCUPIED;
        gridSpriteClass.color = nightGridColor;
        OnOffCollider(true);
    }

    /// <summary>
    /// Only the status changes; color and collider are left as they are.
    /// </summary>
    public void SetGridStatusToOccupied()
    {
        currentGridStatus = GridStatus.IS_OCCUPIED;
    }

    public void OnOffCollider(bool in_isOn)
    {
        gridParent.GetComponent<BoxCollider2D>().enabled = in_isOn;
    }

    public void ChangeGridToDayColor()
    {
        // Fades to the day color over one second, unlike ChangeGridAndPlantToNormal, which sets it
        // at once and also restores the plant.
        TweenColor.Begin(gridParent, 1.0f, dayGridColor);
    }

    public void ChangeGridAndPlantToNormal()
    {
        gridSpriteClass.color = dayGridColor;
        plantSpriteObject.color = Color.white;
    }

    public void ChangeGridAndPlantToBlack()
    {
        gridSpriteClass.color = Color.black;
        plantSpriteObject.color = Color.black;
    }
}
