/*
 * Plays a correct or wrong feedback animation. The background scales up from zero, then the card
 * slides in from the right while straightening from a 15-degree tilt. It holds, slides out to the
 * left tilting again, the background shrinks away, and the card is hidden. setCorrect and setWrong
 * each start one coroutine; the two sequences match except for the card and the wait after the
 * background tween (0.2 s for correct, 0.3 s for wrong). Start moves the panel to a set z when the
 * NGUI camera handles 3D events.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PanelFeedbackScript : MonoBehaviour
{
	public GameObject bg;
	public GameObject correctCard;
	public GameObject wrongCard;

	public GameObject lblCorrect;
	public GameObject lblWrong;

	void Start ()
	{
		GameObject nguiCameraObject = GameObject.FindGameObjectWithTag("NGUICamera");
		UICamera.EventType eventType = nguiCameraObject.GetComponent<UICamera>().eventType;

        if (eventType == UICamera.EventType.UI_3D || eventType == UICamera.EventType.World_3D)
        {
            Vector3 thisTransformPosition = transform.position;
            thisTransformPosition.z = GameSetup.Z_POSITION_OF_PANEL_FEEDBACK;

            transform.position = thisTransformPosition;
        }
	}

	public void setCorrect(){
		StartCoroutine (correctAnim());
	}

	IEnumerator correctAnim(){
		Debug.Log ("correct animation");

		correctCard.SetActive (true);
		bg.transform.localPosition = Vector3.zero;
		bg.transform.localScale = Vector3.zero;
		correctCard.transform.localRotation = Quaternion.Euler (0, 0, 15);
		// The card starts 2000 units to the right with its own y and z kept, and the background
		// starts at zero scale at the panel origin.
		correctCard.transform.localPosition = new Vector3 (2000, correctCard.transform.localPosition.y, correctCard.transform.localPosition.z);

		TweenScale.Begin (bg, 0.2f, Vector3.one);
		// The waits use scaled time, so with Time.timeScale at 0 the sequence stalls; in total the
		// correct sequence takes 0.2 + 1 + 0.5 + 0.1 = 1.8 s.
		yield return new WaitForSeconds (0.2f);

		UITweener tw = TweenPosition.Begin (correctCard, 0.5f, new Vector3 (0, correctCard.transform.localPosition.y, correctCard.transform.localPosition.z));
		tw.method = UITweener.Method.BounceIn;
		TweenRotation.Begin (correctCard, 0.5f, Quaternion.Euler (0, 0, 0));
		// This covers the 0.5 s slide-in plus a 0.5 s hold before the card leaves.
		yield return new WaitForSeconds (1f);

		TweenPosition.Begin (correctCard, 0.5f, new Vector3 (-2000, correctCard.transform.localPosition.y, correctCard.transform.localPosition.z));
		TweenRotation.Begin (correctCard, 0.5f, Quaternion.Euler (0, 0, 15));
		yield return new WaitForSeconds (0.5f);

		TweenScale.Begin (bg, 0.1f, Vector3.zero);
		yield return new WaitForSeconds (0.1f);

		// Only the card is deactivated; the background is left at zero scale until the next
		// animation.
		correctCard.SetActive (false);
	}

	public void setWrong(){
		StartCoroutine (wrongAnim());
	}

	IEnumerator wrongAnim(){
		Debug.Log ("false animation");

		wrongCard.SetActive (true);
		bg.transform.localPosition = Vector3.zero;
		bg.transform.localScale = Vector3.zero;
		wrongCard.transform.localRotation = Quaternion.Euler (0, 0, 15);
		wrongCard.transform.localPosition = new Vector3 (2000, wrongCard.transform.localPosition.y, wrongCard.transform.localPosition.z);

		TweenScale.Begin (bg, 0.2f, Vector3.one);
		// The wrong sequence waits 0.3 s here, after a 0.2 s tween, so its total is 1.9 s.
		yield return new WaitForSeconds (0.3f);

		UITweener tw = TweenPosition.Begin (wrongCard, 0.5f, new Vector3 (0, wrongCard.transform.localPosition.y, wrongCard.transform.localPosition.z));
		tw.method = UITweener.Method.BounceIn;
		TweenRotation.Begin (wrongCard, 0.5f, Quaternion.Euler (0, 0, 0));
		yield return new WaitForSeconds (1f);

		TweenPosition.Begin (wrongCard, 0.5f, new Vector3 (-2000, wrongCard.transform.localPosition.y, wrongCard.transform.localPosition.z));
		TweenRotation.Begin (wrongCard, 0.5f, Quaternion.Euler (0, 0, 15));
		yield return new WaitForSeconds (0.5f);

		TweenScale.Begin (bg, 0.1f, Vector3.zero);
		yield return new WaitForSeconds (0.1f);

		wrongCard.SetActive (false);
	}
}
