/*
 * Base component for culling rules. Initialize stores the parent transform, and BecomeVisible and
 * BecomeInvisible are empty virtual hooks for subclasses to override. GetChildsUnderParent lists
 * the transforms under the stored parent but leaves out every subtree that belongs to a nested
 * DynamicOcclusionCulling.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class OcllusionCullingRule : MonoBehaviour{

	protected Transform parent;

	public virtual void Initialize(Transform parent){
        this.parent = parent;
    }

    public virtual void BecomeVisible()
    {

    }

    public virtual void BecomeInvisible()
    {

    }

	//if sub has sub than get parent
    protected List<Transform> GetChildsUnderParent()
    {
        // The list includes the parent itself and inactive children. It is empty when parent is
        // null, for example before Initialize runs.
        List<Transform> transforms = new List<Transform>();
        var dynamicOccChild = new List<DynamicOcclusionCulling>();
        if (parent != null)
        {
            var childTransform = parent.GetComponentsInChildren<Transform>(true);
            foreach (var ct in childTransform)
            {
                var doc = ct.GetComponent<DynamicOcclusionCulling>();
                // The parent's own DynamicOcclusionCulling is not treated as nested; otherwise the
                // whole list would be removed.
                if (doc != null && doc.transform != parent)
                {
                    dynamicOccChild.Add(doc);
                }
                transforms.Add(ct);
            }
        }

        foreach (var dyneChild in dynamicOccChild)
        {
            // This lookup includes inactive objects, so the nested culler's whole subtree is
            // removed from the list.
            foreach (var childTran in dyneChild.GetComponentsInChildren<Transform>(true))
            {
                // The nested culler's own transform is part of its subtree, so it is removed as
                // well.
                transforms.Remove(childTran);
            }
        }

        return transforms;
    }
}
