/*
 * Generic base giving a scene-level component type one static instance, found lazily through
 * FindObjectOfType. In Awake, a second copy destroys its game object. Subclasses put their setup
 * in OnAwake instead of Awake.
 */
using UnityEngine;

public abstract class SingletonForScene<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = FindObjectOfType<T>();
            }
            return _instance;
        }
    }

    void Awake()
    {
        if (_instance == null)
        {
            _instance = Instance;
        }
        else if (_instance != this)
        {
            Destroy(gameObject);
        }

        // OnAwake still runs on a duplicate, because Destroy only takes effect later in the frame.
        OnAwake();
    }

    protected virtual void OnAwake()
    {
        
    }

    /// <summary>
    /// Clears the static on any destroy, so the next Instance access searches the scene again.
    /// </summary>
    public void OnDestroy()
    {
        _instance = null;
    }
}
