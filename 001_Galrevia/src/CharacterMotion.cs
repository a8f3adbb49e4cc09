/*
 * Faces the character left or right from the horizontal input axis and feeds its magnitude to the
 * animator's "Forward" float; zero input keeps the current facing.
 */
using UnityEngine;

public class CharacterMotion : MonoBehaviour {
	private Animator animator;

	void Start()
	{
		animator = GetComponent<Animator>();
	}
	void Update()
	{
		float axis = Input.GetAxis("Horizontal");
		Vector3 angle = transform.localEulerAngles;
		if (axis < 0) {
			angle.y = 180;
		} else if (axis > 0) {
			angle.y = 0;
		}
		transform.localRotation = Quaternion.Euler(angle);
		animator.SetFloat("Forward", Mathf.Abs(axis));
		

	}
}
