/*
 * Controls one board node, either a dot or an arrow, and shows its lit or unlit sprite according
 * to how many times it has been registered. A caller raises the count with AddRegisteredCount and
 * then calls CheckIsOnLightSprite, which lights the node for any nonzero count. The count only
 * goes up or back to zero. ResetRegisterCount zeroes it, turns all lights off and caches the blink
 * tween. A dot therefore needs ResetRegisterCount to have run before OnOffNodeBlinkAnimation(true)
 * is called.
 */
using UnityEngine;

public class P53_TriggerScript_303 : MonoBehaviour 
{
	public GameObject mainTriggerObject;
	public bool isActivated;
	public bool isDot;
	public int columnX;
	public int rowY;
	public int dotID;
	public Sprite offLightDotSprite;
	public Sprite onLightDotSprite;
	public UI2DSprite blinkSpriteClass;
	private TweenAlpha blinkTAlpha;

	public bool isArrow;
	public int arrowID;
	public Sprite offLightArrowSprite;
	public Sprite onLightArrowSprite;
	public GameObject lightRaySpriteObject;

	public int totalRegisterCount;
	private GameObject collidedDraggableObject;
	public P53_GameManager_303 gameManagerScript;


	private void Start()
	{
	}

	// TRIGGER FOR EACH DOT AND ARROW ADD/REMOVE //
	public void OnOffTrigger(bool in_isOn)
	{
		mainTriggerObject.SetActive(in_isOn);
		isActivated = in_isOn;
		// Toggling in either direction also zeroes the count, so the node starts counting afresh.
		totalRegisterCount = 0;
	}

	// LIGHT UP DOT OR ARROW //
	public void OnLightSprite()
	{
		// isDot is tested first, so a node with both flags set behaves as a dot, and a node with
		// neither only has its sprite resized.
		if(isDot == true)
		{
			mainTriggerObject.GetComponent<UI2DSprite>().sprite2D = onLightDotSprite;
		}
		else if(isArrow == true)
		{
			mainTriggerObject.GetComponent<UI2DSprite>().sprite2D = onLightArrowSprite;
			// The ray grows from the zero scale that ResetRegisterCount gives it to full size over
			// 0.2 s.
			TweenScale.Begin(lightRaySpriteObject, 0.2f, Vector3.one);
		}
		mainTriggerObject.GetComponent<UI2DSprite>().MakePixelPerfect();
	}

	// RETURN DOT X COORDINATE //
	public int ReturnDotX()
	{
		return columnX;
	}

	// RETURN DOT Y COORDINATE //
	public int ReturnDotY()
	{
		return rowY;
	}

	// RETURN ARROW ID //
	public int ReturnArrowID()
	{
		return arrowID;
	}

	// ADD REGISTERED COUNT //
	public void AddRegisteredCount()
	{
		totalRegisterCount += 1;
	}

	// RESET REGISTERED COUNT //
	public void ResetRegisterCount()
	{
		totalRegisterCount = 0;

		// OFF ALL DOT LIGHTS //
		if(isDot == true)
		{
			mainTriggerObject.GetComponent<UI2DSprite>().sprite2D = offLightDotSprite;
			// This is the only place blinkTAlpha is assigned.
			blinkTAlpha = blinkSpriteClass.gameObject.GetComponent<TweenAlpha>();
			OnOffNodeBlinkAnimation(false);
		}

		// OFF ALL ARROW LIGHTS //
		else if(isArrow == true)
		{
			mainTriggerObject.GetComponent<UI2DSprite>().sprite2D = offLightArrowSprite;
			lightRaySpriteObject.transform.localScale = Vector3.zero;
		}
		mainTriggerObject.GetComponent<UI2DSprite>().MakePixelPerfect();
		// Undoes the 0.8 scale that the blink animation tweens the node down to.
		mainTriggerObject.transform.localScale = Vector3.one;
	}

	// CHECK IS DOT OR ARROW ON OR OFF //
	public void CheckIsOnLightSprite()
	{
		if(isDot == true)
		{
			if(totalRegisterCount == 0)
			{
				mainTriggerObject.GetComponent<UI2DSprite>().sprite2D = offLightDotSprite;
			}
			else
			{
				mainTriggerObject.GetComponent<UI2DSprite>().sprite2D = onLightDotSprite;
			}
		}
		else if(isArrow == true)
		{
			if(totalRegisterCount == 0)
			{
				mainTriggerObject.GetComponent<UI2DSprite>().sprite2D = offLightArrowSprite;
				// The ray is hidden by scaling it to zero rather than deactivating it, which lets
				// the lit branch tween it back up.
				lightRaySpriteObject.transform.localScale = Vector3.zero;
			}
			else
			{
				mainTriggerObject.GetComponent<UI2DSprite>().sprite2D = onLightArrowSprite;
				TweenScale.Begin(lightRaySpriteObject, 0.2f, Vector3.one);
			}
		}
		mainTriggerObject.GetComponent<UI2DSprite>().MakePixelPerfect();
	}

	// ON OFF NODE BLINK ANIMATION //
	public void OnOffNodeBlinkAnimation(bool in_isOn)
	{
		if(isDot == true)
		{
			if(in_isOn == true)
			{
				// Shrinks the dot to 0.8 of its size with a bounce while the blink overlay runs.
				TweenScale.Begin(mainTriggerObject, 0.8f, new Vector3(0.8f, 0.8f, 1f)).method = UITweener.Method.BounceOut;
				blinkTAlpha.enabled = true;
			}
			else
			{
				blinkTAlpha.enabled = false;
				// Disabling the tween leaves the overlay at its last alpha, so the alpha is forced
				// to 0 to hide it.
				blinkSpriteClass.alpha = 0f;
			}
		}
	}
}
