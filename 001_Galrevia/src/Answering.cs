using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Answering : MonoBehaviour
{
    /// <summary>
    /// Both colliders must be assigned in the Inspector, or Update throws every frame.
    /// </summary>
    public BoxCollider2D col;
    public BoxCollider2D coll;
    public UILabel label;
    // Start is called before the first frame update
    void Start()
    {      
    }

    // Update is called once per frame
    void Update()
    {
        // IsTouching reports contact from the last physics step, so a touching pair logs every
        // rendered frame.
        if (col.IsTouching(coll))
        {
            Debug.Log("touch");
        }      
    }
}
