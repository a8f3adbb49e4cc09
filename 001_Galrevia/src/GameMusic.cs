/*
 * In Awake, destroys any objects named MenuMusic or MenuMusic01, and removes this object at once
 * if Instance2 is already set.
 */
using UnityEngine;

public class GameMusic : MonoBehaviour
{
    public static GameMusic Instance2;
    
    // Use this for initialization
    void Awake()
    {
        GameObject TempMusic = GameObject.Find("MenuMusic");
        GameObject TempMusic2 = GameObject.Find("MenuMusic01");
        if (TempMusic)
        {
            Destroy(TempMusic);
        }
        if(TempMusic2)
        {
            Destroy(TempMusic2);
        }
        if (Instance2)
            DestroyImmediate(gameObject);
    }
}
