/*
 * Keeps a sprite hidden until its delay runs out, then pushes it each frame straight away from a
 * set point, speeding up as it goes.
 */
using UnityEngine;

public class ObjectPart_DatalienFactory : MonoBehaviour {

	public int partID = -1;
	public float delayBeforeMoving;
	public float moveSpeed = 10;
    public float moveSpeedIncrementRate = 0.1f;
	public bool isMissed;
	public Vector3 moveAwayFromThisPoint;
	public float despawnAtPositionY = -1000;

	UI2DSprite sRend;

	[HideInInspector]
	public Vector3 spawnPoint;
	[HideInInspector]
	public float initialMoveSpeed;
	[HideInInspector]
	public bool stopMoving;

	void Awake() {
		sRend = GetComponent<UI2DSprite> ();
		sRend.color = Color.clear;
		initialMoveSpeed = moveSpeed;
	}

	// Update is called once per frame
	void Update () {
		
		if (delayBeforeMoving > 0) {
			sRend.color = Color.clear;
			delayBeforeMoving -= Time.deltaTime;
		} else {
			if (stopMoving == false) {
				sRend.color = Color.white;
				// Steps outward along the line from moveAwayFromThisPoint, scaled by timeScale
				// rather than deltaTime, so the distance is per frame.
				transform.localPosition += (transform.localPosition - moveAwayFromThisPoint).normalized * moveSpeed * Time.timeScale;
                // The gain scales with speed over its starting value: at speed 20 from a start of
                // 10, rate 0.1 adds 0.2 per second.
                moveSpeed += moveSpeedIncrementRate * Time.deltaTime * (1f * moveSpeed / initialMoveSpeed);
			}
		}
	}
}
