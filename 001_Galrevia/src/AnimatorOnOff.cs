/*
 * Switches the Animator on a passed object on or off; obj must have an Animator.
 */
using UnityEngine;

public class AnimatorOnOff : MonoBehaviour {
	
	public void Animator_On(GameObject obj)
	{
		obj.GetComponent<Animator> ().enabled = true;
	}
	public void Animator_Off(GameObject obj)
	{
		obj.GetComponent<Animator> ().enabled = false;
	}

}
