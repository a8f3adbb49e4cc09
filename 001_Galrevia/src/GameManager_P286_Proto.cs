using UnityEngine;

/// <summary>
/// Zapple Pie prototype: the Zapple Pie game of GameManager_P286, with destroyed zapples parked
/// under zapple_Pool, the count shown as soon as a zapple is picked in the answering part, and a
/// hint finger that comes back when the player has not touched a zapple for a while.
/// </summary>
public class GameManager_P286_Proto : GameManager_P286
{
    public Transform zapple_Pool;

    public float handDelay = 10f;
    // While handbool is set, handtimer counts up with the pointer released; at handDelay the finger
    // shows again. Pressing a zapple hides the finger and restarts the count.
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
            finger.SetActive(true);
        }
    }

    /// <summary>
    /// A zapple was picked in the answering part; in_count zapples are picked now, as a_Label shows.
    /// </summary>
    public void ZappleMoved_OnPress(int in_count)
    {
        Debug.Log("Zapples picked: " + in_count);
        Anim_Numbers();
    }
}
