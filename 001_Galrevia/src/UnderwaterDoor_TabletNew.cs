/*
 * Hover scales the tablet's first child; a press sends that child's label text to the game
 * manager's tablet animation.
 */
using UnityEngine;

public class UnderwaterDoor_TabletNew: MonoBehaviour {

    public GameManager_P223_AL gameManager;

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
        // Presses are ignored while submitting, and the coroutine runs on this tablet, so
        // disabling it stops the animation.
        if(!gameManager.bool_Submitting)
        StartCoroutine(gameManager.Anim_Tablet(transform.GetChild(0).GetComponent<UILabel>().text));
    }
 
}
