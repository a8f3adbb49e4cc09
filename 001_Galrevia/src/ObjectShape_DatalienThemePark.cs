/*
 * Records whether a shape was tapped, and hides its highlight sprite on Start.
 */
using UnityEngine;

public class ObjectShape_DatalienThemePark : MonoBehaviour
{
    public int shapeID;
    public UI2DSprite spriteHighlight;

    [HideInInspector] public bool isTappedOn = false;

    // Use this for initialization
    void Start()
    {
        spriteHighlight.gameObject.SetActive(false);
    }

    public void ObjectTapped()
    {
        Debug.Log("A shape has been tapped on.");
        // This class never sets the flag back to false, so it stays true after the first tap.
        isTappedOn = true;
    }
}
