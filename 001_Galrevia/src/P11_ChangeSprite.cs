/*
 * Switches a UI2DSprite between a falling and a landed picture for several food items, matching on
 * the current sprite's name. ChangeTheSprite turns a Fall sprite into its Land pair, and
 * BackToFall does the reverse. Names that match no branch leave the sprite as it is. NotifyLanding
 * marks the item as landed, after which CheckLand no longer reverts it. Start must run before
 * either swap, because it caches gameSprite.
 */
using UnityEngine;

public class P11_ChangeSprite : MonoBehaviour
{
	public Sprite PattyFall;

	public Sprite PattyLand;

	public Sprite VegeFall;

	public Sprite VegeLand;

	public Sprite CheeseFall;

	public Sprite CheeseLand;

	public Sprite GrillFall;

	public Sprite GrillLand;

	public Sprite RingFall;

	public Sprite RingLand;

	public Sprite EggFall;

	public Sprite EggLand;

	public Sprite SosFall;

	public Sprite SosLand;

	private UI2DSprite gameSprite;

	/// <summary>
	/// Only NotifyLanding changes this field in this class, and it sets it to true.
	/// </summary>
	public bool landed;

	private void Start()
	{
		gameSprite = base.gameObject.transform.GetComponent<UI2DSprite>();
	}

	public void CheckLand()
	{
		if (!landed)
		{
			BackToFall();
		}
	}

	public void BackToFall()
	{
		// The patty is matched by the "Meat" names, while the other items use their own names.
		if (gameSprite.sprite2D.name == "MeatLand")
		{
			gameSprite.sprite2D = PattyFall;
		}
		else if (gameSprite.sprite2D.name == "VegeLand")
		{
			gameSprite.sprite2D = VegeFall;
		}
		else if (gameSprite.sprite2D.name == "CheeseLand")
		{
			gameSprite.sprite2D = CheeseFall;
		}
		else if (gameSprite.sprite2D.name == "GrillLand")
		{
			gameSprite.sprite2D = GrillFall;
		}
		else if (gameSprite.sprite2D.name == "RingLand")
		{
			gameSprite.sprite2D = RingFall;
		}
		else if (gameSprite.sprite2D.name == "EggLand")
		{
			gameSprite.sprite2D = EggFall;
		}
		else if (gameSprite.sprite2D.name == "SosLand")
		{
			gameSprite.sprite2D = SosFall;
		}
	}

	public void ChangeTheSprite()
	{
		if (gameSprite.sprite2D.name == "MeatFall")
		{
			gameSprite.sprite2D = PattyLand;
		}
		else if (gameSprite.sprite2D.name == "VegeFall")
		{
			gameSprite.sprite2D = VegeLand;
		}
		else if (gameSprite.sprite2D.name == "CheeseFall")
		{
			gameSprite.sprite2D = CheeseLand;
		}
		else if (gameSprite.sprite2D.name == "GrillFall")
		{
			gameSprite.sprite2D = GrillLand;
		}
		else if (gameSprite.sprite2D.name == "RingFall")
		{
			gameSprite.sprite2D = RingLand;
		}
		else if (gameSprite.sprite2D.name == "EggFall")
		{
			gameSprite.sprite2D = EggLand;
		}
		else if (gameSprite.sprite2D.name == "SosFall")
		{
			gameSprite.sprite2D = SosLand;
		}
	}

	public void NotifyLanding()
	{
		// The sprite is raised to depth 16 when it lands.
		base.transform.GetComponent<UI2DSprite>().depth = 16;
		landed = true;
	}
}
