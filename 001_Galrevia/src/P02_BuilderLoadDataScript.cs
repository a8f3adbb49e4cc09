/*
 * Prepares one option brick for a builder screen. SetBrickObjectData finds the option value's
 * position in a list, picks a sprite, a size and a sprite ID from that position, labels the brick,
 * moves it under its target parent, and then hides it. ActivateOptionObjectToScreen later shows
 * the brick, fades it in and enables its collider after a delay. Clicks are forwarded to the game
 * script only when isSCNT is set.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class P02_BuilderLoadDataScript : MonoBehaviour
{
	/// <summary>
	/// When false, OnClickSelectedOption ignores clicks.
	/// </summary>
	public bool isSCNT;
	/// <summary>
	/// Tracks whether the sprite's BoxCollider2D is enabled, and so whether the brick can be
	/// clicked.
	/// </summary>
	public bool isActive;

	public int optionIntValue;
	public int conditionSprite1Value;
	public int conditionSprite2Value;
	public int conditionSprite3Value;
	public int conditionSprite4Value;

	/// <summary>
	/// Holds 1–5 from the last matched list position. It keeps its previous value when the position
	/// falls outside 0–5, including -1 when the value is absent.
	/// </summary>
	public int spriteID;
	public GameObject initialParent;
	public GameObject targetParent;
	public GameObject targetPosition;
	public GameObject initialPosition;

	public GameObject optionLoadSpriteObject;
	public GameObject optionLabelObject;

	public Sprite value1Sprite;
	public Sprite value2Sprite;
	public Sprite value3Sprite;
	public Sprite value4Sprite;
	public Sprite value5Sprite;

	public P02_SandBuilder_GameScript	p02_SBScriptObject;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void SetUpConditionValue(int in_conditionValue1,int in_conditionValue2,int in_conditionValue3,int in_conditionValue4)
	{
		conditionSprite1Value = in_conditionValue1;
		conditionSprite2Value = in_conditionValue2;
		conditionSprite3Value = in_conditionValue3;
		conditionSprite4Value = in_conditionValue4;
	}

	public void SetBrickObjectData(int in_optionValue, GameObject in_targetPosition, GameObject in_targetParent, List<int> in_optionValueList)
	{
		// Moves the brick back under its off-screen holder before the new data and target are
		// applied.
		ResetBrickPositionOutOfScreen();
		GetComponent<UIWidget>().alpha = 1;

		// Cleared first, so a position outside 0–5 leaves the brick with no sprite rather than a
		// stale one.
		optionLoadSpriteObject.GetComponent<UI2DSprite>().sprite2D = null;

		// FindIndex returns the position of the first equal entry, or -1 if there is none. For
		// example, value 7 in the list {3, 7, 9} gives position 1, which selects the second sprite
		// at 300x170.
		int spriteIDFromList = in_optionValueList.FindIndex(delegate(int test)
			{
				return test == in_optionValue;
			});

		Debug.Log("set up option object: "+ gameObject.name+", optionValue: "+in_optionValue+", spriteIDFromList: "+ spriteIDFromList);

		if (spriteIDFromList == 0)
		{
			Debug.Log("set up option with value 1 sprite");

			spriteID = 1;
			optionLoadSpriteObject.GetComponent<UI2DSprite>().sprite2D = value1Sprite;

			optionLoadSpriteObject.GetComponent<UI2DSprite>().width 	= 300;
			optionLoadSpriteObject.GetComponent<UI2DSprite>().height 	= 150;
		}
		else if (spriteIDFromList == 1)
		{
			Debug.Log("set up option with value 2 sprite");

			spriteID = 2;
			optionLoadSpriteObject.GetComponent<UI2DSprite>().sprite2D = value2Sprite;

			optionLoadSpriteObject.GetComponent<UI2DSprite>().width 	= 300;
			optionLoadSpriteObject.GetComponent<UI2DSprite>().height 	= 170;
		}
		else if (spriteIDFromList == 2)
		{
			Debug.Log("set up option with value 3 sprite");

			spriteID = 3;
			optionLoadSpriteObject.GetComponent<UI2DSprite>().sprite2D = value3Sprite;

			optionLoadSpriteObject.GetComponent<UI2DSprite>().width 	= 300;
			optionLoadSpriteObject.GetComponent<UI2DSprite>().height 	= 180;
		}
		else if (spriteIDFromList == 3)
		{
			Debug.Log("set up option with value 4 sprite");

			spriteID = 4;
			optionLoadSpriteObject.GetComponent<UI2DSprite>().sprite2D = value4Sprite;

			optionLoadSpriteObject.GetComponent<UI2DSprite>().width 	= 300;
			optionLoadSpriteObject.GetComponent<UI2DSprite>().height 	= 200;
		}
		else if (spriteIDFromList == 4 || spriteIDFromList == 5)
		{
			Debug.Log("set up option with value 5 sprite");

			spriteID = 5;
			optionLoadSpriteObject.GetComponent<UI2DSprite>().sprite2D = value5Sprite;

			optionLoadSpriteObject.GetComponent<UI2DSprite>().width 	= 300;
			optionLoadSpriteObject.GetComponent<UI2DSprite>().height 	= 240;
		}

		optionIntValue    = in_optionValue;
		optionLabelObject.GetComponent<UILabel>().text = (in_optionValue).ToString();

		targetPosition  = in_targetPosition;
		targetParent  	= in_targetParent;

		SetBrickParentAndPositionInScreen();

		// The brick is placed while hidden and waits for ActivateOptionObjectToScreen.
		gameObject.SetActive(false);
	}

	public void ActivateOptionObject(bool in_isActive)
	{
		isActive = in_isActive;

		if (in_isActive == true)
		{
			optionLoadSpriteObject.GetComponent<BoxCollider2D>().enabled = true;
		}
		else
		{
			optionLoadSpriteObject.GetComponent<BoxCollider2D>().enabled = false;
		}
	}

	public void SetBrickParentAndPositionInScreen()
	{
		gameObject.transform.parent							= targetParent.transform;
		gameObject.transform.localPosition					= targetPosition.transform.localPosition;
	}

	public void ResetBrickPositionOutOfScreen()
	{
		gameObject.transform.parent							= initialParent.transform;
		gameObject.transform.localPosition					= initialPosition.transform.localPosition;
	}

	public void ActivateOptionObjectToScreen() 
	{
		// Alpha is set to 0 before the object is activated, so the brick does not appear at full
		// opacity before the fade starts.
		GetComponent<UIWidget>().alpha         = 0;

		gameObject.SetActive(true);

		StartCoroutine(StartEaseInBrickAnimation());
	}

	IEnumerator StartEaseInBrickAnimation()
	{
		// Starts an alpha tween on this brick toward 1 over 0.1 seconds.
		TweenAlpha.Begin(this.gameObject, 0.1f, 1, 0);

		// The collider is enabled only after this 0.3-second wait, so the brick cannot be clicked
		// while it is still appearing.
		yield return new WaitForSeconds(0.3f);

		ActivateOptionObject(true);
	}

	public void OnClickSelectedOption()
	{
		if (isSCNT)
		{			
			// Passes the option value, this brick and its sprite ID to the game script.
			p02_SBScriptObject.ClickedOption(optionIntValue, gameObject, spriteID);
		}
	}
}
