/*
 * Gathers every UIPanel in all loaded scenes, inactive ones included, and switches each panel to
 * an explicit sorting order equal to its current depth. After that, renderer sorting follows the
 * panel depth values.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ChangeUIPanelSortingLayer : MonoBehaviour
{
	[SerializeField]
	private List<UIPanel> panelList;
	private Text text;

	public void ChangeSortingLayer ()
	{
		panelList = new List<UIPanel>();
		panelList.AddRange(FindObjectsOfTypeAll<UIPanel>());

		foreach (var panel in panelList)
		{
			int tempDepth = panel.depth;
			panel.useSortingOrder = true;
			panel.sortingOrder = tempDepth;
		}
	}

	public List<T> FindObjectsOfTypeAll<T>()
	{		
		List<T> results = new List<T>();
		for(int i = 0; i < SceneManager.sceneCount; i++)
		{
			var s = SceneManager.GetSceneAt(i);
			if (s.isLoaded)
			{
				var allGameObjects = s.GetRootGameObjects();
				for (int j = 0; j < allGameObjects.Length; j++)
				{
					var go = allGameObjects[j];
					// Passing true includes inactive objects. Starting from each root object
					// reaches every object in the loaded scenes, and unloaded scenes are skipped.
					results.AddRange(go.GetComponentsInChildren<T>(true));
				}
			}
		}
		return results;
	}

}
