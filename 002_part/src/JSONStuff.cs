using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Both Unity callbacks below have empty bodies.
/// </summary>
public class JSONStuff : MonoBehaviour {
    // Use this for initialization
    void Start () {
        
    }
    
    // Update is called once per frame
    void Update () {
        
    }
}
