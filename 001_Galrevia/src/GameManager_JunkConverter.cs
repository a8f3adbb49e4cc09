/*
 * Runs a unit-conversion mini game: questions come from the server, or are generated locally when
 * dummy questions are on in a debug build or when offline; five rounds play in the GameRun
 * coroutine, and the result is scored and posted. Start either builds dummy questions or calls
 * GETQuestion, whose callback leads through OnStoryPanelAfterGetQuestion to GameSetup and the
 * tutorial panel. TutorialYes or TutorialNo then starts GameRun. GenerateQuestion fills parallel
 * lists with each question's unit and expected answer, and GameRun reads them by currentQuestion -
 * 1. Update and several coroutines run alongside GameRun and follow the flags it sets, such as
 * showObjectQuestionWindow, objectShakePassive and tappedSubmit.
 */
using UnityEngine; 
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// Holds the Inspector-assigned scene references plus the round state that GameRun changes; the
/// nested classes at the bottom mirror the server's JSON.
/// </summary>
public class GameManager_JunkConverter : MonoBehaviour 
{
	#region user define variable 

	/// <summary>
	/// Only honoured in debug builds. When set, Start skips the server request and GenerateQuestion
	/// builds random questions locally.
	/// </summary>
	public bool useDummyQuestion;
	
	/// <summary>
	/// In offline generation, 1 to 4 each pick one fixed question type and 5 mixes them. The value
	/// comes from the server response, or in dummy runs from PlayerPrefs or overrideDifficulty.
	/// </summary>
	public int currentDifficulty;
	/// <summary>
	/// When non-empty in a debug build, this replaces the PlayerPrefs difficulty both for dummy
	/// runs and for the server request; in dummy runs it must parse as an int.
	/// </summary>
	public string overrideDifficulty = string.Empty;

	//QUESTIONS
	public JsonResponseP230 sQuestions;
	/// <summary>
	/// Gets one entry per non-tutorial question, in play order, and is sent as the answers list of
	/// the result.
	/// </summary>
	private List<AnswerP230> listUserAnswer = new List<AnswerP230>();
	
	//VISUALS AND ANIMATIONS
	public Sprite[] listSpriteJunk;
	public UI2DSprite spriteMeasureJunk;
	public Vector3 spriteMeasureJunkPositionInitial;
	/// <summary>
	/// Offset multiplied by a sine of time in GameRun, so the junk bobs around
	/// spriteMeasureJunkPositionInitial.
	/// </summary>
	public Vector3 spriteMeasureJunkPositionFloatTo;
	public AnswerKnob_JunkRecycler[] listAnswerKnob;
	public UI2DSprite spriteLeverHandleSubmit;
	public UI2DSprite spriteLeverKnobSubmit;
	public UI2DSprite spriteLeverKnobGlow;
	/// <summary>
	/// The handle's Y scale drops from 1 to spriteLeverSubmitAdjustTarget at this rate per second,
	/// then rises back at twice the rate.
	/// </summary>
	public float spriteLeverSubmitAdjustRate = 1;
	public float spriteLeverSubmitAdjustTarget = 0.4f;
	public GameObject[] objectShakeOnSubmit;
	public float objectShakeOnSubmitStrength = 10f;
	/// <summary>
	/// Seconds held at each end of a shake bump; despite the name, this is a duration, not a
	/// magnitude.
	/// </summary>
	public float objectShakeOnSubmitIntensity = 0.04f;
	public float objectShakeOnSubmitDuration = 0.6f;
	/// <summary>
	/// Turned on while a question awaits input and off on submit; ShakeObjectsPassively checks it
	/// before each bump.
	/// </summary>
	private bool objectShakePassive;
	public float objectShakePassiveBetweenBumps = 1.3f;
	public GameObject[] spriteResultCorrect;
	public int flashesQuantity = 4;
	public float flashesDelayPeriod = 0.3f;
	public Vector3 spriteResultSpawnPos;
	public float spriteResultDescendSpeedInitial = 200f;
	/// <summary>
	/// Speed lost per second. With 200 and 150 the part falls for about 1.33 s and covers roughly
	/// 133 units.
	/// </summary>
	public float spriteResultDescendSpeedDecreaseRate = 150f;
	public UI2DSprite spriteResultAttention;
	public UI2DSprite[] spriteFailSmoke;
	public UI2DSprite spriteScreenCover;
	public float spriteScreenCoverOpacityAdjustRate = 1.2f;

	//QUESTION WINDOW
	private int currentQuestion;
	public UILabel labelCurrentQuestion;
	public GameObject objectCurrentQuestionWindow;
	/// <summary>
	/// Captured in Start; Update clamps the window's x between the hide position and this x.
	/// </summary>
	private Vector3 objectCurrentQuestionWindowInitialPos;
	public float objectCurrentQuestionWindowHidePositionX = -1400f;
	public float objectCurrentQuestionWindowMoveSpeed = 2500f;
	/// <summary>
	/// Set by GameRun. While it is true Update slides the window toward its initial x, and while it
	/// is false toward the hide x.
	/// </summary>
	private bool showObjectQuestionWindow;

	//CURRENT VALUE
	public UILabel[] labelCurrentValue;
	/// <summary>
	/// GameRun indexes these as 0 ft, 1 in, 2 m, 3 cm and shows exactly one per question.
	/// </summary>
	public GameObject[] groupUnitDisplay;
	
	//SCENES/PANELS
	public UILabel labelStoryText;
	/// <summary>
	/// While this is true, GameRun plays the fixed sixth question until it is answered correctly,
	/// and those answers are neither scored nor sent.
	/// </summary>
	private bool isPlayingTutorial;
	/// <summary>
	/// Step 0 shows during tutorial input, step 1 after a correct tutorial answer and step 2 after
	/// a wrong one; GameRun uses all three.
	/// </summary>
	public GameObject[] objectTutorialStep;

	//AUDIO
	public AudioSource audioSourceBGM;
	public AudioSource audioSourceSFX;
	public AudioClip clipAnswerChange;
	public AudioClip clipLeverActivate;
	public AudioClip clipJunkDrop;
	public AudioClip clipMachineShake;
	public AudioClip clipProducePart;
	public AudioClip clipMachineBreak;
	public AudioClip clipResultRight;
	public AudioClip clipResultWrong;
	
	//PANELS

	public GameObject panelLoading;
	public GameObject panelTutorial;
	public GameObject panelGeneralUI;
	public ProgressBar panelProgressBar;
	public GameObject[] panelFeedback;
	public ResultPageScript panelResult;
	
	
	// 스코어 레이블
	public UILabel labelPlayerScore;
	public UILabel labelWorldRecord;
	
	
	/// <summary>
	/// Count of correct non-tutorial answers. Update shows it times 1000, and StartCalculateResult
	/// passes the raw count.
	/// </summary>
	private int playerScore;

	/// <summary>
	/// Set by TapSubmit from the UI and consumed by GameRun, both to submit an answer and to
	/// dismiss tutorial steps.
	/// </summary>
	private bool tappedSubmit;

	//STRING
	public string[] listUserRankNames = {"Beginner", "Rookie", "Captain", "Ranger", "Champion"};

	private const string gameTitle = "Junk Converter";
	private const string gameID = "45";
	/// <summary>
	/// Sent with every server request and passed to the result calculation and the result page.
	/// </summary>
	private const string planetID = "230";
	
	/// <summary>
	/// The five lists are parallel and indexed by question number minus one. GenerateQuestion fills
	/// six entries in each, the sixth being the fixed tutorial question; this list holds the unit
	/// shown beside the question value.
	/// </summary>
	private List<string> listQuestionDisplay = new List<string>(); //question, e.g. 2 ft).
	private List<string> listAnswerValue1 = new List<string>(); //first answer (e.g. 24).
	private List<string> listAnswerUnit1 = new List<string>(); //first answer's unit (e.g. in).
	/// <summary>
	/// Holds "0" rather than an empty string when a question has no second part, so GameRun can
	/// float.Parse every entry.
	/// </summary>
	private List<string> listAnswerValue2 = new List<string>(); //second answer (index 0).
	private List<string> listAnswerUnit2 = new List<string>(); //second answer's unit (index 0).
	
	private string stringStoryText = "Hey Mathling, help us recycle junk and make them into usable parts.";
	
	/// <summary>
	/// Seconds of bonus left. GameRun subtracts frame time only while waiting for input, and the
	/// remainder feeds the result calculation.
	/// </summary>
	private float timeBonus = 240f;
	
	#endregion






	#region default base method	
	// Use this for initialization
	void Start () {
		// The loading panel and the opaque screen cover hide the scene until GameSetup runs and
		// the first question fades the cover out.
		panelLoading.SetActive(true);
		panelTutorial.SetActive(false);
		spriteScreenCover.gameObject.SetActive(true);
		spriteMeasureJunk.gameObject.SetActive(false);
		spriteLeverKnobGlow.gameObject.SetActive(false);

		foreach(UILabel label in labelCurrentValue)
		{
			label.text = "0";
		}

		foreach (GameObject group in groupUnitDisplay)
		{
			group.SetActive(false);
		}

		objectCurrentQuestionWindowInitialPos = objectCurrentQuestionWindow.transform.localPosition;
		objectCurrentQuestionWindow.transform.localPosition = objectCurrentQuestionWindowInitialPos + (Vector3.right * objectCurrentQuestionWindowMoveSpeed);

		// Dummy questions need no server data, so GameSetup starts directly; otherwise
		// GETQuestion's callback reaches GameSetup later.
		if (Debug.isDebugBuild && useDummyQuestion)
		{
			string selectedDifficulty = PlayerPrefs.GetString("playerSelectedDiff");
			if (Debug.isDebugBuild && overrideDifficulty != string.Empty)
			{
				selectedDifficulty = overrideDifficulty;
			}
			// Throws if the stored or override string is not an integer.
			currentDifficulty = int.Parse(selectedDifficulty);
			StartCoroutine(GameSetup());	
		}

		
		else
		{
			GETQuestion();
		}
	}

	/// <summary>
	/// Waits one frame, then prepares the questions and opens the tutorial choice; the run itself
	/// starts only from TutorialYes or TutorialNo.
	/// </summary>
	IEnumerator GameSetup()
	{
		yield return null;
		
		labelStoryText.text = GameSetting.GetLocalizedString(stringStoryText);
		GenerateQuestion();
		panelLoading.SetActive(false);
		panelTutorial.SetActive(true);
		
		audioSourceBGM.Play();
	}




	/// <summary>
	/// Appends to the five lists rather than replacing them; GameRun reads only indices 0 to 5.
	/// </summary>
	void GenerateQuestion()
	{
		string q = string.Empty;
		string v1 = string.Empty;
		string u1 = string.Empty;
		string v2 = string.Empty;
		string u2 = string.Empty;

		// && binds tighter than ||, so this reads as (debug build and dummy questions) or offline.
		if (Debug.isDebugBuild && useDummyQuestion || !GameSetting.isOnline())
		{
			Debug.Log("Generating questions for offline use...");
			for (int i = 0; i < 5; i++)
			{
				int randomQuestionType = 0;
				// Difficulties 1 to 4 map to types 0 to 3, and 5 draws a type per question from
				// the max-exclusive range 0..3. Any other value leaves type 0, ft.
				switch (currentDifficulty)
				{
					case 1: randomQuestionType = 0; break;
					case 2: randomQuestionType = 1; break;
					case 3: randomQuestionType = 2; break;
					case 4: randomQuestionType = 3; break;
					case 5: randomQuestionType = UnityEngine.Random.Range(0, 4); break;
					default: break;
				}

				float randomValue = 0f;
				// Reset for each question, so single-part types store "0" and an empty unit.
				v2 = "0";
				u2 = string.Empty;
				switch (randomQuestionType)
				{
					case 0: //ft
						// The integer Range is max-exclusive, giving 1 to 20 feet; for example 7
						// gives the answer "84" in.
						randomValue = UnityEngine.Random.Range(1, 21); //between 1 and 20 
						q = "ft";
						v1 = (randomValue * 12f).ToString("f0");
						u1 = "in";
					break;
				
					case 1: //in
						// For example, 29 in gives "2" ft (29/12 formatted with no decimals) and
						// "5" in (29 % 12).
						randomValue = UnityEngine.Random.Range(12, 241); //between 12 and 240 (minimum 1 foot, may not be even multiple of 12)
						q = "in";
						v1 = (randomValue / 12f).ToString("f0");
						u1 = "ft";
						v2 = (randomValue % 12f).ToString("f0");
						u2 = "in";
					break;

					case 2: //m
						randomValue = UnityEngine.Random.Range(1, 21); //between 1 and 20
						q = "m";
						v1 = (randomValue * 100f).ToString("f0");
						u1 = "cm";
					break;

					case 3: //cm
						// For example, 45 gives "0.45" m, formatted with two decimals to match the
						// hundredths knob.
						randomValue = UnityEngine.Random.Range(1, 100*10+1); //between 1 and 1000 -> 0.01-10m
						q = "cm";
						v1 = (randomValue * 0.01f).ToString("f2");
						u1 = "m";
						break;
					default:break;
					
				}
				listQuestionDisplay.Add(q);
				listAnswerValue1.Add(v1);
				listAnswerUnit1.Add(u1);
				listAnswerValue2.Add(v2);
				listAnswerUnit2.Add(u2);
				
				Debug.Log((i+1).ToString()+": "+q+" | "+v1+" "+u1+" | "+v2+" "+u2);
			}
		}

		else //using generated questions from Server
		{
			Debug.Log("Using online-generated questions...");
			for (int i = 0; i < 5; i++)
			{
				// Expects at least five questions in the response; the same index later supplies
				// question_id in GameRun.
				q = sQuestions.data.questions[i].question_unit;
				v1 = sQuestions.data.questions[i].answer_1;
				u1 = sQuestions.data.questions[i].answer_1_unit;
				v2 = sQuestions.data.questions[i].answer_2;
				u2 = sQuestions.data.questions[i].answer_2_unit;
				if (v2 == string.Empty)
				{
					v2 = "0";
				}

				listQuestionDisplay.Add(q);
				listAnswerValue1.Add(v1);
				listAnswerUnit1.Add(u1);
				listAnswerValue2.Add(v2);
				listAnswerUnit2.Add(u2);
				
				Debug.Log((i+1).ToString()+": "+q+" | "+v1+" "+u1+" | "+v2+" "+u2);
			}
		}
		
		// The sixth entry, index 5, is the fixed tutorial question 2 ft = 24 in, which GameRun
		// reaches by setting currentQuestion to 6.
		q = "ft";
		v1 = "24";
		u1 = "in";
		v2 = "0";
		u2 = string.Empty;
		listQuestionDisplay.Add(q);
		listAnswerValue1.Add(v1);
		listAnswerUnit1.Add(u1);
		listAnswerValue2.Add(v2);
		listAnswerUnit2.Add(u2);
	}
	
	
	// Update is called once per frame
	void Update () 
	{
		
		labelPlayerScore.text = (playerScore * 1000).ToString();
		
		//MOVING QUESTION WINDOW
		Vector3 pos = objectCurrentQuestionWindow.transform.localPosition;
		if (showObjectQuestionWindow)
		{
			pos.x += objectCurrentQuestionWindowMoveSpeed * Time.deltaTime;
		}

		else
		{
			pos.x -= objectCurrentQuestionWindowMoveSpeed * Time.deltaTime;
		}

		// The clamp keeps the window between the hide x and its starting x, so the movement above
		// stops at either end.
		pos.x = Mathf.Clamp(pos.x, objectCurrentQuestionWindowHidePositionX, objectCurrentQuestionWindowInitialPos.x);
		objectCurrentQuestionWindow.transform.localPosition = pos;
	}

	/// <summary>
	/// A null source or clip is skipped silently, so a missing audio assignment doesn't interrupt a
	/// round.
	/// </summary>
	void PlaySound(AudioClip clip)
	{
		if (audioSourceSFX != null && clip != null)
		{
			audioSourceSFX.PlayOneShot(clip);
		}
		
	}

	/// <summary>
	/// Compresses the submit lever from full height down to spriteLeverSubmitAdjustTarget and back,
	/// keeping the knob on top of the handle each frame. With rate 1 and target 0.4 the down stroke
	/// takes about 0.6 s and the return about 0.3 s; GameRun waits 0.6 s after starting this before
	/// dropping the junk.
	/// </summary>
	IEnumerator LeverAnimation()
	{
		yield return null;
		PlaySound(clipLeverActivate);
		
		float currentAdjustment = 1;
		while (currentAdjustment > spriteLeverSubmitAdjustTarget)
		{
			spriteLeverHandleSubmit.transform.localScale = new Vector3(1, currentAdjustment, 1);
			// Knob position is the handle position plus handle height times the current scale, so
			// the knob rides the top of the shrinking handle.
			spriteLeverKnobSubmit.transform.localPosition = spriteLeverHandleSubmit.transform.localPosition + (Vector3.up * spriteLeverHandleSubmit.height * currentAdjustment);
			
			yield return null;

			currentAdjustment -= spriteLeverSubmitAdjustRate * Time.deltaTime;
		}

		currentAdjustment = spriteLeverSubmitAdjustTarget;
		while (currentAdjustment < 1)
		{
			spriteLeverHandleSubmit.transform.localScale = new Vector3(1, currentAdjustment, 1);
			spriteLeverKnobSubmit.transform.localPosition = spriteLeverHandleSubmit.transform.localPosition + (Vector3.up * spriteLeverHandleSubmit.height * currentAdjustment);
			
			yield return null;
			
			currentAdjustment += spriteLeverSubmitAdjustRate * Time.deltaTime * 2f;
		}

		// Snaps to exactly full height, since the loop exits with the scale slightly past 1.
		spriteLeverKnobSubmit.transform.localPosition = spriteLeverHandleSubmit.transform.localPosition + (Vector3.up * spriteLeverHandleSubmit.height);
		spriteLeverHandleSubmit.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Moves every object down by objectShakeOnSubmitStrength, then back up, holding each end for
	/// objectShakeOnSubmitIntensity seconds, until the summed frame time reaches
	/// objectShakeOnSubmitDuration. Each down move is undone before the loop checks the time, so
	/// objects end where they started. With 0.04 and 0.6 this gives roughly seven or eight bumps.
	/// </summary>
	IEnumerator ShakeObjects()
	{
		yield return null;
		PlaySound(clipMachineShake);
		
		float shakeTime = 0;
		while (shakeTime < objectShakeOnSubmitDuration)
		{
			foreach (GameObject obj in objectShakeOnSubmit)
			{
				obj.transform.localPosition += (Vector3.down * objectShakeOnSubmitStrength);
			}
			float time1 = 0f;
			while (time1 < objectShakeOnSubmitIntensity)
			{
				// shakeTime is advanced before the yield, so it tracks the same frames as time1
				// and time2.
				shakeTime += Time.deltaTime;
				yield return null;
				time1 += Time.deltaTime;
			}

			foreach (GameObject obj in objectShakeOnSubmit)
			{
				obj.transform.localPosition += (Vector3.up * objectShakeOnSubmitStrength);
			}
			float time2 = 0f;
			while (time2 < objectShakeOnSubmitIntensity)
			{
				shakeTime += Time.deltaTime;
				yield return null;
				time2 += Time.deltaTime;
			}
		}
	}

	/// <summary>
	/// Runs for the rest of the scene once GameRun starts it. Every objectShakePassiveBetweenBumps
	/// seconds, if objectShakePassive is set, it nudges the objects down by half the submit
	/// strength and back up after 1.2 times the hold time.
	/// </summary>
	IEnumerator ShakeObjectsPassively()
	{
		yield return null;
		while (true)
		{
			yield return new WaitForSeconds(objectShakePassiveBetweenBumps);
			if (objectShakePassive)
			{
				foreach (GameObject obj in objectShakeOnSubmit)
				{
					obj.transform.localPosition += (Vector3.down * .5f * objectShakeOnSubmitStrength);
				}
				yield return new WaitForSeconds(objectShakeOnSubmitIntensity * 1.2f);
				foreach (GameObject obj in objectShakeOnSubmit)
				{
					obj.transform.localPosition += (Vector3.up * .5f * objectShakeOnSubmitStrength);
				}
			}
		}
	}
	
	/// <summary>
	/// Drives the session. Each pass of the outer loop sets up one question, reads the four digit
	/// knobs until a submit arrives with a non-zero digit, and animates the lever, junk drop and
	/// shake. It then compares the digits with the stored answer and plays the right or wrong
	/// sequence. Normal play advances currentQuestion from 1 to 5. The tutorial forces it to 6 for
	/// the fixed question and resets it to 0 afterwards, so the loop continues into the real
	/// questions. Afterwards it waits half a second and starts StartCalculateResult.
	/// </summary>
	IEnumerator GameRun()
	{
		yield return null;
		StartCoroutine(ShakeObjectsPassively());
		
		
		while (currentQuestion < 5)
		{
			
			
			
			currentQuestion++;
			if (isPlayingTutorial)
			{
				// Index 5 is the fixed tutorial entry. The value 6 would end the outer loop, but
				// the tutorial branch at the end of this pass always sets currentQuestion back to
				// 0.
				currentQuestion = 6;
				objectTutorialStep[0].SetActive(true);
			}
			Debug.Log("Question "+currentQuestion+".");
			
			float currentAnswer1 = 0f, currentAnswer2 = 0f, currentAnswer3 = 0f, currentAnswer4 = 0f;
			// Both parse the strings from GenerateQuestion; single-part answers store "0" as their
			// second part, so it parses as zero.
			float correctAnswer1 = float.Parse(listAnswerValue1[currentQuestion-1]), 
				correctAnswer2 = float.Parse(listAnswerValue2[currentQuestion-1]);
			
			float questionValue = correctAnswer1;

			objectShakePassive = true;
			// Works back from the expected answer to the value shown: ft 24 in gives 2, in 1 ft 8
			// in gives 20, m 300 cm gives 3, and cm 0.45 m gives 45.
			switch (listQuestionDisplay[currentQuestion-1])
			{
				case "ft": questionValue = correctAnswer1 / 12f; break;
				case "in": questionValue = correctAnswer1 * 12f + correctAnswer2; break;
				case "m": questionValue = correctAnswer1 / 100f; break;
				case "cm": questionValue = correctAnswer1 * 100f; break;
				default: break;
			}
			
			showObjectQuestionWindow = true;
			
			StartCoroutine(ScreenCoverFadeOut());
			
			spriteMeasureJunk.gameObject.SetActive(true);
			// Starts 1000 units above the rest position; the Lerp in the input loop brings it
			// down.
			spriteMeasureJunk.transform.localPosition = spriteMeasureJunkPositionInitial + (Vector3.up * 1000);
			
			// m values use "0.##" and the other units no decimals, for example "20 in" or "3 m".
			labelCurrentQuestion.text = questionValue.ToString(listQuestionDisplay[currentQuestion-1] == "m" ? "0.##" : "f0") + " " + listQuestionDisplay[currentQuestion-1];
			
			int junkSpriteUse = UnityEngine.Random.Range(0, listSpriteJunk.Length);
			spriteMeasureJunk.sprite2D = listSpriteJunk[junkSpriteUse];
			// Resizes the widget to the chosen sprite's pixel rect, so junk sprites of different
			// sizes aren't stretched.
			spriteMeasureJunk.width = Mathf.RoundToInt(spriteMeasureJunk.sprite2D.rect.width);
			spriteMeasureJunk.height = Mathf.RoundToInt(spriteMeasureJunk.sprite2D.rect.height);

			foreach (GameObject group in groupUnitDisplay)
			{
				group.SetActive(false);
			}

			switch (listQuestionDisplay[currentQuestion-1])
			{
				case "ft": groupUnitDisplay[0].SetActive(true); break;
				case "in": groupUnitDisplay[1].SetActive(true); break;
				case "m": groupUnitDisplay[2].SetActive(true); break;
				case "cm": groupUnitDisplay[3].SetActive(true); break;
				default: break;
			}
			
			foreach (AnswerKnob_JunkRecycler knob in listAnswerKnob)
			{
				knob.Reset();
			}

			// Runs once per frame until a submit arrives while any digit is non-zero; a submit
			// with all digits at 0 is cleared and ignored.
			while (true)
			{
				timeBonus -= Time.deltaTime;
				// A Lerp factor of 8·deltaTime eases the junk toward a target that bobs along
				// spriteMeasureJunkPositionFloatTo with a sine of 0.6 rad/s.
				spriteMeasureJunk.transform.localPosition = Vector3.Lerp(spriteMeasureJunk.transform.localPosition, spriteMeasureJunkPositionInitial + (spriteMeasureJunkPositionFloatTo * Mathf.Sin(Time.time * 0.6f)), Time.deltaTime * 8f);

				labelCurrentValue[0].text = currentAnswer1.ToString();
				labelCurrentValue[1].text = currentAnswer2.ToString();
				labelCurrentValue[2].text = currentAnswer3.ToString();
				labelCurrentValue[3].text = currentAnswer4.ToString();
				
				if (tappedSubmit)
				{
					tappedSubmit = false;
					if (currentAnswer1 != 0 || currentAnswer2 != 0 || currentAnswer3 != 0 || currentAnswer4 != 0)
					{
						break;
					}
				}
				
				//cycle through answer knobs according to their turns
				if (listAnswerKnob[0].currentAdjustment < -1f)
				{
					listAnswerKnob[0].Reset();
					PlaySound(clipAnswerChange);
					currentAnswer1--;
				}
				if (listAnswerKnob[0].currentAdjustment > 1f)
				{
					listAnswerKnob[0].Reset();
					PlaySound(clipAnswerChange);
					currentAnswer1++;
				}
				if (listAnswerKnob[1].currentAdjustment < -1f)
				{
					listAnswerKnob[1].Reset();
					PlaySound(clipAnswerChange);
					currentAnswer2--;
				}
				if (listAnswerKnob[1].currentAdjustment > 1f)
				{
					listAnswerKnob[1].Reset();
					PlaySound(clipAnswerChange);
					currentAnswer2++;
				}
				if (listAnswerKnob[2].currentAdjustment < -1f)
				{
					listAnswerKnob[2].Reset();
					PlaySound(clipAnswerChange);
					currentAnswer3--;
				}
				if (listAnswerKnob[2].currentAdjustment > 1f)
				{
					listAnswerKnob[2].Reset();
					PlaySound(clipAnswerChange);
					currentAnswer3++;
				}
				if (listAnswerKnob[3].currentAdjustment < -1f)
				{
					listAnswerKnob[3].Reset();
					PlaySound(clipAnswerChange);
					currentAnswer4--;
				}
				if (listAnswerKnob[3].currentAdjustment > 1f)
				{
					listAnswerKnob[3].Reset();
					PlaySound(clipAnswerChange);
					currentAnswer4++;
				}
				// The glow marks that the lever will accept a submit, which needs at least one
				// non-zero digit.
				if (currentAnswer1 != 0 || currentAnswer2 != 0 || currentAnswer3 != 0 || currentAnswer4 != 0)
				{
					spriteLeverKnobGlow.gameObject.SetActive(true);
				}
				
				else
				{
					spriteLeverKnobGlow.gameObject.SetActive(false);
				}
				
				//answer limit baskets
				if (listQuestionDisplay[currentQuestion-1] == "in") //in
				{
					if (currentAnswer1 > 1)
					{
						currentAnswer1 = 0;
					}
					if (currentAnswer1 < 0)
					{
						currentAnswer1 = 1;
					}
					if (currentAnswer3 > 1)
					{
						currentAnswer3 = 0;
					}
					if (currentAnswer3 < 0)
					{
						currentAnswer3 = 1;
					}
				}
				else
				{
					if (currentAnswer1 > 9)
					{
						currentAnswer1 = 0;
					}
					if (currentAnswer1 < 0)
					{
						currentAnswer1 = 9;
					}
					if (currentAnswer3 > 9)
					{
						currentAnswer3 = 0;
					}
					if (currentAnswer3 < 0)
					{
						currentAnswer3 = 9;
					}
				}
				
				if (currentAnswer2 > 9)
				{
					currentAnswer2 = 0;
				}
				if (currentAnswer2 < 0)
				{
					currentAnswer2 = 9;
				}
				if (currentAnswer4 > 9)
				{
					currentAnswer4 = 0;
				}
				if (currentAnswer4 < 0)
				{
					currentAnswer4 = 9;
				}
				yield return null;
			}

			if (isPlayingTutorial)
			{
				objectTutorialStep[0].SetActive(false);
			}
			
			objectShakePassive = false;
			spriteLeverKnobGlow.gameObject.SetActive(false);
			showObjectQuestionWindow = false;
			StartCoroutine(LeverAnimation());
			
			//wait for lever to go down
			float time = 0f;
			while (time < 0.6f)
			{
				yield return null;
				time += Time.deltaTime;
			}
			
			PlaySound(clipJunkDrop);
			time = 0f;
			while (time < 0.8f)
			{
				spriteMeasureJunk.transform.localPosition =
					Vector3.Lerp(spriteMeasureJunk.transform.localPosition,
						spriteMeasureJunkPositionInitial + (Vector3.down * 700), Time.deltaTime * 4f);
				yield return null;
				time += Time.deltaTime;
			}

			spriteMeasureJunk.gameObject.SetActive(false);
			StartCoroutine(ShakeObjects());
			time = 0f;
			// Waits 1 s plus the shake duration. ShakeObjects starts in the same frame, so it has
			// finished before the answer is judged.
			while (time < 1f + objectShakeOnSubmitDuration) //Wait for animation to end (+ shake object)
			{
				yield return null;
				time += Time.deltaTime;
			}

			
			float submittedAnswer1 = 0f, submittedAnswer2 = 0f;
			
			bool questionCorrect = false;
			// Rebuilds numbers from the four digits in each unit's layout. ft and m read thousands
			// to units (0,2,4,0 gives 240). in reads feet from digits 1 and 2 and inches from
			// digits 3 and 4 (0,1,0,8 gives 1 ft 8 in). cm reads tens to hundredths (0,0,4,5 gives
			// 0.45).
			switch (listQuestionDisplay[currentQuestion-1])
			{
				case "ft":
				case "m":
					submittedAnswer1 = 
					currentAnswer1 * 1000f +
					currentAnswer2 * 100f +
					currentAnswer3 * 10f +
					currentAnswer4 * 1f;
					break;
				case "in":
					submittedAnswer1 =
						currentAnswer1 * 10f +
						currentAnswer2 * 1f;
					submittedAnswer2 =
						currentAnswer3 * 10f +
						currentAnswer4 * 1f;
					break;
				case "cm":
					submittedAnswer1 =
						currentAnswer1 * 10f +
						currentAnswer2 * 1f +
						currentAnswer3 * 0.1f +
						currentAnswer4 * 0.01f;
					break;
				default: break;
			}

			Debug.Log("Submitted answer: "+submittedAnswer1+" "+listAnswerUnit1[currentQuestion-1]+", "+submittedAnswer2+" "+listAnswerUnit2[currentQuestion-1]);
			
			AnswerP230 userAnswer = new AnswerP230();
			// The tutorial question has no server entry to match, so question_id and answer stay
			// unset. The answer is also never added to listUserAnswer. A dummy run has no server
			// response, so its answers go without a question_id.
			if (!isPlayingTutorial)
			{
				if (sQuestions != null)
				{
					userAnswer.question_id = sQuestions.data.questions[currentQuestion-1].id.ToString();
				}
				// A second part is written only when it is non-zero, so 1 ft 0 in is sent as "1
				// ft".
				if (submittedAnswer2 > 0f)
				{
					userAnswer.answer = submittedAnswer1 + " " + listAnswerUnit1[currentQuestion - 1] + ", " + submittedAnswer2 +
					                    " " +
					                    listAnswerUnit2[currentQuestion - 1];
				}
				
				else
				{
					userAnswer.answer = submittedAnswer1 + " " + listAnswerUnit1[currentQuestion - 1];
				}
			}
			
			
			
			// Mathf.Approximately absorbs float error, such as 4·0.1 + 5·0.01 differing slightly
			// from the parsed 0.45. Both parts must match; single-part answers compare their
			// second part, always 0 from the knobs, against the stored "0".
			if (Mathf.Approximately(submittedAnswer1, float.Parse(listAnswerValue1[currentQuestion - 1])) && Mathf.Approximately(submittedAnswer2, float.Parse(listAnswerValue2[currentQuestion - 1]))) //correct answer
			{
				Debug.Log("Success!");
				PlaySound(clipProducePart);
				
				spriteResultAttention.GetComponent<TweenScale>().ResetToBeginning();
				spriteResultAttention.GetComponent<TweenScale>().PlayForward();
				spriteResultAttention.GetComponent<TweenAlpha>().ResetToBeginning();
				spriteResultAttention.GetComponent<TweenAlpha>().PlayForward();
				
				
				
				int correctItem = UnityEngine.Random.Range(0, spriteResultCorrect.Length);
				spriteResultCorrect[correctItem].SetActive(true);
				spriteResultCorrect[correctItem].transform.localPosition = spriteResultSpawnPos;
				float speed = spriteResultDescendSpeedInitial;
				// Decelerates from the initial speed and stops when the speed reaches zero,
				// leaving the part below spriteResultSpawnPos.
				while (speed > 0f)
				{
					spriteResultCorrect[correctItem].transform.localPosition += (Vector3.down * speed * Time.deltaTime);
					yield return null;
					speed -= spriteResultDescendSpeedDecreaseRate * Time.deltaTime;
				}
				
				panelFeedback[0].SetActive(true);
				PlaySound(clipResultRight);
				
				time = 0f;
				while (time < 1.2f)
				{
					yield return null;
					time += Time.deltaTime;
				}
				
				// Tutorial answers don't touch the progress bar or the score; the progress slot is
				// the question number minus one.
				if (!isPlayingTutorial)
				{
					panelProgressBar.UpdateProgressBar(currentQuestion-1, true);
					playerScore++;
				}
				
				time = 0f;
				while (time < 0.3f)
				{
					yield return null;
					time += Time.deltaTime;
				}

				// Covers the screen before the next question; the next pass starts
				// ScreenCoverFadeOut to reveal it again.
				StartCoroutine(ScreenCoverFadeIn());
				
				time = 0f;
				while (time < 1f)
				{
					yield return null;
					time += Time.deltaTime;
				}
				
				panelFeedback[0].SetActive(false);
				userAnswer.correct = "1";

				spriteResultCorrect[correctItem].SetActive(false);
				
				questionCorrect = true;
			}
			
			
			
			
			else //incorrect answer
			{
				Debug.Log("Failure...");
				PlaySound(clipMachineBreak);
				
				foreach (UI2DSprite sprite in spriteFailSmoke)
				{
					sprite.gameObject.SetActive(true);
					sprite.GetComponent<TweenAlpha>().ResetToBeginning();
					sprite.GetComponent<TweenPosition>().ResetToBeginning();
				}
				
				
				// Saves the label colour so it can be restored after the red and clear flashing
				// below.
				Color tColor = labelCurrentValue[0].color;
				
				// Shows the expected answer on the four digit labels in the same layout as the
				// submit switch, for example ft 240 as 0 2 4 0 and cm 0.45 as 0 0 4 5. The last
				// digit uses Round instead of Floor, so a value like 44.999 % 10 still shows 5.
				switch (listQuestionDisplay[currentQuestion-1])
				{
					case "ft":
					case "m":
						labelCurrentValue[0].text = (Mathf.Floor(correctAnswer1 / 1000f % 10f)).ToString();
						labelCurrentValue[1].text = (Mathf.Floor(correctAnswer1 / 100f % 10f)).ToString();
						labelCurrentValue[2].text = (Mathf.Floor(correctAnswer1 / 10f % 10f)).ToString();
						labelCurrentValue[3].text = (Mathf.Round(correctAnswer1 % 10f)).ToString();
						break;
					case "in":
						labelCurrentValue[0].text = (Mathf.Floor(correctAnswer1 / 10f % 10f)).ToString();
						labelCurrentValue[1].text = (Mathf.Round(correctAnswer1 % 10f)).ToString();
						labelCurrentValue[2].text = (Mathf.Floor(correctAnswer2 / 10f % 10f)).ToString();
						labelCurrentValue[3].text = (Mathf.Round(correctAnswer2 % 10f)).ToString();
						break;
					case "cm":
						labelCurrentValue[0].text = (Mathf.Floor(correctAnswer1 / 10f % 10f)).ToString();
						labelCurrentValue[1].text = (Mathf.Floor(correctAnswer1 % 10f)).ToString();
						labelCurrentValue[2].text = (Mathf.Floor(correctAnswer1 / 0.1f % 10f)).ToString();
						labelCurrentValue[3].text = (Mathf.Round(correctAnswer1 / 0.01f % 10f)).ToString();
						break;
					default: break;
				}
				
				
				// Flashes flashesQuantity times, red then clear, each for flashesDelayPeriod; with
				// 4 and 0.3 s this takes 2.4 s, after which the digits stay red.
				for (int i = 0; i < flashesQuantity; i++)
				{
					foreach (UILabel label in labelCurrentValue)
					{
						label.color = Color.red;
					}
					
					yield return new WaitForSeconds(flashesDelayPeriod);
					
					foreach (UILabel label in labelCurrentValue)
					{
						label.color = Color.clear;
					}
					
					yield return new WaitForSeconds(flashesDelayPeriod);
				}

				foreach (UILabel label in labelCurrentValue)
				{
					label.color = Color.red;
				}
				
				panelFeedback[1].SetActive(true);
				PlaySound(clipResultWrong);
				time = 0f;
				while (time < 1.2f)
				{
					yield return null;
					time += Time.deltaTime;
				}
				
				if (!isPlayingTutorial)
				{
					panelProgressBar.UpdateProgressBar(currentQuestion-1, false);
				}
				
				time = 0f;
				while (time < 0.3f)
				{
					yield return null;
					time += Time.deltaTime;
				}
				
				StartCoroutine(ScreenCoverFadeIn());
				
				time = 0f;
				while (time < 1f)
				{
					yield return null;
					time += Time.deltaTime;
				}
				
				panelFeedback[1].SetActive(false);

				userAnswer.correct = "0";
				
				foreach (UI2DSprite sprite in spriteFailSmoke)
				{
					sprite.gameObject.SetActive(false);
				}
				foreach (UILabel label in labelCurrentValue)
				{
					label.color = tColor;
				}
				
				questionCorrect = false;
			}
			
			
			
			//question completed, start new question one-by-one until 5
			
			if (isPlayingTutorial)
			{
				if (questionCorrect)
				{
					isPlayingTutorial = false;
					objectTutorialStep[1].SetActive(true);
					//done with tutorial, ask for tutorial tap to continue
					//reset question count to 0 before next question begins
					tappedSubmit = false;
					yield return new WaitUntil(() => tappedSubmit);
					objectTutorialStep[1].SetActive(false);
				}
				else
				{
					objectTutorialStep[2].SetActive(true);
					//maintain current tutorial
					//ask player to try again
					//reset question count to 0 before next question begins
					tappedSubmit = false;
					yield return new WaitUntil(() => tappedSubmit);
					objectTutorialStep[2].SetActive(false);
				}
				currentQuestion = 0;
			}
			
			else
			{
				// Only real questions are recorded, in the order played.
				listUserAnswer.Add(userAnswer);
			}
			
		}
		
		//LOOP ENDS
		
		float f = 0f;
		while (f < 0.5f)
		{
			yield return null;
			f += Time.deltaTime;
		}
		
		Debug.Log("Game run ended. Remaining time bonus: "+timeBonus.ToString("f2")+" seconds");
		StartCoroutine(StartCalculateResult());
	}
	
	/// <summary>
	/// Only sets the flag; GameRun decides whether it submits an answer, is ignored, or dismisses a
	/// tutorial step.
	/// </summary>
	public void TapSubmit()
	{
		tappedSubmit = true;
	}
	
	

	/// <summary>
	/// Activates the cover and raises its alpha from 0 to 1 at spriteScreenCoverOpacityAdjustRate
	/// per second, about 0.83 s at 1.2, ending exactly opaque.
	/// </summary>
	IEnumerator ScreenCoverFadeIn()
	{
		StopCoroutine(ScreenCoverFadeOut());
		yield return null;
		spriteScreenCover.gameObject.SetActive(true);
		Color tc = spriteScreenCover.color;
		float adjustValue = 0f;
		while (adjustValue < 1f)
		{
			tc.a = adjustValue;
			spriteScreenCover.color = tc;
			yield return null;
			adjustValue += spriteScreenCoverOpacityAdjustRate * Time.deltaTime;
		}
		tc.a = 1f;
		spriteScreenCover.color = tc;
	}
	
	/// <summary>
	/// Lowers the cover's alpha from 1 to 0 at the same rate, then deactivates the cover so it
	/// stops drawing.
	/// </summary>
	IEnumerator ScreenCoverFadeOut()
	{
		StopCoroutine(ScreenCoverFadeIn());
		yield return null;
		Color tc = spriteScreenCover.color;
		float adjustValue = 1f;
		while (adjustValue > 0f)
		{
			tc.a = adjustValue;
			spriteScreenCover.color = tc;
			yield return null;
			adjustValue -= spriteScreenCoverOpacityAdjustRate * Time.deltaTime;
		}
		spriteScreenCover.gameObject.SetActive(false);
	}
	

	/// <summary>
	/// Both tutorial buttons close the panel and start GameRun; they differ only in
	/// isPlayingTutorial.
	/// </summary>
	public void TutorialYes()
	{
		panelTutorial.SetActive(false);
		isPlayingTutorial = true;
		
		StartCoroutine(GameRun());
	}
	
	public void TutorialNo()
	{
		panelTutorial.SetActive(false);
		isPlayingTutorial = false;
		
		StartCoroutine(GameRun());
	}
	
	
	/// <summary>
	/// Subscribes ConvertedReturnGETJSON before starting the request, so the response continues on
	/// to GameSetup. In debug builds the override difficulty replaces the stored PlayerPrefs value;
	/// when neither is set, the GetString default is sent.
	/// </summary>
	public void GETQuestion()
	{
		ServerRequest sr = new ServerRequest();
		sr.Callback_GET	+= ConvertedReturnGETJSON;
		if (Debug.isDebugBuild && overrideDifficulty != string.Empty)
		{
			StartCoroutine(sr.wwwGETQuestion(planetID, overrideDifficulty));
		}
		
		else
		{
			StartCoroutine(sr.wwwGETQuestion(planetID, PlayerPrefs.GetString("playerSelectedDiff", "NULL")));
		}
	}
	/// <summary>
	/// Parses the question response and takes the difficulty from it, which offline generation and
	/// the result both use. The world record is shown only when online and at least one top score
	/// exists; the chain then continues to GameSetup.
	/// </summary>
	void ConvertedReturnGETJSON(string jsonStr)
	{
		print ("jsonStr : " + jsonStr);

		sQuestions = JsonConvert.DeserializeObject<JsonResponseP230> (jsonStr);
		currentDifficulty = sQuestions.data.status.difficulty;
		GameSetting.SetPlanetDiff (planetID, currentDifficulty.ToString ());

		if (GameSetting.isOnline())
		{
			if (sQuestions.data.planet_top_score.Count != 0)
			{
				labelWorldRecord.text = sQuestions.data.planet_top_score[0].score.ToString();
				panelResult.GetComponent<ResultPageScript>().setWorldScore (sQuestions.data.planet_top_score[0].score.ToString());	
			}
		}

		else
		{
			labelWorldRecord.text = "Offline";
		}
		OnStoryPanelAfterGetQuestion();

	}



	
	/// <summary>
	/// Computes the result from the score, questions answered, remaining time bonus and difficulty,
	/// builds the JSON payload and posts it. The result page is shown without waiting for the
	/// post's reply.
	/// </summary>
	IEnumerator StartCalculateResult ()
	{
		audioSourceBGM.GetComponent<AudioSource>().Stop();
		// The difficulty is the server response's, or in a dummy run the one chosen in Start, and
		// the planet is this game's, so a dummy run with no sQuestions gets a result too.
		string diff = currentDifficulty.ToString ();
		yield return new WaitForSeconds(0.2f);
		
		GameResult gr = new GameResult ();
		// currentQuestion is 5 here, because normal passes count up from 0 and the tutorial always
		// resets it to 0.
		gr = GameUtilZap.calculateGameResult (planetID, diff, playerScore, currentQuestion, timeBonus, 60);

		print ("gr.userScore : " + gr.userScore);
		
		//POST DATA
		JsonResultP230 jr = new JsonResultP230();
		BadgesP230 badges = new BadgesP230();

		badges.accuracy = gr.isAcquiredAccuracyBadge.ToString();
		badges.speed = gr.isAcquiredSpeedBadge.ToString();
		
		jr.score = gr.userScore.ToString();
		jr.status = gr.isPassed.ToString();
		jr.difficulty = diff;
		jr.badges = badges;
		// Holds only non-tutorial answers, in question order.
		jr.answers = listUserAnswer;
		
		string serializedResult = JsonConvert.SerializeObject (jr);

		ServerRequest	sr = new ServerRequest();
		sr.Callback_POST += sr_PostCallBack;
		StartCoroutine (sr.wwwPOSTGameResult (planetID, serializedResult));

		panelResult.gameObject.SetActive(true);
		panelGeneralUI.SetActive(false);
		
		panelResult.GetComponent<ResultPageScript>().
			setScore (planetID, gr.userAccuracy, gr.userScore, gr.rank, 
			          gr.isAcquiredSpeedBadge, gr.isAcquiredAccuracyBadge, 
			          gr.isPassed, diff, gameTitle, 
			          listUserRankNames, labelWorldRecord.text, sQuestions != null ? sQuestions.data.coin_rewards : null);
	}
	
	/// <summary>
	/// Only logs the reply; nothing else depends on it.
	/// </summary>
	void sr_PostCallBack (string postResult)
	{
		print ("postResult : " + postResult);
	}

	public void OnStoryPanelAfterGetQuestion()
	{
		
		labelStoryText.text = GameSetting.GetLocalizedString(stringStoryText);
		StartCoroutine(GameSetup());
	}
	#endregion
	
	#region RETURN JSON CLASS
	
	/// <summary>
	/// Property names are the JSON keys under Newtonsoft's default mapping, so renaming one breaks
	/// reading or writing that field.
	/// </summary>
	public class JsonResponseP230
	{
		public string status { get; set; }
		public ResponseDataP230 data { get; set; }
	}
	
	public class ResponseDataP230
	{
		public ResponsePlanetP230 planet { get; set; }
		public ResponseStatusP230 status { get; set; }
		public List<PlanetTopScoreP230> planet_top_score { get; set; }
		public List <ResponseQuestionsP230> questions { get; set; }
		public ResponseCoinReward coin_rewards{ get; set; }
	}

	public class PlanetTopScoreP230
	{
		public string nickname1 { get; set; }
		public string nickname2 { get; set; }
		public string avatar { get; set; }
		public int score { get; set; }
	}


	/// <summary>
	/// GameRun uses id as question_id, and GenerateQuestion reads the unit and answer fields as
	/// strings; answer_2 may be empty for single-part answers.
	/// </summary>
	public class ResponseQuestionsP230
	{
		public int id  { get; set; } 
		public string question { get; set; }
		public string question_unit{ get; set; }
		public string answer_1{ get; set; }
		public string answer_1_unit{ get; set; }
		public string answer_2{ get; set; }
		public string answer_2_unit{ get; set; }
		public int difficulty  { get; set; } 
	}
	
	public class ResponsePlanetP230
	{
		public int id { get; set; }
		public string name { get; set; }
		public string description { get; set; }
		public int question_count { get; set; }
		public BadgeGetP230 badges{ get; set; }
	}
	
	public class SubjectP230
	{
		public string subject_code { get; set; }
		public string name { get; set; }
		public string description { get; set; }
	}
	
	public class ResponseSubjectsP230
	{
		public string id { get; set; }
		public string code  { get; set; } 
	}

    
    
	public class ResponseStatusP230
	{
		public int star { get; set; }
		public int difficulty { get; set; }
		public int top_score  { get; set; } 
	}
	
	public class BadgeGetP230
	{
		public string speed  { get; set; } 
		public string accuracy  { get; set; } 
		public string score_mul_base  { get; set; } 
		public string score_mul_accuracy  { get; set; } 
		public string score_mul_speed  { get; set; } 
	}
	
	
	//SEND
	public class JsonResultP230
	{
		/// <summary>
		/// Posted by StartCalculateResult, with every value sent as a string.
		/// </summary>
		public string score { get; set; }
		public string status { get; set; }
		public string difficulty { get; set; }
		public BadgesP230 badges { get; set; }
		public List <AnswerP230> answers { get; set; }
	}

	public class AnswerP230
	{
		public string question_id  { get; set; } 
		public string answer  { get; set; } 
		/// <summary>
		/// Set to "1" or "0" after GameRun judges the answer.
		/// </summary>
		public string correct  { get; set; } 
	}
	
	public class BadgesP230
	{
		public string speed  { get; set; } 
		public string accuracy  { get; set; } 
	}
	
	
	#endregion
	
	
}
