/*
 * Lays the hub's containers out side by side, sizes the walk-area collider to cover them, and
 * moves the mathling toward the pointer each frame while a press is held. Press and release set
 * the shared Hub_SceneManager.isWalking flag. Any running Hub_SceneManager animation blocks
 * walking and clears that flag.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
[RequireComponent(typeof(BoxCollider2D))]
[RequireComponent(typeof(UIEventTrigger))]
public class Hub_AreaManager : MonoBehaviour
{
    [Header("UIWidget must be at a depth above the containers but below buttons!\n")]
    Camera mCamera;

    public float maxXPos = 0;
    public float maxYPos = 0;
    public float maxXCamPos = 0;
    public float mathling_StartHeight = -710;
    BoxCollider2D walkAreaCollider2D;

    [Header("Container List Stuff")]
    public List<Transform> list_Containers = new List<Transform>();
    private int containerWidth = 2560;

    private void Awake()
    {
        // Centres the row on this object: with three containers the first offset is -(2560*2)/2,
        // so x is -2560, 0 and 2560.
        for (int i = 0; i< list_Containers.Count; i++)
        {
            list_Containers[i].localPosition = new Vector2(
                    -((containerWidth * (list_Containers.Count - 1)) / 2) + (containerWidth * i )
                    , 0
                    );
        }

        walkAreaCollider2D = GetComponent<BoxCollider2D>();
        // Width covers every container (three give 7680); height is fixed at 1920.
        walkAreaCollider2D.size = new Vector2(
                containerWidth * (list_Containers.Count),
                1920
            );
    }
    void Start()
    {
        mCamera = Hub_SceneManager.GetCameraObj.GetComponent<UICamera>().cachedCamera;

        // Half the width left once the camera's own view (1920 times its aspect) is removed: three
        // containers at 16:9 give (7680 - 3413.3) / 2, about 2133. A positive Inspector value is
        // kept as is.
        if (maxXCamPos <= 0)
            maxXCamPos = (((containerWidth * list_Containers.Count) - (1920 * Hub_SceneManager.GetCameraObj.GetComponent<Camera>().aspect)) / 2);
    }

    void Update()
    {
        if (!Hub_SceneManager.isAnimating)
        {
            if (Hub_SceneManager.isWalking)
            {
                // The pointer goes to world space through the UI camera, then into this object's
                // local space, the same space the containers were placed in.
                Hub_SceneManager.Char_MoveToPos(
                    transform.InverseTransformPoint(mCamera.ScreenToWorldPoint(Input.mousePosition)),
                    maxXCamPos,
                    maxXPos,
                    maxYPos
                    );
            }
        }
        else
        {
            // Cleared here, so a press held through an animation does not resume walking; a new
            // press is needed.
            Hub_SceneManager.isWalking = false;
        }
    }

    public void Button_OnPress()
    {
        if (!Hub_SceneManager.isAnimating)
            Hub_SceneManager.isWalking = true;
    }

    public void Button_OnRelease()
    {
        Hub_SceneManager.isWalking = false;
    }
}
