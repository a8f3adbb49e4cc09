/*
 * Runs a swipe quiz. A random direction word is shown and the card animates in. Once isGameStarted
 * is true, a short, fast touch or mouse swipe is classed as one of four directions and submitted.
 * SubmitAnswer stops input, compares the answer with questionString and plays a fly-out that shows
 * feedback and then asks a new question. The loop runs SetUpQuestion, StartCardInScreenAnimation,
 * input, SubmitAnswer, StartMoveCardAnimation and back to SetUpQuestion. SwipeCardScript can also
 * answer through SubmitAnswer when the card is dropped on a labelled slot.
 */
using UnityEngine;
using System.Collections;

public class SwipingInputScript : MonoBehaviour {

	public bool isTouchingScreen;
	public bool isGameStarted;

	private Vector2 initialTouchPosition;
	private Vector2 previousFrameTouchPosition;
	private Vector2 currentFrameTouchPosition;
	private Vector3 currentTouchPosition;
	
	private float touchStartTime;
	/// <summary>
	/// A swipe counts only if it finishes in under 0.5 seconds and travels more than 50 screen
	/// pixels.
	/// </summary>
	private float maxSwipeTime = 0.5f;
    private float minSwipeDist = 50.0f;
    
    public GameObject card1Object;
    public GameObject leftPoint;
    public GameObject rightPoint;
    public GameObject upPoint;
    public GameObject downPoint;

    public GameObject questionLabelObject;
    public GameObject leftLabelObject;
    public GameObject rightLabelObject;
    public GameObject upLabelObject;
    public GameObject downLabelObject;

    /// <summary>
    /// Cached tween on the card, used for the wobble in both animations.
    /// </summary>
    private TweenRotation cardTweenRotationClass;

    public string questionString;

    private string pFeedbackString = "Awesome";
    private string nFeedbackString = "That's not right";
	
	// Use this for initialization
	void Start () {

		// The card and direction labels stay hidden until the first question's intro animation
		// shows them.
		cardTweenRotationClass = card1Object.GetComponent<TweenRotation>();

		isTouchingScreen = false;
		isGameStarted = false;

		card1Object.SetActive(false);
		OnOffDirectionLabelObjects(false);
		SetUpQuestion();
	}
	
	// Update is called once per frame
	void Update () {
		
		// Input is read only between the end of the intro animation and the next SubmitAnswer, so
		// each card takes one answer.
		if(isGameStarted){
			if (Input.touchCount > 0)
			{
			    // Only the first touch is tracked.
			    Touch t = Input.touches [0];
			    switch (t.phase)
			    {
			    case TouchPhase.Began:
			        initialTouchPosition = t.position;
			        touchStartTime = Time.time;
			        isTouchingScreen = true;
			       
			        break;
			    case TouchPhase.Moved:
			        
			        
			        break;
			    case TouchPhase.Canceled:
			        isTouchingScreen = false;
			        
			        break;
			    case TouchPhase.Ended:
			        // For example, a touch from (100,200) to (180,230) in 0.3 seconds travels
			        // about 85 pixels. That is over 50 in under 0.5 seconds, so it counts, and
			        // since 80 > 30 it is read as Right.
			        float swipeTime = Time.time - touchStartTime;
		            float swipeDist = (t.position - initialTouchPosition).magnitude;

		            // isTouchingScreen must be true, so a touch that was cancelled is ignored.
		            if (isTouchingScreen && swipeTime < maxSwipeTime && swipeDist > minSwipeDist)
		            {
		                Vector2 previousMovement = t.position - initialTouchPosition;
		                Vector2 direction = Vector2.zero;

		                // direction is passed by value and only serves as scratch inside
		                // CheckSwipeDirection.
		                CheckSwipeDirection(previousMovement,direction);
		            }
			        
			        isTouchingScreen = false;
			        break;
			    }
			}

			// for PC testing purposes
        	if (Input.GetMouseButtonDown(0))
	        {
	        	// The mouse path repeats the touch logic, using the press and release positions.
	        	initialTouchPosition = new Vector2(Input.mousePosition.x,Input.mousePosition.y);
	        	touchStartTime = Time.time;
	        	isTouchingScreen = true;
	        }

	        if (Input.GetMouseButtonUp(0))
	        {
	            float swipeTime = Time.time - touchStartTime;

	            Vector2 currentMousePos = new Vector2(Input.mousePosition.x,Input.mousePosition.y);
	            float swipeDist = (currentMousePos - initialTouchPosition).magnitude;

	            if (isGameStarted && isTouchingScreen && swipeTime < maxSwipeTime && swipeDist > minSwipeDist)
	            {
	                Vector2 previousMovement = currentMousePos - initialTouchPosition;
	                Vector2 direction = Vector2.zero;

	                CheckSwipeDirection(previousMovement,direction);
	            }

	            isTouchingScreen = false;
	        }
      	}
	}

	void CheckSwipeDirection(Vector2 in_touchDirection,Vector2 in_directionType){

		// Horizontal wins only when strictly larger, so a movement of (60,60) counts as Up.
		if (Mathf.Abs(in_touchDirection.x) > Mathf.Abs(in_touchDirection.y))
        {
            in_directionType = Vector2.right * Mathf.Sign(in_touchDirection.x);

            // print horizontal direction
            if(in_directionType.x != 0){
	            if(in_directionType.x > 0){
	            	Debug.Log("swipe right");
	            	SubmitAnswer("Right");
	            } else {
	            	Debug.Log("swipe left");
	            	SubmitAnswer("Left");
	            }
	        }
        }
        else
        {
            in_directionType = Vector2.up * Mathf.Sign(in_touchDirection.y);

            // print vertical direction
           	if(in_directionType.y != 0){
	            if(in_directionType.y > 0){
	            	Debug.Log("swipe up");
	            	SubmitAnswer("Up");
	            } else {
	            	Debug.Log("swipe down");
	            	SubmitAnswer("Down");
	            }
	        }
        }
	}

	void VibrateCardAccordingMomentum(){
	}

	void SetUpQuestion(){
		
		// The int Range gives 0 to 3, one value for each of the four cases.
		int randomInt = Random.Range(0,4);

		switch(randomInt)
		{	
			case 0:
				questionString = "Left";
				break;
			case 1:
				questionString = "Right";
				break;
			case 2:
				questionString = "Up";
				break;
			case 3:
				questionString = "Down";
				break;
			default:
				Debug.Log("error random direction");
				break;
		}

		// The label shows the same word a correct swipe submits, so the check in SubmitAnswer is a
		// plain string match.
		questionLabelObject.GetComponent<UILabel>().text = questionString;
		card1Object.GetComponent<SwipeCardScript>().SetUpNewCard();

		StartCoroutine(StartCardInScreenAnimation());
	}

	public void SubmitAnswer(string in_direction){
		
		// stop picking new card
		isGameStarted = false;
		// The collider is turned off so the card's drop path cannot submit a second answer during
		// the fly-out.
		card1Object.GetComponent<SwipeCardScript>().OnOffCardCollider(false);

		// The comparison is exact and case-sensitive, so a slot label must read exactly "Left",
		// "Right", "Up" or "Down" to be correct.
		if(in_direction == questionString){
			// correct
			StartCoroutine(StartMoveCardAnimation(in_direction,true));
		} else {
			// not correct
			StartCoroutine(StartMoveCardAnimation(in_direction,false));
		}
	}

	void OnOffDirectionLabelObjects(bool in_isOn){
		leftLabelObject.SetActive(in_isOn);
		rightLabelObject.SetActive(in_isOn);
		upLabelObject.SetActive(in_isOn);
		downLabelObject.SetActive(in_isOn);
	}

	IEnumerator StartCardInScreenAnimation(){
		
		// init card to the middle
		card1Object.SetActive(false);
		// The card is reset to the centre, upright, at zero scale, so each round grows it in from
		// nothing.
		card1Object.transform.localPosition = new Vector3(0,0,0);
		card1Object.transform.localRotation = Quaternion.Euler(0,0,0);
		card1Object.transform.localScale = new Vector3(0,0,0);

		yield return new WaitForSeconds(0.1f);
		card1Object.SetActive(true);
		TweenScale.Begin(card1Object,1,new Vector3(1,1,1));

		// The card wobbles in a 0.5 second loop for one second, then switches to a single pass
		// before settling.
		cardTweenRotationClass.style = UITweener.Style.Loop;
        cardTweenRotationClass.duration = 0.5f;
        cardTweenRotationClass.enabled = true;

        yield return new WaitForSeconds(1);

        cardTweenRotationClass.style = UITweener.Style.Once;
        cardTweenRotationClass.duration = 1.0f;

        yield return new WaitForSeconds(1);

        // Rotation is snapped back to upright once the wobble time is over.
        card1Object.transform.localRotation = Quaternion.Euler(0,0,0);

        // turn on card collider
		card1Object.GetComponent<SwipeCardScript>().OnOffCardCollider(true);
        
        OnOffDirectionLabelObjects(true);
        // Input opens about 2.1 seconds after the intro starts.
        isGameStarted = true;
	}

	IEnumerator StartMoveCardAnimation(string in_direction, bool in_isCorrect){

		cardTweenRotationClass.style = UITweener.Style.Loop;
        cardTweenRotationClass.duration = 0.5f;
        cardTweenRotationClass.enabled = true;

		switch (in_direction)
        {
            case "Left" :
            	TweenPosition.Begin(card1Object,0.3f,leftPoint.transform.localPosition);
            	// There are two stages: a quick 0.3 second move to the direction's point, then a 2
            	// second glide to 1500 units off centre.
            	yield return new WaitForSeconds(0.3f);
            	TweenPosition.Begin(card1Object,2f,new Vector3(-1500,0,0));
                break;
            
            case "Right" :
                TweenPosition.Begin(card1Object,0.3f,rightPoint.transform.localPosition);
            	yield return new WaitForSeconds(0.3f);
            	TweenPosition.Begin(card1Object,2f,new Vector3(+1500,0,0));
                break;
                
            case "Up" :
            	TweenPosition.Begin(card1Object,0.3f,upPoint.transform.localPosition);
            	yield return new WaitForSeconds(0.3f);
            	TweenPosition.Begin(card1Object,2f,new Vector3(0,+1500,0));
                break;

            case "Down" :
                TweenPosition.Begin(card1Object,0.3f,downPoint.transform.localPosition);
            	yield return new WaitForSeconds(0.3f);
                TweenPosition.Begin(card1Object,2f,new Vector3(0,-1500,0));
                break;
                
            default:
                Debug.Log("error");
                break;
        }

        // The card shrinks while it glides. Feedback appears one second later and the next
        // question two seconds after that.
        TweenScale.Begin(card1Object,2,new Vector3(0.1f,0.1f,0.1f));
        yield return new WaitForSeconds(1);
    	
    	if(in_isCorrect){
    		questionLabelObject.GetComponent<UILabel>().text = pFeedbackString;
    	} else {
    		questionLabelObject.GetComponent<UILabel>().text = nFeedbackString;
    	}

    	yield return new WaitForSeconds(2);

    	// The loop restarts, and the intro resets the card's position, rotation and scale.
    	SetUpQuestion();
	}
}
