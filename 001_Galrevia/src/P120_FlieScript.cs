/*
 * Drives one fly sprite. While allowed to fly, it moves in world space toward target at a random
 * speed and its eye jitters. Touching a collider named dieFence plays a sound, stops flight, swaps
 * wings for a ring, and floats the fly up while fading it out. reset restores the fly and tweens
 * it back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class P120_FlieScript : MonoBehaviour
{
	public Transform target;
	public float speed;
	public bool isPermissionToFly = false;
	public bool isReleased = false;
	public GameObject heavenRing, wingsAlive, eyeObj;
	public UISprite eye;
	public AudioClip s_die;


	public UITweener[] tweenWingFly;

	private Vector3 oriPos;
	// Use this for initialization
	void Start ()
	{
		foreach (UITweener t in tweenWingFly)
		{
			// Each wing tween gets its own period between 0.05 and 0.15 seconds, so flap rates
			// differ.
			t.duration = Random.Range (0.05f, 0.15f); 
		}
		// World units per second, between 0.3 and 1.
		speed = Random.Range (0.3f, 1f);	
	}

	void OnEnable()
	{
		// Recorded on each enable, so reset returns the fly to its spot at its latest activation.
		oriPos = this.gameObject.transform.localPosition;
	}
	// Update is called once per frame
	void Update ()
	{
		if (isPermissionToFly) {
			transform.position = Vector3.MoveTowards (transform.position, target.position, speed * Time.deltaTime);
		}
	}

	void OnPress (bool isPressing)
	{
		if (isPressing) {
			eye.spriteName = "Eye2@sprite";
		} else {
			eye.spriteName = "Eye1@sprite";
		}
	}



	/// <summary>
	/// Reschedules itself every 0.25 to 0.75 seconds while flight is allowed, and the chain ends
	/// once isPermissionToFly is false; each setPermissionToFly call starts another chain.
	/// </summary>
	IEnumerator eyeAnim ()
	{
		if (isPermissionToFly) {
			TweenPosition.Begin (eyeObj, Random.Range (0.15f, 0.35f), new Vector3 (Random.Range (-8f, 8f), Random.Range (-8f, 8f), 0));
			yield return new WaitForSeconds (Random.Range (0.25f, 0.75f));
			StartCoroutine (eyeAnim ());
		}
		yield return new WaitForSeconds (0.1f);
	}

	public void setPermissionToFly (bool permission)
	{
		isPermissionToFly = permission;
		StartCoroutine (eyeAnim ());
	}

	public void reset ()
	{
		UITweener tweener = TweenPosition.Begin (this.gameObject, 0.25f, oriPos);
		tweener.method = UITweener.Method.BounceOut;
		isPermissionToFly = false;
		wingsAlive.SetActive (true);
		heavenRing.SetActive (false);
		eye.spriteName = "Eye1@sprite";
		TweenAlpha.Begin (this.gameObject, 0.5f, 1, 0);
	}

	void OnTriggerEnter2D (Collider2D other)
	{
		if (other.gameObject.name == "dieFence") {
			Debug.Log ("HitFence");
			GetComponent<AudioSource> ().PlayOneShot (s_die);
			isPermissionToFly = false;
			wingsAlive.SetActive (false);
			heavenRing.SetActive (true);
			eye.spriteName = "Eye2@sprite";
			TweenPosition.Begin (this.gameObject, 1f, new Vector3 (this.transform.localPosition.x, this.transform.localPosition.y + 30f, this.transform.localPosition.z));
			TweenAlpha.Begin (this.gameObject, 1f, 0, 0);
		}
	}
}
