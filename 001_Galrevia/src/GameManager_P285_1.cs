using UnityEngine;

/// <summary>
/// Rail Fix track with read-out numbers and a hint hand: the track of GameManager_P285, plus the
/// hand that comes back when the player has not touched a bar for a while.
/// </summary>
public class GameManager_P285_1 : GameManager_P285
{
    public VoiceOverAssetBundleHandler numberVoiceOverHandler;

    public GameObject hand;
    public float handDelay = 10f;
    // While handbool is set, handtimer counts up with the pointer released; at handDelay the hand
    // shows again. Touching a bar hides the hand and restarts the count.
    public bool handbool;
    public float handtimer;

    protected override void Update()
    {
        base.Update();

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
