/*
 * Opens and closes a hint animation on a child Animator. After closing, it asks
 * UiManager_ZapZapMath to show the first hint button and hide the second.
 */
using UnityEngine;

public class GameHintAnimation : MonoBehaviour {
	
	public GameObject animationObject;

	public UIButton closeButton;
	private bool callonce = false;

	private void OnStart(){
		callonce = false;
	}

	private void Awake(){
	}

	public Animator hintAnimator;
	
	public void OpenHint()
	{

		// The Animator is looked up among the children, inactive ones included, and the close
		// button is bound, only while hintAnimator is still null.
		if(this.hintAnimator == null)
		{
			this.hintAnimator = this.transform.GetComponentInChildren<Animator>(true);
			closeButton.onClick.Add (new EventDelegate(new EventDelegate.Callback(this.CloseHint)));
		}


		// If the hint is already showing, Loop is set to true before the appear state restarts.
		if(animationObject.activeInHierarchy){
			this.hintAnimator.SetBool("Loop", true);
		}

		this.animationObject.SetActive(true);
		this.hintAnimator.Play("TutorialV3_Appear_Base", 0, 0f);	
	}
	
	public void CloseHint()
	{
		if(this.hintAnimator == null)
		{
			this.hintAnimator = this.transform.GetComponentInChildren<Animator>(true);
		}
		
		this.hintAnimator.Play("TutorialV3_Dissapear_Base", 0, 0f);	
		this.hintAnimator.SetBool("Loop", true);
		// OnHintClosed runs 0.25 s later, after the disappear state has started, and swaps the
		// hint buttons.
		Invoke("OnHintClosed", 0.25f);
	}

	void OnHintClosed(){
		if(this.hintAnimator == null)
		{
			this.hintAnimator = this.transform.GetComponentInChildren<Animator>(true);
		}
		
		UiManager_ZapZapMath.Instance.ShowHintButtonOne();
		UiManager_ZapZapMath.Instance.HideHintButtonTwo();
	}

	void Update(){
		if(this.hintAnimator != null && callonce == false)
		{
			// callonce latches to true the first time the base layer is in the disappear state;
			// later frames skip the check.
			if(this.hintAnimator.GetCurrentAnimatorStateInfo(0).IsName("TutorialV3_Dissapear_Base") && callonce == false)
			{
				callonce = true;
			}
		}
	}
}
