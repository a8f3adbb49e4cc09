using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Parents itself to the first childless slot it touches, and returns to the parent it had at start
/// when leaving the slot it sits in.
/// </summary>
public class AnswerManager_P319 : MonoBehaviour
{
    private Transform oldParent;

    // Start is called before the first frame update
    void Start()
    {
        oldParent = transform.parent;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.name.Contains("Slot"))
        {
            // A slot that already has a child is skipped, so two pieces never share one slot.
            if(other.transform.childCount < 1)
            {
                transform.parent = other.transform;
            }
        }
    }
    private void OnTriggerExit2D(Collider2D other)
    {
        if(other.name.Contains("Slot") && transform.parent == other.transform)
        {
            transform.parent = oldParent;
        }
    }
}
