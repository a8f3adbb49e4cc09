using UnityEngine;

/// <summary>
/// Drives one sprite back and forth across the screen between x = -1300 and x = 1300, picking a new
/// random height and speed on every crossing.
/// </summary>
public class SantanClauseMovement : MonoBehaviour {

	public GameObject santanClauseObject;
	public GameObject shooterParticleObject;
	public GameObject targetDestinationObject;
	public float minMovingSpeed;
	public float maxMovingSpeed;
	public bool isReachDestination;
	public float minDestinationPosY;
	public float maxDestinationPosY;
	public Vector3 newDestinationVector;
	public bool isMoving;
	private bool isAlreadyMoving;
	private int randomLeftRight;
	private float movingSpeed;

	private float initialLeftPosX;
	private float initialRightPosX;

	// Use this for initialization
	void Start () {
		Debug.Log("santan script start");
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Movement runs in FixedUpdate, so the per-step speed is applied once per physics tick and is
	/// not scaled by frame time.
	/// </summary>
	void FixedUpdate (){
		
		if(isMoving && !isReachDestination){

			if(isAlreadyMoving){
				MovingToDestination();
			} else {
				// The first tick after isMoving turns on does the setup instead of moving, so
				// motion starts on the following tick.
				SetSantanClauseOnOff(true);
			}
		}

		// Clearing isMoving from outside is picked up here and hides the sprite on the next
		// physics tick.
		if(!isMoving && isAlreadyMoving){
			SetSantanClauseOnOff(false);
		}
	}

	/// <summary>
	/// Always resets to the left start point with the sprite invisible and particles off first, so
	/// switching off leaves nothing showing.
	/// </summary>
	public void SetSantanClauseOnOff(bool in_isMoving){

		// set to initial point
		santanClauseObject.transform.localPosition = new Vector3(-1300,0,0);
		santanClauseObject.GetComponent<UI2DSprite>().alpha = 0;
		shooterParticleObject.SetActive(false);

		initialLeftPosX = -1300;
		initialRightPosX = 1300;

		if(in_isMoving){
			Debug.Log("activate santan clause");
			isMoving = true;
			isAlreadyMoving = true;

			// Held true until ResetNewDestination clears it, so FixedUpdate cannot move toward an
			// old destination during setup.
			isReachDestination = true;

			santanClauseObject.SetActive(true);

			// activate santanClause
			randomLeftRight = Random.Range(0,2);

		    // set random y destination
		    // and reset santanclause rotation
		    ResetNewDestination();

		} else {
			Debug.Log("deactivate santan clause");
			isMoving = false;
			isAlreadyMoving = false;
			isReachDestination = false;
			santanClauseObject.SetActive(false);
		}
	}

	/// <summary>
	/// Flips 0 to 1 and 1 to 0; any other value is left unchanged and the destination is rebuilt
	/// from it.
	/// </summary>
	private void ResetRandomLeftRight(){
		// change direction
		if(randomLeftRight == 0) {
			randomLeftRight = 1;
		} else if (randomLeftRight == 1) {
			randomLeftRight = 0;
		}

		ResetNewDestination();
	}

	/// <summary>
	/// Direction 0 starts at the right edge and flies to the left edge, direction 1 the reverse;
	/// the start keeps the current y, the end gets a random y.
	/// </summary>
	private void ResetNewDestination(){
		// reset new destination
		Debug.Log("reset new destination with randomLeftRight: " + randomLeftRight);
		// The float overload of Random.Range, so maxDestinationPosY itself can be picked.
		float randomY = Random.Range(minDestinationPosY,maxDestinationPosY);
		float currentY = santanClauseObject.transform.localPosition.y;

		if(randomLeftRight == 0) {
			// moving the left object to the otherside
			newDestinationVector = new Vector3(initialLeftPosX,randomY);

			// revert current santanClause point
			santanClauseObject.transform.localPosition = new Vector3(initialRightPosX,currentY);

		} else if (randomLeftRight == 1) {
			// moving the right object to the otherside
			newDestinationVector = new Vector3(initialRightPosX,randomY);

			// revert current santanClause point
			santanClauseObject.transform.localPosition = new Vector3(initialLeftPosX,currentY);
		}

		// reset target destination position
		targetDestinationObject.transform.localPosition = newDestinationVector;

		// reset moving speed
		movingSpeed = Random.Range(minMovingSpeed,maxMovingSpeed);

		// set santanclause rotation
		SetSantanClauseRotation(0);

		// show santanClause
		santanClauseObject.GetComponent<UI2DSprite>().alpha = 1;

		// show particle
		shooterParticleObject.SetActive(true);
		
		// set bool isReachDestination = false
		isReachDestination = false;
	}

	/// <summary>
	/// Direction 0 turns the sprite 180 degrees on y to face left, so the particle z offset flips
	/// sign to stay behind it.
	/// </summary>
	private void SetSantanClauseRotation(float in_lookAtAngle){

		if(randomLeftRight == 0) {
			
			Quaternion rotation = Quaternion.Euler(0,180,in_lookAtAngle);
                    
            // rotate dude 180 on y axis
            santanClauseObject.transform.localRotation = rotation;

            // change the particle position also
            shooterParticleObject.transform.localPosition = new Vector3(-70,0,222);

		} else if (randomLeftRight == 1) {
			
			Quaternion rotation = Quaternion.Euler(0,0,in_lookAtAngle);
                    
            santanClauseObject.transform.localRotation = rotation;
            shooterParticleObject.transform.localPosition = new Vector3(-70,0,-222);
		}
	}

	/// <summary>
	/// movingSpeed is a distance per physics tick in world units, while the end points are local
	/// positions; with 50 ticks a second, a speed of 2 covers 100 units a second.
	/// </summary>
	private void MovingToDestination(){
		
		santanClauseObject.transform.position = Vector3.MoveTowards(santanClauseObject.transform.position, targetDestinationObject.transform.position, movingSpeed);
		float dist = Vector2.Distance(santanClauseObject.transform.position, targetDestinationObject.transform.position);
	    // Only x and y count toward arrival; the 0.1 threshold must be larger than the tick step
	    // can overshoot, which MoveTowards prevents by stopping exactly on the target.
	    if (dist < .1f){
	    	// santanClause reach destination
	    	Debug.Log("reach destination");
	    	isReachDestination = true;

	    	// rotate randomRotationLR
	    	ResetRandomLeftRight();
	    }
	}
}
