using UnityEngine;

public class P34_OptionScript_239_AL : MonoBehaviour
{
	// Declare variables
	public GameObject optionPanel;
	/// <summary>
	/// Scales used: 0 hidden, 0.8 at rest, 1 while pressed.
	/// </summary>
	public GameObject optionSpriteObject;
	public GameObject valueLabelObject;
	/// <summary>
	/// Not read anywhere in this class.
	/// </summary>
	public GameObject outScreenPositionObject;
	public GameObject questionPositionObject;
	/// <summary>
	/// Cached copy of questionPositionObject's local position, filled by SetUpOptionObject; zero
	/// until that runs.
	/// </summary>
	private Vector3 questionPosition;
	public GameObject collidedObject;
	/// <summary>
	/// Set from the other side of the trigger pair, never by this object's own OnTriggerEnter2D.
	/// </summary>
	public bool isPlaceable;
	public string optionValue;
	public string optionSpriteType;
	public P34_GameManager_239_AL gameManager239AL;
	
	// Use this for initialization
	private void Start()
	{
	}
	
	/// <summary>
	///  Enter the collider of slot
	/// </summary>
	/// <param name="in_object">Object collider to check trigger</param>
	private void OnTriggerEnter2D(Collider2D in_object)
	{
		// Check name tag of object if it equal to slot
		if (in_object.gameObject.tag == "One")
			{
				// The slot is found as the parent of the tagged collider and must carry this same
				// script; if the parent lacks it, GetComponent returns null and the next
				// assignments throw.
				Debug.Log("slot detect an option");

				// Keep a slot object
				collidedObject = in_object.gameObject;

				// Trigger collider in slot script to true
				in_object.gameObject.transform.parent.gameObject.GetComponent<P34_OptionScript_239_AL>().isPlaceable = true;

				// Pass option object to be detect in slot
				in_object.gameObject.transform.parent.gameObject.GetComponent<P34_OptionScript_239_AL>().collidedObject = gameObject;
			}
	}
	
	/// <summary>
	/// Exit the collider of slot
	/// </summary>
	/// <param name="in_object">Object collider to check trigger</param>
	private void OnTriggerExit2D(Collider2D in_object)
	{
		// Check name tag of object if it equal to slot
		if (in_object.gameObject.tag == "One")
			{
				// Runs on the side entered by the option, so this object's own collidedObject is
				// cleared but the slot's collidedObject still points at the option after it
				// leaves.
				Debug.Log("slot exit an option");
				
				// Reset slot object
				collidedObject = null;
				
				// Trigger collider in slot script to false
				in_object.gameObject.transform.parent.gameObject.GetComponent<P34_OptionScript_239_AL>().isPlaceable = false;
			}
	}
	
	/// <summary>
	/// When player pressing on option, it will do something
	/// </summary>
	public void OnPressingOption()
	{
		// Set depth position on z scale on option panel to up
		optionPanel.GetComponent<UIPanel>().depth = 19;
		
		// Scale option sprite to specify value, then it can looks bigger
		TweenScale.Begin(optionSpriteObject, 0.1f, new Vector3(1, 1, 1));
	}
	
	/// <summary>
	/// When player releasing option, it will do something
	/// </summary>
	public void OnReleasingOption()
	{
		// Check placeable property if it true, then it will do something
		if (isPlaceable == true)
			{
				// Needs collidedObject from the trigger callbacks; isPlaceable is set on the
				// slot's script, so this branch is taken by the object acting as the slot.
				Debug.Log("put option in slot");
				
				// Set position option object same with position of slot object
				optionSpriteObject.transform.localPosition = collidedObject.transform.localPosition;

				// Call a function and then pass option object to be check if it correct answer
				gameManager239AL.PutOptionInSlotAndCheckIsCorrect(gameObject);

				// Reset placeable property
				isPlaceable = false;
			// If placeable not need true, it will do something
			} else
			{
				// Depth 18 is one below the 19 set on press, so the returned option drops back
				// under one being dragged.
				Debug.Log("put option back initial position");
				// Set depth position on z scale on option panel to down
				optionPanel.GetComponent<UIPanel>().depth = 18;
				
				// Set position option sprite to position of question sprite
				UITweener tween = TweenPosition.Begin(optionSpriteObject, 0.3f, questionPosition);
				// The 0.3 second move finishes after the 0.1 second shrink, so the option reaches
				// full rest size before it lands.
				tween.method = UITweener.Method.EaseInOut;
				
				// Scale option sprite to normal scale
				TweenScale.Begin(optionSpriteObject, 0.1f, new Vector3(0.8f, 0.8f, 0.8f));
			}
	}
	
	/// <summary>
	/// Setup option object, assigning a value for this object
	/// </summary>
	/// <param name="in_optionString">Input option value in string</param>
	/// <param name="in_questionPositionObject">Input question position object</param>
	public void SetUpOptionObject(string in_optionString, GameObject in_questionPositionObject)
	{
		// Reset Placeable Property
		isPlaceable = false;
		
		// Keep question position object to know old position, 
		// because this will passing value in order to return a position if option haven't destination placement, 
		// after that keep question object position to return back
		questionPositionObject = in_questionPositionObject;
		// The position is copied now, so moving the question object later does not change where a
		// released option returns; PutOptionInScreen instead reads the live position.
		questionPosition = in_questionPositionObject.transform.localPosition;
		
		// Save option value from game manager
		optionValue = in_optionString;
		
		// Display option value in label
		valueLabelObject.GetComponent<UILabel>().text = optionValue.ToString();
		
		// Scale option sprite to zero value
		optionSpriteObject.transform.localScale = Vector3.zero;
	}

	/// <summary>
	/// Trigger on and off collider option sprite
	/// </summary>
	/// <param name="in_isOnOff">Input True/False value to process function</param>
	public void OnOffCollider(bool in_isOnOff)
	{
		// If input value it's True, it's will on collider condition, otherwise it's will off colldier condition
		optionSpriteObject.GetComponent<BoxCollider2D>().enabled = in_isOnOff;
	}

	/// <summary>
	///  Put option sprite in middle screen under question placement
	/// </summary>
	public void PutOptionInScreen()
	{
		// Scale option sprite to zero value
		optionSpriteObject.transform.localScale = Vector3.zero;

		// Set position option sprite to position of question object
		optionSpriteObject.transform.localPosition = questionPositionObject.transform.localPosition;
		
		// Trigger on boolean to active collider option sprite
		OnOffCollider(true);
		
		// This scale the option object to normal 
		TweenScale.Begin(optionSpriteObject, 0.2f, new Vector3(0.8f, 0.8f, 0.8f));
	}

	/// <summary>
	/// Put option sprite outside screen display
	/// </summary>
	public void PutOptionOutScreen()
	{
		// Scale option sprite to zero value
		TweenScale.Begin(optionSpriteObject, 0.2f, Vector3.zero);
	}

	/// <summary>
	/// Setup width and height sprite of object
	/// </summary>
	/// <param name="in_spriteObject">Sprite object</param>
	/// <param name="in_width">Input width value</param>
	/// <param name="in_height">Input height value</param>
	private void SetUpSpriteSize(GameObject in_spriteObject, int in_width, int in_height)
	{
		// get UI2DSprite width and height and pass value

		in_spriteObject.GetComponent<UI2DSprite>().width = in_width;
		// Width and height are set separately, so any other value already on the sprite is left
		// untouched.
		in_spriteObject.GetComponent<UI2DSprite>().height = in_height;
	}
	
	/// <summary>
	/// Make sprite of object to original size
	/// </summary>
	public void MakeSpritePixelPerfect()
	{
		// Make a sprite option object to pixel perfect
		optionSpriteObject.GetComponent<UI2DSprite>().MakePixelPerfect();
	}

	/// <summary>
	/// Enable and disable Tween Color animation
	/// </summary>
	/// <param name="in_isOn">Input True to enable the animation, False to disable it</param>
	public void OnOffTweenColorAnimation(bool in_isOn)
	{
		// Turning the tween off leaves the label at whatever colour the animation reached, so the
		// off branch also resets it to black.
		if (in_isOn)
		{
			valueLabelObject.GetComponent<TweenColor>().enabled = true;
		}
		else
		{
			valueLabelObject.GetComponent<TweenColor>().enabled = false;
			// Black is assumed to be the label's resting colour; a label styled in another colour
			// ends up black after flashing.
			valueLabelObject.GetComponent<UILabel>().color = Color.black;
		}
	}
}
