/*
 * At Start, deactivates this object if its platform flag is set: Android checks turnOffOnAndroid,
 * while iPhone players and the macOS editor both check turnOffOniOS.
 */
using UnityEngine;

public class TurnOnOffBaseOnPlatform : MonoBehaviour {

	public bool turnOffOnAndroid;
	public bool turnOffOniOS;
	// Use this for initialization
	void Start () {
		// Any other platform leaves the object active.
		if (Application.platform == RuntimePlatform.Android)
		{
			print("Android");
			if(turnOffOnAndroid)
			{
				gameObject.SetActive(false);
			}
		}else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			print("IPHONE");
			if(turnOffOniOS)
			{
				gameObject.SetActive(false);
			}
		}
		else if(Application.platform == RuntimePlatform.OSXEditor)
		{
			print("IPHONE");
			if(turnOffOniOS)
			{
				gameObject.SetActive(false);
			}
		}
	}

	// Update is called once per frame
	void Update () {
		
	}
}
