/*
 * Moves and animates a worker character through the scene. Start caches the local positions of the
 * marker objects, so the public walking methods rely on it having run first. Each public action
 * starts a coroutine that plays a walk clip and tweens the worker parent to a target over a fixed
 * time, then waits before switching clip or starting the next tween. Slot numbers 1 to 3 choose
 * among three fixing markers and three test-walking markers; any other number only logs a message.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class P09_WorkerScript_249_AL : MonoBehaviour
{
	public GameObject workerObjectParent;

	public GameObject animatedWorkerParent;

	public Animator animatedWorkerAnimator;

	public GameObject initialLeftScreenPoint;

	public GameObject initialRightScreenPoint;

	public GameObject targetFixingSlot1Point;

	public GameObject targetFixingSlot2Point;

	public GameObject targetFixingSlot3Point;

	public GameObject testWalkingSlot1Point;

	public GameObject testWalkingSlot2Point;

	public GameObject testWalkingSlot3Point;

	private Vector3 initialLeftScreenPosition;

	private Vector3 initialRightScreenPosition;

	private Vector3 targetFixingSlot1Position;

	private Vector3 targetFixingSlot2Position;

	private Vector3 targetFixingSlot3Position;

	private Vector3 testWalkingSlot1Position;

	private Vector3 testWalkingSlot2Position;

	private Vector3 testWalkingSlot3Position;

	// Use this for initialization
	void Start()
	{
		// These are value copies taken once, so moving a marker after Start does not change where
		// the worker walks.
		initialLeftScreenPosition = initialLeftScreenPoint.transform.localPosition;
		initialRightScreenPosition = initialRightScreenPoint.transform.localPosition;

		targetFixingSlot1Position = targetFixingSlot1Point.transform.localPosition;
		targetFixingSlot2Position = targetFixingSlot2Point.transform.localPosition;
		targetFixingSlot3Position = targetFixingSlot3Point.transform.localPosition;

		testWalkingSlot1Position = testWalkingSlot1Point.transform.localPosition;
		testWalkingSlot2Position = testWalkingSlot2Point.transform.localPosition;
		testWalkingSlot3Position = testWalkingSlot3Point.transform.localPosition;
	}

	// Update is called once per frame
	void Update()
	{

	}

	public void ResetWorkerOutLeftScreen()
	{
		OffAllStateWorker();
	}

	public void WalkInLeftScreen()
	{
		StartCoroutine(StartWalkingInLeftScreenAnimation());
	}

	public void WalkOutRightScreen()
	{
	}

	public void WalkAndFixSlot(int in_slotID)
	{
		// Slot 2, for example, sends the worker to targetFixingSlot2Position, and the walk ends in
		// the fixing clip.
		switch(in_slotID)
		{
			case 1:
				StartCoroutine(StartWalkAndFixingAnimation(targetFixingSlot1Position));
				break;

			case 2:
				StartCoroutine(StartWalkAndFixingAnimation(targetFixingSlot2Position));
				break;

			case 3:
				StartCoroutine(StartWalkAndFixingAnimation(targetFixingSlot3Position));
				break;

			default:
				Debug.Log("error in worker walk and fix slot");
				break;
		}
	}

	public void TestWalkingSuccess()
	{
		StartCoroutine(StartTestWalkingSuccessAnimation());
	}

	public void TestWalkingFail(int in_slotID, GameObject in_droppedSlot)
	{
		switch(in_slotID)
		{
			case 1:
				StartCoroutine(StartTestWalkingFailAnimation(testWalkingSlot1Position, in_droppedSlot));
				break;

			case 2:
				StartCoroutine(StartTestWalkingFailAnimation(testWalkingSlot2Position, in_droppedSlot));
				break;

			case 3:
				StartCoroutine(StartTestWalkingFailAnimation(testWalkingSlot3Position, in_droppedSlot));
				break;

			default:
				Debug.Log("error in worker walk and fix slot");
				break;
		}
	}

	public void OffAllStateWorker()
	{

	}

	IEnumerator StartWalkingInLeftScreenAnimation()
	{
		// The worker starts at x -1500 at the entry marker's height and tweens in over one second;
		// the one-second wait matches that tween before the idle clip starts.
		animatedWorkerParent.transform.localPosition = new Vector3(-1500, initialLeftScreenPosition.y, 0);
		animatedWorkerParent.SetActive(true);
		// Layer -1 with normalized time 0 restarts the clip from its beginning even if it is
		// already playing.
		animatedWorkerAnimator.Play("WorkerMathlingWalk", -1, 0);
		TweenPosition.Begin(animatedWorkerParent, 1, initialLeftScreenPosition);

		yield return new WaitForSeconds(1);

		animatedWorkerAnimator.Play("WorkerMathlingIdle1", -1, 0);
	}

	IEnumerator StartWalkingOutRightScreenAnimation()
	{
		animatedWorkerParent.transform.localPosition = initialRightScreenPosition;
		animatedWorkerAnimator.Play("WorkerMathlingWalk", -1, 0);
		TweenPosition.Begin(animatedWorkerParent, 1, new Vector3(1500, initialRightScreenPosition.y, 0));

		yield return new WaitForSeconds(1);
	}

	IEnumerator StartWalkAndFixingAnimation(Vector3 in_fixingSlotPosition)
	{
		animatedWorkerAnimator.Play("WorkerMathlingWalk", -1, 0);
		TweenPosition.Begin(animatedWorkerParent, 1, in_fixingSlotPosition);

		yield return new WaitForSeconds(1);

		animatedWorkerAnimator.Play("WorkerMathlingFix", -1, 0);
	}

	IEnumerator StartTestWalkingSuccessAnimation()
	{
		animatedWorkerAnimator.Play("WorkerMathlingWalk", -1, 0);
		TweenPosition.Begin(animatedWorkerParent, 1, initialRightScreenPosition);

		// Waiting 1.1 seconds lets the one-second tween finish before the position is snapped and
		// a second tween carries the worker to x 1500.
		yield return new WaitForSeconds(1.1f);

		animatedWorkerParent.transform.localPosition = initialRightScreenPosition;
		TweenPosition.Begin(animatedWorkerParent, 1, new Vector3(1500, initialRightScreenPosition.y, 0));
	}

	IEnumerator StartTestWalkingFailAnimation(Vector3 in_slotPosition, GameObject in_droppedSlot)
	{
		animatedWorkerAnimator.Play("WorkerMathlingWalk", -1, 0);
		// The half-second walk is followed by a 0.7-second wait, so the worker stands on the slot
		// briefly before the fall begins.
		TweenPosition.Begin(animatedWorkerParent, 0.5f, in_slotPosition);

		yield return new WaitForSeconds(0.7f);

		// The dropped slot sinks to y -1300 over two seconds while keeping its x. Enabling its
		// TweenRotation makes it spin as it falls, so that object must carry the component.
		TweenPosition.Begin(in_droppedSlot, 2, new Vector3(in_droppedSlot.transform.localPosition.x, -1300, 0));
		in_droppedSlot.GetComponent<TweenRotation>().enabled = true;
		// Snapping to the slot position clears any offset left by the walk tween before the fall
		// clip plays.
		animatedWorkerParent.transform.localPosition = in_slotPosition;
		animatedWorkerAnimator.Play("WorkerMathlingFall", -1, 0);

		yield return new WaitForSeconds(0.1f);

		// After 0.1 seconds the worker itself drops to y -1300 over two seconds, starting from its
		// current x.
		TweenPosition.Begin(animatedWorkerParent, 2f, new Vector3(animatedWorkerParent.transform.localPosition.x, -1300, 0));
	}
}
