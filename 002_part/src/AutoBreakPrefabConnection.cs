/*
 * Removes this component from its object as soon as Start runs, including in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AutoBreakPrefabConnection : MonoBehaviour
{
    #region Unity Function(s)
    private void Start()
    {	
		DestroyImmediate(this);
    }
    #endregion
}
