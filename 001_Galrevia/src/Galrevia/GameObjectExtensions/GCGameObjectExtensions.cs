/*
 * Calls SetActive only when the reference is non-null under Unity's equality; otherwise it does
 * nothing.
 */
using UnityEngine;

namespace Galrevia.GameObjectExtensions
{
    public static class GCGameObjectExtensions 
    {
        public static void SetActive_GC(this GameObject obj, bool active)
        {
            if (obj == null)
                return;

            obj.SetActive(active);
        }
    }
}
