/*
 * Handles a dragged piece dropped near its target. On release within 80 local units it plays a
 * zap, hides itself, snaps and reparents under the target, and reports its object name to
 * GameManagerP120.submitAnswer. Otherwise it bounces back to the position recorded in Start.
 */
using UnityEngine;

public class P120SlotScript : MonoBehaviour
{

	public GameObject target;
	public GameObject parent;

	private GameManagerP120 gm;
	private Vector3 oriPos;
	public AudioClip s_Zap;
	public AudioClip s_onPress;
	public AudioClip s_onRelease;

	void Start ()
	{
		// Requires an object tagged GameManager that carries GameManagerP120.
		gm = GameObject.FindGameObjectWithTag ("GameManager").GetComponent<GameManagerP120> ();
		oriPos = this.gameObject.transform.localPosition;
	}

	// Update is called once per frame
	void Update ()
	{
	
	}

	void OnPress (bool isPressed)
	{
		if (!isPressed) {
			checkSlot ();
		} else {
			GetComponent<AudioSource> ().PlayOneShot (s_onPress);
		}
	}

	void checkSlot ()
	{
		float dis = Vector3.Distance (transform.localPosition, target.transform.localPosition);
		print ("distance : " + dis);
		if (dis < 80) {
			GetComponent<AudioSource> ().PlayOneShot (s_Zap);
			// The piece is deactivated here, so only resetPos makes it usable again, restoring its
			// original parent and position.
			this.gameObject.SetActive (false);
			transform.localPosition = target.transform.localPosition;
			transform.parent = target.transform;
			gm.submitAnswer (this.gameObject.name);
		} else {
			GetComponent<AudioSource> ().PlayOneShot (s_onRelease);
			UITweener tweener = TweenPosition.Begin (this.gameObject, 0.25f, oriPos);
			tweener.method = UITweener.Method.BounceIn;
		}
	}

	public void resetPos ()
	{
		UITweener tweener = TweenPosition.Begin (this.gameObject, 0.25f, oriPos);
		tweener.method = UITweener.Method.BounceIn;
		transform.parent = parent.transform;
		this.gameObject.SetActive (true);
	}
}
