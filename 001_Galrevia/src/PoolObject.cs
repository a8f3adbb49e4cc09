/*
 * Per-clone helper that PoolingSystem adds to every pooled instance. SetUp records the group and
 * parent and suppresses the particle system's automatic play. Process restarts the clone's effects
 * on each spawn, and ResetAll clears physics motion left from its previous use.
 */
using UnityEngine;

public class PoolObject : MonoBehaviour
{
	private string			groupID;
	private bool			playOnAwake;

	private GameObject		thisGameObject;
	private ParticleSystem	thisParticleSystem;
	private PoolObject_WaitToDestroy
							thisWaitToDestroy;

	//================================================================================
	// Functions
	//================================================================================

	//--------------------
	// SetUp
	//--------------------
	public void SetUp(string groupID, Transform container = null)
	{
		this.groupID			= groupID;
		thisGameObject			= gameObject;
		// Because worldPositionStays is false, the local transform values are kept. A null
		// container leaves the object at the scene root.
		transform.SetParent(container, false);
		thisParticleSystem		= thisGameObject.GetComponent<ParticleSystem>();
		if(thisParticleSystem != null)
		{
			// The original playOnAwake is saved before being switched off, so activating the
			// object does not start the effect on its own. Process plays it only if the flag was
			// originally set.
			playOnAwake			= thisParticleSystem.playOnAwake;
			thisParticleSystem.playOnAwake	= false;
		}
		thisWaitToDestroy		= thisGameObject.GetComponent<PoolObject_WaitToDestroy>();
	}

	//--------------------
	// Process
	//--------------------
	public void Process()
	{
		if(thisParticleSystem != null && playOnAwake)
		{
			thisParticleSystem.Play();
		}

		if(thisWaitToDestroy != null)
		{
			thisWaitToDestroy.StartThis();
		}
	}

	//--------------------
	// Reset
	//--------------------
	public void ResetAll()
	{
		var rigidBody				= gameObject.GetComponent<Rigidbody>();
		if(rigidBody != null)
		{
			rigidBody.velocity			= Vector3.zero;
			rigidBody.angularVelocity	= Vector3.zero;
		}

		var rigidBody2D				= gameObject.GetComponent<Rigidbody2D>();
		if(rigidBody2D != null)
		{
			rigidBody2D.velocity			= Vector3.zero;
			rigidBody2D.angularVelocity	= 0.0f;
		}
	}

	//================================================================================
	// Getter
	//================================================================================
	public string GetGroupID()
	{
		return groupID;
	}
	public bool GetPlayOnAwake()
	{
		return playOnAwake;
	}
}
