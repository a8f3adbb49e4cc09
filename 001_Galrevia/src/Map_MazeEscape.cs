/*
 * Toggles the branches of a maze cell by direction: each ObjectDirection value indexes the
 * parallel Objs, Labels and labelObjs arrays, MapDesign picks a preset combination, and the
 * getters read back which branches are active from the objects' activeSelf state. The arrays must
 * hold at least four entries in Up, Down, Left, Right order to match the enum.
 */
using System.Collections.Generic;
using UnityEngine;

public class Map_MazeEscape : MonoBehaviour
{
    public enum ObjectDirection
    {
        Up,
        Down,
        Left,
        Right
    }

    public Transform[] Objs;  // Array of objects to enable/disable based on design
    public UILabel[] Labels;  // Array of labels to enable/disable based on design
    public Transform[] labelObjs; // Array of objects to enable/disable based on design
    public int INDEX = 1;

    public void MapDesign(int index)
    {
        SetAllObjectStatus(false); // Disable all objects first

        // Designs 1 to 3 open two directions and designs 4 to 7 open three; any other index logs a
        // message and leaves every direction hidden after the reset above.
        switch (index)
        {
            case 1:
                // Enable objects for design 1
                SetObjectStatus(ObjectDirection.Up, true);
                SetObjectStatus(ObjectDirection.Left, true);
                break;
            case 2:
                SetObjectStatus(ObjectDirection.Up, true);
                SetObjectStatus(ObjectDirection.Right, true);
                break;
            case 3:
                SetObjectStatus(ObjectDirection.Left, true);
                SetObjectStatus(ObjectDirection.Right, true);
                break;
            case 4:
                SetObjectStatus(ObjectDirection.Up, true);
                SetObjectStatus(ObjectDirection.Right, true);
                SetObjectStatus(ObjectDirection.Down, true);
                break;
            case 5:
                SetObjectStatus(ObjectDirection.Left, true);
                SetObjectStatus(ObjectDirection.Up, true);
                SetObjectStatus(ObjectDirection.Right, true);
                break;
            case 6:
                SetObjectStatus(ObjectDirection.Left, true);
                SetObjectStatus(ObjectDirection.Up, true);
                SetObjectStatus(ObjectDirection.Down, true);
                break;
            case 7:
                SetObjectStatus(ObjectDirection.Left, true);
                SetObjectStatus(ObjectDirection.Down, true);
                SetObjectStatus(ObjectDirection.Right, true);
                break;
            default:
                Debug.Log("No design found");
                break;
        }
    }

    public void SetObjectStatus(ObjectDirection direction, bool enable)
    {
        Objs[(int)direction].gameObject.SetActive(enable);
        Labels[(int)direction].gameObject.SetActive(enable);
        labelObjs[(int)direction].gameObject.SetActive(enable);
    }

    public void SetAllObjectStatus(bool enable)
    {
        // Passing true shows all four directions at once, which none of the MapDesign presets
        // does.
        foreach (ObjectDirection direction in System.Enum.GetValues(typeof(ObjectDirection)))
        {
            SetObjectStatus(direction, enable);
        }
    }

    public void SetLabelObjectStatus(ObjectDirection direction, bool enable)
    {
        // Hides or shows only the label container and leaves Objs and Labels as they are, so
        // GetActiveLabelCount and GetActiveObjectTypes do not change.
        labelObjs[(int)direction].gameObject.SetActive(enable);
    }

    public int GetActiveLabelCount()
    {
        int activeCount = 0;
        foreach (UILabel label in Labels)
        {
            // activeSelf ignores parents, so a label counts as active even while its labelObjs
            // container is hidden.
            if (label.gameObject.activeSelf)
            {
                activeCount++;
            }
        }
        return activeCount;
    }

    public List<ObjectDirection> GetActiveObjectTypes()
    {
        List<ObjectDirection> activeTypes = new List<ObjectDirection>();
        for (int i = 0; i < Objs.Length; i++)
        {
            if (Objs[i].gameObject.activeSelf)
            {
                // Relies on array position matching the enum order; after design 4, this returns
                // Up, Down, Right.
                ObjectDirection direction = (ObjectDirection)i;
                activeTypes.Add(direction);
            }
        }
        return activeTypes;
    }

    public void SetLabelTextBasedOnType(ObjectDirection type, string text)
    {
        Labels[(int)type].text = text;
    }

}
