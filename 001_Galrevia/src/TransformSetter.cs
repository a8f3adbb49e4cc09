/*
 * Collects the direct children of parent, inactive ones included, and either lines them up from
 * startPos with a fixed step per index or reverses their sibling order. Each method rebuilds the
 * list first. When parent is null the list stays empty: SetOffset then logs and returns, and
 * ReverseOrder does nothing.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TransformSetter : MonoBehaviour 
{
	public Transform parent;

	public List<Transform> TransformList;

	public Vector3 startPos;

	public float offsetX, offsetY, offsetZ;

	public void SetOffset()
	{
		TransformList.Clear();
		if (parent != null)
		{
			// Filtering on x.parent == parent keeps only the direct children, dropping the parent
			// itself and any deeper descendants.
			TransformList.AddRange(parent.GetComponentsInChildren<Transform>(true).ToList().Where(x => x.parent == parent));
		}
		if (TransformList.Count <= 0)
		{
			Debug.Log("Nothing in List");
			return;
		}
		for (int i = 0; i < TransformList.Count; i++)
		{
			// With startPos (0,0,0) and offsetX 50, the children go to x 0, 50 and 100.
			TransformList[i].transform.localPosition = new Vector3(startPos.x + i * offsetX, startPos.y + i * offsetY,
				startPos.z + i * offsetZ);
		}
	}

	public void ReverseOrder()
	{
		TransformList.Clear();
		if (parent != null)
		{
			TransformList.AddRange(parent.GetComponentsInChildren<Transform>(true).ToList().Where(x => x.parent == parent));
		}

		// Moving the item at list position i to sibling index Count-1-i, in list order, reverses
		// the children: A,B,C becomes B,C,A, then C,B,A, and the last move leaves C in place.
		int Index = TransformList.Count() - 1;
		for (int i = 0; i < TransformList.Count(); i++)
		{
			TransformList[i].SetSiblingIndex(Index);
			Index--;
		}
	}

	public void Clear()
	{
		parent = null;
		TransformList.Clear();
	}
}
