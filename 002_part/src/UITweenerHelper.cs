using UnityEngine;

/// <summary>
/// Plays or resets together the NGUI tweens of one tween group on an object.
/// </summary>
public class UITweenerHelper
{
    /// <summary>
    /// Plays forward, from the start, every tween of the group on the object (and its children).
    /// </summary>
    public static void PlayTweenGroup(GameObject gameObject, int tweenGroup, bool includeChildren)
    {
        foreach (UITweener tweener in GetTweeners(gameObject, includeChildren))
        {
            if (tweener.tweenGroup == tweenGroup)
            {
                tweener.ResetToBeginning();
                tweener.PlayForward();
            }
        }
    }

    /// <summary>
    /// Puts every tween of the group on the object (and its children) back at its start and stops
    /// it.
    /// </summary>
    public static void ResetTweenGroup(GameObject gameObject, int tweenGroup, bool includeChildren)
    {
        foreach (UITweener tweener in GetTweeners(gameObject, includeChildren))
        {
            if (tweener.tweenGroup == tweenGroup)
            {
                tweener.ResetToBeginning();
                tweener.enabled = false;
            }
        }
    }

    private static UITweener[] GetTweeners(GameObject gameObject, bool includeChildren)
    {
        return includeChildren ? gameObject.GetComponentsInChildren<UITweener>(true) : gameObject.GetComponents<UITweener>();
    }
}
