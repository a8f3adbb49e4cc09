using System.Collections.Generic;
using UnityEngine;

namespace NM.PoolingSystem
{
    /// <summary>
    /// A component whose objects are reused: instances of a prefab are taken from that prefab's
    /// pool (or made when it is empty) and given back with ReturnToPool, which hides them.
    /// </summary>
    public class Poolable : MonoBehaviour
    {
        private static Dictionary<Poolable, Stack<Poolable>> pools = new Dictionary<Poolable, Stack<Poolable>>();

        /// <summary>
        /// The prefab this instance was made from; null for the prefab itself.
        /// </summary>
        private Poolable prefab;

        /// <summary>
        /// An active instance of this prefab, moved under parent when one is given.
        /// </summary>
        public T GetPoolableInstance<T>(Transform parent = null, bool worldPositionStays = true) where T : Poolable
        {
            Poolable instance = null;
            Stack<Poolable> pool;
            if (pools.TryGetValue(this, out pool))
            {
                // Instances destroyed with their scene are skipped.
                while (instance == null && pool.Count > 0)
                {
                    instance = pool.Pop();
                }
            }
            if (instance == null)
            {
                instance = Instantiate(this);
                instance.prefab = this;
            }
            if (parent != null)
            {
                instance.transform.SetParent(parent, worldPositionStays);
            }
            instance.gameObject.SetActive(true);
            return (T)instance;
        }

        /// <summary>
        /// Hides the instance, moves it back beside its prefab (out of the parent it was used in) and keeps it
        /// for the next GetPoolableInstance of its prefab.
        /// </summary>
        public void ReturnToPool()
        {
            gameObject.SetActive(false);
            if (prefab == null)
            {
                return;
            }
            transform.SetParent(prefab.transform.parent, false);
            Stack<Poolable> pool;
            if (!pools.TryGetValue(prefab, out pool))
            {
                pool = new Stack<Poolable>();
                pools.Add(prefab, pool);
            }
            if (!pool.Contains(this))
            {
                pool.Push(this);
            }
        }
    }
}
