using System.Collections;
using UnityEngine;

/// <summary>
/// High Five board: the player drags the hand from its dock onto a person. The high-fived target is
/// the answer; after a short cheer the hand is back at the dock for the next one.
/// </summary>
public class GameManager_HighFive : MonoBehaviour
{
    // The hand's dock; its TweenAlpha is the light shown while the hand is away from it.
    public GameObject hand_Dock;
    public HighFive_Hand hand;
    public float cheerDuration = 1f;

    // Target of the last high five, and how many were given.
    public GameObject highFivedTarget;
    public int highFiveCount;

    /// <summary>
    /// Runs on the manager because the hand hides itself right after the slap.
    /// </summary>
    public IEnumerator Anim_HighFive(GameObject in_target)
    {
        highFivedTarget = in_target;
        highFiveCount++;

        yield return new WaitForSeconds(cheerDuration);
        // The hand hides itself at the dock after the slap; it comes back only after that.
        yield return new WaitUntil(() => !hand.gameObject.activeSelf);

        hand_Dock.GetComponent<TweenAlpha>().PlayReverse();
        hand.gameObject.SetActive(true);
    }
}
