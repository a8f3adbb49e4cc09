using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// OnPress reads UIDragDropItem.interactable, so this component has to be present.
/// </summary>
[RequireComponent (typeof (UIDragDropItem))]
public class DraggableFactorChoice : MonoBehaviour 
{
	[SerializeField] private UI2DSprite choiceImage;												//Image for this draggable object
	[SerializeField] private UILabel choiceLabel;													//Label for this draggable object
	/// <summary>
	/// Both colours default to white, so the wrong warning shows no change until wrongChoiceColor
	/// is set in the Inspector.
	/// </summary>
	[SerializeField] private Color normalChoiceColor = Color.white;									//Normal choice color, white is the default choice
	[SerializeField] private Color wrongChoiceColor = Color.white;									//Wrong choice color, first do a placeholder white

	private GameManager_P300 gameManagerRef;															//Reference to the game manager ref
	private UIDragDropItem dragDropItemComponent;													//Reference to our own UIDragDropItem component
	private GameObject currentContainerObject;														//When player first presses a slot, we store its container inside the slot into this GameObject
	private const string LEFT_INSERT_POINT = "LeftInsertPoint";										//Constant for name comparison with insertPoint object
	private const string RIGHT_INSERT_POINT = "RightInsertPoint";									//Constant name for comparison with insertPoint object
	private GameObject thisGameObject;																//Reference to our own GameObject
	private Transform thisTransform;																//Reference to our own transform

	void Awake()
	{
		thisGameObject = gameObject;																//Store to variable prevent calling gameobject multiple times
		thisTransform = transform;																	//Store to variable prevent calling transform multiple time
		dragDropItemComponent = GetComponent<UIDragDropItem>();										//Store own UIDragDropItem component to variable to improve performance all
	}

	public void SetUp(GameManager_P300 gameManagerRef, string choiceText)							//Function for setting up this draggable factor coin
	{
		this.gameManagerRef = gameManagerRef;														//Store gameManagerRef to local variable
		choiceLabel.text = choiceText;																//Change label text according to input string
		MoveToFront();																				//Move coin to front before use
	}

	/// <summary>
	/// The depth values only matter relative to other widgets. The back depths 2 and 3 put the coin
	/// under the box art while it drops. The front depths 15 and 16 put it over the other coins.
	/// </summary>
	public void MoveToBehind()																		//Function for moving coin to backside, so that other coins will cover it
	{
		choiceImage.depth = 2;																		//Image depth is set to 2
		choiceLabel.depth = 3;																		//Label depth is set to 3
	}

	public void MoveToFront()																		//Function for moving coin to front, so that it can cover other coins
	{
		choiceImage.depth = 15;																		//Image depth is set to 15
		choiceLabel.depth = 16;																		//Label depth is set to 16
	}

	public string GetChoiceLabel()																	//Function for returning the choice's label, mainly for checking purpose
	{
		return choiceLabel.text;																	//Return label text
	}

	public void ShowWrongWarning()																	//Function for showing wrong warning, mainly by changing its background sprite color
	{
		choiceImage.color = wrongChoiceColor;														//Change image color to wrong choice color
	}

	public void ResetImage()																		//Function for resetting color back to normal
	{
		choiceImage.color = normalChoiceColor;														//Change image color back to normal choice color
	}

	public void EnableDragging()																	//Function for enabling dragging
	{
		dragDropItemComponent.interactable = true;													//Enable the drag drop item's interactable to make component interactable
	}

	public void DisableDragging()																	//Function for disabling dragging
	{
		dragDropItemComponent.interactable = false;													//Disable the drag drop item's interactable to make component left not interactable
	}

	void OnPress (bool isPressed)																	//OnPress is called when player press/release this choice
	{
		// When dragging is disabled, presses are ignored entirely, with no sound and no
		// reparenting.
		if (!dragDropItemComponent.interactable)													//If drag drop item component is not interactable, means dragging is disabled, skip
		{								
			return;																					//Return out and stop running code below
		}

		// This assumes the coin sits two levels below a FactorSlot, or under the grid. The result
		// is null when the grandparent has no FactorSlot, which is checked before use.
		FactorSlot parentSlotComponent = thisTransform.parent.parent.GetComponent<FactorSlot>();	//First get its parent, which is holder, and get the holder's parent, which is the factor slot

		// This is recorded on every press and release. RunDroppingDown, OnDropDownComplete and
		// PushOut later rely on the last recorded container name.
		currentContainerObject = thisTransform.parent.gameObject;									//Prepare to store container object first

		if (!isPressed)																				//If player is releasing
		{								
			bool isCoinInserting = false;															//Use a bool to check whether we are going to insert the coin

			// The insert point is recognised only by its GameObject name, so renaming these
			// objects in the scene breaks insertion.
			if (currentContainerObject.name == LEFT_INSERT_POINT)									//If we are putting this coin into left insert point
			{
				if (!gameManagerRef.IsLeftBoxFull ())												//If left box is not full
				{
					isCoinInserting = true;															//We are going to insert this coin
					// The coin is registered with the game manager before it reaches the box, so a
					// second drop during the animation already sees the updated fullness.
					gameManagerRef.AddLeftFactorChoiceToList (this);								//Temporarily add this coin to list inside gameManager, in the future, if not full, we insert, else, we pop the old one and insert this new one
				}
			}
			else if (currentContainerObject.name == RIGHT_INSERT_POINT)								//Else if we are putting this coin into right insert point
			{
				if (!gameManagerRef.IsRightBoxFull ())												//If right box is not full
				{
					isCoinInserting = true;															//We are going to insert this coin
					gameManagerRef.AddRightFactorChoiceToList (this);								//Temporarily add this coin to list inside gameManager, in the future, if not full, we insert, else, we pop the old one and insert this new one
				}
			}

			if (isCoinInserting)																	//If we are inserting coin
			{
				//We are inserting, drop to container!
				gameManagerRef.GetSoundManager ().PlaySoundEffect (gameManagerRef.draggingDropSoundClip, 1.0f);	//Play dropping sound effect with full volume
				// The coin is first tweened to local zero inside the insert point. DropDown starts
				// when that tween finishes.
				TweenPosition.Begin (thisGameObject, 0.3f, Vector3.zero).SetOnFinished (DropDown);			//Drop this coin to target insert point
			}
			else
			{
				//Slot is full!
				thisTransform.SetParent (gameManagerRef.gridOfChoices.transform);					//Change factor choice back to grid layout
				gameManagerRef.gridOfChoices.repositionNow = true;									//Reposition grid now
			}
		}
		else																						//Else, player is holding on this coin
		{								
			gameManagerRef.GetSoundManager ().PlaySoundEffect (gameManagerRef.draggingUpSoundClip, 1.0f);//Play hold back sound effect with full volume

			// This re-enables the slot image the coin is being lifted from, only when the coin was
			// actually in a slot.
			if (parentSlotComponent != null)														//Only perform operation, if we stored its slot component from above
			{
				parentSlotComponent.EnableSlot ();													//Enable this slot again
			}

			thisTransform.SetParent (gameManagerRef.gridOfChoices.transform);							//Change factor choice's parent back to grid layout
		}
	}

	void DropDown()
	{
		StartCoroutine (RunDroppingDown ());														//Play dropping down routine
	}

	IEnumerator RunDroppingDown()																	//Function in use of Droping down to the target container
	{
		// The coin waits one frame after the first tween before reparenting. This keeps the
		// reparent out of the tween's finish callback.
		yield return null;																			//Wait for one frame

		// Reparenting to the grandparent takes the coin out of the insert point container. The
		// next tween then runs under the slot.
		thisTransform.SetParent (thisTransform.parent.parent);										//Now first change this coin's parent to bypass Drag Drop Container's limitation. Our target would be slot
		MoveToBehind ();																			//Move this choice's depth to behind for dropping effect

		Transform _coinPoint = null;																//Temporarily inserted point storage
		if (currentContainerObject.name == LEFT_INSERT_POINT)										//If we are dropping down to Left Panel
		{								
			_coinPoint = gameManagerRef.leftCoinInPoint;											//Store left coin in point into variable
		}
		else if (currentContainerObject.name == RIGHT_INSERT_POINT)									//Else if we are dropping down to Right Panel
		{								
			_coinPoint = gameManagerRef.rightCoinInPoint;											//Store right coin in point into variable
		}

		// The tween targets a world position, so the last argument is true. Nothing is set if the
		// container name matches neither side, which leaves _coinPoint null.
		TweenPosition.Begin (thisGameObject, 0.5f, _coinPoint.position, true).SetOnFinished (OnDropDownComplete);	//Begin moving the coin down to the target coin in point in world space
	}

	void OnDropDownComplete()																		//Function for handling the result after doing the drop effect
	{
		if (currentContainerObject.name == LEFT_INSERT_POINT)										//If we dropped down to left
		{							
			gameManagerRef.InsertCoinToLeftBox (this);												//GameManager will call insert coin to left box
		}
		else if (currentContainerObject.name == RIGHT_INSERT_POINT)									//Else if we dropped down to right
		{								
			gameManagerRef.InsertCoinToRightBox (this);												//GameManager will call insert coin to right box
		}
	}

	/// <summary>
	/// The side is taken from the last pressed container, so this only makes sense for a coin that
	/// was dropped into a box.
	/// </summary>
	public void PushOut()																			//Function for pushing out the coin
	{
		Transform _coinPoint = null;																//Temporarily inserted point storage

		if (currentContainerObject.name == LEFT_INSERT_POINT)										//If we are pushing out to Left Panel
		{								
			_coinPoint = gameManagerRef.leftCoinOutPoint;											//Store left coin out point into variable
		}
		else if (currentContainerObject.name == RIGHT_INSERT_POINT)									//Else if we are pushing out to Right Panel
		{								
			_coinPoint = gameManagerRef.rightCoinOutPoint;											//Store right coin out point into variable
		}

		TweenPosition.Begin (thisGameObject, 0.5f, _coinPoint.position, true).SetOnFinished (OnPushOutComplete);//Begin pushing out to the target coin out point to target
	}

	void OnPushOutComplete()
	{
		// The depth is restored before regridding, so the coin once again covers the others in the
		// grid.
		MoveToFront ();																				//Move this choice's depth to front after pushing out completed
		thisTransform.SetParent (gameManagerRef.gridOfChoices.transform);								//Change factor choice's parent back to grid layout
		gameManagerRef.gridOfChoices.repositionNow = true;											//Reposition grid now
	}
}
