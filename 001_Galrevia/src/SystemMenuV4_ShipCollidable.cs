/*
 * Drifts and spins a floating object using a random velocity and spin chosen at start. The first
 * time it comes within shipCollisionDistance of the menu manager's player ship, it plays a sound,
 * flies straight away from the ship at a fixed speed, takes a new random spin and fires the shared
 * spark effect.
 */
using UnityEngine;

public class SystemMenuV4_ShipCollidable : MonoBehaviour
{
	public Vector2			boxMovementRandom = Vector2.one * 10f;
	public Vector2			rangeRotationRandom = new Vector2(-10f, 10f);
	public AudioClip		clipCollision;
	public float			shipCollisionDistance = 200f;
	public float			shipCollisionMovementSpeed = 50f;
	public Vector2			shipCollisionRangeRotationRandom = new Vector2(-180f, 180f);

	private Vector3			boxMovementCurrent = Vector3.zero;
	private float			rotationCurrent = 0f;
	private AudioSource		aSrc;
	/// <summary>
	/// Set once and never cleared, so each object reacts to the ship only one time.
	/// </summary>
	private bool			isCollidedWithShip;

	void Start()
	{
		aSrc = GetComponent<AudioSource>();

		transform.rotation = Quaternion.Euler( Vector3.forward * Random.Range(-360f, 360f) );
		boxMovementCurrent.x = Random.Range(-boxMovementRandom.x, boxMovementRandom.x);
		boxMovementCurrent.y = Random.Range(-boxMovementRandom.y, boxMovementRandom.y);
		rotationCurrent = Random.Range(rangeRotationRandom.x, rangeRotationRandom.y);
	}

	void FixedUpdate()
	{
		transform.localPosition += boxMovementCurrent * Time.fixedDeltaTime;
		transform.rotation *= Quaternion.Euler( Vector3.forward * rotationCurrent * Time.fixedDeltaTime );

		// Compares local positions, so the distance matches world distance only when the object
		// and the ship share a parent transform.
		if(!isCollidedWithShip && Vector3.Distance(transform.localPosition, SystemMenuV4.mManager.objectPlayerShip.transform.localPosition) < shipCollisionDistance)
		{
			isCollidedWithShip = true;
			aSrc.PlayOneShot( clipCollision );
			// The direction runs from the ship to the object and is normalised, so the object
			// leaves at exactly shipCollisionMovementSpeed whatever the gap was.
			boxMovementCurrent = (transform.localPosition - SystemMenuV4.mManager.objectPlayerShip.transform.localPosition).normalized * shipCollisionMovementSpeed;
			rotationCurrent = Random.Range(shipCollisionRangeRotationRandom.x, shipCollisionRangeRotationRandom.y);
			ParticleSystem psparks = SystemMenuV4.mManager.particleSystemSpark;
			// The one shared spark system is moved to the midpoint between the object and the
			// ship, so a later hit relocates and restarts it.
			psparks.transform.localPosition = (transform.localPosition + SystemMenuV4.mManager.objectPlayerShip.transform.localPosition) / 2f;
			psparks.Play();
		}
	}
}
