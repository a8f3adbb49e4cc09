/*
 * Drives one draggable number chip: while dragged it remembers the latest overlapping object
 * tagged "One", and on release either passes its value and itself to that object's
 * P53_SlotScript_259.PutOptionIntoSlot or shrinks and destroys itself after telling the game
 * manager. Start caches the parent's collider and the sprite's colour tween. SetUpOption must run
 * before release, since it stores the value, shows it in the label, raises the panel depth and
 * clears any leftover target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class P53_ChipScript_259 : MonoBehaviour 
{
	public GameObject mainParent;
	public GameObject panelObject;
	public GameObject chipSpriteObject;
	public GameObject collidedObject;
	public UILabel optionLabelClass;
	public bool isCollided;
	private int optionValue;
	public Vector3 questionPosition;
	public P53_GameManager_259_AL gameManager259New;
	private BoxCollider2D optionCollider;
	private TweenColor chipTColorClass;

	private void Start()
	{
		optionCollider = mainParent.GetComponent<BoxCollider2D>();
		chipTColorClass = chipSpriteObject.GetComponent<TweenColor>();
	}

	// ON TRIGGER ENTER //
	private void OnTriggerEnter2D(Collider2D in_object)
	{
		if(in_object.gameObject.tag == "One")
		{
			// A later overlap replaces the earlier one, so the most recently entered tagged object
			// is the drop target.
			collidedObject = in_object.gameObject;
			isCollided = true;
		}
	}

	// ON TRIGGER EXIT //
	private void OnTriggerExit2D(Collider2D in_object)
	{
		if(in_object.gameObject.tag == "One")
		{
			// Only the recorded target clears the state, so leaving an older overlap while a newer
			// one remains keeps the newer target.
			if(collidedObject == in_object.gameObject)
			{
				collidedObject = null;
				isCollided = false;
			}
		}
	}

	// ON RELEASE OPTION //
	public void OnReleaseOption()
	{
		if(isCollided == true && collidedObject != null)
		{
			collidedObject.GetComponent<P53_SlotScript_259>().PutOptionIntoSlot(optionValue, this.gameObject);
		}
		else
		{
			// DESTROY OPTION //
			StartCoroutine(RunDestroyChipAnimation());
		}
	}

	// OFF CHIP COLLIDER //
	public void OffCollider()
	{
		optionCollider.enabled = false;
	}

	//// LOWER PANEL DEPTH ////
	public void LowerPanelDepth()
	{
		// Sits below the depth of 20 that SetUpOption gives a newly set up chip.
		panelObject.GetComponent<UIPanel>().depth = 15;
	}

	//// SET UP OPTION TEXT ////
	public void SetUpOption(int in_optionValue, Color in_textColor)
	{
		optionValue = in_optionValue;
		optionLabelClass.text = in_optionValue.ToString();
		optionLabelClass.color = in_textColor;
		panelObject.GetComponent<UIPanel>().depth = 20;
		collidedObject = null;
		isCollided = false;
	}

	//// RUN DESTROY CHIP ANIMATION ////
	IEnumerator RunDestroyChipAnimation()
	{
		// The shrink lasts 0.1 s and destruction waits 0.2 s, so the animation finishes before the
		// object is removed.
		TweenScale.Begin(this.gameObject, 0.1f, Vector3.zero);
		gameManager259New.ResetIsPuttingOption();
		gameManager259New.AddOrRemoveTempOption(this.gameObject, false);
		yield return new WaitForSeconds(0.2f);
		Destroy(this.gameObject);
	}

	//// ON OFF CHIP T COLOR ////
	public void OnOffChipTColor(bool in_isOn)
	{
		chipTColorClass.enabled = in_isOn;
		if(in_isOn == false)
		{
			// Disabling the tween leaves the sprite at whatever tint it had reached, so it is
			// reset to white.
			chipSpriteObject.GetComponent<UI2DSprite>().color = Color.white;
		}
	}
}
