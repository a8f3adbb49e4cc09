/*
 * Follows the pointer and turns each pass through a piece into a slice. Entering a collider whose
 * name contains "obj" records the start point; leaving it records the end point and calls
 * TestG6.Slice.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TestSelectorScript : MonoBehaviour
{
    public TestG6 manager;
    Vector3 startSlice;
    Vector3 endSlice;

    void Update()
    {
        if (Input.touchCount > 0 || Input.GetMouseButton(0))
        {
            transform.position = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
        }

    }



    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.name.Contains("obj"))
        {
            // Start and end points combine obj_Parent's local position with the selector's local
            // position.
            startSlice = manager.obj_Parent.localPosition + transform.localPosition;
            Debug.Log("Slice Enter : " + startSlice);
        }
    }


    void OnTriggerExit2D(Collider2D other)
    {

        if (other.name.Contains("obj"))
        {
            endSlice = manager.obj_Parent.localPosition + transform.localPosition;
            Debug.Log("Slice Exit : " + endSlice);
            manager.Slice(other.transform, startSlice, endSlice);
            // Both points are cleared so the next stroke starts fresh.
            startSlice = endSlice = Vector3.zero;
        }

    }
}
