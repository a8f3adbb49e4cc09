using UnityEngine;

/// <summary>
/// One instance for the whole run: the getter finds it, or makes a GameObject holding it, and it
/// is kept across scene loads. Unlike SingletonForScene, it survives the scene that made it.
/// </summary>
public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
                if (_instance == null)
                {
                    // Awake of the new component registers it and keeps it across scenes.
                    _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }
            return _instance;
        }
    }

    void Awake()
    {
        if (_instance == null || _instance == this)
        {
            _instance = this as T;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // A later copy, such as one placed in a scene loaded again, removes itself.
            Destroy(gameObject);
            return;
        }

        OnAwake();
    }

    /// <summary>
    /// Override this instead of Awake, which the base class uses.
    /// </summary>
    protected virtual void OnAwake()
    {

    }
}
