using UnityEngine;

/// <summary>
/// Logs the name of the attached Renderer; it throws if there is none.
/// </summary>
public class SetBGSortingLayer : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        print(gameObject.GetComponent<Renderer>().name);
    }

}
