/*
 * Draggable token disc used to build an equation. SetData picks which visual shows the token: the
 * y or x sprite, or a label with * shown as x and / as ÷. The disc remembers the drop container it
 * occupies. Pressing the disc empties that container, and a tap without dragging slots it back. A
 * drag released onto another container moves the disc there and sends any disc already in that
 * slot to this disc's old container or back to its origin. Releasing anywhere else returns the
 * disc to origin.
 */
using UnityEngine;
using UnityEngine.Events;

public class P328_DataDiscDragDrop : UIDragDropItem
{
    /// <summary>
    /// Home parent set by SetUp; the disc returns here when reset or dropped outside a container.
    /// </summary>
    private Transform origin;
    [SerializeField]
    private UILabel label;

    [SerializeField]
    private GameObject yVar;
    [SerializeField]
    private GameObject xVar;
    
    
    private UIWidget widget;

    public UnityEvent onPickedUp = new UnityEvent();
    public UnityEvent onDropped = new UnityEvent();

    /// <summary>
    /// Container this disc is slotted in, or null; it is kept through a press so the disc can
    /// return to it or swap into it.
    /// </summary>
    private P328_DataDiscDropContainer cachedContainer;
    
    /// <summary>
    /// Tells a tap from a drag at release time.
    /// </summary>
    private bool wasDragged;
    /// <summary>
    /// Lets a tap fire onDropped only after a press that was seen while the disc was interactable.
    /// </summary>
    private bool wasPressed;
    
    public string variable { get; private set; }

    protected override void Awake()
    {
        base.Awake();
        widget = GetComponent<UIWidget>();
        yVar.gameObject.SetActive(false);
        xVar.SetActive(false);
        label.gameObject.SetActive(false);
    }

    public void SetData(string var)
    {
        this.variable = var;
        switch (var)
        {
            case "y":
                yVar.SetActive(true);
                xVar.SetActive(false);
                label.gameObject.SetActive(false);
                break;
            case "x":
                yVar.SetActive(false);
                xVar.SetActive(true);
                label.gameObject.SetActive(false);
                break;
            case "*":
                yVar.SetActive(false);
                xVar.SetActive(false);
                label.gameObject.SetActive(true);
                label.text = "x";
                break;
            case "/":
                yVar.SetActive(false);
                xVar.SetActive(false);
                label.gameObject.SetActive(true);
                label.text = "÷";
                break;
            default:
                yVar.SetActive(false);
                xVar.SetActive(false);
                label.gameObject.SetActive(true);
                label.text = var;
                break;
        }
    }
    
    public void SetUp(Transform origin)
    {
        this.origin = origin;
        // Passing false keeps the disc's local position and rotation values instead of preserving
        // its world placement.
        mTrans.SetParent(origin, false);
        mTrans.localScale = Vector3.one;
    }

    /// <summary>
    /// Reset to orgin
    /// </summary>
    public void ResetItem(bool shrinked)
    {
        // Frees the container first so it no longer references this disc, then syncs mParent so
        // base drag code uses the new parent. With shrinked set, the disc sits at scale zero,
        // ready for ShowItemOnIntro.
        EjectFromContainer();
        mTrans.parent = origin;
        mParent = mTrans.parent;
        if (shrinked)
        {
            mTrans.localPosition = Vector3.zero;
            mTrans.localScale = Vector3.zero;
        }
        else
        {
            mTrans.localPosition = Vector3.one;
            mTrans.localScale = Vector3.one;
        }
        widget.alpha = 1f;
    }

    public void ShowItemOnIntro()
    {
        mTrans.localScale = Vector3.zero;
        // Grows from zero to full size over 0.167 s.
        TweenScale.Begin(gameObject, 0.167f, Vector3.one);
    }

    protected override void OnPress(bool isPressed)
    {
        base.OnPress(isPressed);
        if (!interactable)
            return;

        if (isPressed)
        {
            onPickedUp.Invoke();
            if (cachedContainer != null)
            {
                // The container is cleared but cachedContainer is kept, so a tap can refill it and
                // a drag can swap a disc into it.
                cachedContainer.RemovedDisc();
            }
            widget.alpha = 1f;
            wasPressed = true;
        }
        else
        {
            if (!wasDragged)
            {
                if (wasPressed)
                    onDropped.Invoke();
                if (cachedContainer != null)
                {
                    // Near-zero alpha hides the disc while the container shows the token itself;
                    // the disc stays in the slot so it can be picked up again.
                    widget.alpha = 0.01f;
                    SlotToContainer(cachedContainer);
                    mTrans.localPosition = Vector3.zero;
                }
            }

            wasDragged = false;
            wasPressed = false;
            mPressed = false;
        }
    }

    public void SetInteractable(bool interactable)
    {
        this.interactable = interactable;
        // Clears press state so a press begun before locking does not count as a tap later.
        if (!interactable)
        {
            wasDragged = false;
            wasPressed = false;
            mPressed = false;
        }
    }

    protected override void OnDragDropStart()
    {
        base.OnDragDropStart();
        wasDragged = true;
    }
    
    protected override void OnDragDropRelease(GameObject surface)
    {
        if (mCollider != null)
            mCollider.enabled = true;
        else if (mCollider2D != null)
            mCollider2D.enabled = true;

        // Searches the surface and its parents for a container, so a drop on any child of the slot
        // counts.
        P328_DataDiscDropContainer container =
            surface ? NGUITools.FindInParents<P328_DataDiscDropContainer>(surface) : null;
        if (container != null)
        {
            if (container != cachedContainer)
            {
                mTrans.parent = container.reparentTarget != null ? container.reparentTarget : container.transform;
                P328_DataDiscDragDrop otherdisc = container.slottedDisc;
                if (otherdisc != null)
                {
                    // Swap: if disc A moves from slot 1 to slot 2, which holds disc B, then B goes
                    // into slot 1. If A came from its origin instead, B is sent back to its own
                    // origin.
                    if (cachedContainer != null)
                    {
                        otherdisc.SlotToContainer(cachedContainer);
                        otherdisc.mTrans.parent = cachedContainer.reparentTarget != null ? cachedContainer.reparentTarget : cachedContainer.transform;
                        otherdisc.mParent = otherdisc.mTrans.parent;
                        otherdisc.mTrans.localPosition = Vector3.zero;
                    }

                    else
                    {
                        otherdisc.ResetItem(false);
                    }
                }

                SlotToContainer(container);
                mTrans.localPosition = Vector3.zero;
            }
            else
            {
                // Dropped back on its own container: the disc re-slots without changing
                // cachedContainer.
                container.DroppedDisc(this);
                mTrans.parent = cachedContainer.reparentTarget != null
                    ? cachedContainer.reparentTarget
                    : cachedContainer.transform;
            }

            widget.alpha = 0.01f;
        }
        else
        {
            EjectFromContainer();
            mTrans.parent = origin;
            mTrans.localPosition = Vector3.zero;
        }

        // Keeps the base class's parent record in step with the new parent.
        mParent = mTrans.parent;

        NGUITools.MarkParentAsChanged(gameObject);

        // The base release handler is not called, so this calls OnDragDropEnd, which also fires
        // onDropped.
        OnDragDropEnd();
    }

    protected override void OnDragDropEnd()
    {
        base.OnDragDropEnd();
        onDropped.Invoke();
    }

    protected void SlotToContainer(P328_DataDiscDropContainer container)
    {
        container.DroppedDisc(this);
        cachedContainer = container;
    }

    private void EjectFromContainer()
    {
        if (cachedContainer != null)
        {
            cachedContainer.RemovedDisc();
            cachedContainer = null;
        }
    }
}
