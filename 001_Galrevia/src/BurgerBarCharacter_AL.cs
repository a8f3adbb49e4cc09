/*
 * Wraps a serialized Animator so callers can start the burger-bar character's come-in, correct or
 * wrong animation state by name.
 */
using UnityEngine;

public class BurgerBarCharacter_AL : MonoBehaviour {

	[SerializeField]
	private 	Animator				characterAnimator;


	public void PlayComingInAnimation () {
		characterAnimator.Play("BurgerBar_Character_ComeIn");
	}

	public void PlayCorrectAnimation () {
		characterAnimator.Play("BurgerBar_Character_Right");
	}

	public void PlayWrongAnimation () {
		characterAnimator.Play("BurgerBar_Character_Wrong");
	}
}
