/*
 * Shows one treasure sprite picked at random from treasureSprites, which must not be empty.
 */
using UnityEngine;

public class P337_TreasureBlock : MonoBehaviour 
{
	[SerializeField]
	private Sprite[] treasureSprites;
	[SerializeField]
	private UI2DSprite spriteUI;

	public void RandomizeTreasure ()
	{
		spriteUI.sprite2D = treasureSprites [Random.Range (0, treasureSprites.Length)];
	}
}
