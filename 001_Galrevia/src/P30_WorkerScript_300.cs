/*
 * Shows one of three worker appearances by switching their GameObjects on and off, so the visible
 * state changes without any object being destroyed.
 */
using UnityEngine;

public class P30_WorkerScript_300 : MonoBehaviour
{
	public GameObject rootObject;
	public GameObject normalWorkerObject;
	public GameObject shockedWorkerObject;
	public GameObject happyWorkerObject;

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void OffAllWorkerStates()
	{
		normalWorkerObject.SetActive(false);
		shockedWorkerObject.SetActive(false);
		happyWorkerObject.SetActive(false);
	}

	public void OnNormalWorker()
	{	
		OffAllWorkerStates();
		normalWorkerObject.SetActive(true);
	}

	/// <summary>
	/// Only the normal object is hidden here, so a happy object switched on earlier stays on until
	/// OnNormalWorker or OffAllWorkerStates clears it.
	/// </summary>
	public void OnShockedWorker()
	{
		shockedWorkerObject.SetActive(true);		
		normalWorkerObject.SetActive(false);
	}

	public void OnHappyWorker()
	{
		happyWorkerObject.SetActive(true);		
		normalWorkerObject.SetActive(false);
	}
}
