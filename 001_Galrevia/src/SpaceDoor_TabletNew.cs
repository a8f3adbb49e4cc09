/*
 * A press starts the manager's tablet coroutine and passes it the text of this object's first
 * child label.
 */
using UnityEngine;

public class SpaceDoor_TabletNew : MonoBehaviour
{
    public GameManager_P226_AL gameManager;
    public void Tablet_Pressed()
    {
        gameManager.StartCoroutine(gameManager.Anim_Tablet(transform.GetChild(0).GetComponent<UILabel>().text));
    }
}
