/*
 * Moves the fly's UI panel toward a target each physics step while isReadyToFly is true. Touching
 * a trigger named DeathFence stops it, plays a sound, shows the dead face and fades it out. Reset
 * restores the living look.
 */
using UnityEngine;

public class P120_Fly : MonoBehaviour {

	[HideInInspector]
	public Transform target;
	public bool isReadyToFly;
	public float speed;
	public UIPanel layer;

	public GameObject wings;
	public GameObject eye;
	public GameObject deadEye;
	public GameObject mouth;
	public AudioClip s_die;

	// Use this for initialization
	void Start () {
		Reset ();
	}

	void FixedUpdate () {
		if (isReadyToFly){
			// MoveTowards never overshoots the target. Inside FixedUpdate, Time.deltaTime gives
			// the fixed step.
			layer.transform.position = Vector3.MoveTowards (layer.transform.position, target.position, speed * Time.deltaTime);
		}
	}

	void OnTriggerEnter2D(Collider2D other){
		// The fence is recognised only by its object name.
		if (other.gameObject.name == "DeathFence"){
			Debug.Log ("HitFence");
			GetComponent<AudioSource>().PlayOneShot(s_die);
			isReadyToFly = false;
			wings.SetActive (false);
			deadEye.SetActive (true);
			eye.SetActive (false);
			// A y scale of -1 flips the mouth upside down.
			mouth.transform.localScale = new Vector3 (1, -1f, 1f);
			TweenAlpha.Begin (gameObject, 1f, 0f, 0f);
		}
	}

	public void Reset(){
		isReadyToFly = false;
		layer.depth = 11;
		wings.SetActive (true);
		deadEye.SetActive (false);
		eye.SetActive (true);
		mouth.transform.localScale = new Vector3 (1f, 1f, 1f);
		TweenAlpha.Begin (gameObject, 0f, 1f, 0f);
	}

}
