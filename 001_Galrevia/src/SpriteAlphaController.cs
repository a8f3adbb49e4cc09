using UnityEngine;

/// <summary>
/// Eases a planet sprite's alpha toward alphaRatio while the switch is on (the camera is on the
/// planet), and back to its alpha read in Start otherwise.
/// </summary>
public class SpriteAlphaController : MonoBehaviour
{
    public bool dos = false;
    public float speed;
    public SpriteRenderer trgt;

    public float alphaRatio = 1f;

    private float orgAlpha;

    public bool AlphaControllerSwith
    {
        internal get
        {
            return dos;
        }
        set
        {
            dos = value;
        }
    }

    void Start()
    {
        orgAlpha = trgt.color.a;
    }

    void Update()
    {
        Color color = trgt.color;
        color.a = Mathf.Lerp(color.a, dos ? alphaRatio : orgAlpha, speed * Time.deltaTime);
        trgt.color = color;
    }
}
