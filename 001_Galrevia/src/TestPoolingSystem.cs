/*
 * Interactive pool test. At start it creates or registers two sample groups, then spawns from them
 * while a mouse button is held and shows how many clones of each are in use.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TestPoolingSystem : MonoBehaviour
{
	public int			initialSpawningAmount;
	public GameObject	sampleObjectOneRef;
	public GameObject	sampleObjectTwoRef;
	public Text			displayTextOne;
	public Text			displayTextTwo;
	public Transform	container;
	public float		spawnTime				= 0.1f;

	private float		lastSpawnedTime;

	private const string SAMPLE_OBJECT_ONE		= "SampleObject_1";
	private const string SAMPLE_OBJECT_TWO		= "SampleObject_2";

	//================================================================================
	// Functions
	//================================================================================

	//--------------------
	// General
	//--------------------
	void Start ()
	{
		// With a positive amount both groups are pre-filled. Otherwise they are only registered
		// and grow by one clone whenever Spawn finds them empty.
		if(initialSpawningAmount > 0)
		{
			PoolingSystem.Instance.Create(SAMPLE_OBJECT_ONE, sampleObjectOneRef, initialSpawningAmount);
			PoolingSystem.Instance.Create(SAMPLE_OBJECT_TWO, sampleObjectTwoRef, initialSpawningAmount);
		}
		else
		{
			PoolingSystem.Instance.Register(SAMPLE_OBJECT_ONE, sampleObjectOneRef);
			PoolingSystem.Instance.Register(SAMPLE_OBJECT_TWO, sampleObjectTwoRef);
		}
	}

	void Update ()
	{
		var buttonType = 0;
		// Left button wins when both are held. Left spawns group one and right spawns group two.
		if(Input.GetMouseButton(0))
		{
			buttonType = 1;
		}
		else if(Input.GetMouseButton(1))
		{
			buttonType = 2;
		}

		// Spawns are throttled to one per spawnTime while a button is held. Since lastSpawnedTime
		// starts at 0, nothing spawns until Time.time passes spawnTime.
		if(buttonType != 0 && Time.time - lastSpawnedTime > spawnTime)
		{
			var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			GameObject spawnedObject = null;
			if(buttonType == 1)
			{
				// The spawn point is 10 units along the main camera's ray through the cursor.
				spawnedObject				= PoolingSystem.Instance.Spawn(SAMPLE_OBJECT_ONE, ray.GetPoint(10.0f));
			}
			else if(buttonType == 2)
			{
				spawnedObject				= PoolingSystem.Instance.Spawn(SAMPLE_OBJECT_TWO, ray.GetPoint(10.0f));
			}
			if(spawnedObject != null)
			{
				// Parenting with worldPositionStays false turns the spawn position into local
				// values, so the container's transform offsets where the object appears.
				spawnedObject.transform.SetParent(container, false);
			}

			lastSpawnedTime					= Time.time;
		}

		var sampleObjectOneRemainingAmount	= PoolingSystem.Instance.GetGroupRemainingAmount(SAMPLE_OBJECT_ONE);
		var sampleObjectOneTotalAmount		= PoolingSystem.Instance.GetGroupTotalAmount(SAMPLE_OBJECT_ONE);
		// Shows in-use over total: 10 created with 7 idle reads "A: 3 / 10".
		displayTextOne.text					= "A: " + (sampleObjectOneTotalAmount - sampleObjectOneRemainingAmount) + " / " + sampleObjectOneTotalAmount;
		var sampleObjectTwoRemainingAmount	= PoolingSystem.Instance.GetGroupRemainingAmount(SAMPLE_OBJECT_TWO);
		var sampleObjectTwoTotalAmount		= PoolingSystem.Instance.GetGroupTotalAmount(SAMPLE_OBJECT_TWO);
		displayTextTwo.text					= "B: " + (sampleObjectTwoTotalAmount - sampleObjectTwoRemainingAmount) + " / " + sampleObjectTwoTotalAmount;
	}

	//--------------------
	// Debug
	//--------------------
	public void ClickToRestartScene()
	{
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}
}
