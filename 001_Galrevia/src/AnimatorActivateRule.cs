/*
 * A culling rule that collects each Animator among the objects GetChildsUnderParent returns at
 * Initialize, then enables all of them in BecomeVisible and disables them in BecomeInvisible,
 * after the base versions run.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class AnimatorActivateRule : OcllusionCullingRule
{
	[SerializeField]
	private List<Animator> allAnimators = new List<Animator>();

	public override void Initialize (Transform parent)
	{
		base.Initialize (parent);

		// AddRange appends rather than replaces, so serialized entries stay, and a second
		// Initialize would add the same Animators again.
		allAnimators.AddRange( this.GetChildsUnderParent ( ).Where(x => x.GetComponent<Animator> ( ) != null ).Select(x => x.GetComponent<Animator> ( ) ) );
	}

	public override void BecomeVisible ()
	{
		base.BecomeVisible ();

		foreach (var item in this.allAnimators) {
			item.enabled = true;
		}
	}

	public override void BecomeInvisible ()
	{
		base.BecomeInvisible ();

		foreach (var item in this.allAnimators) {
			item.enabled = false;
		}
	}
}
