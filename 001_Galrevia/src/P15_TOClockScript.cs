/*
 * Drives one clock face. It sets its hands from an hour and a minute, bobs and sometimes spins
 * each frame, and on click reports its time to the game manager, which then plays the correct,
 * shrink or fade tweens here; OnDisable rewinds those tweens and restores the collider so the
 * pooled clock can be shown again.
 */
using UnityEngine;

public class P15_TOClockScript : MonoBehaviour {
	public int hour;
	public float minute;

	private string strClock;
	private float timeCounter;
	private float floatTimer;

	public GameObject hourHand;
	public GameObject minuteHand;
	public int minuteCase;
	public P15_TOGameManager gameManager;

	private float rotSpeed = 10f;

	public bool colliding = true;

	void Start () {
	}
	void OnDisable(){
		TweenScale[] ts = GetComponents<TweenScale> ();
		foreach (TweenScale t in ts) {
			t.ResetToBeginning();
		}
		GetComponent<UIPlayTween> ().tweenGroup = 0;
		ResetClockFade ();

		GetComponent<CircleCollider2D> ().enabled = true;
	}
	void OnEnable(){
		GetComponent<Animator>().enabled = true;
	}

	/// <summary>
	/// Builds the same key as the question, e.g. hour 3 and minute 30 give "330". The clock leaves
	/// activeClocks before SubmitAnswer so the manager's fade loop skips it, and its collider goes
	/// off to block a second click.
	/// </summary>
	public void SetAnswer(){
		gameManager.strAnswer = hour.ToString()+minute.ToString();
		gameManager.selectedClock = transform.gameObject;
		gameManager.activeClocks.Remove(transform.gameObject);
		gameManager.SubmitAnswer(hour.ToString(),minute.ToString());
		GetComponent<CircleCollider2D>().enabled = false;
	}

	public void SetHands(){
		// Negative z turns the hands clockwise: minute 30 gives -180, and hour 3 with minute 30
		// gives -(90+15) = -105.
		minuteHand.transform.localEulerAngles = new Vector3 (0,0, -(minute/60) * 360);
		hourHand.transform.localEulerAngles = new Vector3 (0,0, -(hour*30+ minute*0.5f));
	}

	public void SetTime(){
		minute = gameManager.minuteCase;
		// Decoy clocks get an hour from 1 to 12 that differs from the question's, with the minute
		// set for this difficulty.
		hour = UnityEngine.Random.Range (1, 13); 
		 
		while(hour == gameManager.questionHour){ 
			hour = UnityEngine.Random.Range (1, 13);
		}
		SetHands ();
	}
	public void ClockCorrect(){ 
		GetComponent<UIPlayTween> ().tweenGroup = 1;
		GetComponent<UIPlayTween> ().Play (true);
	}
	public void ClockShrink(){
		GetComponent<UIPlayTween> ().tweenGroup = 2;
		GetComponent<UIPlayTween> ().Play (true);
	}
	public void ClockFade(){
		GetComponent<TweenColor> ().duration = 0.5f;
		GetComponent<TweenColor> ().PlayForward ();
	}

	public void ResetClockFade(){
		GetComponent<TweenColor> ().ResetToBeginning ();
	}

	public void DisableAnimator(){
		GetComponent<Animator> ().enabled = false;
	}

	/// <summary>
	/// Adds a tenth of a minute per call. At hour 12 and minute 60.05 the hour becomes 13, and it
	/// only wraps back to 1 on the next call, because the wrap check runs first.
	/// </summary>
	public void MoveTime(){
		minute += 0.1f;
		if(hour > 12){
			hour = hour-12;
		}
		if(minute > 60){
			hour += 1;
			minute = minute-60;
		}
		SetHands();
	}

	public void RotateClock(){
		transform.Rotate (new Vector3(0,0,Time.deltaTime * rotSpeed));
	}

	void Update () {
		floatTimer += Time.deltaTime;
		// Both thresholds are drawn again each frame, so between 0.8 and 1.1 seconds the direction
		// can change from frame to frame; the bob cycle restarts after 2 seconds.
		if(floatTimer < UnityEngine.Random.Range(0.8f,1.1f)){
			transform.Translate(Vector2.up.normalized * Time.deltaTime * UnityEngine.Random.Range(0.024f,0.033f));
		}else if (floatTimer > UnityEngine.Random.Range(0.8f,1.1f)){
			transform.Translate(Vector2.down.normalized * Time.deltaTime * UnityEngine.Random.Range(0.024f,0.033f));
			if(floatTimer > 2){
				floatTimer = 0;
			}
		}

		if (gameManager.difficulty > 4) {
			RotateClock ();
		}

	}
}
