/*
 * Drives a puzzle trigger that acts as either a dot or an arrow, shown lit or unlit by its
 * registration count. OnOffTrigger shows or hides it and zeroes the count. AddRegisteredCount
 * increments the count, and CheckIsOnLightSprite then picks the sprite from it: zero means unlit,
 * any higher count means lit. ResetRegisterCount returns it to its unlit, unblinking state. For a
 * dot, blinkTAlpha is fetched only inside ResetRegisterCount, so that method runs before
 * OnOffNodeBlinkAnimation is used.
 */
using UnityEngine;

public class P53_TriggerScript_303_AL : MonoBehaviour
{
	public GameObject mainTriggerObject;
	public bool isActivated;
	
	//1. Dot
	public bool isDot;
	public int columnX;
	public int rowY;
	public int dotID;
	public Sprite offLightDotSprite;
	public Sprite onLightDotSprite;
	
	//1-1. Node Blink (v1.0.7)
	public UI2DSprite blinkSpriteClass;
	private TweenAlpha blinkTAlpha;
	
	//2. Arrow
	public bool isArrow;
	public int arrowID;
	public Sprite offLightArrowSprite;
	public Sprite onLightArrowSprite;
	public GameObject lightRaySpriteObject;
	
	//2. Register
	public int totalRegisterCount;
	private GameObject collidedDraggableObject;
	public P53_GameManager_303_AL gameManager303AL;
	
	private void Start ()
	{
		
	}
	
	public void OnOffTrigger (bool in_isOn)
	{
		this.mainTriggerObject.SetActive (in_isOn);
		this.isActivated = in_isOn;
		// Only the count is zeroed here; the shown sprite changes only when another method runs.
		this.totalRegisterCount = 0;
	}
	
	public void OnLightSprite ()
	{
		if (this.isDot)
		{
			this.mainTriggerObject.GetComponent <UI2DSprite> ().sprite2D = this.onLightDotSprite;
		}
		else if (this.isArrow)
		{
			this.mainTriggerObject.GetComponent <UI2DSprite> ().sprite2D = this.onLightArrowSprite;
			// The light ray grows from its current scale to full size over 0.1 seconds.
			TweenScale.Begin (this.lightRaySpriteObject, 0.1f, Vector3.one);
		}
		
		// This resizes the widget to the new sprite's native size, since the on and off sprites
		// are swapped on the same widget.
		this.mainTriggerObject.GetComponent <UI2DSprite> ().MakePixelPerfect ();
	}
	
	public int ReturnDotX ()
	{
		return this.columnX;
	}
	
	public int ReturnDotY ()
	{
		return this.rowY;
	}
	
	public int ReturnArrowID ()
	{
		return this.arrowID;
	}
	
	public void AddRegisteredCount ()
	{
		this.totalRegisterCount = this.totalRegisterCount + 1;
	}
	
	public void ResetRegisterCount ()
	{
		this.totalRegisterCount = 0;
		
		if (this.isDot)
		{
			this.mainTriggerObject.GetComponent <UI2DSprite> ().sprite2D = this.offLightDotSprite;
			this.blinkTAlpha = this.blinkSpriteClass.gameObject.GetComponent <TweenAlpha> ();
			this.OnOffNodeBlinkAnimation (false);
		}
		else if (this.isArrow)
		{
			this.mainTriggerObject.GetComponent <UI2DSprite> ().sprite2D = this.offLightArrowSprite;
			this.lightRaySpriteObject.transform.localScale = Vector3.zero;
		}
		
		this.mainTriggerObject.GetComponent <UI2DSprite> ().MakePixelPerfect ();
		// The scale goes back to one because the blink animation tweens the dot down to 0.8.
		this.mainTriggerObject.transform.localScale = Vector3.one;
	}
	
	public void CheckIsOnLightSprite ()
	{
		if (this.isDot)
		{
			// The count only grows by one or drops to zero, so after one AddRegisteredCount it is
			// 1 and the dot shows lit.
			if (this.totalRegisterCount == 0)
			{
				this.mainTriggerObject.GetComponent <UI2DSprite> ().sprite2D = this.offLightDotSprite;
			}
			else
			{
				this.mainTriggerObject.GetComponent <UI2DSprite> ().sprite2D = this.onLightDotSprite;
			}
		}
		else if (this.isArrow)
		{
			if (this.totalRegisterCount == 0)
			{
				this.mainTriggerObject.GetComponent <UI2DSprite> ().sprite2D = this.offLightArrowSprite;
				
				// The ray may have no TweenScale until TweenScale.Begin has run on it. Disabling a
				// running one stops it from growing the ray back over the zero scale set next.
				if (this.lightRaySpriteObject.GetComponent <TweenScale> () != null)
				{
					this.lightRaySpriteObject.GetComponent <TweenScale> ().enabled = false;
				}
				
				this.lightRaySpriteObject.transform.localScale = Vector3.zero;
			}
			else
			{
				this.mainTriggerObject.GetComponent <UI2DSprite> ().sprite2D = this.onLightArrowSprite;
				TweenScale.Begin (this.lightRaySpriteObject, 0.1f, Vector3.one);
			}
		}
		
		this.mainTriggerObject.GetComponent <UI2DSprite> ().MakePixelPerfect ();
	}
	
	public void OnOffNodeBlinkAnimation (bool in_isOn)
	{
		if (this.isDot)
		{
			if (in_isOn == true)
			{
				// The dot bounces to 0.8 scale over 0.8 seconds while the alpha tween makes the
				// blink sprite pulse.
				TweenScale.Begin (this.mainTriggerObject, 0.8f, new Vector3 (0.8f, 0.8f, 1)).method = UITweener.Method.BounceOut;
				this.blinkTAlpha.enabled = true;
			}
			else
			{
				this.blinkTAlpha.enabled = false;
				// Setting alpha to zero hides the blink sprite wherever the stopped tween left it.
				this.blinkSpriteClass.alpha = 0;
			}
		}
	}
}
