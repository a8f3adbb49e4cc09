/*
 * Clones a template into a grid under a parent, lays out the existing children of another parent
 * as a grid, and can show only a sub-grid of the clones. ModifyObjGrid and ClearObject work on the
 * private tempObjectList, which only GenerateObjGrid fills. Reposition replaces that list with an
 * empty one, so calling it afterward leaves those methods nothing to act on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CellCloning : MonoBehaviour 
{
	[Header("Generate Grid Obj variable")]
	public GameObject parent;
	public GameObject obj;
	public string objName;
	public float row, column;
	public float spaceBetweenRow, spaceBetweenColumn;
	List<GameObject> tempObjectList;
	float objWidth, objHeight;

	[Header("Modify Grid Obj variable")]
	public float showRow, showCol;

	[Header("Reposition")]
	public GameObject repositionParent;
	public List<GameObject> positionList;
	public float reRow, reCol;
	public float offsetx, offsety;
	public float Width, Height;

	void Start()
	{
	}

	void Update ()
	{
		
	}

	public void GenerateObjGrid()
	{
		tempObjectList = new List<GameObject>();
		int index = 0;
		// The loops count down while above -n/2: column 4 gives j = 2,1,0,-1. The step is the size
		// minus the spacing, so a positive spacing pulls cells closer together rather than apart.
		for (float j = column / 2; j > -column / 2; j--)
		{
			for (float i = row / 2; i > -row / 2; i--)
			{
				GameObject newObj = NGUITools.AddChild(parent, obj);
				newObj.name = objName;
				newObj.transform.localScale = obj.transform.localScale;
				newObj.transform.localRotation = obj.transform.localRotation;

				newObj.transform.localPosition = new Vector3(j * (objWidth - spaceBetweenColumn) + ((objWidth/2) - (spaceBetweenColumn /2)),
					i * (objHeight - spaceBetweenRow) + ((objHeight/2) - (spaceBetweenRow/2)), 0);
				tempObjectList.Add(newObj);

				index++;
			}
		}
	}

	public void Reposition()
	{
		Transform[] positionObjs = repositionParent.GetComponentsInChildren<Transform>();
		positionList = new List<GameObject>();
		int indx = 0;
		// The loop starts at 1 to skip entry 0, which is repositionParent's own Transform. Deeper
		// descendants are still included.
		for (int i = 1; i < positionObjs.Length; i++)
		{
			positionList.Add(positionObjs[i].gameObject);
			Debug.Log(indx);
			indx++;
		}

		tempObjectList = new List<GameObject>();
		int index = 0;
		// The grid size comes from row and column, not from reRow and reCol. positionList needs at
		// least row*column entries or the indexing throws. Entries are placed column by column:
		// for a 2x2 grid, index 0 lands at j=-1, i=-1.
		for (float j = -column/2; j < column/2; j++)
		{
			for (float i = -row / 2; i < row / 2; i++)
			{
				Debug.Log(index);
				positionList[index].transform.localPosition = new Vector3((Width + offsetx) * j + ((Width / 2) + (offsetx /
				                                                                                  2)),
					(Height + offsety) * i + ((Height / 2)  + (offsety /
				                                                                     2)), 0);
				index++;
			}
		}
	}

	public void ModifyObjGrid()
	{
		// Every clone is hidden first, then the first showRow*showCol clones in list order are
		// re-shown. That product must not exceed the clone count. The negated j and i mirror the
		// layout.
		foreach (var obj in tempObjectList)
		{
			obj.SetActive(false);
		}

		int index = 0;
		for (float j = -showCol/ 2; j < showCol / 2; j++)
		{
			for (float i = -showRow / 2; i < showRow / 2; i++)
			{
				tempObjectList[index].SetActive(true);
				tempObjectList[index].transform.localPosition = new Vector3(-j * (objWidth - spaceBetweenColumn) + ((objWidth / 2) - (spaceBetweenColumn / 2)),
					-i * (objHeight - spaceBetweenRow) + ((objHeight / 2) - (spaceBetweenRow / 2)), 0);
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
