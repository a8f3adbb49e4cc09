/*
 * Spawns one copy of objectToReplace under parent for each object in originalObject. Each copy
 * takes that object's active state, world position, world rotation and local scale, and is named
 * with a running index. DeleteObjectInList destroys the originals but leaves them in the list,
 * while ClearList only empties the list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PositionReplacer : MonoBehaviour
{
    public GameObject parent;

    public GameObject objectToReplace;

    public List<GameObject> originalObject;

    public void ReplaceObjectPosition()
    {
        int index = 0;
        foreach (var obj  in originalObject)
        {
            GameObject go = NGUITools.AddChild(parent, objectToReplace);
            go.SetActive(obj.activeSelf);
            go.name = objectToReplace.name + "_" + index;
            // Position and rotation are set in world space, so each copy lands where its original
            // is even under a different parent. Scale is copied as local scale.
            go.transform.position = obj.transform.position;
            go.transform.rotation = obj.transform.rotation;
            go.transform.localScale = obj.transform.localScale;
            index++;
        }
    }

    public void ClearList()
    {
        originalObject.Clear();
    }

    public void DeleteObjectInList()
    {
        foreach (var item in originalObject)
        {
             DestroyImmediate(item);
        }
    }
}
