/*
 * Pressing a node asks the game manager to check a link when its third child rests at its tween
 * start, and otherwise to undo it.
 */
using System.Collections.Generic;
using UnityEngine;

public class Node_P247_AL : MonoBehaviour
{
    public GameManager_P247_AL gameManager;
    public List<GameObject> list_LinkedNodes = new List<GameObject>();

    public void Pressed()
    {
        if (transform.GetChild(2).localPosition == transform.GetChild(2).GetComponent<TweenPosition>().from)
        {
            gameManager.StartCoroutine(gameManager.CheckLink(gameObject));
        }
        else
        {
            gameManager.Undo(gameObject);
        }
    }
}
