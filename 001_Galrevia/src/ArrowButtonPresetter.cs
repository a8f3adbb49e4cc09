/*
 * Button preset whose press and release sounds load from the arrow-button clip paths under
 * GeneralUiSound.
 */
using UnityEngine;

public class ArrowButtonPresetter : GeneralButtonPresetter
{
	protected override string GetButtonPressingSoundPath()
	{
		return "GeneralUiSound/ArrowButtonPressingSound";
	}

	protected override string GetButtonReleasingSoundPath()
	{
		return "GeneralUiSound/ArrowButtonReleasingSound";
	}
}
