/*
 * Turns on auto-rotation with every orientation disallowed, then draws two IMGUI buttons that
 * allow either landscape-left only or portrait only.
 */
using UnityEngine;
 
 
public class ScreenRotation : MonoBehaviour
{
    void Start()
    {           
        Screen.orientation = ScreenOrientation.AutoRotation;
        Screen.autorotateToLandscapeLeft = false;
        Screen.autorotateToLandscapeRight = false;
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
    }
 
    void OnGUI()
    {
        // The buttons change only landscape-left and portrait; landscape-right and upside-down
        // stay off from Start.
        if (GUI.Button(new Rect(10, 70, 50, 30), "Landscape"))
        {
            Screen.autorotateToLandscapeLeft = true;
            Screen.autorotateToPortrait = false;
        }
   
        if (GUI.Button(new Rect(10, 270, 50, 30), "Portrait"))
        {
            Screen.autorotateToPortrait = true;
            Screen.autorotateToLandscapeLeft = false;
        }
    }
}
