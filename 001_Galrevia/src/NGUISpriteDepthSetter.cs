using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/*this script is to help set NGUI object for different tier, for example,
when a group of UI2DSprite and UILabel must overlay other NGUI objects,
add the given depth (e.g. +100) to every widget under the parents.*/

public class NGUISpriteDepthSetter : MonoBehaviour 
{
	public int depth;
	public Transform[] parents;
	public List<UIWidget> spriteList;

	/// <summary>
	/// With no parents the freshly created empty list is used, so nothing changes. Each call adds
	/// depth again, so repeated calls stack.
	/// </summary>
	public void AddDepth()
	{
		spriteList = new List<UIWidget>();
		if (parents.Length > 0)
		{
			foreach (Transform parent in parents)
			{
				spriteList.AddRange(parent.GetComponentsInChildren<UI2DSprite>(true));
				spriteList.AddRange(parent.GetComponentsInChildren<UILabel>(true));
				foreach (var sprite in spriteList)
				{
					sprite.depth += depth;	
				}
				// Cleared per parent so each widget under one parent is shifted only once. A
				// widget under two overlapping parents is shifted twice.
				spriteList.Clear();
			}
		}
		else
		{
			foreach (var sprite in spriteList)
			{
				sprite.depth += depth;	
			}
		}
	}

	public void FindAllLabels()
	{
		spriteList = new List<UIWidget>();
		foreach (Transform parent in parents)
		{
			spriteList.AddRange(parent.GetComponentsInChildren<UILabel>(true));
		}
	}

	public void ClearList()
	{
		spriteList.Clear();
	}
}
