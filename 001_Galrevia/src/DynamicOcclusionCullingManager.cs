/*
 * Hub that, in Start, optionally merges child DynamicOcclusionCulling components into its list and
 * subscribes each one's onCameraSetup, onStart and onUpdate to three delegates. It fires setup
 * with mainCamera and start once, then runs a coroutine that fires the update delegate every
 * FramePerUpdate frames.
 */
using System;
using UnityEngine;
using Galrevia.SystemActionExtensions;
using System.Linq;
using System.Collections.Generic;

public class DynamicOcclusionCullingManager : MonoBehaviour
{
	private static DynamicOcclusionCullingManager _instance;
	public static DynamicOcclusionCullingManager Instance {
		get {
			if(_instance == null)
			{
				// Searches the scene on first access and caches the result.
				_instance = FindObjectOfType<DynamicOcclusionCullingManager> ();
			}
			return _instance;
		}
	}

	public Action<Camera> onCameraSetupCallBack;
	public Action onStartCallBack;
	public Action onUpdateCallBack;

	public Camera mainCamera;

	public float FramePerUpdate = 1f;
	public bool AutoFindChildWithDynamicOcclusionCulling;
	public List<DynamicOcclusionCulling> dynamicOcclusionCullingList;

	void OnEnable()
	{
		// The loop also starts here, before Start has subscribed anything, so Start stops and
		// restarts it to leave a single loop running.
		StartCoroutine ("RunUpdate");
	}

	void OnDisable()
	{
		StopCoroutine ("RunUpdate");
	}

	void Start ()
	{
		if (mainCamera == null) {
			Debug.LogError ("[Dynamic Occlusion Culling Manager]: Camera not found!");
			return;
		}

		if (AutoFindChildWithDynamicOcclusionCulling) {
			var downCulls = transform.GetComponentsInChildren<DynamicOcclusionCulling> (true);

			if (downCulls.Length > 0) {
				var temp = dynamicOcclusionCullingList;
				temp.AddRange (downCulls);
				temp.RemoveAll (x => x == null);
				// temp is the same list object, so found children are appended to the serialized
				// entries, nulls are dropped, and Distinct removes components listed both ways.
				dynamicOcclusionCullingList = temp.Distinct ().ToList ();
			}
		}

		for (int i = 0; i < dynamicOcclusionCullingList.Count; i++) 
		{
			onCameraSetupCallBack += dynamicOcclusionCullingList [i].onCameraSetup;
			onStartCallBack += dynamicOcclusionCullingList [i].onStart;
			onUpdateCallBack += dynamicOcclusionCullingList [i].onUpdate;
		}

		onCameraSetupCallBack.Execute (mainCamera);
		onStartCallBack.Execute ();

		StopCoroutine ("RunUpdate");
		StartCoroutine ("RunUpdate");
	}

	System.Collections.IEnumerator RunUpdate()
	{
		while (true) {
			onUpdateCallBack.Execute ();

			if (FramePerUpdate <= 0) {
				FramePerUpdate = 1;
			}

			// A fractional count rounds up: 2.5 waits at i = 0, 1 and 2, which is three frames
			// between updates.
			for (int i = 0; i < FramePerUpdate; i++) {
				yield return null;
			}
		}
	}
}
