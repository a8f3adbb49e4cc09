using System.Collections.Generic;
using UnityEngine;

public class MeasuringTape_JunkRecycler : MonoBehaviour
{
    public UI2DSprite tapeEnd;
    public BoxCollider2D draggableBox;
    public UI2DSprite prefabSpritePerUnit;
    public GameObject spritePerUnitParent;
    public GameObject objectPullIndicator;

    public int quantityMinimum = 1;
    public int quantityMaximum = 8;
    /// <summary>
    /// Spacing between neighbouring unit sprites; it also sets each sprite's rounded width and the
    /// half-gap drag distance that counts as one unit step.
    /// </summary>
    public float spritePerUnitGapDistance = 50;
    private List<UI2DSprite> listSpritePerUnit = new List<UI2DSprite>();
    public Vector3 spritePerUnitInitialPoint;

    private AudioSource aSrc;
    public AudioClip clipTapeAdjust;

    /// <summary>
    /// Current unit count, clamped to quantityMinimum..quantityMaximum in Update; Initialize sets
    /// it to 0 until the next Update clamps it.
    /// </summary>
    private int spritePerUnitQuantity;
    [HideInInspector]
    public Vector3 tapeEndInitialPosition;
    private Vector3 draggableBoxInitialPosition;

    void Start()
    {
        aSrc = GetComponent<AudioSource>();

        // Home positions are captured before Initialize so there is somewhere to return to.
        tapeEndInitialPosition = tapeEnd.transform.localPosition;
        draggableBoxInitialPosition = draggableBox.transform.localPosition;
        Initialize();
    }

    void OnEnable()
    {
        Initialize();
    }

    /// <summary>
    /// Clears all unit sprites and returns the box home; the next Update clamps the count to
    /// quantityMinimum and rebuilds that many sprites, one for the default minimum of 1.
    /// </summary>
    public void Initialize()
    {
        spritePerUnitQuantity = 0;
        foreach (UI2DSprite eachSpritePerUnit in listSpritePerUnit)
        {
            Destroy(eachSpritePerUnit.gameObject);
        }
        listSpritePerUnit.Clear();
        ResetDraggableBox();
    }

    /// <summary>
    /// Turns the box offset into a count, then derives the tape end, sprites and pull indicator
    /// from it; with gap 50 and count 3 the tape end sits 150 units right of its start.
    /// </summary>
    void Update()
    {
        // move the draggable box
        if (draggableBox.transform.localPosition.x < -spritePerUnitGapDistance * 0.5f)
        {
            // The box steps back one gap to recentre, e.g. gap 50, box at x 30 gives count +1 and
            // box at x -20; only one step happens per frame.
            spritePerUnitQuantity -= 1;
            draggableBox.transform.localPosition += Vector3.right * spritePerUnitGapDistance;
        }
        else if (draggableBox.transform.localPosition.x > spritePerUnitGapDistance * 0.5f)
        {
            spritePerUnitQuantity += 1;
            draggableBox.transform.localPosition += Vector3.left * spritePerUnitGapDistance;
        }

        //stop value
        if (spritePerUnitQuantity < quantityMinimum)
        {
            spritePerUnitQuantity = quantityMinimum;
        }
        if (spritePerUnitQuantity > quantityMaximum)
        {
            spritePerUnitQuantity = quantityMaximum;
        }

        // move the tape end
        tapeEnd.transform.localPosition = tapeEndInitialPosition + Vector3.right * spritePerUnitGapDistance * spritePerUnitQuantity;

        // adjust the amount of sprite per unit
        while (listSpritePerUnit.Count < spritePerUnitQuantity)
        {
            UI2DSprite eachSpritePerUnit = Instantiate(prefabSpritePerUnit);
            eachSpritePerUnit.transform.SetParent(transform);
            // Spacing is measured in this object's space before moving under spritePerUnitParent,
            // which keeps world position by default.
            eachSpritePerUnit.transform.localPosition = spritePerUnitInitialPoint + Vector3.right * spritePerUnitGapDistance * listSpritePerUnit.Count;
            eachSpritePerUnit.transform.SetParent(spritePerUnitParent.transform);
            eachSpritePerUnit.transform.localRotation = Quaternion.identity;
            eachSpritePerUnit.transform.localScale = Vector3.one;
            eachSpritePerUnit.width = Mathf.RoundToInt(spritePerUnitGapDistance);

            listSpritePerUnit.Add(eachSpritePerUnit);
            // The first sprite appears silently, and later ones play the adjust clip.
            if (listSpritePerUnit.Count > 1)
            {
                aSrc.PlayOneShot(clipTapeAdjust);
            }
        }
        while (listSpritePerUnit.Count > spritePerUnitQuantity)
        {
            Destroy(listSpritePerUnit[listSpritePerUnit.Count - 1].gameObject);
            listSpritePerUnit.RemoveAt(listSpritePerUnit.Count - 1);
            aSrc.PlayOneShot(clipTapeAdjust);
        }

        for (int t = 0; t < listSpritePerUnit.Count; t++)
        {
            listSpritePerUnit[t].width = Mathf.RoundToInt(spritePerUnitGapDistance);
            // Every tenth unit (10th, 20th) is red and the others are gray.
            if ((t + 1) % 10 == 0)
            {
                listSpritePerUnit[t].color = Color.red;
            }
            else
            {
                listSpritePerUnit[t].color = Color.gray;
            }
        }

        //check pull indicator
        objectPullIndicator.SetActive(spritePerUnitQuantity <= 1);
    }

    public void ResetDraggableBox()
    {
        draggableBox.transform.localPosition = draggableBoxInitialPosition;
    }
}
