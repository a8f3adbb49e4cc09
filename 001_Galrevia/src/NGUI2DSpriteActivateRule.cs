/*
 * A culling rule that collects each UI2DSprite among the objects from GetChildsUnderParent and
 * toggles their enabled flag. Becoming visible enables them one by one in a coroutine, turnOnRate
 * frames apart. Becoming invisible stops the coroutine and disables them all at once. Flags keep
 * repeated calls in one state from restarting or repeating work, and nothing happens while the
 * parent is inactive in the hierarchy.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class NGUI2DSpriteActivateRule : OcllusionCullingRule
{
	/// <summary>
	/// Defaults to 0, which enables every sprite in the same frame.
	/// </summary>
	public int turnOnRate;

	private bool isInvisible = false;
	private bool isVisible = false;
	private List<UI2DSprite> allChildsSprite = new List<UI2DSprite> ();

	public override void Initialize (Transform parent)
	{
		base.Initialize (parent);

		allChildsSprite.AddRange (this.GetChildsUnderParent ().Where (x => x.GetComponent<UI2DSprite> () != null).Select (x => x.GetComponent<UI2DSprite> ()));
	}

	public override void BecomeVisible ()
	{
		if (!isParentActive ()) {
			return;
		}

		base.BecomeVisible ();

		isInvisible = false;

		if (!isVisible) {
			isVisible = true;
			StartCoroutine ("RunSpriteOn");
		}
	}

	public override void BecomeInvisible ()
	{
		if (!isParentActive ()) {
			return;
		}

		base.BecomeInvisible ();

		StopCoroutine ("RunSpriteOn");
		isVisible = false;

		if (isInvisible) {
			return;
		}

		for (int i = 0; i < allChildsSprite.Count; i++) {
			this.allChildsSprite [i].enabled = false;
		}

		isInvisible = true;
	}

	private bool isParentActive()
	{
		return this.parent.gameObject.activeInHierarchy;
	}

	System.Collections.IEnumerator RunSpriteOn()
	{
		for (int i = 0; i < this.allChildsSprite.Count; i++) {
			this.allChildsSprite[i].enabled = true;

			if (this.turnOnRate > 0) {
				for (int j = 0; j < this.turnOnRate; j++) {
					yield return null;
				}
			}
		}
	}
}
