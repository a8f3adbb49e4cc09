/*
 * A culling rule that activates objectToHide when visible and deactivates it when invisible; at
 * Initialize it defaults to the parent's first child when nothing is assigned.
 */
using UnityEngine;

public class GameObjectActivateRule : OcllusionCullingRule
{
	[SerializeField]
	private GameObject objectToHide;

	public override void Initialize (Transform parent)
	{
		base.Initialize (parent);

		if (objectToHide == null) {
			this.objectToHide = parent.GetChild(0).gameObject;
		}
	}

	public override void BecomeVisible ()
	{
		base.BecomeVisible ();

		if (this.objectToHide != null) {
			this.objectToHide.gameObject.SetActive (true);
		}
	}

	public override void BecomeInvisible ()
	{
		base.BecomeInvisible ();

		if (this.objectToHide != null) {
			this.objectToHide.gameObject.SetActive (false);
		}
	}
}
