/*
 * Is the card the player drags. Trigger callbacks record whether it overlaps an object tagged
 * "One". On release it either submits that object's label text as an answer through
 * SwipingInputScript or tweens back to its start point. SwipingInputScript picks its sprite
 * through SetUpNewCard and switches its collider around each round.
 */
using UnityEngine;

public class SwipeCardScript : MonoBehaviour {

	public UI2DSprite spriteClass;
	public Sprite[] cardSpriteArray = new Sprite[20];
	public GameObject initialPoint;

	public string questionString;

	public bool isMoveAway;
	public GameObject collidedObject;

	public SwipingInputScript scriptManager;
	
	// Use this for initialization
	void Start () {
		// The collider stays off until SwipingInputScript's intro animation turns it on.
		OnOffCardCollider(false);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnTriggerEnter2D(Collider2D in_object)
	{
	    if (in_object.gameObject.tag == "One")
	    {
	        Debug.Log("is placeable");
	        // The tagged object needs a UILabel, because its text is submitted as the answer on
	        // release.
	        collidedObject = in_object.gameObject;
	        isMoveAway = true;
	    }
	}

	void OnTriggerExit2D(Collider2D in_object)
	{
	    if (in_object.gameObject.tag == "One")
	    {
	    	Debug.Log("exit slot");
	    	collidedObject = null;
	    	isMoveAway = false;
	    }
	}

	public void OnPressingCard()
	{
	   
	}

	public void OnReleasingCard()
	{
	   if(isMoveAway){
	   		scriptManager.SubmitAnswer(collidedObject.GetComponent<UILabel>().text);
	   } else {
	   		// move back to initial point
	   		TweenPosition.Begin(this.gameObject,0.2f,initialPoint.transform.localPosition);
	   }
	}

	public void SetUpNewCard()
	{
		// parse a random sprite to sprite object
		int randomSpriteInt = Random.Range(0,cardSpriteArray.Length);
		spriteClass.sprite2D = cardSpriteArray[randomSpriteInt];

		isMoveAway = false;
	}

	public void OnOffCardCollider(bool in_isOn){
		gameObject.GetComponent<BoxCollider2D>().enabled = in_isOn;
	}
}
