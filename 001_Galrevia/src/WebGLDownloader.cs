/*
 * Deactivates its own GameObject on Awake, so it starts hidden until something activates it.
 */
using UnityEngine;

public class WebGLDownloader : MonoBehaviour
{
    [SerializeField]
    private UILabel progressLabel;

    [SerializeField]
    private TweenScale background;

    [SerializeField]
    private TweenScale foreground;

    void Awake()
    {
        gameObject.SetActive(false);
    }
}
