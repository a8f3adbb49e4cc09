/*
 * Leaves its object active only in a WebGL player with enableForWebGL set; otherwise hides it.
 */
using UnityEngine;

public class WebGLGameObjectToggle : MonoBehaviour
{
    [SerializeField]
    bool enableForWebGL = true;

    void Awake()
    {
        gameObject.SetActive(enableForWebGL && Application.platform == RuntimePlatform.WebGLPlayer);
    }
}
