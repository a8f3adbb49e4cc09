/*
 * Shows a target board: in each column the first N preset block objects are made visible, N being
 * that column's count, and the column's grid is laid out again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class p334_CorrectAnswerColumn
{
	public List<GameObject> blocks;
}

public class P334_CorrectAnswer : MonoBehaviour
{
	[SerializeField] private List<UIGrid> columnGrids;
	[SerializeField] private List<p334_CorrectAnswerColumn> columnBlocks;

	public void SetData(List<int> blocksPerColumn)
	{
		foreach(p334_CorrectAnswerColumn column in columnBlocks)
		{
			foreach(GameObject block in column.blocks)
			{
				block.SetActive(false);
			}
		}

		// Each column needs at least as many block objects as its count, for example 8 for a count
		// of 8.
		for(int i = 0; i < blocksPerColumn.Count; i++)
		{
			for (int j = 0; j < blocksPerColumn[i]; j++)
			{
				columnBlocks[i].blocks[j].SetActive(true);
			}
			columnGrids[i].Reposition();
		}
	}
}
