/*
 * At start, copies the event type from the camera tagged NGUICamera onto the assigned UICamera,
 * only when useNGUICameraSetting is set.
 */
using UnityEngine;

public class Grade6_Camera : MonoBehaviour
{
    [SerializeField] private UICamera uiCamera;
    [SerializeField] private bool useNGUICameraSetting;

    private void Start()
    {
        var COMPONENT_NGUI_CAMERA = GameObject.FindGameObjectWithTag("NGUICamera").GetComponent<UICamera>();

        if (useNGUICameraSetting && COMPONENT_NGUI_CAMERA != null)
        {
            uiCamera.eventType = COMPONENT_NGUI_CAMERA.eventType;
        }
    }
}
