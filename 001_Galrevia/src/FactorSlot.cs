using UnityEngine;

public class FactorSlot : MonoBehaviour 
{
	[SerializeField] private UI2DSprite slot;																	//Reference to the slot's image
	[SerializeField] private UILabel slotLabel;																	//Referenec to the slot's label
	[SerializeField] private GameObject warningObject;															//Reference to the warning object (Red X mark)
	[SerializeField] private TweenPosition containerTweenPosition;												//Reference to the tween position, will play in exclaimation mode when player wrongly picks a answer
	/// <summary>
	/// This holds the container's rest position, captured before any warning shake moves it.
	/// </summary>
	private Vector3 containerOriginalLocalPos = Vector3.zero;													//Reference to the starting local position

	void Awake()	
	{
		containerOriginalLocalPos = containerTweenPosition.transform.localPosition;							//We store the original local position of the container
	}

	public void EnableSlot()																					//Function to enable the slot when player pressed it
	{
		slot.enabled = true;																					//Enable the slot image
	}

	public void DisableSlot()																					//Function to disable the slot when player pressed it
	{
		slot.enabled = false;																					//Disable the slot image
	}


	public void SetSlotLabel(string labelText)																	//Set our own slot label text
	{
		slotLabel.text = labelText;																				//Change our own label's text accordingly
	}

	public string GetSlotLabel()																				//Function for getting our own slot's label
	{
		return slotLabel.text;																					//Return our own label's body
	}

	/// <summary>
	/// The tween is reset before playing forward, so repeated warnings restart the shake from the
	/// beginning each time.
	/// </summary>
	public void ShowWarning()																					//Play the wrong warning
	{
		warningObject.SetActive(true);																			//Turn on the warning object

		containerTweenPosition.enabled = true;																	//Enable the tween position component before doing anything to it
		containerTweenPosition.ResetToBeginning ();																//Reset the state of the tween to beginning
		containerTweenPosition.PlayForward ();																	//Play the tween from reset
	}

	public void HideWarning()																					//Hide the wrong warning
	{
		warningObject.SetActive(false);																			//Hide the warning object
		// The tween is disabled first, so its update cannot overwrite the position restored on the
		// next line.
		containerTweenPosition.enabled = false;																	//Disable the tween position component from once again having update effect on changing position
		containerTweenPosition.transform.localPosition = containerOriginalLocalPos;								//Reset the local position back to original
	}

	public bool IsShowingWarning()																				//Return whether the warning is showing or not
	{
		// This reflects only the warning object's own active flag, not whether its parents are
		// active.
		return warningObject.activeSelf;																		//We use activeSelf to determine
	}
}
