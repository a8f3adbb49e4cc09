/*
 * Drives one customer figure (a child or a parent) in the cake game. Start records where the
 * figure should stand, taken from an on-screen marker, and a start spot 1000 units to the left of
 * it. Reset puts the figure back at that start spot. The walk-in coroutine tweens it onto the
 * marker. The happy and angry calls swap the visible pose and play a sound. Only one pose root is
 * meant to be active at a time, so each step turns roots on and off in a set order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class P26_CustomerScript_194 : MonoBehaviour {

	public GameObject mainParent;
	public GameObject idleStateRoot;
	public GameObject happyStateRoot;
	public GameObject angryStateRoot;
	public GameObject walkInStateRoot;

	public GameObject inGameChildPoint;
	public GameObject inGameParentPoint;

	public bool isChild;
	public bool isParent;

	/// <summary>
	/// The initial positions are only set when the matching flag is true, otherwise they stay at
	/// the zero vector. Example: marker at (300, -50) gives a start of (-700, -50, 0).
	/// </summary>
	private Vector3 initialChildPosition;
	private Vector3 initialParentPosition;
	private Vector3 inGameChildPosition;
	private Vector3 inGameParentPosition;

	private Animator happyAnimator;
	private Animator angryAnimator;

	public AudioClip angrySound;
	public AudioClip happySound;
	public AudioSource sfxAudioSource;

	// Use this for initialization
	void Start () {
		if (isChild) {
			inGameChildPosition = inGameChildPoint.transform.localPosition;
			initialChildPosition = new Vector3 (inGameChildPosition.x - 1000, inGameChildPosition.y, 0);
		}

		if (isParent) {
			inGameParentPosition = inGameParentPoint.transform.localPosition;
			initialParentPosition = new Vector3 (inGameParentPosition.x - 1000, inGameParentPosition.y, 0);
		}

		happyAnimator = happyStateRoot.GetComponent<Animator> ();
		angryAnimator = angryStateRoot.GetComponent<Animator> ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void ResetChild()
	{
		mainParent.transform.localPosition = initialChildPosition;
		// The animator is enabled just long enough to jump to frame 0 of the clip and then
		// disabled, which leaves the pose frozen at the start until a Start…Angry call enables it
		// again.
		angryAnimator.enabled = true;
		angryAnimator.Play ("ChildAngry_194",-1,0);
		angryAnimator.enabled = false;
		OffAllStates ();
	}

	public void ResetParent()
	{
		mainParent.transform.localPosition = initialParentPosition;
		happyAnimator.enabled = true;
		happyAnimator.Play ("ParentHappy_194",-1,0);
		happyAnimator.enabled = false;
		angryAnimator.enabled = true;
		angryAnimator.Play ("ParentAngry_194",-1,0);
		angryAnimator.enabled = false;
		OffAllStates ();
	}

	public void OffAllStates()
	{
		idleStateRoot.SetActive (false);
		happyStateRoot.SetActive (false);
		angryStateRoot.SetActive (false);
		walkInStateRoot.SetActive (false);
	}

	public void StartChildWalkIn()
	{
		StartCoroutine (PlayChildWalkInAnimation());
	}

	public void StartParentWalkIn()
	{
		StartCoroutine (PlayParentWalkInAnimation());
	}

	private IEnumerator PlayChildWalkInAnimation()
	{
		walkInStateRoot.SetActive (true);
		TweenPosition.Begin (mainParent,2f,inGameChildPosition);
		// Waits the same 2 seconds as the tween, so the idle pose appears once the figure has
		// arrived.
		yield return new WaitForSeconds (2f);
		idleStateRoot.SetActive (true);
		// Idle is switched on one short frame before walk-in is switched off, so the figure is
		// never left with no visible pose.
		yield return new WaitForSeconds (0.02f);
		walkInStateRoot.SetActive (false);
	}

	private IEnumerator PlayParentWalkInAnimation()
	{
		walkInStateRoot.SetActive (true);
		TweenPosition.Begin (mainParent,2f,inGameParentPosition);
		yield return new WaitForSeconds (2f);
		idleStateRoot.SetActive (true);
		yield return new WaitForSeconds (0.02f);
		walkInStateRoot.SetActive (false);
	}

	public void StartChildHappy()
	{
		happyStateRoot.SetActive (true);
		idleStateRoot.SetActive (false);
		sfxAudioSource.PlayOneShot (happySound);
	}

	public void StartParentHappy()
	{
		happyStateRoot.SetActive (true);
		idleStateRoot.SetActive (false);
		happyAnimator.enabled = true;
		sfxAudioSource.PlayOneShot (happySound);
	}

	public void StartChildAngry()
	{
		angryStateRoot.SetActive (true);
		idleStateRoot.SetActive (false);
		angryAnimator.enabled = true;
		sfxAudioSource.PlayOneShot (angrySound);
	}

	public void StartParentAngry()
	{
		angryStateRoot.SetActive (true);
		idleStateRoot.SetActive (false);
		angryAnimator.enabled = true;
		sfxAudioSource.PlayOneShot (angrySound);
	}
}
