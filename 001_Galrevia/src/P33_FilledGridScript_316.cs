/*
 * Drives one cell of a grid display. RegisterSpriteClass must run first: it stores the cell's
 * color, IDs and virus flag, caches the grid and status-icon UI2DSprite components, hides the icon
 * and the zap sprite, and then activates the cell. Most later calls go through those cached
 * components. The setup and change methods swap the icon sprite, size and tint, and the setups
 * leave the icon at alpha 0 so that ShowGridStatusIcon or the zap coroutine can fade it in.
 * PlayZapAnimation fades the icon in, flashes the zap, and then switches the cell to its died look
 * based on isVirus.
 */
using UnityEngine;
using System.Collections;

public class P33_FilledGridScript_316 : MonoBehaviour 
{
	public GameObject mainParent;
	public GameObject gridSpriteObject;
	public GameObject statusIconSpriteObject;
	public GameObject zapSpriteObject;

	public Sprite virusSprite;
	public Sprite lifeAISprite;
	public Sprite diedAISprite;

	public Color lifeVirusColor;
	public Color diedVirusColor;
	public Color lifeAIColor;

	public int verticalID;
	public int horizontalID;
	public bool isVirus;

	UI2DSprite gridSpriteClass;
	UI2DSprite statusIconSpriteClass; 

	/// <summary>
	/// This is the target color that ShowGridSprite tweens back to. It is set by
	/// RegisterSpriteClass and SetUpVirusSprite, but not by ChangeToVirus, which paints the grid
	/// red without updating it.
	/// </summary>
	Color gridColor;

	void Start()
	{
	}

	public void RegisterSpriteClass(Color in_gridColor, int in_v, int in_h, bool in_isVirus)
	{
		gridColor = in_gridColor;
		verticalID = in_v;
		horizontalID = in_h;
		isVirus = in_isVirus;

		gridSpriteClass = gridSpriteObject.GetComponent<UI2DSprite>();
		statusIconSpriteClass = statusIconSpriteObject.GetComponent<UI2DSprite>();

		//make the sprite alpha vanish
		statusIconSpriteClass.alpha = 0.0f;

		//set original color
		gridSpriteClass.color = in_gridColor;

		//reset zap alpha 
		zapSpriteObject.GetComponent<TweenAlpha>().ResetToBeginning();
		zapSpriteObject.SetActive(false);

		//show the gameObject
		mainParent.SetActive(true);
	}

	public void SetUpVirusSprite(Color in_gridColor)
	{
		//set grid color
		gridColor = in_gridColor;
		gridSpriteClass.color = in_gridColor;

		//change status sprite
		statusIconSpriteClass.sprite2D = virusSprite;
		SetStatusIconSpriteSize();
		statusIconSpriteClass.color = lifeVirusColor;
		// Alpha is zeroed after the color assignment because the color carries its own alpha. The
		// icon therefore stays hidden until a fade-in runs.
		statusIconSpriteClass.alpha = 0.0f;

		isVirus = true;
	}

	public void SetUpLifeAISprite()
	{
		//change status sprite
		statusIconSpriteClass.sprite2D = lifeAISprite;
		SetStatusIconSpriteSize();
		statusIconSpriteClass.color = lifeAIColor;
		statusIconSpriteClass.alpha = 0.0f;
	}

	public void SetUpDiedAISprite()
	{
		//change status sprite
		statusIconSpriteClass.sprite2D = diedAISprite;
	}

	public void SetGridToTransparent()
	{
		gridSpriteClass.alpha = 0.0f;
	}

	public void ShowGridSprite()
	{
		// Tweens from the grid's current color toward gridColor over 0.2 s, so after
		// SetGridToTransparent the grid reappears with gridColor's alpha.
		TweenColor temp_tween = TweenColor.Begin(gridSpriteClass.gameObject, 0.2f, gridColor);
		temp_tween.method = UITweener.Method.BounceIn;
	}
	
	public void ShowGridStatusIcon()
	{
		// Fades the icon from 0 to full alpha over 0.5 s.
		TweenAlpha temp_tween = TweenAlpha.Begin(statusIconSpriteObject, 0.5f, 1.0f, 0.0f);
		temp_tween.method = UITweener.Method.BounceIn;
	}

	public void PlayZapAnimation()
	{
		StartCoroutine(StartZapAnimation());
	}

	public void ChangeToAI()
	{
		//change to AI sprite
		statusIconSpriteClass.sprite2D = lifeAISprite;
		SetStatusIconSpriteSize();
		statusIconSpriteClass.color = lifeAIColor;
	}

	public void ChangeToVirus()
	{
		//change back to virus grid
		gridSpriteClass.color = Color.red;

		//change virus sprite
		statusIconSpriteClass.sprite2D = virusSprite;
		SetStatusIconSpriteSize();
		statusIconSpriteClass.color = lifeVirusColor;
	}

	public void SetStatusIconSpriteSize()
	{
		// A fixed 60×58 size is reapplied on every sprite swap, so each icon shows at the same
		// size whatever the source sprite's size.
		statusIconSpriteClass.width = 60;
		statusIconSpriteClass.height = 58;
	}

	IEnumerator StartZapAnimation()
	{
		//make alpha true
		TweenAlpha temp_tween = TweenAlpha.Begin(statusIconSpriteObject, 0.5f, 1.0f, 0.0f);
		temp_tween.method = UITweener.Method.BounceIn;
		
		// Timeline: the icon fades in over 0.5 s, the zap shows after 1 s and hides 1 s later,
		// which is about 2 s before the died state.
		yield return new WaitForSeconds(1);
		
		//play zap animation
		zapSpriteObject.SetActive(true);
		zapSpriteObject.GetComponent<TweenAlpha>().PlayForward();
		
		yield return new WaitForSeconds(1);
		
		zapSpriteObject.SetActive(false);
		
		//change respective animation
		if(isVirus)
		{
			statusIconSpriteClass.color = diedVirusColor;
		}
		else
		{
			SetUpDiedAISprite();
		}
	}
}
