/*
 * Turns a draggable number chip into an answer placed in a slot or a discarded chip. Trigger
 * events track the latest overlapped object tagged "One". OnReleaseOption then passes the chip's
 * value to that object's P53_SlotScript_259_AL. If nothing is overlapped, it shrinks the chip,
 * tells the game manager, and destroys it. SetUpOption stores the value and clears the tracking
 * state, so it runs before release.
 */
using System.Collections;
using UnityEngine;

public class P53_ChipScript_259_AL : MonoBehaviour
{
	public GameObject mainParent;
	public GameObject panelObject;
	public GameObject chipSpriteObject;
	
	public GameObject collidedObject;
	public UILabel optionLabelClass;
	
	public bool isCollided;
	private int optionValue;
	
	//2-1. For Gesture
	public Vector3 questionPosition;
	
	public P53_GameManager_259_AL gameManager259AL;
	private BoxCollider2D optionCollider;
	
	private TweenColor chipTColorClass;
	
	private void Start ()
	{
		this.optionCollider = this.mainParent.GetComponent <BoxCollider2D> ();
		
		this.chipTColorClass = this.chipSpriteObject.GetComponent <TweenColor> ();
	}
	
	private void OnTriggerEnter2D (Collider2D in_object)
	{
		if (in_object.gameObject.tag == "One")
		{
			this.collidedObject = in_object.gameObject;
			this.isCollided = true;
		}
	}
	
	private void OnTriggerExit2D (Collider2D in_object)
	{
		// The exit clears state only when it comes from the tracked object. If the chip enters
		// slot B while still touching slot A, leaving A keeps B as the target.
		if ((in_object.gameObject.tag == "One") && (this.collidedObject == in_object.gameObject))
		{
			this.collidedObject = null;
			this.isCollided = false;
		}
	}
	
	public void OnReleaseOption ()
	{
		// Both flags are checked because the tracked object can be destroyed while isCollided
		// stays true.
		if ((this.isCollided == true) && (this.collidedObject != null))
		{
			this.collidedObject.GetComponent <P53_SlotScript_259_AL> ().PutOptionIntoSlot (this.optionValue, this.gameObject);
		}
		else
		{
			StartCoroutine (this.RunDestroyChipAnimation ());
		}
	}
	
	public void OffCollider ()
	{
		this.optionCollider.enabled = false;
	}
	
	public void LowerPanelDepth ()
	{
		this.panelObject.GetComponent <UIPanel> ().depth = 15;
	}
	
	public void SetUpOption (int in_optionValue, Color in_textColor)
	{
		this.optionValue = in_optionValue;
		this.optionLabelClass.text = in_optionValue.ToString ();
		this.optionLabelClass.color = in_textColor;
		// Depth 20 draws a newly set-up chip above the 15 used by LowerPanelDepth.
		this.panelObject.GetComponent <UIPanel> ().depth = 20;
		
		this.collidedObject = null;
		this.isCollided = false;
	}
	
	IEnumerator RunDestroyChipAnimation ()
	{
		TweenScale.Begin (this.gameObject, 0.1f, Vector3.zero);
		this.gameManager259AL.ResetIsPuttingOption ();
		this.gameManager259AL.AddOrRemoveTempOption (this.gameObject, false);
		
		// The shrink tween lasts 0.1 seconds, so waiting 0.2 seconds lets it finish before the
		// object is destroyed.
		yield return new WaitForSeconds (0.2f);
		
		Destroy (this.gameObject);
	}
	
	public void OnOffChipTColor (bool in_isOn)
	{
		this.chipTColorClass.enabled = in_isOn;
		
		if (in_isOn == false)
		{
			// Disabling the tween leaves the sprite at whatever colour it last reached, so it is
			// reset to white here.
			this.chipSpriteObject.GetComponent <UI2DSprite> ().color = Color.white;
		}
	}
}
