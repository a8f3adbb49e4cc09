/*
 * Spawns copies of a template object under a parent, either as a cell grid or as a point grid, and
 * keeps them in lists so that the matching clear method can destroy them. It also parses a
 * semicolon-separated list of "(x,y)" pairs into vectors, and rotates a line object so it runs
 * from one point toward another. The grid methods read the public row, column, size and offset
 * fields. GeneratePointGrid also advances coordY while it runs, so afterward coordY holds the next
 * line's value, while coordX is reset to its starting value.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CaptainCoord : MonoBehaviour 
{
	[Header("Generate Grid Obj variable")]
	public GameObject parent;
	public GameObject obj;
	public string objName;
	public float row, column;
	public float offsetCol, offsetRow;
	public float coordX, coordY;
	public List<GameObject> tempObjectList;
	public List<GameObject> tempPointObjectList;
	public float objWidth, objHeight;

	[Header("Split Text")]
	public string textToSplit;
	public string delimeter;
	public string[] arrayText;
	public Vector2[] vectorText;
	
	[Header("Calculate Point Distance")]
	public Vector2 fromPoint;
	public Vector2 toPoint;
	public GameObject lineObj;

	void Start()
	{
	}

	void Update ()
	{
		
	}

	public void CalculateDistance()
	{
		lineObj.transform.localPosition = fromPoint;
		var distance = toPoint - fromPoint;
		// Atan2 gets (x, y) rather than (y, x), so the angle is measured from +Y toward +X: a
		// distance of (1,1) gives 45 and (1,0) gives 90. Turning about Vector3.back by that angle
		// swings local +Y clockwise onto the direction toward toPoint.
		float angle = Mathf.Atan2(distance.x,distance.y) * Mathf.Rad2Deg;
		lineObj.transform.rotation = Quaternion.AngleAxis(angle , Vector3.back);
		print("Distance " + distance);
		print("Angle " + angle);
	}

	public void SplitString()
	{
		arrayText  = new string[10];
		arrayText = textToSplit.Split(';');
		foreach (var ss in arrayText)
		{
			print("String:"+ss);
		}

		vectorText = new Vector2[arrayText.Length];

		int i = 0;
		// Each entry must look like "(x,y)". An entry without parentheses, including the empty
		// entry a trailing ';' leaves, falls back to a single space with no comma, so temp[1]
		// throws. Non-numeric parts make float.Parse throw.
		foreach (var v in arrayText)
		{
			string ss = " ";
			if (v.StartsWith("(") && v.EndsWith(")"))
			{
				ss = v.Substring(1, v.Length - 2);
			}

			string[] temp = ss.Split(',');
			vectorText[i] = new Vector2(float.Parse(temp[0]),float.Parse(temp[1]));
			i++;

		}
	}

	public void GenerateGrid()
	{
		tempObjectList = new List<GameObject>();
		int index = 0;
		// The loops run from -n/2 in steps of 1 while below n/2, so column 4 gives j = -2,-1,0,1
		// and column 3 gives -1.5,-0.5,0.5. The half-cell term centres the grid: with objWidth 10
		// and offsetCol 0, column 4 puts cells at x -15, -5, 5, 15.
		for (float j = -column/2; j < column/2; j++)
		{
			for (float i = -row / 2; i < row / 2; i++)
			{
				GameObject newObj = NGUITools.AddChild(parent, obj);
				newObj.name = objName;
				newObj.transform.localScale = obj.transform.localScale;
				newObj.transform.localRotation = obj.transform.localRotation;
				newObj.transform.localPosition = new Vector3((objWidth + offsetCol) * j + ((objWidth / 2) + (offsetCol /
				                                                                                              2)),
					(objHeight + offsetRow) * i + (objHeight / 2)  + (offsetRow /
					                                                  2), 0);
				tempObjectList.Add(newObj);
				index++;
			}
		}
	}

	public void GeneratePointGrid()
	{
		tempPointObjectList = new List<GameObject>();
		int index = 0;
		var tempX = coordX;
		// The inclusive bounds give column+1 points per line: column 4 gives -2..2, which is five
		// points. Without the half-cell shift, the points sit on cell corners. Here i drives x and
		// j drives y, the opposite of GenerateGrid.
		for (float j = -column / 2; j <= column / 2; j++)
		{
			for (float i = -row / 2; i <= row / 2; i++)
			{
				GameObject newObj = NGUITools.AddChild(parent, obj);
				newObj.name = objName + ":("+ coordX +","+coordY+")";
				newObj.transform.localScale = obj.transform.localScale;
				newObj.transform.localRotation = obj.transform.localRotation;

				newObj.transform.localPosition = new Vector3((objWidth + offsetCol) * i, (objHeight + offsetRow) * j, 0);

				newObj.AddComponent<Point_WindowSpotterIII>().coordinate = new Vector2(coordX,coordY);

				tempPointObjectList.Add(newObj);
				index++;
				// coordX counts along one line of points and returns to its starting value for
				// each new line. coordY counts lines and is not reset.
				coordX++;
			}
			coordX = tempX;
			coordY++;
		}
	}

	public void clearObjectInList()
	{
		// The destroyed objects stay in the list as destroyed references, because the list itself
		// is not emptied.
		foreach (var obj in tempObjectList)
		{
			DestroyImmediate(obj);
		}
	}

	public void clearPointObjectInList()
	{
		foreach (var obj in tempPointObjectList)
		{
			DestroyImmediate(obj);
		}
	}
}
