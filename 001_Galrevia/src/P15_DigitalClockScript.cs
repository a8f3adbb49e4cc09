/*
 * One digital clock on the board: the game manager gives it a time, it shows that time as a
 * zero-padded label, and clicking it reports its time back as the player's answer.
 */
using UnityEngine;

public class P15_DigitalClockScript : MonoBehaviour {

	public int hour;
	private int twofourHour;
	public float minute;
	
	private string lblHour,lblMin;
	public int minuteCase;
	public P15_DigitalGameManager gameManager;
	private string strClock;
	private float timeCounter;
	public bool isTwoFourHours;

	void Start () 
	{
	
	}

	/// <summary>
	/// Rewinds the tweens and re-enables the collider that SetAnswer and answerSequence turn off,
	/// so a reused clock comes back clickable.
	/// </summary>
	void OnDisable()
	{
		TweenScale[] objAList = GetComponents<TweenScale>();		
		
		foreach (TweenScale scale in objAList) {
			scale.ResetToBeginning();
		}

		GetComponent<UIPlayTween>().tweenGroup = 0;
		ResetClockFade();
		GetComponent<CircleCollider2D>().enabled = true;
	}

	/// <summary>
	/// Undoes UpsideDown and DisableAnimator when the clock is shown again.
	/// </summary>
	void OnEnable()
	{
		isTwoFourHours = false;
		GetComponent<Animator>().enabled = true;
		transform.localScale = new Vector3(1, 1, 1);
		transform.eulerAngles = new Vector3(0, 0, 0);
	}

	public void SetAnswer()
	{
		// Hour and minute are joined unpadded, e.g. 9 and 30 give "930", the same way SetQuestion
		// builds strQuestion.
		gameManager.strAnswer = hour.ToString()+minute.ToString();
		gameManager.selectedClock =  transform.gameObject;
        // Removed before SubmitAnswer so the fade loop in answerSequence skips the chosen clock.
        gameManager.activeClocks.Remove(transform.gameObject);
		gameManager.SubmitAnswer(hour.ToString(),minute.ToString());
		GetComponent<CircleCollider2D>().enabled = false;

	}

	public void UpsideDown()
	{ 
		transform.eulerAngles = new Vector3(0, 0, 180);
	}

	public void ConvertTwoFourHours()
	{
	 twofourHour = hour + 12;
	 lblHour = twofourHour.ToString();
	}

	/// <summary>
	/// Pads each part to two digits, e.g. 7 and 0 give "07:00"; SubmitAnswer posts this label text.
	/// </summary>
	public void FinalizeTime()
	{
		lblHour = hour.ToString();
		lblMin = minute.ToString();
		
		if (lblHour.Length == 1)
		{
			lblHour = "0" + lblHour;
		}
		if (lblMin.Length == 1)
		{
			lblMin = "0" + lblMin;
		}
		
		transform.GetChild (0).GetComponent<UILabel> ().text = lblHour + ":" + lblMin;
	}

	/// <summary>
	/// Makes a distractor: minute comes from minuteCase and the hour is redrawn until it differs
	/// from questionHour, 0 to 23 at difficulty 2 or 4, else 1 to 12.
	/// </summary>
	public void SetTime()
	{
		minute = gameManager.minuteCase;

		if (gameManager.difficulty==2 || gameManager.difficulty==4)
		{
			hour= Random.Range(0,24);
			while (hour == gameManager.questionHour)
			{
				hour = Random.Range(0,24);
			}
		}else{
			hour = Random.Range(1, 13);
			while (hour == gameManager.questionHour)
			{
				hour = Random.Range(1, 13);
			}
		}
		
		FinalizeTime();
	}

	public void ClockCorrect()
	{
		GetComponent<UIPlayTween> ().tweenGroup = 1;
		GetComponent<UIPlayTween> ().Play (true);
	}

	public void ClockShrink()
	{
		GetComponent<UIPlayTween> ().tweenGroup = 2;
		GetComponent<UIPlayTween> ().Play (true);
	}

	public void ClockFade()
	{
		GetComponent<TweenColor>().duration = 0.5f;
		GetComponent<TweenColor> ().PlayForward ();
	}

	public void ResetClockFade()
	{
		GetComponent<TweenColor> ().ResetToBeginning ();
	}


	public void DisableAnimator()
	{
		GetComponent<Animator>().enabled = false;
	}

	/// <summary>
	/// Adds 0.1 minute per call, folds hours above 12 and carries past 60, e.g. 14:59.95 becomes
	/// about 3:00.05.
	/// </summary>
	public void MoveTime()
	{
		minute+=0.1f;

		if (hour>12)
		{
			hour = hour - 12;
		}

		if (minute>60)
		{
			hour = hour + 1;
			minute = minute - 60;
		}

	}

	void Update()
	{

			// Re-applied every frame, so at difficulty 4 or 5 the clock stays rotated 180 degrees.
			if (gameManager.difficulty==4 || gameManager.difficulty==5)
			{	
				UpsideDown();
			}

	}
}
