/*
 * Sends the player to targetRoom through Hub_FastTravel when the Mathling object enters this
 * trigger. Nothing happens if no room is set or a hub transition is running.
 */
using UnityEngine;

public class Hub_MovePlayerBox : MonoBehaviour
{
    public GameObject targetRoom;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (targetRoom != null && !Hub_SceneManager.isAnimating)
        {
            if (other.gameObject == Hub_SceneManager.GetMathlingObj.gameObject)
            {
                Debug.Log("Moving to target room: " + targetRoom.name);
                Hub_FastTravel._MoveToRoom(targetRoom);
            }
        }
    }
}
