/*
 * Stores Inspector-set references to a rate-game panel's three labels, root object and body
 * sprites, plus a scale change rate.
 */
using UnityEngine;

public class RateUsPanel : MonoBehaviour
{
	[SerializeField]
	private UILabel labelRateGameTitle;
	[SerializeField]
	private UILabel labelRateGameContent;
	[SerializeField]
	private UILabel labelRateGameButtonRateNow;

	[SerializeField]
	private GameObject panelRateGame;
	[SerializeField]
	private UI2DSprite[] spriteRateGameBody;
	[SerializeField]
	private float panelRateGameScaleChangeRate = 8f;
	/// <summary>
	/// Current scale starts at 0, before any growth by the change rate.
	/// </summary>
	private float panelRateGameCurrentScale = 0f;
}
