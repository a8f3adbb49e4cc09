/*
 * Relays one call to the shape generator's StopTutAnim.
 */
using UnityEngine;

public class P13_StopTutAnimScript : MonoBehaviour
{
    public P13_ShapeGenerator shapeGeneratorScript;

    public void triggerStopAnim()
    {
        shapeGeneratorScript.StopTutAnim();
    }
}
