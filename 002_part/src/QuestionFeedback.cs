/*
 * Plays a randomly chosen feedback animation for a correct answer at one of five difficulty
 * levels, or for a wrong answer. A blocker is shown while it runs, and both are hidden once the
 * animation's length has passed. Callers can poll GetIsPlayingAnimation to wait for the end. Awake
 * tags the feedback audio sources and mutes them when sound effects are off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class QuestionFeedback : MonoBehaviour {

	[SerializeField] private GameObject blockerObject;
	[SerializeField] private Animator[] correctFeedbacksOfDifficultyOne;
	[SerializeField] private Animator[] correctFeedbacksOfDifficultyTwo;
	[SerializeField] private Animator[] correctFeedbacksOfDifficultyThree;
	[SerializeField] private Animator[] correctFeedbacksOfDifficultyFour;
	[SerializeField] private Animator[] correctFeedbacksOfDifficultyFive;
	[SerializeField] private Animator[] wrongFeedbacks;
	[SerializeField] private AudioSource[] feedbackAudioSources;

	private bool isPlayingAnimation = false;

	/// <summary>
	/// Index picked last time, used to avoid repeating it; it is shared by all six animator arrays.
	/// </summary>
	int lastFeedbackIndex = -1;
	private const string APPEAR_STATE_NAME = "Appear";


	private void Awake () {

		if (feedbackAudioSources != null) {
			bool isSoundEffectOn = AudioSettingManager.IsSoundEffectOn();
			int feedbackCount = feedbackAudioSources.Length;
			if (feedbackCount > 0) {
				for (int i = 0; i < feedbackCount; i++) {
					AudioSource feedbackAudioSource = feedbackAudioSources[i];
					feedbackAudioSource.tag = "SoundEffect";
					if (! isSoundEffectOn) 
					{
						feedbackAudioSource.mute = true;
					}
				}
			}

		}
	}



	// Use this for initialization
	void Start () {

		GameObject _goNguiCamera = GameObject.FindGameObjectWithTag("NGUICamera");

		UICamera.EventType _eventType = _goNguiCamera.GetComponent<UICamera>().eventType;

		// In NGUI 3D event modes the panel is moved to a fixed z value from GameSetup.
		if ( _eventType == UICamera.EventType.UI_3D || _eventType == UICamera.EventType.World_3D )
		{
			// move the z position backward because NGUI camera in 3D UI mode is 1920*1080
			Vector3 _transformPosition = transform.position;
			_transformPosition.z = GameSetup.Z_POSITION_OF_PANEL_FEEDBACK;
			transform.position = _transformPosition;
		}



		blockerObject.SetActive(false);
	}

	#region === Public Functions ===
	public void ShowCorrectFeedbackOfDifficultyOne ()
	{
		PlayFeedbackAnimation( correctFeedbacksOfDifficultyOne );
	}

	public void ShowCorrectFeedbackOfDifficultyTwo ()
	{
		PlayFeedbackAnimation( correctFeedbacksOfDifficultyTwo );
	}

	public void ShowCorrectFeedbackOfDifficultyThree ()
	{
		PlayFeedbackAnimation( correctFeedbacksOfDifficultyThree );
	}

	public void ShowCorrectFeedbackOfDifficultyFour ()
	{
		PlayFeedbackAnimation( correctFeedbacksOfDifficultyFour );
	}

	public void ShowCorrectFeedbackOfDifficultyFive ()
	{
		PlayFeedbackAnimation( correctFeedbacksOfDifficultyFive );
	}

	public void ShowWrongFeedback ()
	{
		PlayFeedbackAnimation( wrongFeedbacks );
	}

	private void PlayFeedbackAnimation ( Animator[] feedbackAnimators )
	{
		isPlayingAnimation = true;

		blockerObject.SetActive(true);

		int _randomFeedbackIndex = 0;

		// With several animators this redraws up to 10 times to avoid the previous index; with 2
		// animators and last index 1 it usually gets 0, but may keep 1 after ten unlucky draws. A
		// single animator always uses index 0, and an empty array throws at the lookup below.
		if ( feedbackAnimators.Length > 1 )
		{
			int _retryCount = 0;
			do
			{
				_randomFeedbackIndex = Random.Range(0, feedbackAnimators.Length);
				_retryCount++;
			}
			while ( _randomFeedbackIndex == lastFeedbackIndex && _retryCount < 10 );
		}


		Animator randomAnimator = feedbackAnimators[_randomFeedbackIndex];

		randomAnimator.gameObject.SetActive(true);
		randomAnimator.Play(APPEAR_STATE_NAME);

		StartCoroutine( RunHidingFeedbackAfterFinish ( randomAnimator ) );

		lastFeedbackIndex = _randomFeedbackIndex;
	}

	private IEnumerator RunHidingFeedbackAfterFinish ( Animator currentAnimator )
	{
		// Short wait so the state info read next reflects the Appear state started by Play.
		yield return new WaitForSeconds( 0.1f );
		yield return new WaitForSeconds( currentAnimator.GetCurrentAnimatorStateInfo(0).length );

		currentAnimator.gameObject.SetActive(false);

		blockerObject.SetActive(false);

		isPlayingAnimation = false;
	}

	public bool GetIsPlayingAnimation ()
	{
		return isPlayingAnimation;
	}

	public void HideThisGameObject ()
	{
		this.gameObject.SetActive(false);
	}
	#endregion === EndOf Public Functions ===

}
