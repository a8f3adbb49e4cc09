/*
 * Unity component for a pressable node: each press either starts a link check coroutine on the
 * shared game manager or asks it to undo this node.
 */
using System.Collections.Generic;
using UnityEngine;

public class Node_P247 : MonoBehaviour
{
    public GameManager_P247_AL gameManager;
    public List<GameObject> list_LinkedNodes = new List<GameObject>();

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Pressed()
    {
        // The third child at its TweenPosition start point means a link check; any other position
        // means undo. This needs at least three children.
        if(transform.GetChild(2).localPosition == transform.GetChild(2).GetComponent<TweenPosition>().from)
        {
            // The coroutine runs on the manager, so it keeps running even if this node is
            // disabled.
            gameManager.StartCoroutine(gameManager.CheckLink(gameObject));
        }
        else
        {
            gameManager.Undo(gameObject);
        }
    }
}
