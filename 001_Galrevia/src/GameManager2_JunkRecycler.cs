/*
 * Runs one measuring quiz round: the player measures two scaled junk sprites with a draggable
 * ruler, dials their difference on a knob, then pulls a lever to submit. Start either picks a
 * debug difficulty and sets up locally, or requests questions from the server, whose callback
 * deserializes them into the nested response classes. GameSetup fills parallel question lists and
 * shows the tutorial choice, and TutorialYes or TutorialNo then starts the GameRun coroutine.
 * GameRun plays five scored questions, waiting on the tappedSubmit flag that TapSubmit raises, and
 * collects the answers. StartCalculateResult then scores the run, posts a JSON result and opens
 * the result page.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Purchasing;
using System.Collections.Generic;
using System;
using Newtonsoft.Json;
using UnityEngine.SceneManagement;

public class GameManager2_JunkRecycler : MonoBehaviour {

	/// <summary>
	/// Shape of the question response that ConvertedReturnGETJSON deserializes with
	/// Newtonsoft.Json; properties are matched to the JSON keys by name, so renaming one silently
	/// leaves it null.
	/// </summary>
	public class JsonResponseP228
	{
		public string status { get; set; }
		public ResponseDataP228 data { get; set; }
	}

	/// <summary>
	/// Payload of the question response; GenerateQuestion reads the first five entries of
	/// questions, and ConvertedReturnGETJSON reads status.difficulty and planet_top_score.
	/// </summary>
	public class ResponseDataP228
	{
		public ResponsePlanetP228 planet { get; set; }
		public ResponseStatusP228 status { get; set; }
		public List<PlanetTopScoreP228> planet_top_score { get; set; }
		public List<ResponseQuestionsP228> questions { get; set; }

		public ResponseCoinReward coin_rewards { get; set; }
	}


	/// <summary>
	/// One leaderboard row; only the score of the first row is read, as the world record.
	/// </summary>
	public class PlanetTopScoreP228
	{
		public string nickname1 { get; set;}
		public string nickname2 { get; set;}
		public string avatar { get; set; }
		public int score { get; set; }
	}


	/// <summary>
	/// A single server question; question_object_1 and question_object_2 are the two item lengths
	/// and answer is their expected difference, all of which GameRun parses as integers.
	/// </summary>
	public class ResponseQuestionsP228
	{
		public int id { get; set; }
		public string question { get; set; }
		public string question_object_1 { get; set; }
		public string question_object_2 { get; set; }
		public string answer { get; set; }
		public int difficulty { get; set; }
	}

	/// <summary>
	/// Planet description returned with the questions; this class only passes it through
	/// deserialization.
	/// </summary>
	public class ResponsePlanetP228
	{
		public int id { get; set; }
		public string name { get; set; }
		public string description { get; set; }
		public int question_count { get; set; }
		public BadgeGetP228 badges { get; set; }
	}

	public class SubjectP228
	{
		public string subject_code { get; set; }
		public string name { get; set; }
		public string description { get; set; }
	}

	public class ResponseSubjectsP228
	{
		public string id { get; set; }
		public string code { get; set; }
	}


	/// <summary>
	/// Player status for the planet; difficulty from here becomes currentDifficulty and selects
	/// rotations, units and ruler scale.
	/// </summary>
	public class ResponseStatusP228
	{
		public int star { get; set; }
		public int difficulty { get; set; }
		public int top_score { get; set; }
	}

	/// <summary>
	/// Badge thresholds arrive as strings and are not read by this class.
	/// </summary>
	public class BadgeGetP228
	{
		public string speed { get; set; }
		public string accuracy { get; set; }
		public string score_mul_base { get; set; }
		public string score_mul_accuracy { get; set; }
		public string score_mul_speed { get; set; }
	}



	/// <summary>
	/// Result body posted by StartCalculateResult; every scalar is sent as a string, including
	/// booleans converted with ToString.
	/// </summary>
	public class JsonResultP228
	{
		public string score { get; set; }
		public string status { get; set; }
		public string difficulty { get; set; }
		public BadgesP228 badges { get; set; }
		public List<AnswerP228> answers { get; set; }
	}

	/// <summary>
	/// One answered scored question; correct is "1" or "0", and question_id stays null when no
	/// server questions were loaded.
	/// </summary>
	public class AnswerP228
	{
		public string question_id { get; set; }
		public string answer { get; set; }
		public string correct { get; set; }
	}

	public class BadgesP228
	{
		public string speed { get; set; }
		public string accuracy { get; set; }
	}


	/// <summary>
	/// When true in a debug build, Start skips the server and GenerateQuestion produces random
	/// questions locally.
	/// </summary>
	[Header("Admin Options")]
	public bool useDummyQuestion;
	/// <summary>
	/// Empty means no override; in a debug build any other value replaces the stored player
	/// difficulty and must parse as an integer in the dummy path.
	/// </summary>
	public string overrideDifficulty = string.Empty;
	/// <summary>
	/// Expected in 1..5; GameRun indexes pixelPerUnitPerDifficulty with it minus one, and the
	/// switches on it leave defaults for other values.
	/// </summary>
	public int currentDifficulty;

	/// <summary>
	/// Null until the GET callback runs, and stays null in a dummy run, which is why later reads of
	/// it are null-checked.
	/// </summary>
	public JsonResponseP228 sQuestions;
	/// <summary>
	/// Filled only with scored answers, in question order, and sent as the answers array of the
	/// result.
	/// </summary>
	List<AnswerP228> listUserAnswer = new List<AnswerP228>();
	/// <summary>
	/// Passed to the result page for its rank display.
	/// </summary>
	public string[] listUserRankNames = new string[] { "Beginner", "Rookie", "Captain", "Ranger", "Champion" };

	[Header("Objects and Items")]
	public int[] pixelPerUnitPerDifficulty;
	public GameObject objectMeasuringRuler;
	Vector3 objectMeasuringRulerInitialPosition;
	public UI2DSprite objectMeasuringRulerSprite;
	public GameObject objectMeasuringRulerIcon;
	/// <summary>
	/// Half-extents of the rectangle the ruler is clamped to each frame while answering.
	/// </summary>
	public Vector2 objectMeasuringRulerBorder;

	/// <summary>
	/// When true, an item's value sets the sprite height and the sprite is turned a further -90
	/// degrees, so the measured side still follows the question rotation.
	/// </summary>
	public bool junkSpritesUseHeightInstead;
	public Sprite[ ] listSpriteJunk;
	public UI2DSprite[] spriteMeasureJunk;
	public Vector3 spriteMeasureJunkPositionInitial;
	public Vector3 spriteMeasureJunkPositionPerOther;

	/// <summary>
	/// Three knobs in a fixed order: index 0 adjusts item 1, index 1 item 2, and index 2 the answer
	/// that is actually graded.
	/// </summary>
	public AnswerKnob_JunkRecycler[] listAnswerKnob;
	public UI2DSprite spriteLeverHandleSubmit;
	public UI2DSprite spriteLeverKnobSubmit;
	public UI2DSprite spriteLeverKnobGlow;
	/// <summary>
	/// Lever handle scale changes by this much per second on the way down and twice as fast on the
	/// way back up.
	/// </summary>
	public float spriteLeverSubmitAdjustRate = 1f;
	public float spriteLeverSubmitAdjustTarget = 0.4f;

	public GameObject[] objectShakeOnSubmit;
	public float objectShakeOnSubmitStrength = 10f;
	public float objectShakeOnSubmitIntensity = 0.04f;
	public float objectShakeOnSubmitDuration = 0.6f;
	/// <summary>
	/// Toggled by GameRun so passive bumps happen only while a question is being answered.
	/// </summary>
	bool objectShakePassive;
	public float objectShakePassiveBetweenBumps = 1.3f;

	public GameObject[] spriteResultCorrect;
	public Vector3 spriteResultSpawnPos;
	public UI2DSprite spriteResultAttention;
	public UI2DSprite[] spriteFailSmoke;
	/// <summary>
	/// The reward part falls with a speed that starts here and drops at the decrease rate; with 200
	/// and 150 it stops after about 1.33 s, having fallen about 133 units.
	/// </summary>
	public float spriteResultDescendSpeedInitial = 200f;
	public float spriteResultDescendSpeedDecreaseRate = 150f;
	/// <summary>
	/// Each flash is red then clear for flashesDelayPeriod, so 4 flashes at 0.3 s take 2.4 s.
	/// </summary>
	public int flashesQuantity = 4;
	public float flashesDelayPeriod = 0.3f;
	public UILabel labelRulerUnit;
	public UI2DSprite spriteScreenCover;
	public float spriteScreenCoverOpacityAdjustRate = 1.2f;

	/// <summary>
	/// 1-based index of the question in progress; the tutorial temporarily sets it to 6 to use the
	/// sixth list entry, and the loop ends once it reaches 5.
	/// </summary>
	int currentQuestion;
	public UILabel labelCurrentQuestion;
	/// <summary>
	/// Four parallel lists indexed by question number minus one; GenerateQuestion appends five
	/// questions and then the fixed tutorial question as a sixth entry.
	/// </summary>
	List<string> listQuestionDisplay = new List<string>();
	List<string> listQuestionItem1 = new List<string>();
	List<string> listQuestionItem2 = new List<string>();
	List<string> listAnswer = new List<string>();
	public GameObject objectCurrentQuestionWindow;
	public UILabel labelCurrentItemValue1;
	public UILabel labelCurrentItemValue2;
	public UILabel labelCurrentAnswer;
	public UILabel labelStoryText;

	/// <summary>
	/// True while the practice question runs; it stays true after a wrong practice answer, so the
	/// practice repeats until answered correctly.
	/// </summary>
	bool isPlayingTutorial;
	public GameObject[] objectTutorialStep;

	[Header("Sounds")]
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

	[Header("Other Objects")]
	public GameObject panelLoading;
	public GameObject panelTutorial;
	public GameObject panelGeneralUI;
	public ProgressBar panelProgressBar;
	public GameObject[] panelFeedback; //0 success 1 failure
	public ResultPageScript panelResult;

	[Header("Score")]
	public UILabel labelPlayerScore;
	public UILabel labelWorldRecord;
	/// <summary>
	/// Count of correct scored answers; the label multiplies it by 1000 for display.
	/// </summary>
	int playerScore = 0;

	const string gameTitle = "Junk Comparator";
	const string gameID = "43";
	const string planetID = "228";

	string stringStoryText = "Hey Mathling, help us recycle junk and make them into usable parts.";
	/// <summary>
	/// Seconds of bonus left; GameRun subtracts answering time from it and the remainder goes to
	/// the result calculation.
	/// </summary>
	float timeBonus = 240f;
	/// <summary>
	/// Replaced in GameRun from pixelPerUnitPerDifficulty before any sprite is sized.
	/// </summary>
	int pixelPerUnit = 40;
	/// <summary>
	/// Rotation in degrees of the first junk sprite; the ruler also turns to this angle while it
	/// lies left of x = 120.
	/// </summary>
	float randomRotation1;
	/// <summary>
	/// Rotation in degrees of the second junk sprite; the ruler turns to this angle at x = 120 or
	/// beyond, and EnableRuler snaps to it when the ruler is already out.
	/// </summary>
	float randomRotation2;

	/// <summary>
	/// Set by TapSubmit and consumed by GameRun; each wait clears it afterwards so one tap advances
	/// only one step.
	/// </summary>
	bool tappedSubmit;

	// Use this for initialization
	void Start ()
	{
		// Hides interactive parts and disables the knobs until GameRun enables them; the screen
		// cover starts opaque and is faded out for the first question.
		panelLoading.SetActive (true);
		panelTutorial.SetActive (false);
		spriteScreenCover.gameObject.SetActive (true);
		spriteLeverKnobGlow.gameObject.SetActive (false);
		foreach (UI2DSprite uis in spriteMeasureJunk) {
			uis.gameObject.SetActive (false);
		}

		foreach (AnswerKnob_JunkRecycler akj in listAnswerKnob) {
			akj.draggableBox.enabled = false;
		}

		// Stored so each question can put the ruler back at its start position.
		objectMeasuringRulerInitialPosition = objectMeasuringRuler.transform.localPosition;
		objectMeasuringRulerSprite.gameObject.SetActive (false);
		objectMeasuringRuler.GetComponent<BoxCollider2D> ().enabled = false;
		objectMeasuringRulerIcon.GetComponent<UIWidget> ().alpha = 0f;

		labelCurrentItemValue1.text = "0 cm";
		labelCurrentItemValue2.text = "0 cm";
		labelCurrentAnswer.text = "0 cm";


		// Dummy path only in debug builds: difficulty comes from the override or the stored
		// selection and setup starts at once; otherwise setup waits for the server callback.
		if(Debug.isDebugBuild && useDummyQuestion)
		{
			string planetDiff = PlayerPrefs.GetString("playerSelectedDiff");
			if(Debug.isDebugBuild && overrideDifficulty != string.Empty) {
				planetDiff = overrideDifficulty;
			}
			currentDifficulty = int.Parse(planetDiff);
			StartCoroutine( GameSetup() );
		}
		else
		{
			GETQuestion ();
		}


	}

	/// <summary>
	/// Waits one frame, fills the question lists, then swaps the loading panel for the tutorial
	/// choice and starts the music.
	/// </summary>
	IEnumerator GameSetup ()
	{
		yield return null;
		labelStoryText.text = GameSetting.GetLocalizedString(stringStoryText);
		GenerateQuestion ();
		panelLoading.SetActive (false);
		panelTutorial.SetActive (true);
		audioSourceBGM.Play ();
	}

	/// <summary>
	/// Fills the four parallel question lists with five scored questions and then one fixed
	/// practice question.
	/// </summary>
	void GenerateQuestion ()
	{
		string question = string.Empty;
		string itemValue1 = string.Empty;
		string itemValue2 = string.Empty;
		string answer = string.Empty;
		// Local generation is used in a debug dummy run or whenever GameSetting reports being
		// offline; otherwise sQuestions must already hold at least five questions.
		if ((Debug.isDebugBuild && useDummyQuestion) || !GameSetting.isOnline()) {
			Debug.Log ("Generating questions for offline use...");
			for (int currentQuestion = 0; currentQuestion < 5; currentQuestion++) {
				question = "What is the difference?";
				int rangeMin = 1;
				int rangeMax = 10;
				// Random.Range with ints excludes the maximum, so difficulties 1 and 2 draw 1..9,
				// 3 and 4 draw 1..14, and 5 draws 1..19.
				switch (currentDifficulty) {
				case 1:
					break;
				case 2:
					break;
				case 3:
				case 4:
					rangeMin = 1;
					rangeMax = 15;
					break;
				case 5:
					rangeMin = 1;
					rangeMax = 20;
					break;
				}
				int generatedValue1 = UnityEngine.Random.Range (rangeMin, rangeMax);
				int generatedValue2 = generatedValue1;
				// Redraws until the two lengths differ, so the answer is at least 1 and can be
				// dialled, since submit needs a nonzero answer; for example 7 and 3 give 4.
				while (generatedValue1 == generatedValue2) {
					generatedValue2 = UnityEngine.Random.Range (rangeMin, rangeMax);
				}
				int correctAnswer = Mathf.Abs (generatedValue1 - generatedValue2);
				itemValue1 = generatedValue1.ToString ();
				itemValue2 = generatedValue2.ToString ();
				answer = correctAnswer.ToString ();
				listQuestionDisplay.Add (question);
				listQuestionItem1.Add (itemValue1);
				listQuestionItem2.Add (itemValue2);
				listAnswer.Add (answer);
				Debug.Log ((currentQuestion + 1) + ": " + question + " | " + itemValue1 + " | " + itemValue2 + " | " + answer);
			}
		} else {
			Debug.Log ("Using online-generated questions...");
			for (int currentQuestion = 0; currentQuestion < 5; currentQuestion++) {
				question = sQuestions.data.questions [currentQuestion].question;
				itemValue1 = sQuestions.data.questions [currentQuestion].question_object_1;
				itemValue2 = sQuestions.data.questions [currentQuestion].question_object_2;
				answer = sQuestions.data.questions [currentQuestion].answer;
				listQuestionDisplay.Add (question);
				listQuestionItem1.Add (itemValue1);
				listQuestionItem2.Add (itemValue2);
				listAnswer.Add (answer);
				Debug.Log ((currentQuestion + 1) + ": " + question + " | " + itemValue1 + " | " + itemValue2 + " | " + answer);
			}
		}


		// The practice question at list index 5, reached when GameRun sets currentQuestion to 6;
		// its answer is 2.
		question = "What is the difference?";
		itemValue1 = "5";
		itemValue2 = "3";
		answer = "2";
		listQuestionDisplay.Add (question);
		listQuestionItem1.Add (itemValue1);
		listQuestionItem2.Add (itemValue2);
		listAnswer.Add (answer);
	}

	void Update ()
	{
		// Rewritten every frame, so 3 correct answers show as 3000.
		labelPlayerScore.text = (playerScore * 1000).ToString ();
	}

	void PlaySound (AudioClip clip)
	{
		if (audioSourceSFX != null && clip != null) {
			audioSourceSFX.PlayOneShot (clip);
		}
	}

	/// <summary>
	/// Shrinks the handle vertically from scale 1 to the target and back, keeping the knob on top
	/// by placing it at handle height times scale; with rate 1 and target 0.4 the pull takes about
	/// 0.6 s and the return about 0.3 s.
	/// </summary>
	IEnumerator LeverAnimation ()
	{
		yield return null;
		PlaySound (clipLeverActivate);
		for (float cf = 1f; cf > spriteLeverSubmitAdjustTarget; cf -= spriteLeverSubmitAdjustRate * Time.deltaTime) {
			spriteLeverHandleSubmit.transform.localScale = new Vector3 (1f, cf, 1f);
			spriteLeverKnobSubmit.transform.localPosition = spriteLeverHandleSubmit.transform.localPosition + Vector3.up * (float)spriteLeverHandleSubmit.height * cf;
			yield return null;
		}
		for (float cf = spriteLeverSubmitAdjustTarget; cf < 1f; cf += spriteLeverSubmitAdjustRate * Time.deltaTime * 2f) {
			spriteLeverHandleSubmit.transform.localScale = new Vector3 (1f, cf, 1f);
			spriteLeverKnobSubmit.transform.localPosition = spriteLeverHandleSubmit.transform.localPosition + Vector3.up * (float)spriteLeverHandleSubmit.height * cf;
			yield return null;
		}
		// Snaps to the exact rest pose, since the loops stop short of 1 by up to one frame's step.
		spriteLeverKnobSubmit.transform.localPosition = spriteLeverHandleSubmit.transform.localPosition + Vector3.up * (float)spriteLeverHandleSubmit.height;
		spriteLeverHandleSubmit.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Moves every shake object down and back up by the same amount in each cycle, so they return
	/// to their start whatever the frame times; the loop ends once the summed frame time passes the
	/// duration.
	/// </summary>
	IEnumerator ShakeObjects ()
	{
		yield return null;
		PlaySound (clipMachineShake);
		float shakeTime = 0f;
		while (shakeTime < objectShakeOnSubmitDuration) {
			foreach (GameObject go in objectShakeOnSubmit) {
				go.transform.localPosition += Vector3.down * objectShakeOnSubmitStrength;
			}
			for (float cf = 0; cf < objectShakeOnSubmitIntensity; cf += Time.deltaTime) {
				shakeTime += Time.deltaTime;
				yield return null;
			}
			foreach (GameObject go in objectShakeOnSubmit) {
				go.transform.localPosition += Vector3.up * objectShakeOnSubmitStrength;
			}
			for (float cf = 0; cf < objectShakeOnSubmitIntensity; cf += Time.deltaTime) {
				shakeTime += Time.deltaTime;
				yield return null;
			}
		}
	}


	/// <summary>
	/// Runs for the rest of the scene; after each pause it gives one half-strength bump, but only
	/// while objectShakePassive is set.
	/// </summary>
	IEnumerator ShakeObjectsPassively ()
	{
		yield return null;
		while (true) {
			yield return new WaitForSeconds (objectShakePassiveBetweenBumps);
			if (objectShakePassive) {
				foreach (GameObject go in objectShakeOnSubmit) {
					go.transform.localPosition += Vector3.down * 0.5f * objectShakeOnSubmitStrength;
				}
				yield return new WaitForSeconds (objectShakeOnSubmitIntensity * 1.2f);
				foreach (GameObject go in objectShakeOnSubmit) {
					go.transform.localPosition += Vector3.up * 0.5f * objectShakeOnSubmitStrength;
				}
			}
		}
	}

	/// <summary>
	/// Plays the questions in order, using the shared question lists and tappedSubmit, and finally
	/// starts result calculation; it is started once, by TutorialYes or TutorialNo.
	/// </summary>
	IEnumerator GameRun ()
	{
		yield return null;
		pixelPerUnit = pixelPerUnitPerDifficulty [currentDifficulty - 1];
		StartCoroutine (ShakeObjectsPassively ());
		// The loop ends once currentQuestion reaches 5; a practice run first sets it to 6 and
		// afterwards back to 0, so the five scored questions still follow.
		while (currentQuestion < 5) {
			currentQuestion++;

			if (isPlayingTutorial)
			{
				currentQuestion = 6;
			}

			Debug.Log ("Question " + currentQuestion + ".");
			int currentItem1 = 0;
			int currentItem2 = 0;
			int currentAnswer = 0;
			// Only the third knob is graded against this; the two item knobs are for display only.
			int correctAnswer = int.Parse (listAnswer [currentQuestion - 1]);
			objectShakePassive = true;
			randomRotation1 = UnityEngine.Random.Range (45f, 65f);
			randomRotation2 = UnityEngine.Random.Range (45f, 65f);
			// Overrides the default angles: 1 gives both 90, 2 one shared angle in 25..65, 3
			// separate angles in 25..65, 4 both 0 or both 90, and 5 separate angles in 0..90.
			switch (currentDifficulty) {
			case 1:
				randomRotation1 = randomRotation2 = 90f;
				break;
			case 2:
				randomRotation1 = randomRotation2 = UnityEngine.Random.Range (25f, 65f);
				break;
			case 3:
				randomRotation1 = UnityEngine.Random.Range (25f, 65f);
				randomRotation2 = UnityEngine.Random.Range (25f, 65f);
				break;
			case 4:
				randomRotation1 = randomRotation2 = UnityEngine.Random.Range (0, 2) * 90f;
				break;
			case 5:
				randomRotation1 = UnityEngine.Random.Range (0f, 90f);
				randomRotation2 = UnityEngine.Random.Range (0f, 90f);
				break;
			}

			tappedSubmit = false;
			string measuringUnit = "cm";
			int measuringUnitInt = 0;
			// The unit only changes the label text, not the sprite sizes: difficulty 1 is cm, 2
			// in, 3 cm or in, 4 in or ft, and 5 any of the three.
			switch (currentDifficulty) {
			case 1:
				measuringUnitInt = 0;
				break;
			case 2:
				measuringUnitInt = 1;
				break;
			case 3:
				measuringUnitInt = UnityEngine.Random.Range (0, 2);
				break;
			case 4:
				measuringUnitInt = UnityEngine.Random.Range (1, 3);
				break;
			case 5:
				measuringUnitInt = UnityEngine.Random.Range (0, 3);
				break;
			}
			switch (measuringUnitInt) {
			case 0:
				measuringUnit = "cm";
				break;
			case 1:
				measuringUnit = "in";
				break;
			case 2:
				measuringUnit = "ft";
				break;
			}

			StartCoroutine (ScreenCoverFadeOut ());
			objectMeasuringRuler.transform.localPosition = objectMeasuringRulerInitialPosition;
			objectMeasuringRulerSprite.gameObject.SetActive (false);
			// Ruler art is scaled relative to 50 pixels per unit, so a pixelPerUnit of 40 gives
			// scale 0.8 and its ticks match the junk sizes.
			objectMeasuringRulerSprite.transform.localScale = Vector3.one * (float)pixelPerUnit / 50f;
			objectMeasuringRuler.GetComponent<BoxCollider2D> ().enabled = true;
			objectMeasuringRulerIcon.SetActive (true);
			objectMeasuringRulerIcon.GetComponent<TweenPosition> ().enabled = true;
			objectMeasuringRulerIcon.GetComponent<TweenPosition> ().ResetToBeginning ();
			objectMeasuringRulerIcon.GetComponent<TweenPosition> ().PlayForward ();
			objectMeasuringRulerIcon.GetComponent<TweenScale> ().ResetToBeginning ();
			objectMeasuringRulerIcon.GetComponent<UIWidget> ().alpha = 1f;
			labelCurrentQuestion.text = GameSetting.GetLocalizedString( listQuestionDisplay [currentQuestion - 1] );

			foreach (AnswerKnob_JunkRecycler akj in listAnswerKnob) {
				akj.Reset ();
				akj.draggableBox.enabled = true;
			}

			// Picks two different sprites, so listSpriteJunk needs at least two entries or this
			// loop never ends.
			int junkSpriteUse1 = UnityEngine.Random.Range (0, listSpriteJunk.Length);
			int junkSpriteUse2 = 0;
			do {
				junkSpriteUse2 = UnityEngine.Random.Range (0, listSpriteJunk.Length);
			} while (junkSpriteUse1 == junkSpriteUse2);
			spriteMeasureJunk [0].sprite2D = listSpriteJunk [junkSpriteUse1];
			spriteMeasureJunk [1].sprite2D = listSpriteJunk [junkSpriteUse2];
			for (int i = 0; i < spriteMeasureJunk.Length; i++) {
				spriteMeasureJunk [i].gameObject.SetActive (true);
				// Starts each sprite 1000 units above its slot; the answering loop lerps it down
				// into place.
				spriteMeasureJunk [i].transform.localPosition = spriteMeasureJunkPositionInitial + spriteMeasureJunkPositionPerOther * (float)i + Vector3.up * 1000f;
				int tempWidth = 0;
				int tempHeight = 0;
				if (i == 0) {
					spriteMeasureJunk [i].transform.rotation = Quaternion.Euler (0f, 0f, randomRotation1);
				}
				if (i == 1) {
					spriteMeasureJunk [i].transform.rotation = Quaternion.Euler (0f, 0f, randomRotation2);
				}
				if (!junkSpritesUseHeightInstead) {
					if (i == 0) {
						tempWidth = int.Parse (listQuestionItem1 [currentQuestion - 1]) * pixelPerUnit;
					}
					if (i == 1) {
						tempWidth = int.Parse (listQuestionItem2 [currentQuestion - 1]) * pixelPerUnit;
					}
					// Width is value times pixels per unit and height keeps the sprite's aspect;
					// for value 7 at 40 px and a 200x100 sprite, width is 280 and height 140.
					tempHeight = Mathf.RoundToInt (1f * spriteMeasureJunk [i].sprite2D.rect.height * tempWidth / spriteMeasureJunk [i].sprite2D.rect.width);
				} else {
					spriteMeasureJunk [i].transform.Rotate (0f, 0f, -90f);
					if (i == 0) {
						tempHeight = int.Parse (listQuestionItem1 [currentQuestion - 1]) * pixelPerUnit;
					}
					if (i == 1) {
						tempHeight = int.Parse (listQuestionItem2 [currentQuestion - 1]) * pixelPerUnit;
					}
					tempWidth = Mathf.RoundToInt (1f * spriteMeasureJunk [i].sprite2D.rect.width * tempHeight / spriteMeasureJunk [i].sprite2D.rect.height);
				}
				spriteMeasureJunk [i].width = tempWidth;
				spriteMeasureJunk [i].height = tempHeight;
			}

			// In the practice run the sprites are placed directly and the player taps through
			// tutorial steps 0 to 3 and then 6, so objectTutorialStep needs at least seven
			// entries.
			if (isPlayingTutorial)
			{
				for (int k = 0; k < spriteMeasureJunk.Length; k++) {
					spriteMeasureJunk [k].transform.localPosition = spriteMeasureJunkPositionInitial + spriteMeasureJunkPositionPerOther * (float)k;
				}

				tappedSubmit = false;
				objectTutorialStep[0].SetActive(true);
				yield return new WaitUntil(()=>(tappedSubmit));
				tappedSubmit = false;
				objectTutorialStep[0].SetActive(false);
				objectTutorialStep[1].SetActive(true);
				yield return new WaitUntil(()=>(tappedSubmit));
				tappedSubmit = false;
				objectTutorialStep[1].SetActive(false);
				objectTutorialStep[2].SetActive(true);
				yield return new WaitUntil(()=>(tappedSubmit));
				tappedSubmit = false;
				objectTutorialStep[2].SetActive(false);
				objectTutorialStep[3].SetActive(true);
				yield return new WaitUntil(()=>(tappedSubmit));
				tappedSubmit = false;
				objectTutorialStep[3].SetActive(false);

				objectTutorialStep[6].SetActive(true);

				yield return new WaitUntil(()=>(tappedSubmit));
				tappedSubmit = false;
				objectTutorialStep[6].SetActive(false);
				tappedSubmit = false;
			}

			while (true) {
				// timeBonus counts down only while the player is answering a scored question, not
				// during the animations or the tutorial. Its remaining value is passed to the result
				// calculation.
				if (!isPlayingTutorial) {
					timeBonus -= Time.deltaTime;
				}
				labelCurrentItemValue1.text = (currentItem1).ToString () + " " + measuringUnit;
				labelCurrentItemValue2.text = (currentItem2).ToString () + " " + measuringUnit;
				labelCurrentAnswer.text = (currentAnswer).ToString () + " " + measuringUnit;
				labelRulerUnit.text = measuringUnit;
				// A tap with the answer still at 0 is consumed and ignored; only a nonzero answer
				// leaves the loop.
				if (tappedSubmit) 
				{
					tappedSubmit = false;
					if (currentAnswer > 0) 
					{
						break;
					}
				}
				int knob = 0;
				// A knob dragged past -1 lowers its value by one and its box is moved back by one
				// switch distance, so a long drag steps the value once per distance travelled.
				if (listAnswerKnob [knob].currentAdjustment < -1f) {
					listAnswerKnob [knob].draggableBox.transform.localPosition += Vector3.right * listAnswerKnob [knob].dragRequirementToSwitch;
					PlaySound (clipAnswerChange);
					currentItem1--;
				}
				if (listAnswerKnob [knob].currentAdjustment > 1f) {
					listAnswerKnob [knob].draggableBox.transform.localPosition += Vector3.left * listAnswerKnob [knob].dragRequirementToSwitch;
					PlaySound (clipAnswerChange);
					currentItem1++;
				}
				// Each dialled value is clamped to 0..20, which covers every generated difference.
				if (currentItem1 < 0) {
					currentItem1 = 0;
				}
				if (currentItem1 > 20) {
					currentItem1 = 20;
				}

				knob = 1;
				if (listAnswerKnob [knob].currentAdjustment < -1f) {
					listAnswerKnob [knob].draggableBox.transform.localPosition += Vector3.right * listAnswerKnob [knob].dragRequirementToSwitch;
					PlaySound (clipAnswerChange);
					currentItem2--;
				}
				if (listAnswerKnob [knob].currentAdjustment > 1f) {
					listAnswerKnob [knob].draggableBox.transform.localPosition += Vector3.left * listAnswerKnob [knob].dragRequirementToSwitch;
					PlaySound (clipAnswerChange);
					currentItem2++;
				}
				if (currentItem2 < 0) {
					currentItem2 = 0;
				}
				if (currentItem2 > 20) {
					currentItem2 = 20;
				}

				knob = 2;
				if (listAnswerKnob [knob].currentAdjustment < -1f) {
					listAnswerKnob [knob].draggableBox.transform.localPosition += Vector3.right * listAnswerKnob [knob].dragRequirementToSwitch;
					PlaySound (clipAnswerChange);
					currentAnswer--;
				}
				if (listAnswerKnob [knob].currentAdjustment > 1f) {
					listAnswerKnob [knob].draggableBox.transform.localPosition += Vector3.left * listAnswerKnob [knob].dragRequirementToSwitch;
					PlaySound (clipAnswerChange);
					currentAnswer++;
				}
				if (currentAnswer < 0) {
					currentAnswer = 0;
				}
				if (currentAnswer > 20) {
					currentAnswer = 20;
				}

				if (currentAnswer > 0) {
					spriteLeverKnobGlow.gameObject.SetActive (true);
				} else {
					spriteLeverKnobGlow.gameObject.SetActive (false);
				}

				// While the ruler is out it turns toward the angle of whichever junk side it is
				// on, split at x = 120.
				if (objectMeasuringRulerSprite.gameObject.activeSelf) {
					if (objectMeasuringRuler.transform.localPosition.x < 120f) {
						objectMeasuringRuler.transform.rotation = Quaternion.Lerp (objectMeasuringRuler.transform.rotation, Quaternion.Euler (0f, 0f, randomRotation1), Time.deltaTime * 16f);
					} else {
						objectMeasuringRuler.transform.rotation = Quaternion.Lerp (objectMeasuringRuler.transform.rotation, Quaternion.Euler (0f, 0f, randomRotation2), Time.deltaTime * 16f);
					}
				}
				for (int k = 0; k < spriteMeasureJunk.Length; k++) {
					spriteMeasureJunk [k].transform.localPosition = Vector3.Lerp (spriteMeasureJunk [k].transform.localPosition, spriteMeasureJunkPositionInitial + spriteMeasureJunkPositionPerOther * (float)k, Time.deltaTime * 8f);
				}
				Vector3 tempPos = objectMeasuringRuler.transform.localPosition;
				// Keeps the dragged ruler inside the border rectangle around the origin.
				tempPos.x = Mathf.Clamp (tempPos.x, -objectMeasuringRulerBorder.x, objectMeasuringRulerBorder.x);
				tempPos.y = Mathf.Clamp (tempPos.y, -objectMeasuringRulerBorder.y, objectMeasuringRulerBorder.y);
				objectMeasuringRuler.transform.localPosition = tempPos;
				yield return null;
			}

			objectShakePassive = false;
			spriteLeverKnobGlow.gameObject.SetActive (false);
			// Sends the ruler hint icon back if it is still out on the left, meaning the ruler was
			// never used.
			if (objectMeasuringRulerIcon.activeSelf) {
				if (objectMeasuringRulerIcon.transform.localPosition.x < 0f) {
					objectMeasuringRulerIcon.GetComponent<TweenPosition> ().PlayReverse ();
				}
			}

			foreach (AnswerKnob_JunkRecycler akj in listAnswerKnob) {
				akj.draggableBox.enabled = false;
			}
			objectMeasuringRulerSprite.gameObject.SetActive (false);
			StartCoroutine (LeverAnimation ());
			// Lets the lever animation run for 0.6 s before the junk drops.
			for (float cf = 0; cf < 0.6f; cf += Time.deltaTime) {
				yield return null;
			}
			PlaySound (clipJunkDrop);
			for (float cf = 0; cf < 0.8f; cf += Time.deltaTime) {
				for (int k = 0; k < spriteMeasureJunk.Length; k++) {
					// For 0.8 s each sprite eases toward 700 units below its slot while its x is
					// pulled toward the middle.
					spriteMeasureJunk [k].transform.localPosition = Vector3.Lerp (spriteMeasureJunk [k].transform.localPosition, spriteMeasureJunkPositionInitial + spriteMeasureJunkPositionPerOther * (float)k + Vector3.down * 700f + Vector3.left * spriteMeasureJunk [k].transform.localPosition.x * 0.5f, Time.deltaTime * 4f);
				}
				yield return null;
			}
			foreach (UI2DSprite uis in spriteMeasureJunk) {
				uis.gameObject.SetActive (false);
			}
			StartCoroutine (ShakeObjects ());
			// Waits for the shake plus one second, 1.6 s with the defaults, before revealing the
			// result.
			for (float cf = 0; cf < 1f + objectShakeOnSubmitDuration; cf += Time.deltaTime) {
				yield return null;
			}
			AnswerP228 userAnswer = new AnswerP228 ();
			// Practice answers get no answer text or id, and they are not added to listUserAnswer.
			if (!isPlayingTutorial)
			{
				if (sQuestions != null && sQuestions.data != null && sQuestions.data.questions != null) {
					userAnswer.question_id = sQuestions.data.questions [currentQuestion - 1].id.ToString ();
				}
				userAnswer.answer = currentAnswer.ToString ();
			}
			if (currentAnswer == correctAnswer) {
				Debug.Log ("Success!");
				PlaySound (clipProducePart);
				spriteResultAttention.GetComponent<TweenScale> ().ResetToBeginning ();
				spriteResultAttention.GetComponent<TweenScale> ().PlayForward ();
				spriteResultAttention.GetComponent<TweenAlpha> ().ResetToBeginning ();
				spriteResultAttention.GetComponent<TweenAlpha> ().PlayForward ();
				int correctItem = UnityEngine.Random.Range (0, spriteResultCorrect.Length);
				spriteResultCorrect [correctItem].SetActive (true);
				spriteResultCorrect [correctItem].transform.localPosition = spriteResultSpawnPos;
				// The reward part decelerates until its speed reaches zero, so it stops under the
				// spawn point.
				for (float speed = spriteResultDescendSpeedInitial; speed > 0f; speed -= spriteResultDescendSpeedDecreaseRate * Time.deltaTime) {
					spriteResultCorrect [correctItem].transform.localPosition += Vector3.down * speed * Time.deltaTime;
					yield return null;
				}
				panelFeedback [0].SetActive (true);
				PlaySound (clipResultRight);
				for (float cf = 0; cf < 1.2f; cf += Time.deltaTime) {
					yield return null;
				}
				// Only scored questions move the progress bar and add to playerScore.
				if (!isPlayingTutorial)
				{
					panelProgressBar.UpdateProgressBar (currentQuestion - 1, true);
					playerScore++;
				}
				for (float cf = 0; cf < 0.3f; cf += Time.deltaTime) {
					yield return null;
				}
				StartCoroutine (ScreenCoverFadeIn ());
				for (float cf = 0; cf < 1f; cf += Time.deltaTime) {
					yield return null;
				}
				panelFeedback [0].SetActive (false);
				userAnswer.correct = "1";
				spriteResultCorrect [correctItem].SetActive (false);
			} else {
				Debug.Log ("Failure...");
				PlaySound (clipMachineBreak);
				foreach (UI2DSprite spriteSmoke in spriteFailSmoke) {
					spriteSmoke.gameObject.SetActive (true);
					spriteSmoke.GetComponent<TweenAlpha> ().ResetToBeginning ();
					spriteSmoke.GetComponent<TweenPosition> ().ResetToBeginning ();
				}
				Color tColor = labelCurrentAnswer.color;
				// Replaces the player's answer with the correct one and flashes it red, then
				// restores the original colour after the feedback.
				labelCurrentAnswer.text = correctAnswer.ToString () + " " + measuringUnit;
				for (int i = 0; i < flashesQuantity; i++) {
					labelCurrentAnswer.color = Color.red;
					yield return new WaitForSeconds (flashesDelayPeriod);
					labelCurrentAnswer.color = Color.clear;
					yield return new WaitForSeconds (flashesDelayPeriod);
				}
				labelCurrentAnswer.color = Color.red;
				panelFeedback [1].SetActive (true);
				PlaySound (clipResultWrong);

				for (float cf = 0; cf < 1.2f; cf += Time.deltaTime) {
					yield return null;
				}
				if (!isPlayingTutorial)
				{
					panelProgressBar.UpdateProgressBar (currentQuestion - 1, false);
				}
				for (float cf = 0; cf < 0.3f; cf += Time.deltaTime) {
					yield return null;
				}
				StartCoroutine (ScreenCoverFadeIn ());
				for (float cf = 0; cf < 1f; cf += Time.deltaTime) {
					yield return null;
				}
				panelFeedback [1].SetActive (false);
				userAnswer.correct = "0";
				foreach (UI2DSprite spriteSmoke in spriteFailSmoke) {
					spriteSmoke.gameObject.SetActive (false);
				}
				labelCurrentAnswer.color = tColor;
			}

			// After the practice question currentQuestion returns to 0; a correct answer ends the
			// practice with step 4, a wrong one shows step 5 and keeps isPlayingTutorial set so
			// the practice repeats.
			if (isPlayingTutorial)
			{
				currentQuestion = 0;
				if (currentAnswer == correctAnswer) 
				{
					isPlayingTutorial = false;
					objectTutorialStep[4].SetActive(true);
					yield return new WaitUntil(()=>(tappedSubmit));
					tappedSubmit = false;
					objectTutorialStep[4].SetActive(false);

				} else 
				{
					objectTutorialStep[5].SetActive(true);
					yield return new WaitUntil(()=>(tappedSubmit));
					tappedSubmit = false;
					objectTutorialStep[5].SetActive(false);
				}
			} else
			{
				listUserAnswer.Add (userAnswer);
			}
		}
		for (float cf = 0; cf < 0.5f; cf += Time.deltaTime) {
			yield return null;
		}
		Debug.Log ("Game run ended. Remaining time bonus: " + timeBonus.ToString ("f2") + " seconds");

		StartCoroutine (StartCalculateResult ());
	}

	/// <summary>
	/// Shows the ruler art and hides its hint icon; when the ruler is already out it also snaps to
	/// the second junk's angle.
	/// </summary>
	public void EnableRuler ()
	{
		if (objectMeasuringRulerSprite.gameObject.activeSelf) {
			objectMeasuringRuler.transform.rotation = Quaternion.Euler (0f, 0f, randomRotation2);
		}
		objectMeasuringRulerSprite.gameObject.SetActive (true);
		objectMeasuringRulerIcon.GetComponent<UIWidget> ().alpha = 0f;
	}

	/// <summary>
	/// Raises the flag that GameRun polls for both submitting and advancing tutorial steps.
	/// </summary>
	public void TapSubmit ()
	{
		tappedSubmit = true;
	}

	/// <summary>
	/// Raises the cover's alpha from 0 to 1 at the set rate, then pins it at exactly 1 because the
	/// loop stops short.
	/// </summary>
	IEnumerator ScreenCoverFadeIn ()
	{
		StopCoroutine (ScreenCoverFadeOut ());
		yield return null;
		spriteScreenCover.gameObject.SetActive (true);
		Color tc = spriteScreenCover.color;
		for (float cf = 0f; cf < 1f; cf += spriteScreenCoverOpacityAdjustRate * Time.deltaTime) {
			tc.a = cf;
			spriteScreenCover.color = tc;
			yield return null;
		}
		tc.a = 1f;
		spriteScreenCover.color = tc;
	}

	/// <summary>
	/// Lowers the cover's alpha from 1 to 0 at the set rate and then hides it; with rate 1.2 this
	/// takes about 0.83 s.
	/// </summary>
	IEnumerator ScreenCoverFadeOut ()
	{
		StopCoroutine (ScreenCoverFadeIn ());
		yield return null;
		Color tc = spriteScreenCover.color;
		for (float cf = 1f; cf > 0f; cf -= spriteScreenCoverOpacityAdjustRate * Time.deltaTime) {
			tc.a = cf;
			spriteScreenCover.color = tc;
			yield return null;
		}
		spriteScreenCover.gameObject.SetActive (false);
	}

	/// <summary>
	/// Starts the run with the practice question first.
	/// </summary>
	public void TutorialYes ()
	{
		panelTutorial.SetActive (false);
		isPlayingTutorial = true;
		StartCoroutine (GameRun());
	}

	/// <summary>
	/// Starts the run directly with the scored questions.
	/// </summary>
	public void TutorialNo ()
	{
		panelTutorial.SetActive (false);
		isPlayingTutorial = false;
		StartCoroutine (GameRun ());
	}

	/// <summary>
	/// Requests this planet's questions for the debug override, or else the stored difficulty with
	/// "NULL" when none is stored; ConvertedReturnGETJSON receives the reply.
	/// </summary>
	public void GETQuestion()
	{
		ServerRequest sr = new ServerRequest ();
		sr.Callback_GET += ConvertedReturnGETJSON;
		if(Debug.isDebugBuild && overrideDifficulty != string.Empty)
		{
			StartCoroutine(sr.wwwGETQuestion (planetID, overrideDifficulty));
		}
		else
		{
			StartCoroutine (sr.wwwGETQuestion (planetID, PlayerPrefs.GetString ("playerSelectedDiff", "NULL")));
		}
	}

	/// <summary>
	/// Deserializes the reply, adopts the server's difficulty and stores it for the planet, shows
	/// the top score when one exists, then continues setup; the reply must contain data and status
	/// or this throws.
	/// </summary>
	private void ConvertedReturnGETJSON(string jsonStr) {
		print ("jsonStr : " + jsonStr);
		sQuestions = JsonConvert.DeserializeObject<JsonResponseP228> (jsonStr);

		currentDifficulty = sQuestions.data.status.difficulty;
		GameSetting.SetPlanetDiff (planetID, currentDifficulty.ToString());

		if (GameSetting.isOnline()) {
			if (sQuestions.data.planet_top_score.Count != 0) {
				labelWorldRecord.text = sQuestions.data.planet_top_score [0].score.ToString ();
				panelResult.GetComponent<ResultPageScript> ().setWorldScore(sQuestions.data.planet_top_score [0].score.ToString ());
			}
		} else {
			labelWorldRecord.text = "Offline";
		}
		OnStoryPanelAfterGetQuestion ();
	}

	/// <summary>
	/// Stops the music, computes the result from correct count, question count and remaining time
	/// bonus, posts it, and opens the result page without waiting for the post reply.
	/// </summary>
	IEnumerator StartCalculateResult(){

		audioSourceBGM.GetComponent<AudioSource> ().Stop ();

		// The difficulty is the server response's, or in a dummy run the one chosen in Start, and
		// the planet is this game's, so a dummy run with no sQuestions gets a result too.
		string diff = currentDifficulty.ToString();

		yield return new WaitForSeconds (0.2f);
		GameResult gr = new GameResult ();
		gr = GameUtilZap.calculateGameResult (planetID,diff, playerScore, currentQuestion, timeBonus, 60);
		print ("gr.userScore : " + gr.userScore);

		JsonResultP228 jr = new JsonResultP228 ();
		BadgesP228 badges = new BadgesP228 ();
		badges.accuracy = gr.isAcquiredAccuracyBadge.ToString();
		badges.speed = gr.isAcquiredSpeedBadge.ToString();
		jr.score = gr.userScore.ToString();
		jr.status = gr.isPassed.ToString();
		jr.difficulty = diff;
		jr.badges = badges;
		jr.answers = listUserAnswer;
		string serializedResult = JsonConvert.SerializeObject (jr);
		ServerRequest sr = new ServerRequest ();
		sr.Callback_POST += sr_PostCallBack;
		StartCoroutine (sr.wwwPOSTGameResult (planetID, serializedResult));

		panelResult.gameObject.SetActive (true);
		panelGeneralUI.SetActive(false);
	    // Coin rewards come from the server reply, or null when no questions were loaded.
	    panelResult.GetComponent<ResultPageScript> ().setScore (planetID, gr.userAccuracy, gr.userScore, gr.rank, gr.isAcquiredSpeedBadge, gr.isAcquiredAccuracyBadge, gr.isPassed, diff, gameTitle, listUserRankNames, labelWorldRecord.text, sQuestions != null ? sQuestions.data.coin_rewards : null);
	}


	/// <summary>
	/// Only logs the server's answer to the posted result.
	/// </summary>
	void sr_PostCallBack(string postResult){
		print ("postResult : " + postResult);
	}


	/// <summary>
	/// Sets the localized story text and begins setup once questions have arrived.
	/// </summary>
	public void OnStoryPanelAfterGetQuestion() {
		labelStoryText.text = GameSetting.GetLocalizedString(stringStoryText);
		StartCoroutine (GameSetup ());
	}
}
