/*
 * In Awake, looks up the tagged UI manager if none was assigned. It then registers this transform
 * as ObjectRecorder's PlanetHeaderLabel, which receives the upper-cased planet header.
 */
using UnityEngine;

public class PlanetHeaderLabelSelfReg : MonoBehaviour {

	public Transform uIManager;
	public ObjectRecorder orecorder;

	void Awake()
	{
		if (uIManager == null) 
		{
			uIManager = GameObject.FindGameObjectWithTag (Tagger.uImanager).transform;
		}

		orecorder = uIManager.GetComponent<ObjectRecorder> ();
		orecorder.PlanetHeaderLabel = gameObject.transform;
	}

}
