/*
 * Drop slot that mirrors the token of the disc placed in it and reports each change. DroppedDisc
 * records the disc and its token, shows the matching y or x sprite or a label (* shown as x, / as
 * ÷), and raises onDiscSlotted. RemovedDisc clears the slot and raises onDiscRemoved. The disc
 * class calls both methods.
 */
using UnityEngine;
using UnityEngine.Events;

public class P328_DataDiscDropContainer : UIDragDropContainer
{
    [SerializeField]
    private GameObject slottedSprite;
    [SerializeField]
    private UILabel label;

    [SerializeField]
    private GameObject yVar;
    [SerializeField]
    private GameObject xVar;
    
    public UnityEvent onDiscSlotted = new UnityEvent();
    public UnityEvent onDiscRemoved = new UnityEvent();

    /// <summary>
    /// Keeps the last slotted token after RemovedDisc, so read it only while isSlotted is true.
    /// </summary>
    public string variable { get; private set; }
    public bool isSlotted { get; private set; }
    public P328_DataDiscDragDrop slottedDisc { get; private set; }

    public void DroppedDisc(P328_DataDiscDragDrop disc)
    {
        variable = disc.variable;
        slottedSprite.SetActive(true);
        
        switch (variable)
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
                label.text = variable;
                break;
        }

        isSlotted = true;
        slottedDisc = disc;
        onDiscSlotted.Invoke();
    }

    public void RemovedDisc()
    {
        // The label is left as it was; only the sprites, flags and disc reference are cleared.
        slottedSprite.SetActive(false);
        yVar.SetActive(false);
        xVar.SetActive(false);
        isSlotted = false;
        slottedDisc = null;
        onDiscRemoved.Invoke();
    }
}
