/*
 * Exposes debug buttons for difficulty and for marking an answer correct or wrong, so a controller
 * can bind their click handlers and show or hide the skipping button container.
 */
using UnityEngine;

public class DebugController : MonoBehaviour {
	
	[SerializeField]
	private UIButton difficultyButton;
	
	[SerializeField]
	private GameObject skippingButtonContainer;
	
	[SerializeField]
	private UIButton correctButton;
	[SerializeField]
	private UIButton wrongButton;
	
	public void SetCallbackToDifficultyButton(EventDelegate.Callback clickCallback)
	{
		// EventDelegate.Set replaces whatever handlers the button had, so only the latest callback
		// runs.
		EventDelegate.Set(this.difficultyButton.onClick, clickCallback);
	}
	
	public void SetCallbackToCorrectButton(EventDelegate.Callback clickCallback)
	{
		EventDelegate.Set(this.correctButton.onClick, clickCallback);
	}

	public void SetCallbackToWrongButton(EventDelegate.Callback clickCallback)
	{
		EventDelegate.Set(this.wrongButton.onClick, clickCallback);
	}
	
	public void ShowSkippingButtonContainer()
	{
		this.skippingButtonContainer.SetActive(true);
	}
	
	public void HideSkippingButtonContainer()
	{
		this.skippingButtonContainer.SetActive(false);
	}
}
