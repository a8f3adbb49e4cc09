using UnityEngine;

/// <summary>
/// Target that marks itself on the hand by trigger overlap and grows and sounds while touched.
/// </summary>
public class HighFive_Target_Proto : MonoBehaviour {

	TweenScale tweenScale;
	public GameObject parent;
	public AudioClip audio_Expand;
	public TweenScale scaletarget;
//============================Code Scripts==============================

	// Use this for initialization
	void Start () 
	{
	}

	void OnTriggerExit2D(Collider2D other)
	{
		// Matched by object name, so only an object named exactly "Hand" counts.
		if(other.name == "Hand")
		{
			HighFive_Hand_Proto hand = other.GetComponent<HighFive_Hand_Proto>();
			// Leaving clears the target, so a release now returns the hand to its dock.
			hand.isSlapping = false;
			hand.currTarget = null;

			//shrink the target back
			scaletarget.PlayReverse();
		}
	}
	
	void OnTriggerEnter2D(Collider2D other)
	{
		//check if the collider is from the hand
		if(other.name == "Hand")
		{
			HighFive_Hand_Proto hand = other.GetComponent<HighFive_Hand_Proto>();
			hand.isSlapping = true;
			hand.currTarget = this.gameObject;
			GetComponent<AudioSource>().PlayOneShot(audio_Expand);

			//expand the target
			scaletarget.PlayForward();
		}
	}
}
