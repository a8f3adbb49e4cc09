/*
 * Plays a worker character's animations by switching among five pose objects and tweening their
 * local positions. OffAllStateWorker hides every pose before the next one is shown. Start caches
 * marker positions and the ready pose's leg rotation tweens. Each public method starts a
 * coroutine: walking in from the left, walking to a slot and fixing it, a successful test walk
 * that exits right, or a failed test walk in which the dropped slot and the worker fall.
 * Off-screen spots are x = ±1100 and y = -1300 in local space.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class P09_WorkerScript : MonoBehaviour {

	//UI
	public GameObject workerObjectParent;
	public GameObject readyWorkerObject;
	public GameObject fixingWorkerObject;
	public GameObject testingWorkerObject;
	public GameObject successWorkerObject;
	public GameObject failWorkerObject;

	//child of workers
	public GameObject readyWorkerLeftLeg;
	public GameObject readyWorkerRightLeg;
	public GameObject fixingWorkerHammerHand;
	public GameObject testingWorkerLeftLeg;
	public GameObject testingWorkerRightLeg;

	//positions point
	public GameObject initialLeftScreenPoint;
	public GameObject initialRightScreenPoint;
	public GameObject targetFixingSlot1Point;
	public GameObject targetFixingSlot2Point;
	public GameObject targetFixingSlot3Point;
	public GameObject testWalkingSlot1Point;
	public GameObject testWalkingSlot2Point;
	public GameObject testWalkingSlot3Point;

	//position vector
	Vector3 initialLeftScreenPosition;
	Vector3 initialRightScreenPosition;
	Vector3 targetFixingSlot1Position;
	Vector3 targetFixingSlot2Position;
	Vector3 targetFixingSlot3Position;
	Vector3 testWalkingSlot1Position;
	Vector3 testWalkingSlot2Position;
	Vector3 testWalkingSlot3Position;

	//Animation Component
	TweenRotation readyWorkerLeftLegTweenRotationClass;
	TweenRotation readyWorkerRightLegTweenRotationClass;
	Quaternion zeroRotation;


	// Use this for initialization
	void Start () {
		initialLeftScreenPosition = initialLeftScreenPoint.transform.localPosition;
		initialRightScreenPosition = initialRightScreenPoint.transform.localPosition;
		targetFixingSlot1Position = targetFixingSlot1Point.transform.localPosition;
		targetFixingSlot2Position = targetFixingSlot2Point.transform.localPosition;
		targetFixingSlot3Position = targetFixingSlot3Point.transform.localPosition;
		testWalkingSlot1Position = testWalkingSlot1Point.transform.localPosition;
		testWalkingSlot2Position = testWalkingSlot2Point.transform.localPosition;
		testWalkingSlot3Position = testWalkingSlot3Point.transform.localPosition;

		readyWorkerLeftLegTweenRotationClass = readyWorkerLeftLeg.GetComponent<TweenRotation>();
		readyWorkerRightLegTweenRotationClass = readyWorkerRightLeg.GetComponent<TweenRotation>();
		zeroRotation = Quaternion.Euler(0,0,0);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	//out of screen done before
	public void ResetWorkerOutLeftScreen(){
		// This only hides the poses. StartWalkingInLeftScreenAnimation places the worker off
		// screen again itself.
		OffAllStateWorker();
	}

	//check already done in gamemanager to ensure animation walking not called twice
	public void WalkInLeftScreen(){
		// Each call starts a separate coroutine, and nothing here stops one that is already
		// running.
		StartCoroutine(StartWalkingInLeftScreenAnimation());
	}

	public void WalkOutRightScreen(){
	}

	//worker walk and quickly fix slot
	public void WalkAndFixSlot(int in_slotID){
		// Slot IDs 1 to 3 select a fixing position. Any other ID only logs and starts nothing.
		switch(in_slotID){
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

	//when slot is correct
	public void TestWalkingSuccess(){
		StartCoroutine(StartTestWalkingSuccessAnimation());
	}

	//when slot is incorrect
	public void TestWalkingFail(int in_slotID, GameObject in_droppedSlot){
		// Slot IDs 1 to 3 select where the test walk stops. Any other ID logs and starts nothing.
		switch(in_slotID){
			case 1:
				StartCoroutine(StartTestWalkingFailAnimation(testWalkingSlot1Position, in_droppedSlot));
			break;
			case 2:
				StartCoroutine(StartTestWalkingFailAnimation(testWalkingSlot2Position,  in_droppedSlot));
			break;
			case 3:
				StartCoroutine(StartTestWalkingFailAnimation(testWalkingSlot3Position,  in_droppedSlot));
			break;
			default:
				Debug.Log("error in worker walk and fix slot");
			break;
		}
	}

	public void OffAllStateWorker(){
		readyWorkerObject.SetActive(false);
		fixingWorkerObject.SetActive(false);
		testingWorkerObject.SetActive(false);
		successWorkerObject.SetActive(false);
		failWorkerObject.SetActive(false);
	}

	IEnumerator StartWalkingInLeftScreenAnimation(){
		OffAllStateWorker();
		// The worker starts off screen at x -1100, at the height of the left marker. The 1 s wait
		// matches the 1 s tween, so the legs stop swinging and are reset to upright as it arrives.
		readyWorkerObject.transform.localPosition = new Vector3(-1100, initialLeftScreenPosition.y, 0);
		readyWorkerObject.SetActive(true);
		readyWorkerLeftLegTweenRotationClass.enabled = true;
		readyWorkerRightLegTweenRotationClass.enabled = true;
		TweenPosition.Begin(readyWorkerObject, 1f, initialLeftScreenPosition);
		yield return new WaitForSeconds(1f);
		readyWorkerLeftLegTweenRotationClass.enabled = false;
		readyWorkerRightLegTweenRotationClass.enabled = false;
		readyWorkerLeftLeg.transform.localRotation = zeroRotation;
		readyWorkerRightLeg.transform.localRotation = zeroRotation;
	}

	IEnumerator StartWalkingOutRightScreenAnimation(){
		OffAllStateWorker();
		// The worker starts at the right marker and walks to x 1100 at the same height.
		testingWorkerObject.transform.localPosition = initialRightScreenPosition;
		testingWorkerObject.SetActive(true);
		TweenPosition.Begin(testingWorkerObject, 1f, new Vector3(1100, initialRightScreenPosition.y, 0));
		yield return new WaitForSeconds(1f);	
	}

	IEnumerator StartWalkAndFixingAnimation(Vector3 in_fixingSlotPosition){
		OffAllStateWorker();
		// The ready pose walks from wherever it was left, which is usually the left marker after
		// walking in. After 1 s it is swapped for the fixing pose, placed exactly at the slot.
		readyWorkerObject.SetActive(true);
		readyWorkerLeftLegTweenRotationClass.enabled = true;
		readyWorkerRightLegTweenRotationClass.enabled = true;
		TweenPosition.Begin(readyWorkerObject, 1f, in_fixingSlotPosition);
		yield return new WaitForSeconds(1f);
		OffAllStateWorker();
		fixingWorkerObject.transform.localPosition = in_fixingSlotPosition;
		fixingWorkerObject.SetActive(true);
	}

	IEnumerator StartTestWalkingSuccessAnimation(){
		OffAllStateWorker();
		// Starting from the fixing pose's position means this should follow WalkAndFixSlot. The
		// timeline is 1 s walking to the right marker, 2 s in the success pose, then a walk off to
		// x 1100 that the coroutine does not wait for.
		testingWorkerObject.transform.localPosition = fixingWorkerObject.transform.localPosition;
		testingWorkerObject.SetActive(true);
		TweenPosition.Begin(testingWorkerObject, 1f, initialRightScreenPosition);
		yield return new WaitForSeconds(1f);
		OffAllStateWorker();
		successWorkerObject.SetActive(true);
		yield return new WaitForSeconds(2f);
		OffAllStateWorker();
		testingWorkerObject.transform.localPosition = initialRightScreenPosition;
		testingWorkerObject.SetActive(true);
		TweenPosition.Begin(testingWorkerObject, 1f, new Vector3(1100, initialRightScreenPosition.y, 0));
	}

	IEnumerator StartTestWalkingFailAnimation(Vector3 in_slotPosition, GameObject in_droppedSlot){
		OffAllStateWorker();
		// This also starts from the fixing pose's position, which ties it to a prior
		// WalkAndFixSlot.
		testingWorkerObject.transform.localPosition = fixingWorkerObject.transform.localPosition;
		testingWorkerObject.SetActive(true);
		TweenPosition.Begin(testingWorkerObject, 0.5f, in_slotPosition);
		// Waiting 0.7 s after a 0.5 s tween leaves 0.2 s of slack, so the worker has stopped at
		// the slot before the fall starts.
		yield return new WaitForSeconds(0.7f);

		//animate droppedSlot
		TweenPosition.Begin(in_droppedSlot, 2.5f, new Vector3(in_droppedSlot.transform.localPosition.x, -1300f, 0f));
		in_droppedSlot.GetComponent<TweenRotation>().enabled = true;

		OffAllStateWorker();
		// The testing pose is now hidden, but its position still marks where the walk ended, so
		// the fail pose appears there.
		failWorkerObject.transform.localPosition = testingWorkerObject.transform.localPosition;
		failWorkerObject.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		// After a 0.5 s pause the fail pose falls straight down to y -1300. It keeps the same x
		// because it was placed at the testing pose's position.
		TweenPosition.Begin(failWorkerObject, 2.5f, new Vector3(testingWorkerObject.transform.localPosition.x, -1300, 0));
	}
}
