/*
 * Drives the pressable hand in a high-five prototype. OnPress snaps it to a fixed dock position,
 * enlarges it and its collider, plays a sound and fades in the dock's flash. OnRelease starts a
 * coroutine that scales the hand back and then does one of two things. If isSlapping is set, it
 * passes currTarget to the game manager's high-five animation and hides the hand. Otherwise it
 * tweens the hand back to the dock.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class HighFive_Hand_Proto : MonoBehaviour {

	public bool isSlapping;
	bool isAnimating;
	public GameObject currTarget;
	public AudioClip audio_OnPress;

	Vector3 currentPos;
	Vector3 startPos;
	Vector3 distance;
	BoxCollider2D boxCollider2d;
	TweenScale tweenScale;
	TweenPosition tweenPos;
	TweenAlpha tweenAlpha;
	public GameManager_HighFive_Proto gameManagerScript;


//===============================================Code Scripts===============================================//
	void Awake () 
	{
		//setup
		this.boxCollider2d = GetComponent<BoxCollider2D>();
		this.tweenScale = GetComponent<TweenScale>();
		this.tweenPos = GetComponent<TweenPosition>();
		this.tweenAlpha = GetComponent<TweenAlpha>();
	}
	
	public void OnPress()
	{
		//disable spawning animation
		GetComponent<Animator>().enabled = false;

		//showing flash animation
		this.transform.localPosition = new Vector3(-5f,-814f,0);
        // The collider is widened while the hand is held. The release coroutine restores it to 207
        // by 218 with zero offset.
        boxCollider2d.offset = new Vector2(20f, 0f);
        boxCollider2d.size = new Vector2(100f, 100f);
		this.tweenScale.from = Vector2.one;
		this.tweenScale.to = new Vector2(1.5f,1.5f);
		this.tweenScale.ResetToBeginning();
		this.tweenScale.PlayForward();
		this.tweenAlpha.PlayForward();

		//sound
		GetComponent<AudioSource>().PlayOneShot(audio_OnPress);


		//playing flash light
		this.gameManagerScript.hand_Dock.GetComponent<TweenAlpha>().PlayForward();
	}

	public void OnRelease()
	{
		StartCoroutine(OnReleaseIEnum());
	}

	public IEnumerator OnReleaseIEnum()
	{
		// A release that arrives while the coroutine is still running is ignored.
		if(!isAnimating)
		{
			isAnimating = true;

			//playing the return animation; play forward
			this.tweenScale.from = this.tweenScale.to;
			this.tweenScale.to = Vector2.one;
			this.tweenScale.ResetToBeginning();
			this.tweenScale.PlayForward();
			if(!isSlapping)
			{
				this.tweenPos.from = this.transform.localPosition;
				this.tweenPos.to = new Vector3(-5f,-814f,0);
				this.tweenPos.ResetToBeginning();
				this.tweenPos.PlayForward();

				//hiding flash light
				this.gameManagerScript.hand_Dock.GetComponent<TweenAlpha>().PlayReverse();

				//adaptive learning mode - reset target tween
				if(GameSetting.IsAdaptiveLearningMode())
				{
					gameManagerScript.ResetTargetTweens();
				}

			}
			else
			{

				gameManagerScript.StartCoroutine(gameManagerScript.Anim_HighFive(this.currTarget));
			}

			//disappear
			this.tweenAlpha.PlayReverse();

			if(!isSlapping)
			{
				// Only the dock return waits for the position tween to finish. The slap path
				// resets the hand at once.
				yield return new WaitForSeconds(this.tweenPos.duration);
			}

			//disable
			if(isSlapping)
			{
				this.transform.localPosition = new Vector3(-5f,-814f,0);
				this.gameObject.SetActive(false);
				isSlapping = false;
			}
			else
			{
				GetComponent<Animator>().enabled = true;
			}
			boxCollider2d.enabled = true;
            boxCollider2d.offset = new Vector2(0f,0f);
            boxCollider2d.size = new Vector2(207f, 218f);
			isAnimating = false;
		}
		
	}
		
}
