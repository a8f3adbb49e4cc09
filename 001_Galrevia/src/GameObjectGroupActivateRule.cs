/*
 * A culling rule for a fixed array of GameObjects. Becoming visible turns them on one at a time in
 * a coroutine, turnOnRate frames apart. Becoming invisible stops that coroutine and turns them all
 * off at once. The isVisible and isInvisible flags let repeated calls in the same state skip the
 * coroutine start and the deactivation loop.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameObjectGroupActivateRule : OcllusionCullingRule
{
	[SerializeField]
	private GameObject[] objectsToHide;

	public int turnOnRate = 1;

	private bool isVisible = false;
	private bool isInvisible = false;

	public override void Initialize (Transform parent)
	{
		base.Initialize (parent);
	}

	public override void BecomeVisible ()
	{
		// Both transitions are ignored while the parent is inactive in the hierarchy or the array
		// is empty, and the flags are left untouched.
		if (!isParentActive ()) {
			return;
		}

		if (this.objectsToHide.Length <= 0) {
			return;
		}

		base.BecomeVisible ();

		isInvisible = false;

		if (!isVisible) {
			isVisible = true;
			StartCoroutine ("RunGameObjectsOn");
		}
	}

	public override void BecomeInvisible ()
	{
		if (!isParentActive ()) {
			return;
		}

		if (this.objectsToHide.Length <= 0) {
			return;
		}

		base.BecomeInvisible ();

		StopCoroutine ("RunGameObjectsOn");
		isVisible = false;

		if (isInvisible) {
			return;
		}

		for (int i = 0; i < this.objectsToHide.Length; i++) {
			this.objectsToHide [i].SetActive (false);
		}

		isInvisible = true;
	}

	private bool isParentActive()
	{
		return this.parent.gameObject.activeInHierarchy;
	}

	System.Collections.IEnumerator RunGameObjectsOn()
	{
		for (int i = 0; i < this.objectsToHide.Length; i++) {
			this.objectsToHide[i].SetActive(true);

			// With three objects and turnOnRate 2, the first turns on immediately and each of the
			// others two frames after the previous one; a value of zero or less turns all of them
			// on in one frame.
			if (this.turnOnRate > 0) {
				for (int j = 0; j < this.turnOnRate; j++) {
					yield return null;
				}
			}
		}
	}	
}
