/*
 * A draggable battery that shows a fraction and an energy bar whose height is proportional to
 * numerator over denominator. One of three setup methods configures it as an option, charger or
 * answer battery. Trigger callbacks remember the "Player"-tagged slot it overlaps, and OnReleasing
 * either snaps it there and reports its base fraction to the game manager, or sends it home. The
 * add and minus buttons change a counter that multiplies both label values, so the labels show an
 * equivalent fraction while the stored fraction stays the same.
 */
using UnityEngine;

public class P14_BatteryScript_142_AL : MonoBehaviour {

	public GameObject denominatorLabelObject;
	public GameObject numeratorLabelObject;
	public GameObject dividerLabelObject;
	public GameObject collidedObject;
	public GameObject initialPointObject;
	public GameObject chargerBatteryObject;
	public GameObject ownPanel;
	public ParticleSystem slotInParticle;
	public GameObject addValueButtonObject;
	public GameObject minusValueButtonObject;
	public GameObject energySpriteObject;

	public int denominatorValue;
	public int numeratorValue;
	public int multiplierValue;
	public int initialEnergyHeight;
	public int currentEnergyHeight;

	int tempDenominator;
	int tempNumerator;
	/// <summary>
	/// Multiplier applied to both label values. It is kept between 0 and 13 and also decides which
	/// counter buttons are visible.
	/// </summary>
	int tempCounter;

	public bool isOptionBattery;
	public bool isActive;
	public bool isCollidingContainer;

	//game manager
	public P14_GameManager_142_AL gameManager142AL;

	void Start() {

	}

	void OnTriggerEnter2D(Collider2D in_object) {
		// Each new "Player" trigger replaces the remembered slot, so the most recently entered
		// slot wins.
		if (in_object.gameObject.tag == "Player") {
			collidedObject = in_object.gameObject;
			isCollidingContainer = true;
		}
	}

	void OnTriggerExit2D(Collider2D in_object) {
		// Clears only when the remembered slot is the one exited, so leaving an older slot keeps
		// the newer one.
		if (in_object.gameObject == collidedObject) {
			collidedObject = null;
			isCollidingContainer = false;
		}
	}
		
	public void SetUpBattery(bool in_isOptionBattery, int in_denominator, int in_numerator, int in_multiplier) {
		Debug.Log ("energy for option battery: " + ((in_numerator * initialEnergyHeight) / in_denominator));
		// Integer division truncates the result: numerator 1, initialEnergyHeight 200 and
		// denominator 3 give 66. The denominator must be nonzero.
		currentEnergyHeight = (in_numerator * initialEnergyHeight) / in_denominator;

		isOptionBattery = in_isOptionBattery;
		denominatorValue = in_denominator;
		numeratorValue = in_numerator;
		multiplierValue = in_multiplier;

		tempCounter = in_multiplier;
		DisplayFractionOnLabelObject ();

		// Option batteries start with an empty bar, and PlayFillTScale later animates it up to
		// currentEnergyHeight.
		energySpriteObject.GetComponent<UI2DSprite> ().height = 0;

		// Option batteries leave their labels and buttons as they are. Other batteries show them,
		// then CheckIsMaxCounter hides whichever button is at its limit.
		if (!isOptionBattery) {
			OnOffFractionLabel (true);
			CheckIsMaxCounter ();
		}
	}

	public void SetUpChargerBattery(int in_denominator, int in_numerator, int in_multiplier) {
		Debug.Log ("energy for charger battery: " + ((in_numerator * initialEnergyHeight) / in_denominator));
		currentEnergyHeight = (in_numerator * initialEnergyHeight) / in_denominator;

		isOptionBattery = false;
		denominatorValue = in_denominator;
		numeratorValue = in_numerator;
		multiplierValue = in_multiplier;

		tempCounter = in_multiplier;
		energySpriteObject.GetComponent<UI2DSprite> ().height = currentEnergyHeight;

		OnOffFractionLabel (true);
		chargerBatteryObject.SetActive (true);
		CheckIsMaxCounter ();
		DisplayFractionOnLabelObject ();
	}

	/// <summary>
	/// Unlike the other setups, this leaves multiplierValue, label visibility and the buttons
	/// untouched.
	/// </summary>
	public void SetUpAnswerBattery(int in_denominator, int in_numerator, int in_multiplier) {
		Debug.Log ("energy for answer battery: " + ((in_numerator * initialEnergyHeight) / in_denominator));
		currentEnergyHeight = (in_numerator * initialEnergyHeight) / in_denominator;

		isOptionBattery = false;
		denominatorValue = in_denominator;
		numeratorValue = in_numerator;
		tempCounter = in_multiplier;

		DisplayFractionOnLabelObject ();
		energySpriteObject.GetComponent<UI2DSprite> ().height = currentEnergyHeight;
	}

	public void TurnOffBatteryForSlot() {
		OnOffFractionLabel (false);
		chargerBatteryObject.SetActive (false);
	}
	//charger

	public void AddFractionCounter() {
		Debug.Log ("add fraction counter: " + tempCounter);
		// Upper bound is 13. Labels are refreshed even when the counter does not change.
		if (tempCounter < 13) {
			tempCounter++;
        }
		DisplayFractionOnLabelObject ();
		CheckIsMaxCounter ();
	}

	public void MinusFractionCounter() {
		Debug.Log ("minus fraction counter: " + tempCounter);
		if (tempCounter > 0) { 
			tempCounter--;
        }
        DisplayFractionOnLabelObject ();
		CheckIsMaxCounter ();
	}

	void CheckIsMaxCounter() {

		Debug.Log ("tempCounter: " + tempCounter);
		// Counters 2 to 10 show both buttons, 12 or more hide add, and 0 or 1 hide minus. At 11 no
		// branch matches, so the buttons keep their previous state.
		if (tempCounter < 11 && tempCounter > 1) {
			Debug.Log ("on both buttons");
			addValueButtonObject.SetActive (true);
			minusValueButtonObject.SetActive (true);
		} else if (tempCounter >= 12) {
			Debug.Log ("off add button");
			addValueButtonObject.SetActive (false);
			minusValueButtonObject.SetActive (true);
		} else if (tempCounter <= 2) {
			Debug.Log ("off minus button");
			addValueButtonObject.SetActive (true);
			minusValueButtonObject.SetActive (false);
		}
	}

	void DisplayFractionOnLabelObject () {
		// With numeratorValue 1, denominatorValue 3 and tempCounter 4, the labels read 4 over 12.
		// The base values are not changed.
		tempDenominator = denominatorValue * tempCounter;
		tempNumerator = numeratorValue * tempCounter;

		denominatorLabelObject.GetComponent<UILabel> ().text = tempDenominator.ToString ();
		numeratorLabelObject.GetComponent<UILabel> ().text = tempNumerator.ToString ();
	}

	public void OnOffBatteryButtons(bool in_isOn) {
		// Option batteries never have their counter buttons shown or hidden by this method.
		if (!isOptionBattery && in_isOn == true) {
			addValueButtonObject.SetActive (true);
			minusValueButtonObject.SetActive (true);
		}
			
		if (!isOptionBattery && in_isOn == false) {
			addValueButtonObject.SetActive (false);
			minusValueButtonObject.SetActive (false);
		}
	}

	public void OnOffBatteryObject(bool in_isOn) {
		if (in_isOn == true) {
			this.gameObject.SetActive (true);
			isActive = true;
			this.gameObject.GetComponent<BoxCollider2D> ().enabled = true;
			// Turning the battery on restores a white tint. Turning it off leaves the color as it
			// is.
			this.gameObject.GetComponent<UI2DSprite> ().color = Color.white;

		} else if (in_isOn == false) {
			this.gameObject.SetActive (false);
			isActive = false;
			this.gameObject.GetComponent<BoxCollider2D> ().enabled = false;
		}
	}

	public void OnOffBatteryCollider(bool in_isOn) {
		if (in_isOn == true) {
			this.gameObject.GetComponent<BoxCollider2D> ().enabled = true;
			this.gameObject.GetComponent<UI2DSprite> ().color = Color.white;
		} else if (in_isOn == false) {
			this.gameObject.GetComponent<BoxCollider2D> ().enabled = false;
		}
	}

	public void ResetPreMotionTScale(Vector3 in_scale) {
		this.gameObject.transform.localScale = in_scale;
	}

	public void OnOffFractionLabel(bool in_isOn) {
		// Showing the labels first shows both buttons, so callers that need button limits follow
		// this with CheckIsMaxCounter.
		OnOffBatteryButtons (in_isOn);

		if (in_isOn == true) {
			numeratorLabelObject.SetActive (true);
			denominatorLabelObject.SetActive (true);
			dividerLabelObject.SetActive (true);
		} else if (in_isOn == false) {
			numeratorLabelObject.SetActive (false);
			denominatorLabelObject.SetActive (false);
			dividerLabelObject.SetActive (false);
		}
	}

	public void ResetBatteryPosition() {
		// Only option batteries return to initialPointObject. The panel depth drops back from the
		// 20 set in OnPressing.
		if (isOptionBattery) {
			this.gameObject.transform.localPosition = initialPointObject.transform.localPosition;
			collidedObject = null;
			isCollidingContainer = false;
			ownPanel.GetComponent<UIPanel> ().depth = 15;
		}
    }

    public void OnOffAnswerBattery(bool in_isOn) {
		// Switching off stops the color tweens and forces the labels and divider to black.
		// Switching on restarts the tweens.
		if (isOptionBattery) {
			if (in_isOn == true) {
				numeratorLabelObject.GetComponent<TweenColor> ().enabled = true;
				denominatorLabelObject.GetComponent<TweenColor> ().enabled = true;
				dividerLabelObject.GetComponent<TweenColor> ().enabled = true;
			} else if (in_isOn == false) {
				numeratorLabelObject.GetComponent<TweenColor> ().enabled = false;
				denominatorLabelObject.GetComponent<TweenColor> ().enabled = false;
				dividerLabelObject.GetComponent<TweenColor> ().enabled = false;

				numeratorLabelObject.GetComponent<UILabel> ().color = Color.black;
				denominatorLabelObject.GetComponent<UILabel> ().color = Color.black;
				dividerLabelObject.GetComponent<UI2DSprite> ().color = Color.black;
			}
		}
	}

	public void PlayFillTScale() {
		// Animates the bar from its current height to currentEnergyHeight over 0.5 seconds.
		var bar = TweenHeight.Begin(energySpriteObject.GetComponent<UI2DSprite> (), 0.5f, currentEnergyHeight);
		bar.method = UITweener.Method.BounceIn;
    }

	public void OnPressing() {
		// Raising the panel depth draws the dragged battery above the others.
		ownPanel.GetComponent<UIPanel> ().depth = 20;
	}

	public void OnReleasing() {
		// collidedObject and isCollidingContainer are always set and cleared together, so the slot
		// is non-null here.
		if (isCollidingContainer == true) {
			this.gameObject.transform.localPosition = collidedObject.transform.localPosition;
			// Reports the stored base fraction, not the values scaled by the counter.
			gameManager142AL.SetAndCheckAnswer (numeratorValue, denominatorValue);
			slotInParticle.Play ();
        } else {
			//set to origin
			ResetBatteryPosition ();
		}
	}

	public void OnClickAddValue() {
		AddFractionCounter ();
    }

	public void OnClickMinusValue() {
		MinusFractionCounter ();
    }
}
