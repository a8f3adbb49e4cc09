using System;
using UnityEngine;
using System.Collections;

public class AdaptiveLearningHintController : MonoBehaviour
{
	// Properties
	// ----------------------------
	[SerializeField] private GameObject containerObject = null;
	[SerializeField] private GameObject hintAnimatorObject = null;
	[SerializeField] private Animator hintAnimator = null;
	[SerializeField] private UIButton closeButton = null;
	[SerializeField] private AudioClip closeButtonClickingSound = null;
	
	private bool isHintAnimationSkipped = false; 
	private bool isPlayingHintAnimation = false; 
	private GameObject blockerObject = null; 
	private Vector3 hintAnimatorLocalPosition; 
	private Quaternion hintAnimatorLocalRotation; 
	private Vector3 hintAnimatorLocalScale; 
	
	public Action onStartCallback; 
	
	
	// Methods
	// ----------------------------
	private void Start()
	{
		Vector3 _containerPosition = containerObject.transform.position;
		_containerPosition.z = -5.3f;
		containerObject.transform.position = _containerPosition;
		
		Transform _hintAnimatorTransform = hintAnimator.transform;
		this.hintAnimatorLocalPosition = _hintAnimatorTransform.localPosition;
		this.hintAnimatorLocalRotation = _hintAnimatorTransform.localRotation;
		this.hintAnimatorLocalScale = _hintAnimatorTransform.localScale; 
		
		blockerObject = Instantiate(Resources.Load("Prefabs/Blocker")) as GameObject;
		blockerObject.transform.SetParent(containerObject.transform, false);
		// Local z of 1.0 sets the blocker behind the container's other children.
		blockerObject.transform.localPosition = new Vector3(
			0.0f, 
			0.0f, 
			1.0f);

		UIPanel _blockerObjectPanel = blockerObject.GetComponent<UIPanel>();
		// Panel depth 2610 decides where the blocker sorts among the other NGUI panels.
		_blockerObjectPanel.depth = 2610;

		int _layerOfAdaptiveLearningUI = AdaptiveLearningManager.GetLayerOfAdaptiveLearningUI(); 
		GameObjectHelper.SetLayerRecursively(blockerObject, _layerOfAdaptiveLearningUI); 
		// Stays hidden until an instruction or hint opens.
		blockerObject.SetActive(false);
		
		closeButton.onClick.Add(new EventDelegate(ClickToCloseHint));

		// Runs only if the callback was assigned before Start.
		if (onStartCallback != null) 
		{
			onStartCallback(); 
		}
	}
	
	public IEnumerator ShowAnimationOfInstruction(bool isLoop)
	{
		if (AdaptiveLearningManager.Instance.onInstructionAnimationStarted != null) 
		{
			AdaptiveLearningManager.Instance.onInstructionAnimationStarted(); 
		}
		
		int _layerOfAdaptiveLearningUI = AdaptiveLearningManager.GetLayerOfAdaptiveLearningUI();
		if (hintAnimatorObject.layer != _layerOfAdaptiveLearningUI)
		{
			GameObjectHelper.SetLayerRecursively(hintAnimatorObject, _layerOfAdaptiveLearningUI);
		}
		if (blockerObject.layer != _layerOfAdaptiveLearningUI)
		{
			GameObjectHelper.SetLayerRecursively(blockerObject, _layerOfAdaptiveLearningUI);
		}

		isPlayingHintAnimation = true;
		blockerObject.SetActive(true);
		isHintAnimationSkipped = false;

		Transform _hintAnimatorTransform = hintAnimator.transform;
		// Restores the transform saved in Start, so each run begins from the same pose whatever
		// the previous animation left behind.
		_hintAnimatorTransform.localPosition = hintAnimatorLocalPosition;
		_hintAnimatorTransform.localRotation = hintAnimatorLocalRotation;
		_hintAnimatorTransform.localScale = hintAnimatorLocalScale; 
		
		hintAnimatorObject.SetActive(true);
		hintAnimator.Play("TutorialV3_Appear_Base", 0, 0.0f);
		hintAnimator.SetBool("Loop", isLoop);
		
		// Returns once the animator reaches the "Default" state or CloseHint sets the skip flag;
		// the overlay stays up until then.
		yield return StartCoroutine(RunHintAnimation());
		
		hintAnimatorObject.SetActive(false);
		// Waits one frame after hiding the animator before lifting the blocker and reporting the
		// end.
		yield return null;

		isPlayingHintAnimation = false;
		blockerObject.SetActive(false);

		if (AdaptiveLearningManager.Instance.onInstructionAnimationEnded != null)
		{
			AdaptiveLearningManager.Instance.onInstructionAnimationEnded();
		}
	}
	
	private IEnumerator RunHintAnimation()
	{
		while (true)
		{
			// Waits a frame before reading state, so the state info reflects the Play call made
			// just before.
			yield return null;

			AnimatorStateInfo _stateInfo = hintAnimator.GetCurrentAnimatorStateInfo(0); 
			
			// Polled every frame: a looping instruction that never reaches "Default" ends only
			// through CloseHint.
			if (_stateInfo.IsName("Default") == false && isHintAnimationSkipped == false)
			{
				continue; 
			}
			else
			{
				break;
			}
		}
		
		if (isHintAnimationSkipped == true)
		{
			// Only a skipped animation plays the disappear clip; one that reached "Default" on its
			// own ends with no further clip.
			hintAnimator.Play("TutorialV3_Dissapear_Base", 0, 0.0f);
			yield return new WaitForSeconds(0.3f); 
		}
	}
	
	public void OpenInstruction(bool isLoop)
	{
		// The blocker and flag are set here, before the coroutine's first step runs, so
		// GetIsPlayingHintAnimation is true as soon as this returns.
		blockerObject.SetActive(true);
		isPlayingHintAnimation = true;
		StartCoroutine(ShowAnimationOfInstruction(isLoop));
	}
	
	public void OpenHint(int hintIndex)
	{
		blockerObject.SetActive(true);
		isPlayingHintAnimation = true;
		isHintAnimationSkipped = false;
	
		hintAnimatorObject.SetActive(true);
		
		// Builds state names such as "Hint_2_Appear" for index 2.
		hintAnimator.Play(
			"Hint_" + 
			hintIndex + 
			"_Appear", 
			0, 
			0.0f);

		StartCoroutine(RunOpeningHint()); 
	}
	
	private IEnumerator RunOpeningHint()
	{
		yield return StartCoroutine(RunHintAnimation());
		
		hintAnimatorObject.SetActive(false);
		yield return null;
		
		isPlayingHintAnimation = false;
		blockerObject.SetActive(false);
	}
	
	public void ClickToCloseHint()
	{
		AdaptiveLearningManager.Instance.PlaySoundEffect(closeButtonClickingSound, 1.0f);
		CloseHint();
	}
	
	public void CloseHint()
	{
		// Only sets a flag; RunHintAnimation acts on it at its next frame check.
		isHintAnimationSkipped = true; 
	}
	
	public bool GetIsPlayingHintAnimation()
	{
		return isPlayingHintAnimation; 
	}
	
	public void HideContainerObject()
	{
		containerObject.SetActive(false); 
	}
	
	public GameObject GetContainerObject()
	{
		return containerObject; 
	}
	
	public GameObject GetHintAnimatorObject()
	{
		return hintAnimatorObject; 
	}
	
	public Animator GetHintAnimator() 
	{
		return hintAnimator; 
	}
}
