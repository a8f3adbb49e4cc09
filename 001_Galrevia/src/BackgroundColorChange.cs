/*
 * Fades a sprite each frame toward a shared target colour in the static displayColor array; Awake
 * sets both to colorInit, and backgroundID must be 0 or 1.
 */
using UnityEngine;

public class BackgroundColorChange : MonoBehaviour
{
    public static Color[] displayColor = new Color[2];
    public int backgroundID;
    public Color colorInit = new Color(0f, 0.01f, 0.18f, 1.0f);
    public float colorChangeRate = 4.0f;

    private SpriteRenderer sRend;

    void Awake()
    {
        sRend = GetComponent<SpriteRenderer>();
        sRend.color = displayColor[backgroundID] = colorInit;
    }

    void Update()
    {
        sRend.color = Color.Lerp(sRend.color, displayColor[backgroundID], colorChangeRate * Time.deltaTime);
    }

}
