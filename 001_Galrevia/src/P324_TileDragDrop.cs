/*
 * Makes a letter tile draggable so the player can reorder tiles in a grid. On press, it leaves a
 * pressed-looking clone in the tile's own parent, lifts the tile 50 units and starts the drag.
 * While the pointer is over a container, the clone steps one cell at a time toward the dragged
 * tile and the grid is re-laid out, so the gap follows the pointer. On release, the tile is
 * lowered again if it was never dragged, the clone is destroyed and onDropped is raised; P324_Ui
 * plays a sound on both pick-up and drop.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class P324_TileDragDrop : UIDragDropItem
{
    [SerializeField] UI2DSprite tileUp, tileDown;
    [SerializeField] UILabel charLabel;

    /// <summary>
    /// The placeholder made on press and destroyed on release; the move logic measures distances
    /// from it.
    /// </summary>
    private P324_TileDragDrop cachedClone;
    private TweenAlpha tweenAlpha;

    public UnityEvent onPickedUp = new UnityEvent();
    public UnityEvent onDropped = new UnityEvent();

    public string tileCharacter
    {
        get
        {
            return charLabel.text;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        tweenAlpha = charLabel.GetComponent<TweenAlpha>();
    }

    /// <summary>
    /// Last container hovered, so the grid and table lookups run only when the pointer enters a
    /// different container.
    /// </summary>
    private UIDragDropContainer prevFrameContainer;

    /// <summary>
    /// By default the label starts fully transparent and stays so until PlayFadeIn runs its alpha
    /// tween from the start.
    /// </summary>
    public void SetData(char c, bool fadeOutAlpha = true)
    {
        charLabel.text = c.ToString();
        if (fadeOutAlpha)
        {
            charLabel.alpha = 0.0f;
        }
    }

    public void PlayFadeIn()
    {
        tweenAlpha.ResetToBeginning();
        tweenAlpha.PlayForward();
    }

    /// <summary>
    /// wasPressed gates the release path, so a press refused as non-interactable does nothing on
    /// release; wasDragged tells a tap from a drag.
    /// </summary>
    private bool wasDragged;
    private bool wasPressed;

    protected override void OnPress(bool isPressed)
    {
        base.OnPress(isPressed);

        if (!interactable)
        {
            return;
        }

        if (isPressed)
        {
            wasPressed = true;
            onPickedUp.Invoke();

            // The copy takes the tile's place in the same parent, at the same scale and position,
            // and shows the pressed sprite.
            cachedClone = Instantiate(this);
            cachedClone.transform.parent = gameObject.transform.parent;
            cachedClone.transform.localScale = gameObject.transform.localScale;
            cachedClone.SetAsPressed();

            // position the clone at the same location as this drag-n-drop item
            cachedClone.transform.position = mTrans.position;
            Vector3 currentLocalPosition = mTrans.localPosition;
            currentLocalPosition.y += 50.0f;
            mTrans.localPosition = currentLocalPosition;

            OnDragStart();
        }
        else if (wasPressed)
        {
            onDropped.Invoke();

            // A tap without a drag only lowers the tile by the 50 units it was lifted.
            if (!wasDragged)
            {
                // revert to original position
                Vector3 currentLocalPosition = mTrans.localPosition;
                currentLocalPosition.y -= 50.0f;
                mTrans.localPosition = currentLocalPosition;
            }
            wasDragged = false;
            wasPressed = false;
            Destroy(cachedClone.gameObject);
        }
    }

    protected override void OnDragDropStart()
    {
        base.OnDragDropStart();
        wasDragged = true;
    }

    protected override void OnDragDropRelease(GameObject surface)
    {
        base.OnDragDropRelease(surface);
        clearReferences();
    }

    protected override void OnDragDropMove(Vector2 delta)
    {
        base.OnDragDropMove(delta);

        // The container under the pointer, or null when nothing is hovered.
        UIDragDropContainer container = UICamera.hoveredObject ? NGUITools.FindInParents<UIDragDropContainer>(UICamera.hoveredObject) : null;

        if (container != null)
        {
            if (container != prevFrameContainer)
            {
                mGrid = NGUITools.FindInParents<UIGrid>(cachedClone.gameObject);
                mTable = NGUITools.FindInParents<UITable>(cachedClone.gameObject);
                prevFrameContainer = container;
            }

            // vertical
            if (mGrid != null)
            {
                if (mGrid.arrangement == UIGrid.Arrangement.Vertical)
                {
                    // The offset is converted to the root's local units. E.g. with cellHeight 100
                    // and the tile 60 units below the clone, yDiff 60 exceeds 50, so the clone
                    // moves from y 0 to 0 - 100 - 1 = -101, just past the neighbouring cell.
                    float yDiff = (cachedClone.transform.position.y - mTrans.position.y) / mRoot.transform.localScale.y;
                    if (Mathf.Abs(yDiff) > mGrid.cellHeight / 2)
                    {
                        Vector3 newPosition = cachedClone.transform.localPosition;
                        newPosition.y = newPosition.y + mGrid.cellHeight * -Mathf.Sign(yDiff) + Mathf.Sign(yDiff) * -1;
                        newPosition.z = 0;
                        cachedClone.transform.localPosition = newPosition;

                        mGrid.Reposition();
                    }
                }

                // horizontal
                if (mGrid.arrangement == UIGrid.Arrangement.Horizontal)
                {
                    // Here the offset is tile minus clone. E.g. with cellWidth 80 and the tile 50
                    // units to the right, xDiff 50 exceeds 40 and the clone moves to x + 81. The
                    // first child never moves left and the last never moves right.
                    float xDiff = (mTrans.position.x - cachedClone.transform.position.x) / mRoot.transform.localScale.x;
                    List<Transform> childList = mGrid.GetChildList();
                    int cloneIndex = childList.FindIndex(a => a == cachedClone.transform);
                    bool isLastIndex = cloneIndex == childList.Count - 1;
                    bool isFirstIndex = cloneIndex == 0;
                    if (Mathf.Abs(xDiff) > mGrid.cellWidth / 2)
                    {
                        if (!(isLastIndex && xDiff > 0))
                        {
                            if (!(isFirstIndex && xDiff < 0))
                            {
                                Vector3 newPosition = cachedClone.transform.localPosition;
                                newPosition.x = newPosition.x + mGrid.cellWidth * Mathf.Sign(xDiff) + Mathf.Sign(xDiff);
                                newPosition.z = 0;
                                cachedClone.transform.localPosition = newPosition;

                                mGrid.Reposition();
                            }
                        }
                    }
                }
            }

            // table
            if (mTable != null)
            {
                // Tables are only flagged to re-lay out on their next update.
                mTable.repositionNow = true;
            }
        }
        else
        {
            // Leaving every container forgets the cached one, so re-entering looks up the grid and
            // table again.
            clearReferences();
        }
    }

    private void clearReferences()
    {
        prevFrameContainer = null;
    }

    /// <summary>
    /// Swaps to the down sprite and sets the label 4 units up.
    /// </summary>
    private void SetAsPressed()
    {
        tileUp.gameObject.SetActive(false);
        tileDown.gameObject.SetActive(true);
        charLabel.transform.localPosition = new Vector3(0.0f, 4.0f, 0.0f);
    }
}
