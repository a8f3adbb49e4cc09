/*
 * Sizes this container's trigger collider to twice its widget's width and the full height, and
 * reactivates the assigned parent object when the camera enters that trigger.
 */
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
public class Hub_ContainerCollisions : MonoBehaviour
{
    [Tooltip("For scene optimization - " +
            "When camera collider passes this container's collider, " +
            "this container's parent will be disabled. " +
            "It will be reenabled once recollide.")]
    public GameObject parent;

    UIWidget uiWidget;

    void Awake()
    {
        uiWidget = GetComponent<UIWidget>();

        GetComponent<BoxCollider2D>().size = new Vector2(
                uiWidget.width * 2,
                uiWidget.height
        );
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Matched by transform identity with the camera object, so all other colliders are
        // ignored.
        if (other.transform == Hub_SceneManager.GetCameraObj)
        {
            parent.SetActive(true);
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.transform == Hub_SceneManager.GetCameraObj)
        {
        }
    }
}
