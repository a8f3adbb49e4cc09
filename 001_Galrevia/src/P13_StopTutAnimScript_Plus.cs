/*
 * Forwards a trigger to StopTutAnim on the linked shape generator.
 */
using UnityEngine;

public class P13_StopTutAnimScript_Plus : MonoBehaviour {

	public P13_ShapeGenerator_Plus shapeGeneratorScript;

	public void triggerStopAnim()
	{
		shapeGeneratorScript.StopTutAnim();
	}
}
