/*
 * Shows a given time on an analog face (hour and minute hands) or a digital label, and animates
 * the clock each frame. ChangeTime picks the active face and writes the time. Update moves the
 * object toward a target position, scales it and can spin it, driven by the public flags
 * shrinkClock, selectedObject, showObject and spinClock; shrinkClock takes precedence over
 * selectedObject. Start records the rest position that Update returns to.
 */
using UnityEngine;

public class ObjectClock_TellingTime : MonoBehaviour {
	public enum ClockType { None, Analog, Digital }
	
	public ClockType clockType = ClockType.Analog;
	
	public GameObject objectAnalog;
	public UI2DSprite spriteAnalogHandHour;
	public UI2DSprite spriteAnalogHandMinute;
	
	public GameObject objectDigital;
	public UILabel labelDigitalDisplay;
	
#region // For effect "MoveIn"
	public Vector3 moveInAddPosition;
	public Vector3 moveToPositionOnSelect;
	public float moveInSpeed = 2000;
	
	public float scaleAdjustOnSelect = 2;
	public float scaleAdjustRate = 4;
	private float currentScale = 1;
	
	public Vector3 positionTweeningEffectAdditive;
	public float positionTweeningEffectPace = 0.2f;
	
	[HideInInspector]
	public Vector3 initialPosition;
	private float randomAngleWave;
#endregion
	
#region // For effect "Spin"
	[HideInInspector]
	#pragma warning disable
	public bool showObject;
	#pragma warning restore
	
	[HideInInspector]
	public bool selectedObject;
	[HideInInspector]
	public bool spinClock;
	[HideInInspector]
	public bool shrinkClock;
	
	public float spinClockPace = 1080;
	public float spinClockPaceBodyMultiplier = 0.5f;
#endregion

	private bool use12hour;

	// Use this for initialization
	void Start () {
		this.initialPosition = transform.localPosition;
		// Gives each instance its own phase offset for the sine bob in Update.
		this.randomAngleWave = Random.Range(0, 90.0f);
		
		switch (clockType) {
		case ClockType.Analog:
		// None falls through to here, so it shows the analog face.
		default:
			if (objectAnalog != null) { objectAnalog.SetActive(true); }
			if (objectDigital != null) { objectDigital.SetActive(false); }
			break;
		case ClockType.Digital:
			if (objectAnalog != null) { objectAnalog.SetActive(false); }
			if (objectDigital != null) { objectDigital.SetActive(true); }
			break;
		}
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 positionObjectToward = Vector3.zero;
			
		if (shrinkClock) {
			// Shrinks at a tenth of the normal rate: with scaleAdjustRate 4 that is 0.4 per
			// second, so scale 2 reaches 0 in 5 seconds.
			currentScale -= scaleAdjustRate * 0.1f * Time.deltaTime;
			positionObjectToward = this.moveToPositionOnSelect;
		} else if (selectedObject) {
			currentScale += scaleAdjustRate * Time.deltaTime;
			positionObjectToward = this.moveToPositionOnSelect;
		}
		else {
			currentScale -= scaleAdjustRate * Time.deltaTime;
			if (this.showObject) {
				// Sin minus 0.5 ranges from -1.5 to 0.5, so the bob offset is between -1.5 and 0.5
				// times positionTweeningEffectAdditive.
				positionObjectToward = this.initialPosition + this.moveInAddPosition +
									   this.positionTweeningEffectAdditive * 
									   ( Mathf.Sin( Time.time * this.positionTweeningEffectPace + this.randomAngleWave ) - 0.5f );
			} else {
				positionObjectToward = this.initialPosition;
			}
		}
		
		// Snaps within moveInSpeed*0.06 (120 units at the default 2000). A frame step of
		// moveInSpeed*deltaTime stays below this while deltaTime is under 0.06 s, so the object
		// lands exactly on the target.
		if ( Vector3.Distance(positionObjectToward, transform.localPosition) < this.moveInSpeed * 0.06f ) {
			transform.localPosition = positionObjectToward;
		} else {
			transform.localPosition += (positionObjectToward - transform.localPosition).normalized * this.moveInSpeed * Time.deltaTime;
		}
		
		if (!shrinkClock) {
			currentScale = Mathf.Clamp(currentScale, 1, this.scaleAdjustOnSelect); 	// clock will not go below full size unless it is being shrunk. 
		} else {
			currentScale = Mathf.Clamp(currentScale, 0, this.scaleAdjustOnSelect); 		
		}
		
		transform.localScale = currentScale * Vector3.one;
		
		if (spinClock) {
			if (spriteAnalogHandHour != null) { 
				// Negative Z turns clockwise. The hour hand turns at a twelfth of the minute
				// hand's pace, so at 1080 degrees per second the minute hand makes three turns per
				// second.
				spriteAnalogHandHour.transform.Rotate(0,0, this.spinClockPace * -Time.deltaTime / 12); 
			}
			if (spriteAnalogHandMinute != null) { 
				spriteAnalogHandMinute.transform.Rotate(0,0, this.spinClockPace * -Time.deltaTime); 
			}
			if ( labelDigitalDisplay != null ) {
				if (use12hour) {
					// Random digits. The "--" second line takes the place of the AM/PM text that
					// ChangeTime writes in 12-hour mode.
					labelDigitalDisplay.text = Random.Range(0, 100).ToString("d2") + ":" + Random.Range(0, 100).ToString("d2") + ":" + Random.Range(0, 100).ToString("d2") + "\n--" ;
				} else {
					labelDigitalDisplay.text = Random.Range(0, 100).ToString("d2") + ":" + Random.Range(0, 100).ToString("d2") + ":" + Random.Range(0, 100).ToString("d2") ;
				}
			}
			transform.Rotate(0,0, this.spinClockPace * Time.deltaTime * this.spinClockPaceBodyMultiplier); 
			
		} else {
			// Resets the rotation every frame, so spinning stops as soon as spinClock is cleared.
			transform.localRotation = Quaternion.Euler( Vector3.zero ); // not spin
		}
		
		
	}
	
	/// <summary>
	/// use12hr is stored so the spin display in Update keeps the same line layout. amorpom is only
	/// shown in digital 12-hour mode.
	/// </summary>
	public void ChangeTime (int hour, int minute, int second = 0, bool isDigital = false, bool use12hr = false, string amorpom = "") {
		var digitalMode = true;
		
		use12hour = use12hr;
		
		if ( objectAnalog != null ) {
			objectAnalog.SetActive(!isDigital);
		}
		if ( objectDigital != null ) {
			objectDigital.SetActive(isDigital);
		}
		
		if (!isDigital ) {
			hour = hour % 12;
			minute = minute % 60;
			if ( spriteAnalogHandHour != null ) { 
				// -30 degrees per hour plus -0.5 per minute, so 3:30 gives -90 - 15 = -105
				// degrees.
				spriteAnalogHandHour.transform.localRotation = Quaternion.Euler( 0,0, 1f * hour * -30f + 1f * minute / -2f ); 
			}
			if ( spriteAnalogHandMinute != null ) { 
				// 6 degrees per minute. Seconds do not move either hand.
				spriteAnalogHandMinute.transform.localRotation = Quaternion.Euler( 0,0, 1 * minute * -6); 
			}
		} else if ( isDigital == digitalMode) {
			if (hour>0) { hour = hour % 24; }
			minute = minute % 60;
			second = second % 60;
			if ( labelDigitalDisplay != null ) {
				if (use12hour) {
					// Hours 0 and 12 both show as 12, and 13 shows as 01.
					var t12 = hour % 12;
					if (t12 == 0) { t12 = 12; }
					labelDigitalDisplay.text = t12.ToString("d2") + ":" + minute.ToString("d2") + "\n";
					labelDigitalDisplay.text += amorpom;
				} else {
					labelDigitalDisplay.text = hour.ToString("d2") + ":" + minute.ToString("d2");
				}
			}
			
		}
	}
}
