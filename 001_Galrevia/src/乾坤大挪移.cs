/*
 * The first public method copies public field values from each component under obj to the
 * component at the same list position under target. The second public method empties both lists.
 * CopyComponent adds a component of the original's runtime type to a destination object and copies
 * its public fields into it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

//《乾坤大挪移》
public class 乾坤大挪移 : MonoBehaviour
{
    public Transform obj;

    public Transform target;

    public List<Component> componentList;

    public List<Component> targetComponentList;

    //乾坤归一
    public void 乾坤归一()
    {
        componentList = new List<Component>();
        targetComponentList = new List<Component>();

        // Passing no argument to GetComponentsInChildren leaves out components on inactive
        // objects. The filter drops only obj's own Transform; target's is dropped the same way.
        componentList.AddRange(obj.GetComponentsInChildren<Component>().Where(x => x != obj));
        targetComponentList.AddRange(target.GetComponentsInChildren<Component>().Where(x => x != target));
        // Components are paired by index alone, so target needs at least as many components, each
        // of a matching type in the same order, or the indexing or SetValue throws. GetFields
        // returns public fields only, so property values such as Transform.position are not
        // carried over.
        for (int i = 0; i < componentList.Count; i++)
        {
            var tempComponent = targetComponentList[i];
            var temp = componentList[i].GetType();
            var tempField = temp.GetFields();
            foreach (var field in tempField)
            {
                Debug.Log(field);
                field.SetValue(tempComponent,field.GetValue(componentList[i]));
            }
        }
    }

    //万物归一
    public void 万物归一()
    {
        componentList.Clear();
        targetComponentList.Clear();
    }

    private T CopyComponent<T>(T original, GameObject destination) where T : Component
    {
        var type = original.GetType();
        var dst = destination.AddComponent(type);
        var fields = type.GetFields();
        foreach (var field in fields)
        {
            field.SetValue(dst, field.GetValue(original));
        }
        // The as cast returns the new component typed as T.
        return dst as T;
    }
}
