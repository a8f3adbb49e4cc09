/*
 * Same mouse-driven spawn test and counters as TestPoolingSystem, but it registers nothing itself.
 * Both sample IDs must already be registered elsewhere, for example in the PoolingSystem's
 * inspector list.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TestPoolingSystem2 : MonoBehaviour
{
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
	void Update ()
	{
		var buttonType = 0;
		if(Input.GetMouseButton(0))
		{
			buttonType = 1;
		}
		else if(Input.GetMouseButton(1))
		{
			buttonType = 2;
		}

		// At most one spawn per spawnTime while a button is held, with the left button taking
		// priority over the right.
		if(buttonType != 0 && Time.time - lastSpawnedTime > spawnTime)
		{
			var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			GameObject spawnedObject = null;
			if(buttonType == 1)
			{
				// For an unregistered ID, Spawn logs a warning and returns null, and the null
				// check below then skips parenting.
				spawnedObject				= PoolingSystem.Instance.Spawn(SAMPLE_OBJECT_ONE, ray.GetPoint(10.0f));
			}
			else if(buttonType == 2)
			{
				spawnedObject				= PoolingSystem.Instance.Spawn(SAMPLE_OBJECT_TWO, ray.GetPoint(10.0f));
			}
			if(spawnedObject != null)
			{
				spawnedObject.transform.SetParent(container, false);
			}

			lastSpawnedTime					= Time.time;
		}

		var sampleObjectOneRemainingAmount	= PoolingSystem.Instance.GetGroupRemainingAmount(SAMPLE_OBJECT_ONE);
		var sampleObjectOneTotalAmount		= PoolingSystem.Instance.GetGroupTotalAmount(SAMPLE_OBJECT_ONE);
		// A group that was never registered or created reads 0 from both getters, so the label
		// shows "A: 0 / 0".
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
		// Reloading the active scene by name restarts the test.
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}
}
