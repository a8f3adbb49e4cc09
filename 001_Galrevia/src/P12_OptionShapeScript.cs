/*
 * Controls a shape that is dragged over the farm grid and dropped onto it. While isDragging is
 * set, Update checks every frame whether the grid cells under the shape's trigger form a block of
 * exactly scaleX by scaleY, and tints the shape to show the result. On release, a placeable shape
 * snaps to the centre of that block, disables the cells' colliders and its own, and reports its
 * area to one of two game managers chosen by isAL. An unplaceable shape reports the failure and
 * destroys itself. PlacementForPrefix runs the same placement after a short delay without touching
 * the button count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class P12_OptionShapeScript : MonoBehaviour
{
    public enum ShapeType
    {
        QUAD,
        RIGHT_TRIANGLE,
        ISO_TRIANGLE,
        TRANPEZOID,
        PARALLALOGRAM,
    }

    [Header("Game Object")]
    public GameObject optionParent;
    public GameObject optionShapeSpriteObject;
    private BoxCollider2D optionCollider;
    private UI2DSprite optionShapeSpriteClass;

    [Header("Shape Detail")]
    public int gridAmountNeeded;
    public ShapeType currentShapeType;
    public float shapeArea;
    public string optionString;
    public int scaleX;
    public int scaleY;
    public float gridSize;

    [Header("Dragging")]
    public bool isDragging;
    public bool isPlaceable;
    /// <summary>
    /// Cells currently overlapped, kept by the trigger callbacks; registeredObjectList is a
    /// separate snapshot taken at placement that those callbacks never change.
    /// </summary>
    private List<GameObject> collidedObjectList = new List<GameObject>();
    private List<GameObject> registeredObjectList = new List<GameObject>();

    public Vector2 objectSize;

    [Header("Color")]
    public Color unplaceableColor;
    public Color placeableColor;
    public Color placedColor;
    public Color collectedColor;

    [Header("Class")]
    public bool isAL = false;
    public P12_GameManager_165 gameManager165;
    public P12_GameManager_165_AL gameManager165AL;



    // Start is called before the first frame update
    void Start()
    {
    }

    private void OnTriggerEnter2D(Collider2D in_collider)
    {
        // Only objects tagged Top are tracked, and they must carry P12_GridScript because the
        // sorts and checks read it; the Contains test keeps each cell listed once.
        if (in_collider.gameObject.tag == "Top")
        {
            if (!collidedObjectList.Contains(in_collider.gameObject))
            {
                collidedObjectList.Add(in_collider.gameObject);
            }
        }
    }
    private void OnTriggerExit2D(Collider2D in_collider)
    {
        if (in_collider.gameObject.tag == "Top")
        {
            if (collidedObjectList.Contains(in_collider.gameObject))
            {
                collidedObjectList.RemoveAt(collidedObjectList.IndexOf(in_collider.gameObject));
            }
        }
    }

    public void OnReleaseShape()
    {
        if (isPlaceable)
        {
            isDragging = false;

            // sort grid ID so that the first index must be the left-up one
            collidedObjectList.Sort(delegate (GameObject x, GameObject y)
            {
                return x.GetComponent<P12_GridScript>().gridID.CompareTo(y.GetComponent<P12_GridScript>().gridID);
            });

            // clear the registered object list before adding new
            registeredObjectList.Clear();
            Debug.Log("total collidedobject: " + collidedObjectList.Count);
            for (int i = 0; i < collidedObjectList.Count; i++)
            {
                registeredObjectList.Add(collidedObjectList[i]);
            }

            Vector3 gridFirstPosition = collidedObjectList[0].transform.localPosition;
            float adjustmentValue = gridSize / 2;
            // Moves from the first cell's center to the block's center. With gridSize 50 and a 2
            // by 3 shape, x grows by 25 and y drops by 50.
            float positionX = gridFirstPosition.x + ((scaleX - 1) * adjustmentValue);
            float positionY = gridFirstPosition.y - ((scaleY - 1) * adjustmentValue);
            optionParent.transform.localPosition = new Vector3(positionX, positionY, 0);

            optionShapeSpriteClass.color = placedColor;

            // Each claimed cell's collider is switched off, so those cells no longer take part in
            // triggers or collisions.
            for (int i = 0; i < registeredObjectList.Count; i++)
            {
                registeredObjectList[i].GetComponent<P12_GridScript>().OnOffCollider(false);
            }
            Debug.Log("total collidedobject 2: " + collidedObjectList.Count + ", registeredObjectList 2: " + registeredObjectList.Count);
            OnOffCollider(false);

            // UpdateShapeButtonAmount(true) reports a successful drop, and shapeArea is then
            // passed to AddCurrentUserAnswer.
            if (isAL)
            {
                gameManager165AL.UpdateShapeButtonAmount(true);
                gameManager165AL.AddCurrentUserAnswer(shapeArea);
            }
            else
            {
                gameManager165.UpdateShapeButtonAmount(true);
                gameManager165.AddCurrentUserAnswer(shapeArea);
            }
        }
        else
        {
            if (isAL)
            {
                gameManager165AL.UpdateShapeButtonAmount(false);
            }
            else
            {
                gameManager165.UpdateShapeButtonAmount(false);
            }
            // On a failed drop the manager is told with false before this shape removes itself.
            collidedObjectList.Clear();
            Destroy(gameObject);
        }
    }

    private void CheckIsPlaceable()
    {
        isPlaceable = false;

        // The overlap count must first equal the rectangle's cell count, even for triangle shapes,
        // whose area arrives separately as shapeArea.
        if (collidedObjectList.Count == gridAmountNeeded)
        {
            if (gridAmountNeeded == 1)
            {
                isPlaceable = true;
                optionShapeSpriteClass.color = placeableColor;
            }
            else
            {
                // sort grid ID so that the first index must be the left-up one
                collidedObjectList.Sort(delegate (GameObject x, GameObject y)
                {
                    return x.GetComponent<P12_GridScript>().gridID.CompareTo(y.GetComponent<P12_GridScript>().gridID);
                });

                int initialPosX = collidedObjectList[0].GetComponent<P12_GridScript>().posXID;
                int initialPosY = collidedObjectList[0].GetComponent<P12_GridScript>().posYID;
                // horzCheckNum is how many cells should differ from the first in posYID, and
                // vertCheckNum how many should differ in posXID, which is why they are compared
                // crosswise below. For scaleX 2 and scaleY 3 they are 4 and 3: a block two across
                // and three down has 3 cells outside the first cell's posXID and 4 outside its
                // posYID.
                int horzCheckNum = (scaleX * scaleY) - scaleX;
                int vertCheckNum = (scaleX * scaleY) - scaleY;

                int horzCheckCount = 0;
                int vertCheckCount = 0;

                for (int i = 0; i < collidedObjectList.Count; i++)
                {
                    P12_GridScript gridData = collidedObjectList[i].GetComponent<P12_GridScript>();

                    if (gridData.posXID != initialPosX)
                    {
                        horzCheckCount++;
                    }
                    if (gridData.posYID != initialPosY)
                    {
                        vertCheckCount++;
                    }
                }

                if (horzCheckCount == vertCheckNum && vertCheckCount == horzCheckNum)
                {
                    isPlaceable = true;
                    optionShapeSpriteClass.color = placeableColor;
                }
            }
            
        }
        else
        {
            optionShapeSpriteClass.color = unplaceableColor;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // CheckIsPlaceable runs only while dragging, so isPlaceable stops changing once isDragging
        // is cleared.
        if (isDragging)
        {
            CheckIsPlaceable();


        }
    }

    public void SetUpOptionShape(int in_scaleX, int in_scaleY, float in_gridSize, float in_shapeArea, ShapeType in_shapeType)
    {
        // These two components are cached only here, so OnOffCollider, CheckIsPlaceable and the
        // placement code need this method to run first.
        optionCollider = optionParent.GetComponent<BoxCollider2D>();
        optionShapeSpriteClass = optionShapeSpriteObject.GetComponent<UI2DSprite>();

        scaleX = in_scaleX;
        scaleY = in_scaleY;
        gridSize = in_gridSize;
        shapeArea = in_shapeArea;

        currentShapeType = in_shapeType;

        // For example, gridSize 50 and a 2 by 3 shape give a 100 by 150 sprite and collider, with
        // the widget 10 smaller at 90 by 140.
        optionShapeSpriteClass.width = (int)(scaleX * gridSize);
        optionShapeSpriteClass.height = (int)(scaleY * gridSize);

        gridAmountNeeded = scaleX * scaleY;
        optionParent.tag = "Three";

        optionParent.GetComponent<UIWidget>().width = (int)(scaleX * gridSize) - 10;
        optionParent.GetComponent<UIWidget>().height = (int)(scaleY * gridSize) - 10;
        optionCollider.size = new Vector2(scaleX * gridSize, scaleY * gridSize);

        OnOffCollider(true);
        // Setting isDragging starts the per-frame placeability check in Update.
        isDragging = true;
    }

    public void PlacementForPrefix()
    {
        StartCoroutine(StartPrefixCoroutine());
    }

    IEnumerator StartPrefixCoroutine()
    {
        // isPlaceable is set only by CheckIsPlaceable in Update, so the wait lets the triggers
        // fill the list and at least one frame's check run before it is read.
        yield return new WaitForSeconds(0.1f);

        Debug.Log("isPlaceable: " + isPlaceable + ", isDragging: " + isDragging);

        if (isPlaceable)
        {
            isDragging = false;

            // sort grid ID so that the first index must be the left-up one
            collidedObjectList.Sort(delegate (GameObject x, GameObject y)
            {
                return x.GetComponent<P12_GridScript>().gridID.CompareTo(y.GetComponent<P12_GridScript>().gridID);
            });

            // clear the registered object list before adding new
            registeredObjectList.Clear();
            Debug.Log("total prefix collidedobject: " + collidedObjectList.Count);
            for (int i = 0; i < collidedObjectList.Count; i++)
            {
                registeredObjectList.Add(collidedObjectList[i]);
            }

            Vector3 gridFirstPosition = collidedObjectList[0].transform.localPosition;
            float adjustmentValue = gridSize / 2;
            float positionX = gridFirstPosition.x + ((scaleX - 1) * adjustmentValue);
            float positionY = gridFirstPosition.y - ((scaleY - 1) * adjustmentValue);
            optionParent.transform.localPosition = new Vector3(positionX, positionY, 0);


            optionShapeSpriteClass.color = placedColor;

            for (int i = 0; i < registeredObjectList.Count; i++)
            {
                registeredObjectList[i].GetComponent<P12_GridScript>().OnOffCollider(false);
            }
            Debug.Log("total prefix collidedobject 2: " + collidedObjectList.Count + ", registeredObjectList 2: " + registeredObjectList.Count);
            OnOffCollider(false);

            // Unlike OnReleaseShape, no UpdateShapeButtonAmount call is made; only the area is
            // reported.
            if (isAL)
            {
                gameManager165AL.AddCurrentUserAnswer(shapeArea);
            }
            else
            {
                gameManager165.AddCurrentUserAnswer(shapeArea);
            }
        }
        else
        {
            // A failed check only logs, leaving the shape in place and still dragging.
            Debug.Log("error in set up prefix");
        }
    }

    public void OnOffCollider(bool in_isOn)
    {
        optionCollider.enabled = in_isOn;
    }

    public void ChangeToCollectedColor()
    {
        // Fades the shape sprite to collectedColor over one second.
        TweenColor.Begin(optionShapeSpriteObject, 1.0f, collectedColor);
    }
}
