/*
 * Loading spinner, hidden on Awake. CallToShowTurningIndicator shows it after
 * turningIndicatorDelay seconds, and it then rotates negatively about z until
 * turningIndicatorMaxAngle is reached. At that point it hides and schedules itself again, so it
 * keeps reappearing until HideTurningIndicator() is called.
 */
using UnityEngine;
using System.Collections;

public class TurningIndicator : MonoBehaviour {
	private GameObject 		thisGameObject;
	private Transform 		thisTransform;
	
	[SerializeField]
	private float			turningIndicatorSpeed 			                = 360.0f;
	[SerializeField]
	private float			turningIndicatorMaxAngle 		                = 360.0f;
	[SerializeField]
	private float			turningIndicatorDelay 			                = 1.0f;
	
	#region Unity Function(s)
	void 	Awake () {
		thisGameObject 	= gameObject;
		thisTransform 	= transform;
		
		thisGameObject.SetActive (false);
	}
	#endregion
	
	public void CallToShowTurningIndicator () {
		HideTurningIndicator ();
		
		Invoke ("ShowTurningIndicator", turningIndicatorDelay);
	}
	
	// show loading type
	public void ShowTurningIndicator ()
	{
		// show loading type
		thisGameObject.SetActive (true);
		// The object is activated before the coroutine starts, and the rotation resets so each run
		// begins at zero.
		thisTransform.localEulerAngles = Vector3.zero;
		
		// start animation
		StopCoroutine ("RunTurningIndicatorAnimation");
		StartCoroutine ("RunTurningIndicatorAnimation");
	}

	#region Coroutine(s)
	private IEnumerator RunTurningIndicatorAnimation ()
	{
		float _angle = 0.0f;
		
		// With a speed of 360 and a max angle of 360, this makes one full turn in about one
		// second.
		while (_angle > -turningIndicatorMaxAngle) {
			_angle -= turningIndicatorSpeed * Time.deltaTime;
			thisTransform.localEulerAngles = new Vector3 (0, 0, _angle);
			
			yield return null;
		}
		
		// Passing true restarts the whole cycle, including the delay before it shows again.
		HideTurningIndicator (true);
	}
	#endregion
	
	public void HideTurningIndicator () {
		HideTurningIndicator (false);
	}
	
	public void HideTurningIndicator (bool needToRepeat)
	{
		// Also cancels a pending delayed show, so hiding during the delay keeps the spinner
		// hidden.
		CancelInvoke ("ShowTurningIndicator");
		StopCoroutine ("RunTurningIndicatorAnimation");
		
		// reset
		thisGameObject.SetActive (false);
		
		if (needToRepeat) {
			CallToShowTurningIndicator ();
		}
	}
}
