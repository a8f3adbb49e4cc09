/*
 * Builds a row of numberOfIce block instances under a UIGrid, centers a question's strings in
 * them, and runs row-wide crack and explosion effects. Initialize must run before any other call,
 * and SetBlockData must run before GetBlocksWithData or GetDataLength.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(UIGrid))]
public class P337_IceBlockRow : MonoBehaviour 
{
	[SerializeField]
	private P337_IceBlock iceBlockPrefab;

	private UIGrid grid;

	[SerializeField]
	private int numberOfIce = 11;

	public List<P337_IceBlock> iceBlockList;

	private List<string> currentData;
	private int currentDataStartIndex = -1;
	
	public void Initialize ()
	{
		grid = GetComponent<UIGrid> ();
		
		iceBlockList = new List<P337_IceBlock> ();
		
		for (int i = 0; i < numberOfIce; i++) 
		{
			// Parented with worldPositionStays false, so each block keeps its prefab local layout
			// until grid.Reposition arranges the row.
			var obj = Instantiate (iceBlockPrefab, grid.transform, false);
			obj.name = "ice " + name + " " + (i + 1);
			obj.SetIndex (i);
			iceBlockList.Add (obj);
		}

		foreach (var block in iceBlockList) 
		{
			block.SetData( string.Empty );
		}

		grid.Reposition ();
	}

	public int GetBlocksCount ()
	{	
		return numberOfIce;
	}

	public List<P337_IceBlock> GetBlocksWithData ()
	{	
		List<P337_IceBlock> blocksWithData = new List<P337_IceBlock> ();

		int dataIndex = currentDataStartIndex;

		for (int i = 0; i < currentData.Count; i++) 
		{	
			blocksWithData.Add (iceBlockList [dataIndex]);
			dataIndex++;
		}

		return blocksWithData;
	}

	public int GetDataLength ()
	{	
		return currentData.Count;
	}

	public P337_IceBlock GetIceBlock (int index)
	{	
		return iceBlockList [index];
	}

	public void SetAllBlocksOnPressListener (UnityAction<P337_IceBlock> action)
	{
		foreach (var block in iceBlockList) 
		{
			block.onPress.AddListener (action);
		}
	}

	public void SetAllBlocksOnReleaseListener (UnityAction<P337_IceBlock> action)
	{
		foreach (var block in iceBlockList) 
		{
			block.onRelease.AddListener (action);
		}
	}

	public void SetAllBlocksOnDragListener (UnityAction<Vector2> action)
	{
		foreach (var block in iceBlockList) 
		{
			block.onDrag.AddListener (action);
		}
	}

	public void RevealLabels ()
	{
		foreach (var block in iceBlockList) 
		{
			block.ShowCharacter ();
		}
	}

	public void PlayExplosion (int startIndex = -1, float delay = 0f)
	{
		if (startIndex == -1) 
		{
			startIndex = Random.Range (0, numberOfIce);
		}

		if (delay <= 0) 
		{
			for (int i = 0; i < iceBlockList.Count; i++) 
			{
				// Each block waits 0.1 s per step from startIndex. With start 5, block 5 bursts at
				// once, blocks 4 and 6 after 0.1 s, and block 0 after 0.5 s.
				iceBlockList [i].PlayExplode (Mathf.Abs ((startIndex - i) * 0.1f));
			}
		}
		else 
		{
			StartCoroutine (DelayedExplosion (startIndex, delay));
		}
	}

	private IEnumerator DelayedExplosion (int startIndex, float delay)
	{
		yield return new WaitForSeconds (delay);

		for (int i = 0; i < iceBlockList.Count; i++) 
		{
			iceBlockList [i].PlayExplode (Mathf.Abs ((startIndex - i) * 0.1f));
		}
	}

	public void CrackRow ()
	{
		foreach (var block in iceBlockList) 
		{
			block.ShowCracked ();
		}
	}

	public void SetBlockData (List<string> data)
	{
		currentData = data;
		// Centers the data with integer division: 5 items in 11 blocks start at 3 and fill blocks
		// 3 to 7, while 4 items also start at 3 and leave one more empty block on the right. Data
		// longer than numberOfIce gives a negative start.
		currentDataStartIndex = (numberOfIce - data.Count) / 2;

		// Blocks outside the data range keep what they held, so ResetRow is needed to clear a
		// previous question.
		var dataIndex = currentDataStartIndex;

		for (int i = 0; i < data.Count; i++) 
		{
			// Records the position within the data, which P337_HighlightCollider sorts by.
			iceBlockList [dataIndex].SetHighlightIndex (i);
			iceBlockList [dataIndex].SetData (data[i]);
			dataIndex++;
		}
	}

	public void ResetRow ()
	{
		foreach (var block in iceBlockList) 
		{
			block.ResetToInitial ();
		}
	}
}
