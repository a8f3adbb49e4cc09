/*
 * Reuses clones of registered originals instead of instantiating and destroying them. Register
 * stores an original and a container under a group ID. Create makes inactive clones, each with a
 * PoolObject. Spawn hands out the first idle clone, making one if none is left, and Destroy hides
 * a clone and files it back after the frame ends. The four dictionaries share group IDs as keys,
 * are created lazily, and are reached by other scripts through Instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

[AddComponentMenu("Zap Zap Math/Pooling System")]
public sealed class PoolingSystem : MonoBehaviour
{
	[SerializeField]
	private bool						isObjectInitiallyActive = true;
	[SerializeField]
	private PoolingObjectData[]			poolingObjectDataList;

	/// <summary>
	/// Filled only by Register. A group ID must appear here before Create or Spawn accept it.
	/// </summary>
	private Dictionary<string, Object>	originalObjectDictionary;
	private Dictionary<string, List<GameObject>>
										objectPoolDictionary;
	private Dictionary<string, Transform>
										objectContainerDictionary;
	/// <summary>
	/// Counts every clone ever created per group, including spawned ones. It never decreases.
	/// </summary>
	private Dictionary<string, int>		groupAmountDictionary;

	private readonly	Vector3			FAR_AWAY_POSITION		= new Vector3(99999, 99999, 0);

	private bool						isApplicationQuitting;

	public static		PoolingSystem	Instance;

	//================================================================================
	// Data
	//================================================================================
	[Serializable]
	public class PoolingObjectData
	{
		[SerializeField]
		private string		groupID			= string.Empty;
		[SerializeField]
		private GameObject	originalObject;
		[SerializeField]
		private int			initialAmount;
		[SerializeField]
		private Transform	container;

		//--------------------
		// Getter
		//--------------------
		public string GetGroupID()
		{
			return groupID;
		}
		public GameObject GetOriginalObject()
		{
			return originalObject;
		}
		public int GetInitialAmount()
		{
			return initialAmount;
		}
		public Transform GetContainer()
		{
			return container;
		}
	}

	//================================================================================
	// Functions
	//================================================================================

	//--------------------
	// General
	//--------------------
	void Awake ()
	{
		Instance											= this;

		for (var index = 0; index < poolingObjectDataList.Length; index++)
		{
			var tempPoolingData								= poolingObjectDataList[index];
			// A positive initial amount registers and pre-fills the group. Zero or less only
			// registers it, so Spawn makes the first clone.
			if(tempPoolingData.GetInitialAmount() > 0)
			{
				Create(tempPoolingData.GetGroupID(), tempPoolingData.GetOriginalObject(), tempPoolingData.GetInitialAmount(), tempPoolingData.GetContainer());
			}
			else
			{
				Register(tempPoolingData.GetGroupID(), tempPoolingData.GetOriginalObject(), tempPoolingData.GetContainer());
			}
		}
	}

	//--------------------
	// Register
	//--------------------
	public bool Register(string groupID, Object original, Transform container = null)
	{
		if(originalObjectDictionary == null)
		{
			originalObjectDictionary						= new Dictionary<string, Object>();
		}
		if(objectContainerDictionary == null)
		{
			objectContainerDictionary						= new Dictionary<string, Transform>();
		}

		// A duplicate ID logs a warning and leaves the first original and container in place.
		if(!originalObjectDictionary.ContainsKey(groupID))
		{
			originalObjectDictionary.Add(groupID, original);
			objectContainerDictionary.Add(groupID, container);
			return true;
		}
		Debug.LogWarning("Group ID [ " + groupID + " ] has already been used to register. Please use another group ID.");
		return false;
	}

	//--------------------
	// Create
	//--------------------
	public void Create(string groupID, int amount)
	{
		if(!originalObjectDictionary.ContainsKey(groupID))
		{
			Debug.LogWarning("Group ID [ " + groupID + " ] is not yet registered.");
			return;
		}

		if(objectPoolDictionary == null)
		{
			objectPoolDictionary							= new Dictionary<string, List<GameObject>>();
		}
		if(groupAmountDictionary == null)
		{
			groupAmountDictionary							= new Dictionary<string, int>();
		}

		var tempOriginal									= originalObjectDictionary[groupID];
		// A zero or negative amount creates nothing and leaves the group without a pool list.
		for (var index = 0; index < amount; index++)
		{
			var tempGO										= Instantiate(tempOriginal) as GameObject;
			var tempTransform								= tempGO.transform;
			// This position is set before SetUp reparents with worldPositionStays false, so the
			// same values become local to the container.
			tempTransform.position							= FAR_AWAY_POSITION;
			var tempPoolObject								= tempGO.AddComponent<PoolObject>();
			tempPoolObject.SetUp(groupID, objectContainerDictionary[groupID]);
			if(objectPoolDictionary.ContainsKey(groupID))
			{
				var groupList								= objectPoolDictionary[groupID];
				if(!groupList.Contains(tempGO))
				{
					groupList.Add(tempGO);
				}
			}
			else
			{
				var groupList								= new List<GameObject>();
				groupList.Add(tempGO);
				objectPoolDictionary.Add(groupID, groupList);
			}

			if(groupAmountDictionary.ContainsKey(groupID))
			{
				groupAmountDictionary[groupID]++;
			}
			else
			{
				groupAmountDictionary.Add(groupID, 1);
			}

			tempGO.SetActive(false);
		}
	}
	public void Create(string groupID, Object original, int amount, Transform container = null)
	{
		// The Register result is ignored, so reusing an ID adds clones of the first registered
		// original.
		Register(groupID, original, container);
		Create(groupID, amount);
	}

	//--------------------
	// Spawn
	//--------------------
	public GameObject Spawn(string groupID)
	{
		return Spawn(groupID, Vector3.zero, Quaternion.identity);
	}
	public GameObject Spawn(string groupID, Vector3 position)
	{
		return Spawn(groupID, position, Quaternion.identity);
	}
	public GameObject Spawn(string groupID, Vector3 position, Quaternion rotation)
	{
		if(originalObjectDictionary == null)
		{
			Debug.LogWarning("Group ID [ " + groupID + " ] is not yet registered.");
			return null;
		}
		if(!originalObjectDictionary.ContainsKey(groupID))
		{
			Debug.LogWarning("Group ID [ " + groupID + " ] is not yet registered.");
			return null;
		}

		GameObject spawningObject							= null;
		var groupObjectPoolList								= new List<GameObject>();
		if(objectPoolDictionary != null && objectPoolDictionary.ContainsKey(groupID))
		{
			groupObjectPoolList								= objectPoolDictionary[groupID];
		}

		// An empty or missing list grows the pool by exactly one clone. For example, with 3
		// pre-made clones all in use, the fourth Spawn makes a fourth, and GetGroupTotalAmount
		// becomes 4.
		if(groupObjectPoolList.Count == 0)
		{
			Create(groupID, 1);
			groupObjectPoolList								= objectPoolDictionary[groupID];
		}
		spawningObject										= groupObjectPoolList[0];

		// The clone is taken from the front of the list and removed only after it has been
		// activated, reset, moved and processed.
		spawningObject.SetActive(isObjectInitiallyActive);
		var loadedPoolObject								= spawningObject.GetComponent<PoolObject>();
		loadedPoolObject.ResetAll();
		var tempTransform									= spawningObject.transform;
		tempTransform.position								= position;
		tempTransform.rotation								= rotation;
		loadedPoolObject.Process();
		groupObjectPoolList.RemoveAt(0);

		return spawningObject;
	}

	//--------------------
	// Destroy
	//--------------------
	public void Destroy(GameObject selectedObject)
	{
		if(isApplicationQuitting)
		{
			return;
		}

		// The object is hidden and deactivated at once, but it is re-added to its list only after
		// the end of the frame.
		selectedObject.transform.position					= FAR_AWAY_POSITION;
		selectedObject.SetActive(false);
		StartCoroutine(RunDestroy(selectedObject));
	}
	private IEnumerator RunDestroy(GameObject selectedObject)
	{
		yield return new WaitForEndOfFrame();
		// An object destroyed by Unity in the meantime compares equal to null and never returns to
		// the list.
		if(selectedObject != null)
		{
			// Expects a PoolObject, which only clones made by Create receive here.
			var tempPoolingObject							= selectedObject.GetComponent<PoolObject>();
			var groupID										= tempPoolingObject.GetGroupID();
			var originalContainer							= objectContainerDictionary[groupID];
			tempPoolingObject.transform.SetParent(originalContainer, false);
			var groupObjectPoolList							= objectPoolDictionary[groupID];
			// Destroying the same object twice in one frame queues two coroutines, and this check
			// keeps a single entry.
			if(!groupObjectPoolList.Contains(selectedObject))
			{
				groupObjectPoolList.Add(selectedObject);
			}
		}
	}

	//--------------------
	// Getter
	//--------------------
	public int GetGroupRemainingAmount(string groupID)
	{
		// Counts idle clones only. In use is GetGroupTotalAmount minus this: 10 total with 7 idle
		// means 3 in use.
		if(objectPoolDictionary != null && objectPoolDictionary.ContainsKey(groupID))
		{
			return objectPoolDictionary[groupID].Count;
		}
		return 0;
	}
	public int GetGroupTotalAmount(string groupID)
	{
		if(groupAmountDictionary != null && groupAmountDictionary.ContainsKey(groupID))
		{
			return groupAmountDictionary[groupID];
		}
		return 0;
	}

	//--------------------
	// Destroy
	//--------------------
	void OnDestroy()
	{
		// From here on, Destroy calls from other objects return early instead of starting
		// coroutines on this component.
		isApplicationQuitting								= true;
	}
}
