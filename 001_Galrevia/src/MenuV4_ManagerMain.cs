/*
 * Steers a ship toward the pointer and keeps it centered by sliding the universe object the
 * opposite way. FixedUpdate reads touch or mouse input to change speed and turn the ship; Update
 * clamps that speed, moves the ship along its up axis and lerps the universe.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuV4_ManagerMain : MonoBehaviour
{
	public enum CameraBehavior{ DoNothing, FollowPlayerShip }
	public static MenuV4_ManagerMain mManager;
	public Camera cameraWorld;
	public GameObject objectUniverse;
	public GameObject objectLoadingScreen;
	public GameObject objectPlayer;

	public CameraBehavior cameraWorldBehavior = CameraBehavior.FollowPlayerShip;
	public float floatCameraWorldSpeed = 12f;

	// Player ship movement
	public float floatPlayerShipMaximumSpeed = 300f;
	public float floatPlayerShipAccelerationRate = 1000f;
	public float floatPlayerShipDecelerationRate = 600f;
	public float floatPlayerShipRotationLerpRate = 16f;

	bool boolPlayerMove;
	bool boolPlayerMoveLock;
	float floatPlayerShipCurrentSpeed;

	public void PlayerMoveStart()
	{
		boolPlayerMove = true;
	}

	public void PlayerMoveEnd()
	{
		boolPlayerMove = false;
	}

    void Start()
    {
		mManager = this;
		StartCoroutine("_Start");
    }

	IEnumerator _Start()
	{
		yield return null;
	}

    void Update()
    {
		switch(cameraWorldBehavior)
		{
			case CameraBehavior.FollowPlayerShip:
			{
				// Lerping the universe toward the negated player position keeps the ship near
				// screen center.
				objectUniverse.transform.localPosition = Vector3.Lerp(objectUniverse.transform.localPosition, -objectPlayer.transform.localPosition, floatCameraWorldSpeed * Time.deltaTime);
				break;
			}
		}

		// Move the ship
		floatPlayerShipCurrentSpeed = Mathf.Clamp(floatPlayerShipCurrentSpeed, 0, floatPlayerShipMaximumSpeed);
		// FixedUpdate can push speed past either bound, so it is clamped to 0..maximum before use.
		objectPlayer.transform.localPosition += objectPlayer.transform.up * floatPlayerShipCurrentSpeed * Time.deltaTime;
    }

	void FixedUpdate()
	{
		if (Input.touchCount > 0 || Input.GetMouseButton(0))
		{
			// Both branches give the pointer's pixel offset from screen center, e.g. (0, 960) for
			// a touch at (540, 1920) on a 1080x1920 screen.
			Vector2 touchPosition = Vector3.zero;

			if (Application.isMobilePlatform)
			{
				touchPosition = Input.GetTouch(0).position;
				touchPosition.x = touchPosition.x - Screen.width /2f;
				touchPosition.y = touchPosition.y - Screen.height /2f;
			}
			else
			{
				touchPosition = cameraWorld.ScreenToViewportPoint(Input.mousePosition);
				touchPosition.x = touchPosition.x * Screen.width - Screen.width /2f;
				touchPosition.y = touchPosition.y * Screen.height - Screen.height /2f;
			}

			floatPlayerShipCurrentSpeed += floatPlayerShipAccelerationRate * Time.fixedDeltaTime;

			// Rotate the ship
			touchPosition.Normalize();
			// Radians become degrees, and subtracting 90 aims the up axis at the pointer, so (0,
			// 1) gives 90 - 90 = 0, no turn.
			float t = Mathf.Atan2(touchPosition.y, touchPosition.x) * 57.29578f - 90;
			Quaternion shipRotation = Quaternion.Euler(0, 0, t);
			objectPlayer.transform.rotation = Quaternion.Lerp(objectPlayer.transform.rotation, shipRotation, Time.fixedDeltaTime * floatPlayerShipRotationLerpRate);
		}
		else
		{
			// Without input speed decays; Update's clamp stops it at zero.
			floatPlayerShipCurrentSpeed -= floatPlayerShipDecelerationRate * Time.fixedDeltaTime;
		}
	}
}
