/*
 * Plays instruction and hint animations on an Animator above a blocker panel that covers the UI
 * behind it. Start records the animator's transform, creates the hidden blocker and binds the
 * close button. OpenInstruction and OpenHint show the blocker and the animation, then start a
 * coroutine that waits on RunHintAnimation and hides both. Clicking close sets a skip flag that
 * RunHintAnimation checks each frame.
 */
using UnityEngine;
using System.Collections;

public class GameInstructionAnimation : MonoBehaviour {
	[SerializeField]
	private GameObject containerObject;

	[SerializeField]
	private GameObject hintAnimatorObject;
	[SerializeField]
	private Animator hintAnimator;
	
	[SerializeField]
	private UIButton closeButton;
	
	[SerializeField]
	private AudioClip closeButtonClickingSound;
	
	private bool isHintAnimationSkipped = false;
	
	private bool isPlayingHintAnimation = false;

	private GameObject blockerObject;
	
	/// <summary>
	/// Captured in Start and restored before each instruction plays, so movement from a previous
	/// run does not carry over.
	/// </summary>
	private Vector3 hintAnimatorLocalPosition;
	private Quaternion hintAnimatorLocalRotation;
	private Vector3 hintAnimatorLocalScale;
	
	void Start()
	{
		// Adjust the depth of the hint animation container
		Vector3 _position = this.containerObject.transform.position;
		_position.z = -5.3f;
		this.containerObject.transform.position = _position;
		
		// Record the transform of hint animator
		Transform _hintAnimatorTransform = this.hintAnimator.transform;
		this.hintAnimatorLocalPosition = _hintAnimatorTransform.localPosition;
		this.hintAnimatorLocalRotation = _hintAnimatorTransform.localRotation;
		this.hintAnimatorLocalScale = _hintAnimatorTransform.localScale;
		
		// Instantiate the blocker and move it to the front of the target UI
		this.blockerObject = Instantiate(Resources.Load("Prefabs/Blocker")) as GameObject;
		this.blockerObject.transform.SetParent(this.containerObject.transform, false);
		this.blockerObject.transform.localPosition = new Vector3(0f, 0f, 1f);
		
		// Adjust the depth of ui panel in order to cover the entire target UI
		UIPanel _blockerPanel = this.blockerObject.GetComponent<UIPanel>();
		_blockerPanel.depth = 2610;
		
		// Hide the blocker
		this.blockerObject.SetActive(false);
		
		// Register callback to close hint animation
		this.closeButton.onClick.Add(new EventDelegate(new EventDelegate.Callback(this.ClickToCloseHint)));
	}
	
	public IEnumerator ShowAnimationOfInstruction(bool isLoop)
	{
		this.isPlayingHintAnimation = true;
		
		this.blockerObject.SetActive(true);

		this.isHintAnimationSkipped = false;
		
		// reset transfrom of hint animator
		Transform _hintAnimatorTransform = this.hintAnimator.transform;
		_hintAnimatorTransform.localPosition = this.hintAnimatorLocalPosition;
		_hintAnimatorTransform.localRotation = this.hintAnimatorLocalRotation;
		_hintAnimatorTransform.localScale = this.hintAnimatorLocalScale;
		
		this.hintAnimatorObject.SetActive(true);
		this.hintAnimator.Play("TutorialV3_Appear_Base", 0, 0f);
		this.hintAnimator.SetBool("Loop", isLoop);
		
		// Wait while animation is playing
		yield return StartCoroutine(this.RunHintAnimation());
		this.hintAnimatorObject.SetActive(false);

		// One extra frame passes before the flag clears and the blocker hides, so both stay set
		// for a frame after the animation object is hidden.
		yield return null;
		
		this.isPlayingHintAnimation = false;
		
		this.blockerObject.SetActive(false);
	}
	
	/// <summary>
	/// Ends in one of two ways: when the base layer reaches the "Default" state without a skip, or,
	/// once isHintAnimationSkipped is set, after restarting the disappear state and waiting 0.3 s
	/// of scaled time. The check runs after each frame's yield, so a skip is seen at most one frame
	/// late.
	/// </summary>
	IEnumerator RunHintAnimation()
	{
		while(true)
		{
			yield return null;
			
			AnimatorStateInfo _animatorStateInfo = this.hintAnimator.GetCurrentAnimatorStateInfo(0);
			
			if(_animatorStateInfo.IsName("Default") && !this.isHintAnimationSkipped)
			{
				break;
			}
			
			if(this.isHintAnimationSkipped)
			{
				hintAnimator.Play("TutorialV3_Dissapear_Base", 0, 0f);
				yield return new WaitForSeconds(0.3f);
				break;
			}
		}
	}
	
	public void OpenInstruction(bool isLoop)
	{
		this.blockerObject.SetActive(true);

		// Sets the flag and shows the blocker before starting the coroutine, which sets them again
		// itself.
		this.isPlayingHintAnimation = true;

		StartCoroutine(ShowAnimationOfInstruction(isLoop));
	}

	public void OpenHint(int hintIndex)
	{
		this.blockerObject.SetActive(true);

		this.isPlayingHintAnimation = true;

		this.isHintAnimationSkipped = false;

		this.hintAnimatorObject.SetActive(true);
		// The state name is built from the index, e.g. hintIndex 2 plays "Hint_2_Appear". Unlike
		// the instruction path, the transform is not restored and Loop is not set.
		this.hintAnimator.Play("Hint_" + hintIndex + "_Appear", 0, 0f);
		StartCoroutine(RunOpeningHint());
	}

	IEnumerator RunOpeningHint()
	{
		// Wait while animation is playing
		yield return StartCoroutine(this.RunHintAnimation());
		this.hintAnimatorObject.SetActive(false);

		yield return null;
		
		this.isPlayingHintAnimation = false;
		
		this.blockerObject.SetActive(false);
	}
	
	public void ClickToCloseHint()
	{
		// Plays the click sound at volume 1 before requesting the skip.
		SoundManager_ZapZapMath.Instance.PlaySoundEffect(this.closeButtonClickingSound, 1f);
		this.CloseHint();
	}
	
	public void CloseHint()
	{
		// Only raises the flag; RunHintAnimation plays the disappear state on its next check. If
		// nothing is playing, the next open call clears the flag.
		this.isHintAnimationSkipped = true;
	}
	
    /// <summary>
    /// True from an open call until one frame after RunHintAnimation ends.
    /// </summary>
    public bool GetIsPlayingHintAnimation()
    {
		return this.isPlayingHintAnimation;
	}
}
