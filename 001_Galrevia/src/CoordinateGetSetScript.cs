/*
 * Stores a grid cell's integer X and Y coordinates and its ID, set through the setters and read
 * back one value at a time or as a single string. ReturnCurrentCoordinate joins X and Y with a
 * comma and a space, so 3 and 7 become "3, 7".
 */
using UnityEngine;

public class CoordinateGetSetScript : MonoBehaviour
{
    public int currentX, currentY;

    public int gridID;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void SetCurrentCoordinate(int in_x, int in_y)
    {
        currentX = in_x;
        currentY = in_y;
    }

    public void SetGridID(int in_gridID)
    {
        gridID = in_gridID;
    }

    public int ReturnX()
    {
        return currentX;
    }

    public int ReturnY()
    {
        return currentY;
    }

    public string ReturnCurrentCoordinate()
    {
        string output = currentX.ToString() + ", " + currentY.ToString();
        return output;
    }

    public int ReturnCurrentGridID()
    {
        return gridID;
    }

}
