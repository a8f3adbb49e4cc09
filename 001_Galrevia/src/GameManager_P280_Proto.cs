using UnityEngine;

/// <summary>
/// Cell Splicer prototype board: the two cell containers with their count labels, the submit
/// button, and the hint hand that comes back when the player has not split a cell for a while.
/// </summary>
public class GameManager_P280_Proto : MonoBehaviour
{
    // Child 0 and child 1 are the left and right containers; each holds its cells under child 1.
    public GameObject cellContainers;
    public UILabel containerLUiLabel;
    public UILabel containerRUiLabel;
    public GameObject button_Submit;

    public AudioClip audio_CellAppear;
    public AudioClip audio_CellDisappear;

    public GameObject hand;
    public float handDelay = 10f;
    // While handbool is set, handtimer counts up with the pointer released; at handDelay the hand
    // shows again. A split cell hides the hand and restarts the count.
    public bool handbool;
    public float handtimer;

    void Update()
    {
        if (!handbool)
        {
            return;
        }

        if (!Input.GetMouseButton(0))
        {
            handtimer += Time.deltaTime;
        }

        if (handtimer >= handDelay)
        {
            handbool = false;
            handtimer = 0f;
            hand.SetActive(true);
        }
    }
}
