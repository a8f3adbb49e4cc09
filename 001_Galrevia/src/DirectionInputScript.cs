/*
 * Tracks whether a pad knob is held, as reported by OnPressingKnod and OnReleasingKnod. While it
 * is held, Update recomputes camera conversions of the knob's transform position every frame and
 * scales them by screenRatio. Start fixes screenRatio and padRadius once.
 */
using UnityEngine;

public class DirectionInputScript : MonoBehaviour 
{
    public GameObject padObject;

    public GameObject knodObject;
    public GameObject movingObject;

    public Vector2 movingDirection;

    public Vector3 calibration;

    public float tiltMultiplier = 1.75f;
    public float padRadius;
    public bool isPressingKnod;

    public float screenRatio;

    public Vector3 currentMousePos;
    public Vector3 currentMouseWorldPos;
    public Vector3 currentMouseViewPos;
    public Vector3 currentMouseScreenPos;
    public Vector3 convertedPos;

    void Start() 
    {
        Debug.Log("screen width: " + Screen.width + ", screen height: " + Screen.height);
        // Scales relative to a 1080-pixel-wide layout; for example, a 540-pixel-wide screen gives
        // 2.0.
        screenRatio = 1080f / Screen.width;

        // Half the pad collider's world-space width. The pad needs a BoxCollider2D, or Start
        // throws here.
        float temp_radius = padObject.GetComponent<BoxCollider2D>().bounds.size.x;
        padRadius = temp_radius / 2f;

        isPressingKnod = false;
    }

    void Update() 
    {
        if(isPressingKnod)
        {
            currentMousePos = Input.mousePosition;
            currentMouseWorldPos = UICamera.currentCamera.ScreenToWorldPoint(knodObject.transform.position) * screenRatio;
            currentMouseViewPos = UICamera.currentCamera.ScreenToViewportPoint(knodObject.transform.position) * screenRatio;
            currentMouseScreenPos = UICamera.currentCamera.ViewportToScreenPoint(knodObject.transform.position) * screenRatio;
        }
    }

    public void OnPressingKnod()
    {
        isPressingKnod = true;
    }

    public void OnReleasingKnod()
    {
        isPressingKnod = false;
    }
}
