/*
 * Moves the object at a constant velocity each physics step and wraps it inside a box centred on
 * the origin. For example, with a half-width of 10, an x of 10.5 is shifted by 20 to -9.5, and y
 * wraps the same way.
 */
using UnityEngine;

public class SystemMenuV4_ObjectLooping : MonoBehaviour
{
	public Vector3	constantMovementDirection = Vector3.zero;
	public Vector2	positionReplacementBox = Vector2.one;

	void FixedUpdate()
	{
		transform.position += constantMovementDirection * Time.fixedDeltaTime;
		if(transform.position.x > positionReplacementBox.x)
			transform.position += Vector3.left * positionReplacementBox.x * 2f;
		if(transform.position.x < -positionReplacementBox.x)
			transform.position += Vector3.right * positionReplacementBox.x * 2f;

		if(transform.position.y > positionReplacementBox.y)
			transform.position += Vector3.down * positionReplacementBox.y * 2f;
		if(transform.position.y < -positionReplacementBox.y)
			transform.position += Vector3.up * positionReplacementBox.y * 2f;
	}
}
