/*
 * Button preset that replaces the pressed offsets of label and icon with inspector values, applied
 * in OnAwake after the base has set thisButtonBehaviour.
 */
using UnityEngine;

public class RoundedButtonPresetter : GeneralButtonPresetter
{
	[SerializeField]
	private Vector3 overrideForButtonLabelLocalPositionUponPressed = new Vector3(-5f, -2f, 0f);

	[SerializeField]
	private Vector3 overrideForButtonIconLocalPositionUponPressed = new Vector3(0f, -0.5f, 0f);

	protected override void OnAwake()
	{
		thisButtonBehaviour.SetButtonLabelLocalPositionUponPressed(overrideForButtonLabelLocalPositionUponPressed);
		thisButtonBehaviour.SetButtonIconLocalPositionUponPressed(overrideForButtonIconLocalPositionUponPressed);
	}
}
