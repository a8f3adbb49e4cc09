/*
 * A culling rule that sets a UIPanel's alpha to 1 when visible and 0 when invisible, taking the
 * parent's UIPanel if none is assigned; with no panel, both calls return before the base rule
 * runs.
 */
using UnityEngine;

public class NGUIUIPanelAlphaActiveRule : OcllusionCullingRule
{
	[SerializeField]
	private UIPanel panel;

	public override void Initialize (Transform parent)
	{
		base.Initialize (parent);

		if (panel == null) {
			var panel = parent.GetComponent<UIPanel> ();
			if (panel != null) {
				this.panel = panel;
			}
		}
	}

	public override void BecomeVisible ()
	{
		if (this.panel == null) {
			return;
		}

		base.BecomeVisible ();

		this.panel.alpha = 1;
	}

	public override void BecomeInvisible ()
	{
		if (this.panel == null) {
			return;
		}

		base.BecomeInvisible ();

		this.panel.alpha = 0;
	}
}
