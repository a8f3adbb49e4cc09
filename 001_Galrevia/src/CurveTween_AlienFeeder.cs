/*
 * Moves this object along an arc toward a target when StartCurveTween is called. The move runs as
 * a coroutine, then reports the object's label text to the game manager, plays a planet-specific
 * alien animation and deactivates the object. isTweening blocks repeat calls until OnDisable
 * clears it.
 */
using UnityEngine;
using System.Collections;

public class CurveTween_AlienFeeder : MonoBehaviour {

	// Anim
	public AudioClip audio_Tapped;

	// Reference
	public GameObject target;
	public GameObject gameManager;
	public Animator alienAnimator;
	
	private Vector2 startFrom;
	private Vector2 startTo;
	private float maxHeight;
	private float curveSmoothInt;
	private float curveSmoothIntMax;
	private float pi;
	private bool isTweening;

	// Coroutines stop when the object is disabled, so the tween can run again once re-enabled.
	void OnDisable () {
		isTweening = false;
	}

	// Use this for initialization
	void Start () {
		pi = Mathf.PI;
		maxHeight = 300;
		curveSmoothIntMax = 20;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	// External Call
	public void StartCurveTween(){
		
		// Ignores taps while an arc is running, so the answer is added only once per flight.
		if (isTweening) {
			return;
		}
		isTweening = true;

		GetComponent<AudioSource> ().PlayOneShot( audio_Tapped );

		// Turns off the TweenPosition so it does not fight the coroutine over localPosition.
		GetComponent<TweenPosition> ().enabled = false;
		StartCoroutine (CurveTween ());
	}

	IEnumerator CurveTween(){
		
		startFrom = gameObject.transform.localPosition;
		startTo = new Vector2( transform.parent.localPosition.x + transform.localPosition.x, target.transform.localPosition.y - transform.parent.localPosition.y );
		
		curveSmoothInt = 0;
		// The condition is <= with a maximum of 20, so 21 positions are set, including both
		// endpoints.
		while ( curveSmoothInt <= curveSmoothIntMax ) {
			
			// With t = curveSmoothInt/20, the sine term adds 0 at t=0 and t=1 and 300 at t=0.5.
			// This lifts the straight-line path into an arch.
			gameObject.transform.localPosition = new Vector2(  startFrom.x - startTo.x * ( curveSmoothInt / curveSmoothIntMax ), startFrom.y + startTo.y * ( curveSmoothInt / curveSmoothIntMax ) + ( maxHeight * Mathf.Sin( pi * ( curveSmoothInt / curveSmoothIntMax ) ) ) ) ;
			
			curveSmoothInt += 1;
			// A zero wait resumes on a later frame, so how long the flight takes depends on frame
			// rate.
			yield return new WaitForSeconds ( 0f );
		}

		gameManager.GetComponent<GameManager_AlienFeeder> ().AnswerListAdd (GetComponent<UILabel> ().text);
		if (gameManager.GetComponent<GameManager_AlienFeeder> ().planetID == "204") {
			alienAnimator.GetComponent<Animator> ().SetInteger ("stateInt", 1);
			yield return new WaitForSeconds (0.4f);

		} else if (gameManager.GetComponent<GameManager_AlienFeeder> ().planetID == "244") {
			alienAnimator.GetComponent<Animator> ().Play ("AlienTamer_MonsterEat");
			yield return new WaitForSeconds (2);
		}
		if (gameManager.GetComponent<GameManager_AlienFeeder> ().planetID == "204") {
			alienAnimator.GetComponent<Animator> ().SetInteger ("stateInt", 0);
		} else if (gameManager.GetComponent<GameManager_AlienFeeder> ().planetID == "244") {
			alienAnimator.GetComponent<Animator> ().Play ("AlienTamer_MonsterIdle");
		}

		// Deactivating triggers OnDisable, which re-arms StartCurveTween.
		this.gameObject.SetActive(false);
	}
}
