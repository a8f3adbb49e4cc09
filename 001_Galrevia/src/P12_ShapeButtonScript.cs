/*
 * Stores a shape option's area, option string and integer scales, filled in one call by
 * SetShapeButtonData.
 */
using UnityEngine;

public class P12_ShapeButtonScript : MonoBehaviour {

	public string optionString;
	public float areaAmount;
	public int scaleX;
	public int scaleY;

	void Start () {
		
	}

	void Update () {
		
	}

	public void SetShapeButtonData(float in_size, string in_option, int in_scaleX, int in_scaleY)
	{
		areaAmount = in_size;
		optionString = in_option;
		scaleX = in_scaleX;
		scaleY = in_scaleY;
	}
}
