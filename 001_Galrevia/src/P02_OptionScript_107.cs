/*
 * An on-screen option token reports a click to whichever of four game managers its flag selects,
 * then hides itself. SetUpOption picks a sprite from the value's index in the supplied list and
 * shows the value on a label. It also reparents the token under one of four position groups at a
 * stored slot. Tweens that grow the token from zero reach the scale captured in Start, so Start
 * must run first. Answer options are prepared at zero scale and shown at a fixed 0.8 scale.
 */
using System.Collections.Generic;
using UnityEngine;

public class P02_OptionScript_107 : MonoBehaviour
{
	public bool is107;

	public bool is108;

	public bool is130;

	public bool is156;

	public GameObject mainParent;

	public UI2DSprite optionSpriteClass;

	public UILabel optionValueLabelClass;

	public bool isOption;

	public bool isLoadedObject;

	public bool isAnswerOption;

	public Sprite value1Sprite;

	public Sprite value2Sprite;

	public Sprite value3Sprite;

	public Sprite value4Sprite;

	public Sprite value5Sprite;

	public int spriteID;

	public int optionIntValue;

	public GameObject position3Parent;

	public GameObject position4Parent;

	public GameObject position5Parent;

	public GameObject position6Parent;

	public List<GameObject> initialPosition3 = new List<GameObject>();

	public List<GameObject> initialPosition4 = new List<GameObject>();

	public List<GameObject> initialPosition5 = new List<GameObject>();

	public List<GameObject> initialPosition6 = new List<GameObject>();

	public P02_GameManager_107 gameManager107;

	public P02_GameManager_108 gameManager108;

	public P02_GameManager_130 gameManager130;

	public P02_GameManager_156 gameManager156;

	/// <summary>
	/// Scale read in Start; PutOptionOnScreen and SetUpLoadedOption tween back to it after zeroing
	/// the scale.
	/// </summary>
	private Vector3 initialOptionScale;

	private void Start()
	{
		initialOptionScale = mainParent.transform.localScale;
	}

	public void OnClickOption()
	{
		// Flags are checked in order, so only the first set flag's manager gets the click; with
		// none set, the click only hides the token.
		if (is107)
		{
			gameManager107.OnClickOption(optionIntValue, spriteID);
		}
		else if (is108)
		{
			gameManager108.OnClickOption(optionIntValue, spriteID);
		}
		else if (is130)
		{
			gameManager130.OnClickOption(optionIntValue, spriteID);
		}
		else if (is156)
		{
			gameManager156.OnClickOption(optionIntValue, spriteID);
		}
		mainParent.SetActive(false);
	}

	public void SetUpOption(int in_optionValue, int in_positionID, int in_positionParentID, List<int> in_optionValueList)
	{
		// A value missing from the list gives -1, which hits the default branch and keeps the
		// previous sprite. Example: value 7 in list {3, 7, 9} gives index 1, so value2Sprite is
		// used.
		spriteID = in_optionValueList.FindIndex((int test) => test == in_optionValue);
		Debug.Log("set up option object: " + base.gameObject.name + ", optionValue: " + in_optionValue + ", spriteIDFromList: " + spriteID);
		SetUpOptionSprite(spriteID);
		optionIntValue = in_optionValue;
		optionValueLabelClass.text = in_optionValue.ToString();
		// A parent ID outside 3 to 6 leaves parent and position unchanged; in_positionID must
		// index the matching list.
		switch (in_positionParentID)
		{
		case 3:
			mainParent.transform.parent = position3Parent.transform;
			mainParent.transform.localPosition = initialPosition3[in_positionID].transform.localPosition;
			break;
		case 4:
			mainParent.transform.parent = position4Parent.transform;
			mainParent.transform.localPosition = initialPosition4[in_positionID].transform.localPosition;
			break;
		case 5:
			mainParent.transform.parent = position5Parent.transform;
			mainParent.transform.localPosition = initialPosition5[in_positionID].transform.localPosition;
			break;
		case 6:
			mainParent.transform.parent = position6Parent.transform;
			mainParent.transform.localPosition = initialPosition6[in_positionID].transform.localPosition;
			break;
		}
	}

	private void SetUpOptionSprite(int in_spritID)
	{
		switch (in_spritID)
		{
		case 0:
			optionSpriteClass.sprite2D = value1Sprite;
			break;
		case 1:
			optionSpriteClass.sprite2D = value2Sprite;
			break;
		case 2:
			optionSpriteClass.sprite2D = value3Sprite;
			break;
		case 3:
			optionSpriteClass.sprite2D = value4Sprite;
			break;
		// Indices 4 and 5 both show value5Sprite.
		case 4:
		case 5:
			optionSpriteClass.sprite2D = value5Sprite;
			break;
		default:
			Debug.Log("error in set up option sprite: " + in_spritID);
			break;
		}
		// Runs even when the index matched no case.
		optionSpriteClass.MakePixelPerfect();
	}

	public void PutOptionOnScreen()
	{
		// Zeroing the scale before activating makes the token grow from nothing over 0.2 seconds.
		mainParent.transform.localScale = Vector3.zero;
		mainParent.SetActive(true);
		TweenScale.Begin(mainParent, 0.2f, initialOptionScale);
	}

	public void ResetOptionObject()
	{
		mainParent.transform.localScale = Vector3.zero;
	}

	public void SetUpLoadedOption(int in_optionValue, int in_spriteID)
	{
		// Unlike PutOptionOnScreen, mainParent is not activated here, so the tween is only seen if
		// it is already active.
		mainParent.transform.localScale = Vector3.zero;
		SetUpOptionSprite(in_spriteID);
		optionValueLabelClass.text = in_optionValue.ToString();
		TweenScale.Begin(mainParent, 0.2f, initialOptionScale);
	}

	public void SetUpAnswerOption(int in_optionValue, List<int> in_optionValueList)
	{
		spriteID = in_optionValueList.FindIndex((int test) => test == in_optionValue);
		Debug.Log("set up answer option, optionValue: " + in_optionValue + ", spriteIDFromList: " + spriteID);
		SetUpOptionSprite(spriteID);
		optionIntValue = in_optionValue;
		optionValueLabelClass.text = in_optionValue.ToString();
		// Stays hidden until OnOffAnswerOption(true) scales it up.
		mainParent.transform.localScale = Vector3.zero;
	}

	public void OnOffAnswerOption(bool in_isOn)
	{
		if (in_isOn)
		{
			// Uses a fixed 0.8 target, not the scale stored in Start.
			TweenScale.Begin(mainParent, 0.2f, new Vector3(0.8f, 0.8f, 1f));
		}
		else
		{
			TweenScale.Begin(mainParent, 0.1f, Vector3.zero);
		}
	}
}
