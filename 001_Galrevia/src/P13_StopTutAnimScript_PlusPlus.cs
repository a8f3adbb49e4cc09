/*
 * Forwards a trigger to StopTutAnim, which hides the tutorial and spawns shapes.
 */
using UnityEngine;

public class P13_StopTutAnimScript_PlusPlus : MonoBehaviour {

    public P13_ShapeGenerator_PlusPlus shapeGeneratorScript;

    public void triggerStopAnim()
    {
        shapeGeneratorScript.StopTutAnim();
    }
}
