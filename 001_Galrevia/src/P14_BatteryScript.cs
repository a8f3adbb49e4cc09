/*
 * Drives one fraction battery in one of two roles chosen at setup. A fixed battery shows its
 * fraction scaled by a counter that the player raises or lowers with plus and minus buttons,
 * forming equal fractions. An option battery is dragged onto a container tagged "Player", snapped
 * there, and its fraction is handed to whichever game manager its flags select. The trigger
 * callbacks record the container under the battery, and OnReleasing reads that state to choose
 * between snapping and returning to the start point.
 */
using UnityEngine;

public class P14_BatteryScript : MonoBehaviour
{
	public enum BatteryType
	{
		NONE,
		LEFT,
		MIDDLE,
		RIGHT,
		OPTION1,
		OPTION2,
		OPTION3,
		OPTION4
	}

	public bool isOld171 = false;
	public bool is142 = false;
	public GameObject denominatorLabelObject;
	public GameObject numeratorLabelObject;
	public GameObject dividerLabelObject;
	public GameObject collidedObject;
	public GameObject initialPointObject;
	public GameObject ownPanel;
	public GameObject greenHookObject;
	public GameObject addValueButtonObject;
	public GameObject minusValueButtonObject;
	public GameObject energySpriteObject;
	public int denominatorValue;
	public int numeratorValue;
	public int multiplierValue;
	public int initialEnergyHeight;
	/// <summary>
	/// Scaled values last written to the labels: each base value times tempCounter.
	/// </summary>
	private int tempDenominator;
	private int tempNumerator;
	/// <summary>
	/// Multiplier for the displayed fraction, kept between 0 and 13 by the add and minus methods.
	/// It changes only the labels, never denominatorValue or numeratorValue.
	/// </summary>
	private int tempCounter;
	public bool isOptionBattery = false;
	public bool isActive;
	public bool isCollidingContainer = false;

	public P14_PowerUpDownScriptManager p171ScriptManager;
	public P14_GameManager_142 gameManager142;

	void Start()
	{
		
	}
	/// <summary>
	/// A container entering later replaces the stored one.
	/// </summary>
	void OnTriggerEnter2D(Collider2D in_object)
	{
		if (in_object.gameObject.tag == "Player")
		{
			Debug.Log("Trigger enter answer container");
			collidedObject = in_object.gameObject;
			isCollidingContainer = true;
		}
	}
	void OnTriggerExit2D(Collider2D in_object)
	{
		// Compares against the stored object, so leaving some other collider does not clear the
		// current container.
		if (in_object.gameObject == collidedObject)
		{
			Debug.Log("Trigger exit answer container");
			collidedObject = null;
			isCollidingContainer = false;
		}
	}

	/// <summary>
	/// Energy height uses integer division: numerator 3, denominator 4 and initialEnergyHeight 200
	/// give 600 / 4 = 150. A denominator of 0 already throws in the log line. The counter starts at
	/// in_multiplier, so a fixed 1/2 with multiplier 2 shows 2/4.
	/// </summary>
	public void SetUpBattery(bool in_isOptionBattery, int in_denominator, int in_numerator, int in_multiplier)
	{
		Debug.Log("energy: "+(in_numerator*initialEnergyHeight)/in_denominator);

		isOptionBattery = in_isOptionBattery;
		denominatorValue = in_denominator;
		numeratorValue = in_numerator;
		multiplierValue = in_multiplier;
		tempCounter = in_multiplier;

		DisplayFractionOnLabelObject();
		energySpriteObject.GetComponent<UI2DSprite>().height = (numeratorValue*initialEnergyHeight)/denominatorValue;

		// display plus / minus if not option 
		if(!isOptionBattery)
		{
			OnOffFractionLabel(true);
			CheckIsMaxCounter();
		}

		// turn off answer tween
		OnOffAnswerBattery(false);
	}

	/// <summary>
	/// Caps the counter at 13, though CheckIsMaxCounter already hides the add button from 12 up.
	/// </summary>
	public void AddFractionCounter()
	{
		Debug.Log("add fraction counter: "+tempCounter);

		if(tempCounter < 13)
		{
			tempCounter++;
		}

		DisplayFractionOnLabelObject();
		CheckIsMaxCounter();
	}
	/// <summary>
	/// Floors the counter at 0; from 1 down the minus button is hidden.
	/// </summary>
	public void MinusFractionCounter()
	{
		Debug.Log("minus fraction counter: "+tempCounter);

		if(tempCounter > 0)
		{
			tempCounter--;
		}

		DisplayFractionOnLabelObject();
		CheckIsMaxCounter();
	}
	/// <summary>
	/// Counters 2 to 10 show both buttons, 12 or more hides add, and 1 or less hides minus (2 is
	/// caught by the first branch). At 11 no branch matches, so the buttons keep their previous
	/// state.
	/// </summary>
	private void CheckIsMaxCounter()
	{
		Debug.Log("tempCounter: "+tempCounter);
		if(tempCounter < 11 && tempCounter > 1)
		{
			Debug.Log("on both buttons");
			addValueButtonObject.SetActive(true);
			minusValueButtonObject.SetActive(true);
		}
		else if(tempCounter >= 12)
		{
			Debug.Log("off add button");
			addValueButtonObject.SetActive(false);
			minusValueButtonObject.SetActive(true);
		}
		else if(tempCounter <= 2)
		{
			Debug.Log("off minus button");
			addValueButtonObject.SetActive(true);
			minusValueButtonObject.SetActive(false);
		}
	}
	private void DisplayFractionOnLabelObject()
	{
		tempDenominator = denominatorValue * tempCounter;
		tempNumerator = numeratorValue * tempCounter;

		denominatorLabelObject.GetComponent<UILabel>().text = tempDenominator.ToString();
		numeratorLabelObject.GetComponent<UILabel>().text = tempNumerator.ToString();
	}
	/// <summary>
	/// Does nothing for option batteries.
	/// </summary>
	public void OnOffBatteryButtons(bool in_isOn)
	{
		if(!isOptionBattery && in_isOn)
		{
			addValueButtonObject.SetActive(true);
			minusValueButtonObject.SetActive(true);
		}
		if(!isOptionBattery && !in_isOn)
		{
			addValueButtonObject.SetActive(false);
			minusValueButtonObject.SetActive(false);
		}
	}
	/// <summary>
	/// Unlike OnOffBatteryCollider, this also activates or deactivates the whole object and tracks
	/// that in isActive.
	/// </summary>
	public void OnOffBatteryObject(bool in_isOn)
	{
		if(in_isOn)
		{
			gameObject.SetActive(true);
			isActive = true;
			gameObject.GetComponent<BoxCollider2D>().enabled = true;
			gameObject.GetComponent<UI2DSprite>().color = Color.white;
		}
		else
		{
			gameObject.SetActive(false);
			isActive = false;
			gameObject.GetComponent<BoxCollider2D>().enabled = false;
			gameObject.GetComponent<UI2DSprite>().color = Color.grey;
		}
	}
	public void OnOffBatteryCollider(bool in_isOn)
	{
		if(in_isOn)
		{
			gameObject.GetComponent<BoxCollider2D>().enabled = true;
			gameObject.GetComponent<UI2DSprite>().color = Color.white;
		}
		else
		{
			gameObject.GetComponent<BoxCollider2D>().enabled = false;
			gameObject.GetComponent<UI2DSprite>().color = Color.grey;
		}
	}
	public void OnOffFractionLabel(bool in_isOn)//only for fixed battery
	{
		OnOffBatteryButtons(in_isOn);
		if(in_isOn)
		{
			numeratorLabelObject.SetActive(true);
			denominatorLabelObject.SetActive(true);
			dividerLabelObject.SetActive(true);
		}
		else
		{
			numeratorLabelObject.SetActive(false);
			denominatorLabelObject.SetActive(false);
			dividerLabelObject.SetActive(false);
		}
	}
	/// <summary>
	/// Only option batteries move. Clearing the container state keeps a later release from snapping
	/// to the old container, and depth 15 undoes the raised depth from OnClicking.
	/// </summary>
	public void ResetBatteryPosition()
	{
		if(isOptionBattery)
		{
			gameObject.transform.localPosition = initialPointObject.transform.localPosition;
			collidedObject = null;
			isCollidingContainer = false;
			ownPanel.GetComponent<UIPanel>().depth = 15;
		}
	}
	/// <summary>
	/// Setting transform.parent keeps the world position, so a snap done before this call survives
	/// the reparent. Moving back to ownPanel also resets the position, now relative to ownPanel.
	/// </summary>
	public void SwitchingParent(bool in_isGreenHook)
	{
		if(in_isGreenHook)
		{
			gameObject.transform.parent = greenHookObject.transform;
		}
		else
		{
			gameObject.transform.parent = ownPanel.transform;
			ResetBatteryPosition();
		}
	}
	/// <summary>
	/// Only option batteries react; switching off stops the label color tweens and restores white,
	/// which SetUpBattery does on every setup.
	/// </summary>
	public void OnOffAnswerBattery(bool in_isOn)
	{
		if(isOptionBattery)
		{
			if(in_isOn)
			{
				numeratorLabelObject.GetComponent<TweenColor>().enabled = true;
				denominatorLabelObject.GetComponent<TweenColor>().enabled = true;
				dividerLabelObject.GetComponent<TweenColor>().enabled = true;
			}
			else
			{
				numeratorLabelObject.GetComponent<TweenColor>().enabled = false;
				denominatorLabelObject.GetComponent<TweenColor>().enabled = false;
				dividerLabelObject.GetComponent<TweenColor>().enabled = false;
				numeratorLabelObject.GetComponent<UILabel>().color = Color.white;
				denominatorLabelObject.GetComponent<UILabel>().color = Color.white;
				dividerLabelObject.GetComponent<UILabel>().color = Color.white;
			}
		}
	}

	/// <summary>
	/// Raises the panel depth so the dragged battery draws above the others until
	/// ResetBatteryPosition sets it back.
	/// </summary>
	public void OnClicking()
	{
		ownPanel.GetComponent<UIPanel>().depth = 20;
	}
	/// <summary>
	/// The answer is checked with the base numerator and denominator, not the counter-scaled ones.
	/// If neither isOld171 nor is142 is set, the battery snaps but no answer is checked.
	/// </summary>
	public void OnReleasing()
	{
		if(isCollidingContainer)
		{
			// The container's local position is applied while the battery is still under its
			// original parent, before SwitchingParent moves it under the green hook.
			gameObject.transform.localPosition = collidedObject.transform.localPosition;
			SwitchingParent(true);
			if(isOld171)
			{
				p171ScriptManager.CheckAnswer(numeratorValue, denominatorValue);
			}
			else if(is142)
			{
				gameManager142.SetAndCheckAnswer(numeratorValue, denominatorValue);
			}
		}
		else
		{
			ResetBatteryPosition();
		}
	}
	public void OnClickAddValue()
	{
		AddFractionCounter();
	}
	public void OnClickMinusValue()
	{
		MinusFractionCounter();
	}
}
