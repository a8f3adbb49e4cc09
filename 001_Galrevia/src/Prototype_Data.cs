using UnityEngine;

/// <summary>
/// Kept across scene loads; a later copy destroys itself so that one instance remains.
/// </summary>
public class Prototype_Data : MonoBehaviour
{
    public static Prototype_Data instance;
    public bool isResumeFromGame;
    public int currentIndex;

    private void Awake()
    {
        DontDestroyOnLoad(this.gameObject);

        if (instance == null)
        {
            instance = this;
        }
        else
        {
            DestroyObject(this.gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
    
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
