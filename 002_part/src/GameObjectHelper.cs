using UnityEngine;

/// <summary>
/// Changes made to a GameObject and every object under it.
/// </summary>
public class GameObjectHelper
{
    /// <summary>
    /// Puts the object and all its children on the layer, e.g. so a UI camera that renders only
    /// that layer shows them.
    /// </summary>
    public static void SetLayerRecursively(GameObject gameObject, int layer)
    {
        gameObject.layer = layer;
        foreach (Transform child in gameObject.transform)
        {
            SetLayerRecursively(child.gameObject, layer);
        }
    }

    /// <summary>
    /// Activates or deactivates the object and each of its children themselves.
    /// </summary>
    public static void SetActiveRecursively(GameObject gameObject, bool isActive)
    {
        gameObject.SetActive(isActive);
        foreach (Transform child in gameObject.transform)
        {
            SetActiveRecursively(child.gameObject, isActive);
        }
    }
}
