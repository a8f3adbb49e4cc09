using UnityEngine;

/// <summary>
/// Plays or resets the tweens of one tween group on an object, and on its children when asked.
/// </summary>
public class UITweenerHelper
{
    /// <summary>
    /// Plays the group's tweens forward from where they are.
    /// </summary>
    public static void PlayTweenGroup(GameObject gameObject, int tweenGroup, bool isChildrenIncluded)
    {
        foreach (UITweener tweener in GetTweeners(gameObject, isChildrenIncluded))
        {
            if (tweener.tweenGroup == tweenGroup)
            {
                tweener.PlayForward();
            }
        }
    }

    /// <summary>
    /// Puts the group's tweens back at their forward start and stops them there.
    /// </summary>
    public static void ResetTweenGroup(GameObject gameObject, int tweenGroup, bool isChildrenIncluded)
    {
        foreach (UITweener tweener in GetTweeners(gameObject, isChildrenIncluded))
        {
            if (tweener.tweenGroup == tweenGroup)
            {
                // A tween last played in reverse is turned forward first, so that ResetToBeginning
                // goes back to the forward start.
                if (tweener.direction != AnimationOrTween.Direction.Forward)
                {
                    tweener.PlayForward();
                }
                tweener.ResetToBeginning();
                tweener.enabled = false;
            }
        }
    }

    private static UITweener[] GetTweeners(GameObject gameObject, bool isChildrenIncluded)
    {
        if (isChildrenIncluded)
        {
            return gameObject.GetComponentsInChildren<UITweener>(true);
        }
        return gameObject.GetComponents<UITweener>();
    }
}
