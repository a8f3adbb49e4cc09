using UnityEngine;

/// <summary>
/// NGUI sends OnPress only to objects with a collider, and the drag needs UIDragObject. Both are
/// cached in Awake and toggled together by EnableInput and DisableInput.
/// </summary>
[RequireComponent(typeof(Collider2D))]
[RequireComponent(typeof(UIDragObject))]
public class P18_UFO_AL : MonoBehaviour
{
	[SerializeField] private Transform startPoint;																//UFO fixed starting position
	[SerializeField] private Transform endPoint;																	//UFO fixed ending position
	[SerializeField] private GameObject rescueLightObjectOne;														//Our version of Rescue Light' animation, option #1 non sprite animation version
	[SerializeField] private GameObject rescueLightObjectTwo;														//Our version of Rescue Light' animation, option #2 non sprite animation version
	[SerializeField] private TweenAlpha pointingLightTweenAlpha;													//Tween of the Pointing Light to use (Fade out)
	[SerializeField] private bool useLocalPosition;																	//Whether we use local position compared to the slider

	private GameManager_P18_New_AL gameManagerRef;																//Our reference to the GameManager, in order to access some functions and objects
	private Transform thisTransform;																				//Reference to this object's own transform
	private Collider2D thisCollider2D;																				//Reference to this object's own collider2D component
	private UIDragObject thisUiDragObject;																			//Reference to this object's own UIDragObject component
	private float unitBase;																							//We set this when we know how many total units are there to jump
	private bool isShowingRescueLight;																				//Whether we enabled rescue light

	void Awake()
	{
		thisTransform = transform;																					//Store our own transform
		thisCollider2D = GetComponent<Collider2D>();																//Store our own collider 2D component
		thisUiDragObject = GetComponent<UIDragObject> ();															//Store our own UIDragObject to script
	}

	/// <summary>
	/// Pressing hides the hand hint and stops its timer. Releasing re-arms the timer from zero, so
	/// the hint only comes back after a full idle period.
	/// </summary>
	void OnPress(bool isPressed){
		#region HAND
		// SetUp must run before the first press, because gameManagerRef is only assigned there.
		if (isPressed) {
			gameManagerRef.handbool = false;  //stop touch Owl
			gameManagerRef.handtimer = 0.0f; 
			gameManagerRef.hand.SetActive(false);
		} else if (!isPressed) {             //start touch Owl after release
			gameManagerRef.handbool = true;
			gameManagerRef.handtimer = 0.0f;
			gameManagerRef.hand.SetActive(false);
		}
		#endregion
	}
	public void SetUp(GameManager_P18_New_AL gameManagerRef)
	{
		this.gameManagerRef = gameManagerRef;																		//Save gameManagerRef to our local variable
	}

	/// <summary>
	/// totalUnits must be above zero. With start x 0 and end x 10, 5 units gives unitBase 2. This
	/// must run before AdjustPosition, GetCurrentPoint or movetoanswer, which all divide or
	/// multiply by unitBase.
	/// </summary>
	public void SetTotalUnits(int totalUnits)
	{
		//Calculate unit base according to given total units
		if (useLocalPosition)
		{
			unitBase = (endPoint.localPosition.x - startPoint.localPosition.x) / totalUnits;						//Calculate unit base = dist between end and start point / total units
		}
		else
		{
			unitBase = (endPoint.position.x - startPoint.position.x) / totalUnits;									//Calculate unit base = dist between end and start point / total units
		}
	}

	public void AdjustPosition()
	{
		Vector3 thisPosition = Vector3.zero;																		//We may use either local or normal position, therefore first assign a value of zero by default
		Vector3 startPointPosition = Vector3.zero;																	//We may use either local or normal position, therefore first assign a value of zero by default
		Vector3 endPointPosition = Vector3.zero;																	//We may use either local or normal position, therefore first assign a value of zero by default

		if (useLocalPosition)																						//If we are using localPosition, then change all values to local position
		{
			thisPosition = thisTransform.localPosition;
			startPointPosition = startPoint.localPosition;
			endPointPosition = endPoint.localPosition;
		}
		else																										//Else, we use normal position, and store world values into our variable
		{
			thisPosition = thisTransform.position;
			startPointPosition = startPoint.position;
			endPointPosition = endPoint.position;
		}

		float adjustedXValue = 0.0f;																				//Reserved variable for storing adjusted x value

		// Positions outside the track snap exactly to its ends. Positions inside snap to the
		// nearest whole step. With unitBase 2 and start 0, x 4.9 gives point 2, so x becomes 4.
		if (thisPosition.x < startPointPosition.x)																	//If this position is smaller than the start point's position, clamp it to start position
		{
			adjustedXValue = startPointPosition.x;																	//Store start position's x to adjustedXValue
		}
		else if (thisPosition.x > endPointPosition.x)																//Else if this position is larger than the end point's position, clamp it to end position
		{
			adjustedXValue = endPointPosition.x;																	//Store end position's x to adjustedXValue
		}
		else																										//Else, this point is still in our range, adjust it according to unit base
		{
			adjustedXValue = startPointPosition.x + GetCurrentPoint () * unitBase;									//Adjust this position's x to the current value
		}

		// TweenPosition.Begin's last argument means world space, so it is the inverse of
		// useLocalPosition.
		bool isLocalPos = !useLocalPosition;																		//Store next parameter as boolean into local variable

		// The z value is forced to 0. Only y is kept from the current position.
		TweenPosition tween = TweenPosition.Begin(gameObject, 0.2f, new Vector3(adjustedXValue, thisPosition.y, 0.0f) , isLocalPos);	//Create (an unplayed) tween
		tween.method = UITweener.Method.EaseInOut;	

	}

	/// <summary>
	/// Only x is reset to the start point. The current y is kept, and the tween uses the same local
	/// or world rule as AdjustPosition.
	/// </summary>
	public void MoveToStartingPoint(float moveDuration)																//Function for moving back to start point (During about to end game)
	{
		Vector3 startPointPos = Vector3.zero;																		//We may use either local or normal position, therefore first assign a value of zero by default
		Vector3 thisPos = Vector3.zero;																				//We may use either local or normal position, therefore first assign a value of zero by default

		if (useLocalPosition)																						//If we are using localPosition, then change all values to local position
		{
			startPointPos = startPoint.localPosition;
			thisPos = thisTransform.localPosition;
		}
		else																										//Else, we use normal position, and store world values into our variable
		{
			startPointPos = startPoint.position;
			thisPos = thisTransform.position;
		}

		bool isLocalPos = !useLocalPosition;																		//Store next parameter as boolean into local variable

		TweenPosition tween = TweenPosition.Begin(gameObject, moveDuration, new Vector3(startPointPos.x, thisPos.y, 0.0f) , isLocalPos);	//Create (an unplayed) tween
		tween.method = UITweener.Method.EaseInOut;																	//Set it to easeInOut
	}

	public void EnableInput()
	{
		thisCollider2D.enabled = true;																				//Turn on collider 2D to receive input
		thisUiDragObject.enabled = true;																			//Turn on dragobject to receive input
	}

	public void DisableInput()																						//Turn off touch input
	{
		thisCollider2D.enabled = false;																				//Turn off collider 2D to disable input
		thisUiDragObject.enabled = false;																			//Turn off dragobject to disable input
		// Input off also fades the pointing light, so a re-enable does not bring the light back on
		// its own.
		pointingLightTweenAlpha.PlayReverse();																		//Play pointing light tween in reverse
	}

    /// <summary>
    /// The two light objects are kept mutually exclusive. Showing lights object one and hides two,
    /// and hiding does the reverse.
    /// </summary>
    public void ShowRescueLight()
    {
		gameManagerRef.PlayWaveSound();																				//Play wave sound
		
        isShowingRescueLight = true;                                                                                //Mark show rescue light to true
		rescueLightObjectTwo.SetActive(false);																		//Hide rescue light object two
		rescueLightObjectOne.SetActive(true);																		//Show rescue light object one
    }

    public void HideRescueLight()
    {
		isShowingRescueLight = false;																				//Mark show rescue light to false
		rescueLightObjectOne.SetActive(false);																		//Hide rescue light object one
		rescueLightObjectTwo.SetActive(true);																		//Show rescue light object two
    }

	/// <summary>
	/// This returns the step index from the start point, rounded to the nearest whole step.
	/// Mathf.RoundToInt rounds exact halves to the even number, so 2.5 gives 2. The result is not
	/// clamped and can be negative or past totalUnits when the ship is off the track.
	/// </summary>
	public int GetCurrentPoint()
	{
		if (useLocalPosition)
		{
			return Mathf.RoundToInt ((thisTransform.localPosition.x - startPoint.transform.localPosition.x) / unitBase);//Return the current position, by subtracting starting position X with this position X, then dividing it with the unit base
		}
		else
		{
			return Mathf.RoundToInt ((thisTransform.position.x - startPoint.transform.position.x) / unitBase);			//Return the current position, by subtracting starting position X with this position X, then dividing it with the unit base
		}
	}

    public bool GetIsShowingRescueLight()
    {
        return isShowingRescueLight;                                                                                //Return the status of showing rescue light
    }

	/// <summary>
	/// This places the ship instantly at the given step, with no tween. It also sets z to 1, unlike
	/// the tweens, which use 0.
	/// </summary>
	public void movetoanswer(int answer)
	{
		if (useLocalPosition) {
			transform.localPosition = new Vector3(answer*unitBase + startPoint.transform.localPosition.x, transform.localPosition.y,1.0f);
			Debug.Log (answer*unitBase + startPoint.transform.localPosition.x);
		} 
		else {
			transform.position = new Vector3(answer*unitBase + startPoint.transform.position.x, transform.position.y,1.0f);
			Debug.Log (answer*unitBase + startPoint.transform.position.x);
		}

	}
}
