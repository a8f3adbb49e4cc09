/*
 * Tracks what has been placed in one grid cell and decides which of its five collider objects
 * (whole, top, bottom, left, right) may be switched on. Each half of the cell is split into two
 * quarter parts, each with its own free flag. Placing a trapezoid or an equal triangle, or calling
 * the SetUpGridToOffSomeParts methods, clears quarter flags;
 * UpdateHalfGridAccordingQuadGridTriangle then works out the half flags, the occupied area and the
 * orientation limits from them. When two opposite halves are both taken, the cell becomes a
 * whole-grid occupant. ResetGrid sets every free flag back to true and clears the lists.
 * CheckIsCorrect compares the placed shape types with the answer list.
 */
using System.Collections.Generic;
using UnityEngine;

using GridAreaType = P26_ScriptManager_CakeDeluxe.GridAreaType;
using ShapeType = P26_ScriptManager_CakeDeluxe.ShapeType;
using ColliderType = P26_ScriptManager_CakeDeluxe.ColliderType;

public class P26_CakeGridScript : MonoBehaviour
{
    /// <summary>
    /// Last area recorded as taken. UpdateHalfGridAccordingQuadGridTriangle overwrites it in left,
    /// right, top, bottom order, so the last fully taken half wins until the cell becomes
    /// WHOLE_GRID.
    /// </summary>
    public GridAreaType currentGridOccupiedArea;
    public int gridID;
    public int gridAnswerShapeAmount;
    /// <summary>
    /// Written only by CheckIsCorrect; it is not kept up to date as shapes are added.
    /// </summary>
    public bool isCorrect;
    /// <summary>
    /// Cleared by AddOccupiedObject and set again only by ResetGrid; marking the cell full does not
    /// change it.
    /// </summary>
    public bool isEmpty;
    /// <summary>
    /// Orientation limits: when false, OnVerticalColliders (or OnHorizontalColliders for the next
    /// flag) opens no half of that axis on a non-empty cell.
    /// </summary>
    public bool isOnlyVertical;
    public bool isOnlyHorizontal;
    public bool isOnlyRightTriangle;
    public bool isFreeForHalfGridRectangle;
    public bool isFreeForQuadGridTriangle;
    public bool isFreeForHalfGridTop;
    public bool isFreeForHalfGridBottom;
    public bool isFreeForHalfGridLeft;
    public bool isFreeForHalfGridRight;
    /// <summary>
    /// Quarter flags: the first word names the half (left, right, top, bottom) and the second names
    /// the quarter inside it. Two taken quarters of one half make that half taken.
    /// </summary>
    public bool isFreeForLeftLeft;
    public bool isFreeForLeftRight;
    public bool isFreeForRightLeft;
    public bool isFreeForRightRight;
    /// <summary>
    /// Quarter triangle recorded per quarter; in this class only the inner quarters (leftRight,
    /// rightLeft, topBottom, bottomTop) are ever set to something other than NONE.
    /// </summary>
    public ShapeType leftLeftShapeType;
    public ShapeType leftRightShapeType;
    public ShapeType rightLeftShapeType;
    public ShapeType rightRightShapeType;
    public bool isFreeForTopTop;
    public bool isFreeForTopBottom;
    public bool isFreeForBottomTop;
    public bool isFreeForBottomBottom;
    public ShapeType topTopShapeType;
    public ShapeType topBottomShapeType;
    public ShapeType bottomTopShapeType;
    public ShapeType bottomBottomShapeType;

    public List<ShapeType> freeAreaList = new List<ShapeType>();
    public List<ShapeType> answerShapeTypeList = new List<ShapeType>();
    /// <summary>
    /// May hold duplicates; CheckIsCorrect tests each entry separately.
    /// </summary>
    public List<ShapeType> occupiedShapeTypeList = new List<ShapeType>();
    public int collidedColliderID;
    /// <summary>
    /// All five references must be assigned, because OffAllColliders calls SetActive on each of
    /// them without a check.
    /// </summary>
    public GameObject wholeGridCollider;
    public GameObject halfGridTopCollider;
    public GameObject halfGridBottomCollider;
    public GameObject halfGridLeftCollider;
    public GameObject halfGridRightCollider;

    void Start()
    {

    }

    void Update()
    {

    }

    /// <summary>
    /// Returns the cell to an empty, fully free state. It also deactivates the colliders and
    /// restores their tags through OffAllColliders.
    /// </summary>
    public void ResetGrid()
    {
        occupiedShapeTypeList.Clear();
        freeAreaList.Clear();
        answerShapeTypeList.Clear();
        currentGridOccupiedArea = GridAreaType.NO_AREA;
        OffAllColliders();
        isEmpty = true;
        isOnlyHorizontal = true;
        isOnlyVertical = true;
        isOnlyRightTriangle = true;
        isFreeForHalfGridRectangle = true;
        isFreeForQuadGridTriangle = true;
        isFreeForHalfGridTop = true;
        isFreeForHalfGridBottom = true;
        isFreeForHalfGridLeft = true;
        isFreeForHalfGridRight = true;
        isFreeForTopTop = true;
        isFreeForTopBottom = true;
        isFreeForBottomTop = true;
        isFreeForBottomBottom = true;
        isFreeForLeftLeft = true;
        isFreeForLeftRight = true;
        isFreeForRightLeft = true;
        isFreeForRightRight = true;
        leftLeftShapeType = ShapeType.NONE;
        leftRightShapeType = ShapeType.NONE;
        rightLeftShapeType = ShapeType.NONE;
        rightRightShapeType = ShapeType.NONE;
        topTopShapeType = ShapeType.NONE;
        topBottomShapeType = ShapeType.NONE;
        bottomTopShapeType = ShapeType.NONE;
        bottomBottomShapeType = ShapeType.NONE;
    }

    /* working with grid colliders */
    public void TurnOnCollidersAccordingShapeType(ColliderType in_colliderType)
    {
        switch (in_colliderType)
        {
            case ColliderType.WHOLE_GRID_COLLIDER:
                OnWholeCollider();
                break;
            case ColliderType.HALF_GRID_HORIZONTAL_COLLIDER:
                OnHorizontalColliders();
                break;
            case ColliderType.HALF_GRID_VERTICAL_COLLIDER:
                OnVerticalColliders();
                break;
            default:
                Debug.Log("error in turn on grid collider");
                break;
        }
    }

    public void OffAllColliders()
    {
        wholeGridCollider.SetActive(false);
        halfGridTopCollider.SetActive(false);
        halfGridBottomCollider.SetActive(false);
        halfGridLeftCollider.SetActive(false);
        halfGridRightCollider.SetActive(false);
        // Tags are written back on every call, so a tag changed elsewhere is restored whenever
        // colliders are turned off.
        wholeGridCollider.tag = "Ten";
        halfGridTopCollider.tag = "Top";
        halfGridBottomCollider.tag = "Down";
        halfGridLeftCollider.tag = "Left";
        halfGridRightCollider.tag = "Right";
    }

    void OnWholeCollider()
    {
        // A cell already marked WHOLE_GRID gets no collider, only a log message.
        if (currentGridOccupiedArea != GridAreaType.WHOLE_GRID)
        {
            wholeGridCollider.SetActive(true);
        }
        else { Debug.Log(gameObject.name + " already fully occupied"); }
    }

    void OnHorizontalColliders()
    {
        // An empty cell opens both halves without looking at any free flag.
        if (isEmpty)
        {
            halfGridTopCollider.SetActive(true);
            halfGridBottomCollider.SetActive(true);
        }
        else if (currentGridOccupiedArea != GridAreaType.WHOLE_GRID)
        {
            if (isOnlyHorizontal)
            {
                // Each half opens only if it is not the recorded occupied area and its own free
                // flag is still set. With the top taken, for example, only the bottom collider can
                // come on.
                if (currentGridOccupiedArea != GridAreaType.HALF_GRID_TOP)
                {
                    if (isFreeForHalfGridTop)
                    {
                        Debug.Log(gameObject.name + " turn on half top grid collider");
                        halfGridTopCollider.SetActive(true);
                    }
                }
                if (currentGridOccupiedArea != GridAreaType.HALF_GRID_BOTTOM)
                {
                    if (isFreeForHalfGridBottom)
                    {
                        Debug.Log(gameObject.name + " turn on half bottom grid collider");
                        halfGridBottomCollider.SetActive(true);
                    }
                }
            }
            else
            {
                Debug.Log(gameObject.name + " not for horizontal");
            }
        }
    }

    void OnVerticalColliders()
    {
        if (isEmpty)
        {
            halfGridLeftCollider.SetActive(true);
            halfGridRightCollider.SetActive(true);
        }
        else if (currentGridOccupiedArea != GridAreaType.WHOLE_GRID)
        {
            if (isOnlyVertical)
            {
                if (currentGridOccupiedArea != GridAreaType.HALF_GRID_LEFT)
                {
                    if (isFreeForHalfGridLeft)
                    {
                        Debug.Log(gameObject.name + " turn on half left grid collider");
                        halfGridLeftCollider.SetActive(true);
                    }
                }
                if (currentGridOccupiedArea != GridAreaType.HALF_GRID_RIGHT)
                {
                    if (isFreeForHalfGridRight)
                    {
                        Debug.Log(gameObject.name + " turn on half right grid collider");
                        halfGridRightCollider.SetActive(true);
                    }
                }
            }
        }
        else
        {
            Debug.Log(gameObject.name + " not for vertical");
        }
    }

    /* working with grid contents */
    public void AddOccupiedObject(ShapeType in_occupiedShapeType)
    {
        // The count is at least one right after Add, so isEmpty always becomes false here.
        occupiedShapeTypeList.Add(in_occupiedShapeType);

        if (occupiedShapeTypeList.Count > 0)
        {
            isEmpty = false;
        }
    }

    public void SetGridIsHorizontalOrVertical(bool in_isHorizontal, bool in_isVertical)
    {
        isOnlyHorizontal = in_isHorizontal;
        isOnlyVertical = in_isVertical;
    }

    public void SetGridIsRightTriangle(bool in_isRightTriangle)
    {
        // Whatever value is passed, all half and quarter free flags are then cleared.
        isOnlyRightTriangle = in_isRightTriangle;

        SetGridToNotForHalfGridAndQuadTriangle();
    }

    public void AddFreeShapeList(List<ShapeType> in_freeShapeList)
    {
        // Copies the given list, so later changes to the caller's list do not affect this cell. A
        // null argument makes the List constructor throw.
        freeAreaList = new List<ShapeType>(in_freeShapeList);
    }
    public void ResetFreeShapeList()
    {
        freeAreaList.Clear();
    }

    public void SetUpAnswerShapeTypeList(List<ShapeType> in_answerShapeTypeList)
    {
        // Same copy rule as AddFreeShapeList.
        answerShapeTypeList = new List<ShapeType>(in_answerShapeTypeList);
    }
    public void ResetAnswerShapeTypeList()
    {
        answerShapeTypeList.Clear();
    }

    /// <summary>
    /// Plain membership test on freeAreaList; after UpdateGridToOccupiedFullGrid the list is empty,
    /// so every query returns false.
    /// </summary>
    public bool CheckIsAvailableFreeShape(ShapeType in_requiredFreeShape)
    {
        bool checkResult = false;

        if (freeAreaList.Contains(in_requiredFreeShape))
        {
            Debug.Log("grid :" + gameObject.name + ", is available with shapeType: " + in_requiredFreeShape.ToString());
            checkResult = true;
        }

        return checkResult;
    }

    /// <summary>
    /// Clears the free list, both orientation flags and every free flag, and sets the area to
    /// WHOLE_GRID. isEmpty is left as it is.
    /// </summary>
    public void UpdateGridToOccupiedFullGrid()
    {
        Debug.Log("update grid to occupied full grid");
        ResetFreeShapeList();

        currentGridOccupiedArea = GridAreaType.WHOLE_GRID;
        SetGridIsHorizontalOrVertical(false, false);
        SetGridToNotForHalfGridAndQuadTriangle();
    }

    /// <summary>
    /// Works out each half from its two quarters. Both free makes the half free again. Both taken
    /// marks the half taken, records it as the occupied area and clears isOnlyRightTriangle and the
    /// orientation flag of the other axis. Exactly one taken leaves the half flag as it was.
    /// </summary>
    public void UpdateHalfGridAccordingQuadGridTriangle()
    {
        if (isFreeForLeftLeft && isFreeForLeftRight)
        {
            isFreeForHalfGridLeft = true;
        }
        else if (!isFreeForLeftLeft && !isFreeForLeftRight)
        {
            isFreeForHalfGridLeft = false;

            currentGridOccupiedArea = GridAreaType.HALF_GRID_LEFT;

            isOnlyRightTriangle = false;
            isOnlyHorizontal = false;
        }
        if (isFreeForRightLeft && isFreeForRightRight)
        {
            isFreeForHalfGridRight = true;
        }
        else if (!isFreeForRightLeft && !isFreeForRightRight)
        {
            isFreeForHalfGridRight = false;

            currentGridOccupiedArea = GridAreaType.HALF_GRID_RIGHT;

            isOnlyRightTriangle = false;
            isOnlyHorizontal = false;
        }
        if (isFreeForTopTop && isFreeForTopBottom)
        {
            isFreeForHalfGridTop = true;
        }
        else if (!isFreeForTopTop && !isFreeForTopBottom)
        {
            isFreeForHalfGridTop = false;

            currentGridOccupiedArea = GridAreaType.HALF_GRID_TOP;

            isOnlyRightTriangle = false;
            isOnlyVertical = false;
        }
        if (isFreeForBottomTop && isFreeForBottomBottom)
        {
            isFreeForHalfGridBottom = true;
        }
        else if (!isFreeForBottomTop && !isFreeForBottomBottom)
        {
            isFreeForHalfGridBottom = false;

            currentGridOccupiedArea = GridAreaType.HALF_GRID_BOTTOM;

            isOnlyRightTriangle = false;
            isOnlyVertical = false;
        }
        // Example: quarters (false,false,false,false) on top and bottom make both half flags
        // false, so the area passes HALF_GRID_BOTTOM and ends as WHOLE_GRID.
        if (!isFreeForHalfGridTop && !isFreeForHalfGridBottom)
        {
            UpdateGridToOccupiedFullGrid();
        }
        if (!isFreeForHalfGridLeft && !isFreeForHalfGridRight)
        {
            UpdateGridToOccupiedFullGrid();
        }
    }

    public void UpdateForFreeAreaAccordingTrapezoid(ShapeType in_currentTrapezoid, int in_specificID)
    {
        // Up/down trapezoids take three of the four left/right quarters. ID 1 leaves only leftLeft
        // free and ID 2 leaves only rightRight free. Any other ID changes no quarter but still
        // sets the orientation flags.
        if (in_currentTrapezoid == ShapeType.TRAPEZOID_UP || in_currentTrapezoid == ShapeType.TRAPEZOID_DOWN)
        {
            if (in_specificID == 1)
            {
                isFreeForLeftRight = false;
                isFreeForRightLeft = false;
                isFreeForRightRight = false;
            }
            else if (in_specificID == 2)
            {
                isFreeForLeftLeft = false;
                isFreeForLeftRight = false;
                isFreeForRightLeft = false;
            }

            // Set before the recompute, which can then clear isOnlyHorizontal again or turn the
            // cell into a whole-grid occupant.
            SetGridIsHorizontalOrVertical(false, true);
        }
        else if (in_currentTrapezoid == ShapeType.TRAPEZOID_LEFT || in_currentTrapezoid == ShapeType.TRAPEZOID_RIGHT)
        {
            // Left/right trapezoids do the same on the top/bottom quarters. ID 1 leaves topTop
            // free and ID 2 leaves bottomBottom free.
            if (in_specificID == 1)
            {
                isFreeForTopBottom = false;
                isFreeForBottomTop = false;
                isFreeForBottomBottom = false;
            }
            else if (in_specificID == 2)
            {
                isFreeForTopTop = false;
                isFreeForTopBottom = false;
                isFreeForBottomTop = false;
            }

            SetGridIsHorizontalOrVertical(true, false);
        }
        // Records the triangle type in the inner quarter next to the free one. Example:
        // TRAPEZOID_UP with ID 1 sets leftRightShapeType. The recompute then sees both right
        // quarters taken, so the area becomes HALF_GRID_RIGHT.
        switch (in_currentTrapezoid)
        {
            case ShapeType.TRAPEZOID_UP:
                if (in_specificID == 1)
                {
                    leftRightShapeType = ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXPY;
                }
                else if (in_specificID == 2)
                {
                    rightLeftShapeType = ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXPY;
                }
                break;
            case ShapeType.TRAPEZOID_DOWN:
                if (in_specificID == 1)
                {
                    leftRightShapeType = ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY;
                }
                else if (in_specificID == 2)
                {
                    rightLeftShapeType = ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXNY;
                }
                break;
            case ShapeType.TRAPEZOID_LEFT:
                if (in_specificID == 1)
                {
                    topBottomShapeType = ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_NXPY;
                }
                else if (in_specificID == 2)
                {
                    bottomTopShapeType = ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_NXNY;
                }
                break;
            case ShapeType.TRAPEZOID_RIGHT:
                if (in_specificID == 1)
                {
                    topBottomShapeType = ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_PXPY;
                }
                else if (in_specificID == 2)
                {
                    bottomTopShapeType = ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_PXNY;
                }
                break;
            default:
                break;
        }
        // Any trapezoid rules out a half-grid rectangle, even when the ID matched neither branch
        // above.
        isFreeForHalfGridRectangle = false;
        UpdateHalfGridAccordingQuadGridTriangle();
    }

    public void UpdateForFreeAreaAccordingEqualTriangle(ShapeType in_currentEqualTriangle)
    {
        // An equal triangle takes only the two inner quarters of the axis. Starting from a reset
        // cell, each half then has one quarter taken, so the recompute changes no half flag and no
        // occupied area.
        if (in_currentEqualTriangle == ShapeType.EQUAL_TRIANGLE_UP || in_currentEqualTriangle == ShapeType.EQUAL_TRIANGLE_DOWN)
        {
            isFreeForLeftRight = false;
            isFreeForRightLeft = false;

            SetGridIsHorizontalOrVertical(false, true);
        }
        else if (in_currentEqualTriangle == ShapeType.EQUAL_TRIANGLE_LEFT || in_currentEqualTriangle == ShapeType.EQUAL_TRIANGLE_RIGHT)
        {
            isFreeForTopBottom = false;
            isFreeForBottomTop = false;

            SetGridIsHorizontalOrVertical(true, false);
        }
        // Both inner quarters get a triangle type; the NX/PX part of the name matches the
        // left/right or top/bottom quarter it is stored in.
        switch (in_currentEqualTriangle)
        {
            case ShapeType.EQUAL_TRIANGLE_UP:
                leftRightShapeType = ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXPY;
                rightLeftShapeType = ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXPY;
                break;
            case ShapeType.EQUAL_TRIANGLE_DOWN:
                leftRightShapeType = ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY;
                rightLeftShapeType = ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXNY;
                break;
            case ShapeType.EQUAL_TRIANGLE_LEFT:
                topBottomShapeType = ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_NXPY;
                bottomTopShapeType = ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_NXNY;
                break;
            case ShapeType.EQUAL_TRIANGLE_RIGHT:
                topBottomShapeType = ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_PXPY;
                bottomTopShapeType = ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_PXNY;
                break;
            default:
                break;
        }
        isFreeForHalfGridRectangle = false;
        UpdateHalfGridAccordingQuadGridTriangle();
    }

    /// <summary>
    /// Clears only the free flags. The occupied area, the lists, the orientation flags and the
    /// quarter shape types are left unchanged.
    /// </summary>
    public void SetGridToNotForHalfGridAndQuadTriangle()
    {
        isFreeForHalfGridRectangle = false;
        isFreeForQuadGridTriangle = false;

        isFreeForHalfGridTop = false;
        isFreeForHalfGridBottom = false;
        isFreeForHalfGridLeft = false;
        isFreeForHalfGridRight = false;
        isFreeForTopTop = false;
        isFreeForTopBottom = false;
        isFreeForBottomTop = false;
        isFreeForBottomBottom = false;
        isFreeForLeftLeft = false;
        isFreeForLeftRight = false;
        isFreeForRightLeft = false;
        isFreeForRightRight = false;
    }

    public void CheckIsCorrect()
    {
        // Correct means at least one shape was placed and every placed type is in the answer list.
        // Example: answers [A,B] with placed [A] is correct, but placed [A,C] is wrong at C.
        // Answer entries that were never placed are not checked.
        isCorrect = true;

        if (occupiedShapeTypeList.Count == 0)
        {
            isCorrect = false;
        }
        else
        {
            foreach (ShapeType occupiedShapeType in occupiedShapeTypeList)
            {
                if (!answerShapeTypeList.Contains(occupiedShapeType))
                {
                    Debug.Log(occupiedShapeType.ToString() + "not inside " + gameObject.name + " answer list!!");
                    isCorrect = false;
                    break;
                }
            }
        }

        if (isCorrect)
        {
            Debug.Log(gameObject.name + ": correct");
        }
        else
        {
            Debug.Log(gameObject.name + ": wrong");
        }
    }

    public void SetUpGridToOffSomePartsHorizontally(bool in_isFreeTopTop, bool in_isFreeTopBottom, bool in_isFreeBottomTop, bool in_isFreeBottomBottom)
    {
        // Example: (false,false,true,true) takes the whole top half. The recompute then clears
        // isFreeForHalfGridTop, sets the area to HALF_GRID_TOP and clears isOnlyVertical.
        isFreeForTopTop = in_isFreeTopTop;
        isFreeForTopBottom = in_isFreeTopBottom;

        isFreeForBottomTop = in_isFreeBottomTop;
        isFreeForBottomBottom = in_isFreeBottomBottom;

        UpdateHalfGridAccordingQuadGridTriangle();
    }

    /// <summary>
    /// Same as the horizontal version for the left/right quarters. Taking both halves,
    /// (false,false,false,false), turns the cell into WHOLE_GRID.
    /// </summary>
    public void SetUpGridToOffSomePartsVertically(bool in_isFreeLeftLeft, bool in_isFreeLeftRight, bool in_isFreeRightLeft, bool in_isFreeRightRight)
    {
        isFreeForLeftLeft = in_isFreeLeftLeft;
        isFreeForLeftRight = in_isFreeLeftRight;

        isFreeForRightLeft = in_isFreeRightLeft;
        isFreeForRightRight = in_isFreeRightRight;

        UpdateHalfGridAccordingQuadGridTriangle();
    }
}
