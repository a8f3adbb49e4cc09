/*
 * Handles one answer tablet: hovering scales its label, and pressing highlights it and hands the
 * label text to the manager.
 */
using UnityEngine;

public class UnderwaterDoor_Tablet_AL : MonoBehaviour
{
    public GameManager_P223_AL gameManager;
    Color oldTabletLabelColor;
    private void Start()
    {
        oldTabletLabelColor = transform.GetChild(0).GetComponent<UILabel>().color;
        // Caches the label colour at full alpha so every tablet can be reset to it on each press.
        oldTabletLabelColor.a = 1f;
    }

    public void Tablet_HoverOver()
    {
        transform.GetChild(0).GetComponent<TweenScale>().PlayForward();
    }

    public void Tablet_HoverRelease()
    {
        transform.GetChild(0).GetComponent<TweenScale>().PlayReverse();
    }

    public void Tablet_Pressed()
    {
        // Presses are ignored while the manager is submitting. Otherwise every tablet label under
        // the tablet parent is reset before this one is tinted, so only one stays highlighted.
        if (!gameManager.bool_Submitting)
        {
            foreach (Transform child in gameManager.tablet_Parent.transform)
            {
                child.GetChild(0).GetComponent<UILabel>().color = oldTabletLabelColor;
            }
            transform.GetChild(0).GetComponent<UILabel>().color = new Color(0, 0.5921569f, 165);
            // The manager's coroutine runs on this tablet's component, so it stops if this tablet
            // is disabled.
            StartCoroutine(gameManager.Anim_Tablet(transform.GetChild(0).GetComponent<UILabel>().text));
        }
    }
}
