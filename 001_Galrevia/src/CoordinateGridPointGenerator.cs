/*
 * Spawns a grid of template copies centred on the parent and names each with a signed cell
 * coordinate. If the copy carries a CoordinatePoint_CoordinatePirate, the same coordinate is
 * passed to that component. The spawned objects are kept in tempObjectList for ClearObject to
 * destroy, and the list is not emptied afterward.
 */
using System.Collections.Generic;
using UnityEngine;

public class CoordinateGridPointGenerator : MonoBehaviour 
{
	[Header("Generate Grid Obj variable")]
	public GameObject parent;
	public GameObject obj;
	public string objName;
	public float row, column;
	public float offsetCol, offsetRow;
	public List<GameObject> tempObjectList;
	public float objWidth, objHeight;

	public void GenerateGrid()
	{
		tempObjectList = new List<GameObject>();
		int index = 0;
		for (float i = -column / 2; i < column / 2; i ++)
		{
			for (float j = -row / 2; j < row / 2; j++)
			{
				GameObject newObj = NGUITools.AddChild(parent, obj);
				// The casts truncate toward zero. With column 4, i runs -2,-1,0,1, which becomes
				// -2,-1,1,2 after the shift below.
				int newCol = (int)i;
				int newRow = (int) j;
				// Shifts non-negative indices up by one so no cell gets coordinate 0.
				if(i >= 0) newCol += 1;
				if(j >= 0) newRow += 1;
				string coord = string.Format(":({0},{1})",newCol,newRow);
				newObj.name = objName + coord;
				newObj.transform.localScale = obj.transform.localScale;
				newObj.transform.localRotation = obj.transform.localRotation;
				// The position uses the same centring as a cell grid: with objWidth 10, offsetCol
				// 0 and column 4, the x values are -15, -5, 5 and 15.
				newObj.transform.localPosition = new Vector3((objWidth + offsetCol) * i + ((objWidth / 2) + (offsetCol /
				                                                                                             2)),
					(objHeight + offsetRow) * j + ((objHeight / 2)  + (offsetRow /
					                                                  2)), 0);
				if (newObj.GetComponent<CoordinatePoint_CoordinatePirate>())
				{
					newObj.GetComponent<CoordinatePoint_CoordinatePirate>().SetPointCoordinate(new Vector2(newCol, newRow));
				}
				tempObjectList.Add(newObj);
				index++;
			}
		}
	}

	public void ClearObject()
	{
		foreach (var obj in tempObjectList)
		{
			DestroyImmediate(obj);
		}
	}
}
