/*
 * While the draggable object is held, measures each frame the unsigned angle between the right
 * axis and the direction from the draggable object to the protractor. The press and release
 * handlers toggle isDragging.
 */
using UnityEngine;

public class DragAngleScript : MonoBehaviour 
{    
    public Vector3 startFrom0;
    public Vector3 startFrom180;
    public float cal1, cal2, cal3;
    public float angleFrom0;

    public GameObject protractorObject;
    public GameObject draggableObject;

    public Vector3 directionFromProtractor;
    public Vector3 directionOfMeasure;

    public bool isDragging;

    public Vector3 mousePos, screenMousePos;

    public float screenMultiplier;

    public UICamera NGUICamera;

    void Start() 
    {
        startFrom0 = new Vector3(-450f, 0f, 0f);
        startFrom180 = new Vector3(450f, 0f, 0f);
        // An integer height divided by a float gives a float, so a 960-pixel-high screen gives
        // 0.5.
        screenMultiplier = Screen.height/1920f;

        Debug.Log("screen height: " + Screen.height + ", screen width: " + Screen.width + ", screenMultiplier: " + screenMultiplier);
    }

    void Update() 
    {
        if (isDragging)
        {
            mousePos = Input.mousePosition;

            directionFromProtractor = protractorObject.transform.position - draggableObject.transform.position;

            directionOfMeasure = Vector3.right;

            // Ranges from 0 to 180 with no sign. Draggable left of the protractor gives 0, right
            // of it gives 180, and directly above or below gives 90.
            angleFrom0 = Vector3.Angle(directionFromProtractor, directionOfMeasure);
        }
    }

    public void OnPressingDraggableObject()
    {
        isDragging = true;
    }

    public void OnReleaseDraggableObject()
    {
        isDragging = false;
    }
}
