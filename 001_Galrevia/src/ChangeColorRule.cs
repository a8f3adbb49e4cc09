/*
 * A culling rule that gathers each UI2DSprite among the objects from GetChildsUnderParent at
 * Initialize, and recolors them all with visibleColor or invisibleColor when the base rule reports
 * the change.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ChangeColorRule : OcllusionCullingRule
{
	public Color visibleColor;
	public Color invisibleColor;

	public List<UI2DSprite> allChildsSprite = new List<UI2DSprite> ();

	public override void Initialize (Transform parent)
	{
		base.Initialize (parent);

		// Found sprites are appended to the public list, so sprites assigned in the Inspector are
		// kept alongside them.
		allChildsSprite.AddRange(this.GetChildsUnderParent().Where(x => x.GetComponent<UI2DSprite> () != null).Select(x => x.GetComponent<UI2DSprite> ()));
	}

	public override void BecomeVisible ()
	{
		base.BecomeVisible ();

		foreach (var item in this.allChildsSprite) {
			item.color = this.visibleColor;
		}
	}

	public override void BecomeInvisible ()
	{
		base.BecomeInvisible ();

		foreach (var item in this.allChildsSprite) {
			item.color = this.invisibleColor;
		}
	}
}
