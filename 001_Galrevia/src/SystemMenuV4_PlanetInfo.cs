/*
 * Checks isLocked each physics step, greying the sprite when it is set and restoring white when it
 * is cleared. The private flag makes each colour change happen once per switch.
 */
using UnityEngine;

public class SystemMenuV4_PlanetInfo : MonoBehaviour
{
	public bool		isLocked;
	private bool	isLockedConfirm;

	public string	planetInfoHeader = "Title";
	public string	planetInfoBody = "Message";
	public string	planetSceneName = "scenenamehere";

	void FixedUpdate()
	{
		if(isLocked && !isLockedConfirm)
		{
			isLockedConfirm = true;
			GetComponent<UI2DSprite>().color = new Color( 0.2f, 0.2f, 0.2f );
		}
		else if(!isLocked && isLockedConfirm)
		{
			isLockedConfirm = false;
			GetComponent<UI2DSprite>().color = Color.white;
		}
	}
}
