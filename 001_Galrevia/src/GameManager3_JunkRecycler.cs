using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Text;
using System.Collections.Generic;
using System.Timers;
using Newtonsoft.Json;

public class GameManager3_JunkRecycler : MonoBehaviour {
	[Header("-------- Gameplay Related --------")]
	public bool 	useDummyQuestion 	= false; //Set this to true to use randomly-generated questions
	public int		currentDifficulty	= 1; //1 is lowest, 5 is highest
	public string 	overrideDifficulty 	= string.Empty; //set to "1" to "5" to test from that difficulty

	public JsonResponseP227 sQuestions;

	public int[]			pixelPerUnitPerDifficulty		= {10, 20, 30, 40, 50}; //pixels per unit for each difficulty
	public bool				junkSpritesUseHeightInstead		= false;
	public Sprite[]			listSpriteJunk;
	public UI2DSprite[] 	spriteMeasureJunk;
	public UI2DSprite[]		spriteMeasureJunkArrow;
	public GameObject[]		spriteMeasureJunkArrowPivot;
	public float			spriteMeasureJunkMoveLerpRate	= 16;
	public Vector3			spriteMeasureJunkPositionInitial;
	public Vector3			spriteMeasureJunkPositionFloatTo;
	public Vector3			spriteMeasureJunkPositionPerOther;
	public Vector3			spriteMeasureJunkPositionSelected;
	public UI2DSprite		spriteMeasureJunkSelectedHighlight;
	
	public UI2DSprite		spriteReferenceObject;
	public UI2DSprite		spriteReferenceObjectWindow;
	public UILabel			labelReferenceObject;
	public Vector3			spriteReferenceObjectWindowShow;
	public Vector3			spriteReferenceObjectWindowHide;
	public UI2DSprite		spriteReferenceLengthStart;
	public UI2DSprite		spriteReferenceLengthBody;
	public UI2DSprite		spriteReferenceLengthEnd;

	public UI2DSprite		spriteLeverHandleSubmit;
	public UI2DSprite		spriteLeverKnobSubmit;
	public UI2DSprite		spriteLeverKnobGlow;
	public float			spriteLeverSubmitAdjustRate		= 1.0f;
	public float			spriteLeverSubmitAdjustTarget	= 0.4f;

	public GameObject[]		objectShakeOnSubmit;
	private bool			objectShakePassive				= false;
	public float			objectShakeOnSubmitStrength		= 10;
	public float			objectShakeOnSubmitIntensity	= 0.04f; //seconds, for indicating how long each shake lasts for
	public float			objectShakeOnSubmitDuration		= 0.6f; //seconds for the entire shaking duration
	public float			objectShakePassiveBetweenBumps	= 1.3f;

	public GameObject[]		spriteResultCorrect;
	public Vector3			spriteResultSpawnPos			= Vector3.zero;
	public float			spriteResultDescendSpeedInitial			= 200.0f;
	public float			spriteResultDescendSpeedDecreaseRate	= 150.0f;
	public UI2DSprite		spriteResultAttention;
	public UI2DSprite[]		spriteFailSmoke;

	public UI2DSprite		spriteScreenCover;
	public float			spriteScreenCoverOpacityAdjustRate	= 1.2f;


	[Header("-------- Objects That Contribute To Final Score --------")]
	private int				currentQuestion		= 0;
	public UILabel			labelCurrentQuestion;
	public GameObject		objectCurrentQuestionWindow;
	//even though not used for the final score, the label is put here so that we can also show the title story text in the tutorial
	public UILabel			labelStoryText;
	private string			stringStoryText		= "Hey Mathling, help us recycle junk and make them into usable parts.";
	private float			timeBonus			= 240;

	private List<string>	listQuestionDisplay			= new List<string>();
	private List<string>	listQuestionItem1			= new List<string>();
	private List<string>	listQuestionItem2			= new List<string>();
	private List<string>	listQuestionItem3			= new List<string>();
	private List<string>	listQuestionItem4			= new List<string>();
	private List<string>	listItemQuantity			= new List<string>();
	private List<string>	listAnswer					= new List<string>();

	private	List<AnswerP227>		listUserAnswer				= new List<AnswerP227>();
	[HideInInspector]
	public string[] listUserRankNames = {"Beginner","Rookie","Captain","Ranger","Champion"};

	[Header("-------- Tutorial and Sound Related --------")]
	private bool		isPlayingTutorial		= false; //do not edit
	public GameObject[] objectTutorialStep;
	public AudioSource	audioSourceBGM;
	public AudioSource	audioSourceSFX;
	public AudioClip	clipAnswerChange;
	public AudioClip	clipLeverActivate;
	public AudioClip 	clipJunkDrop;
	public AudioClip	clipMachineShake;
	public AudioClip	clipProducePart;
	public AudioClip	clipMachineBreak;
	public AudioClip	clipResultRight;
	public AudioClip	clipResultWrong;

	[Header("-------- UI Stuff --------")]
	private int			pixelPerUnit		= 40;
	private const string gameTitle = "Junk Estimator";
	private const string gameID = "42"; 
	private const string planetID = "227";

	public GameObject	panelLoading;
	public GameObject	panelTutorial;
	public GameObject	panelGeneralUI;
	public ProgressBar	panelProgressBar;
	public GameObject[]	panelFeedback;
	public ResultPageScript	panelResult;
	public UILabel 		labelPlayerScore;
	public UILabel 		labelWorldRecord;
	private int			playerScore			= 0;
	private float 		randomRotation; //this is the referenceObject's rotation angle
	private bool		showReferenceWindow	= false;
	private bool		tappedSubmit;
	private bool		tappedObject1;
	private bool		tappedObject2;
	private bool		tappedObject3;
	private bool		tappedObject4;

	void Start () {
		panelLoading.SetActive(true);
		panelTutorial.SetActive(false);
		spriteScreenCover.gameObject.SetActive(true);
		objectCurrentQuestionWindow.SetActive(false);
		foreach (UI2DSprite temp in spriteMeasureJunk) {
			temp.gameObject.SetActive(false);
		}
		foreach (UI2DSprite temp in spriteMeasureJunkArrow) {
			temp.alpha = 0;
		}
		spriteMeasureJunkSelectedHighlight.gameObject.SetActive(false);
		spriteLeverKnobGlow.gameObject.SetActive(false);
		spriteReferenceObject.gameObject.SetActive(false);
		
		if (Debug.isDebugBuild && useDummyQuestion) {
			string tempString = PlayerPrefs.GetString("playerSelectedDiff");
			if(Debug.isDebugBuild && overrideDifficulty != string.Empty) {
				tempString = overrideDifficulty;
			}
			currentDifficulty = int.Parse(tempString);
			StartCoroutine(GameSetup());
		}
		else {
			GETQuestion();
		}
	}
	
	IEnumerator GameSetup() {
		yield return null;
		labelStoryText.text = GameSetting.GetLocalizedString(stringStoryText);
		GenerateQuestion();
		panelLoading.SetActive(false);
		panelTutorial.SetActive(true);
		audioSourceBGM.Play();
	}

	void GenerateQuestion(){
		string tempQuestionDisplay = string.Empty;
		string tempQuestionItem1   = string.Empty;
		string tempQuestionItem2   = string.Empty;
		string tempQuestionItem3   = string.Empty;
		string tempQuestionItem4   = string.Empty;
		string tempAnswer          = string.Empty;
		if ((Debug.isDebugBuild && useDummyQuestion) || !GameSetting.isOnline()) {
			Debug.Log("Generating questions for offline use...");
			for (int i=0; i<5; i++) {
				int lowerRange = 1;
				int upperRange = 3;
				switch(currentDifficulty) {
				case 1:
					lowerRange = 2;
					upperRange = 8;
					break;
				case 2:
					lowerRange = 3;
					upperRange = 10;
					break;
				default:
					lowerRange = 5;
					upperRange = 15;
					break;
				}

				int itemQuantity = 3;
				switch(currentDifficulty) {
				case 1:
					itemQuantity = Random.Range(2, 4);
					break;
				case 2:
					itemQuantity = Random.Range(2, 4);
					break;
				case 3:
					itemQuantity = 3;
					break;
				case 4:
					itemQuantity = Random.Range(3, 5);
					break;
				case 5:
					itemQuantity = 4;
					break;
				}

				int correctAns		= Random.Range(lowerRange, upperRange);
				tempAnswer 			= correctAns.ToString();
				int distractorAns1	= -1;
				do { distractorAns1	= Random.Range(lowerRange, upperRange); }
				while (Mathf.Abs(correctAns-distractorAns1) < 2);
				int distractorAns2	= -1;
				if(itemQuantity >= 3) {
					do { distractorAns2	= Random.Range(lowerRange, upperRange); }
					while (Mathf.Abs(correctAns-distractorAns2) < 2 || distractorAns1 == distractorAns2);
				}
				int distractorAns3	= -1;
				if(itemQuantity >= 4) {
					do { distractorAns3	= Random.Range(lowerRange, upperRange); }
					while (Mathf.Abs(correctAns-distractorAns3) < 2 || distractorAns1 == distractorAns3 || distractorAns2 == distractorAns3);
				}

				int tempRand		= Random.Range(0,itemQuantity);
				switch(tempRand) {
				case 0:
					break;
				case 1:
					tempRand = distractorAns1;
					distractorAns1 = correctAns;
					correctAns = tempRand;
					break;
				case 2:
					tempRand = distractorAns2;
					distractorAns2 = correctAns;
					correctAns = tempRand;
					break;
				case 3:
					tempRand = distractorAns3;
					distractorAns3 = correctAns;
					correctAns = tempRand;
					break;
				}
				tempQuestionItem1 		= correctAns.ToString();
				tempQuestionItem2 		= distractorAns1.ToString();
				tempQuestionItem3 		= distractorAns2.ToString();
				tempQuestionItem4 		= distractorAns3.ToString();

				tempQuestionDisplay		= "Pick the correct junk by estimating the length";

				listQuestionDisplay.Add(tempQuestionDisplay);
				listQuestionItem1.Add(tempQuestionItem1);
				listQuestionItem2.Add(tempQuestionItem2);
				listQuestionItem3.Add(tempQuestionItem3);
				listQuestionItem4.Add(tempQuestionItem4);
				listItemQuantity.Add(itemQuantity.ToString());
				listAnswer.Add(tempAnswer);

				Debug.Log((i+1).ToString()+": "+tempQuestionDisplay+" | "+tempQuestionItem1+" | "+tempQuestionItem2+" | "+tempQuestionItem3+" | "+tempQuestionItem4+" | "+itemQuantity+" | "+tempAnswer);
			}
		}
		else {
			Debug.Log("Using online-generated questions...");
			for (int i=0; i<5; i++) {
				int lowerRange = 1;
				int upperRange = 3;
				switch(currentDifficulty) {
				case 1:
					lowerRange = 2;
					upperRange = 8;
					break;
				case 2:
					lowerRange = 3;
					upperRange = 10;
					break;
				default:
					lowerRange = 5;
					upperRange = 15;
					break;
				}

				int itemQuantity = int.Parse(sQuestions.data.questions[i].answer_option);
				switch(currentDifficulty) {
				case 1:
					itemQuantity = Random.Range(2, 4);
					break;
				case 2:
					itemQuantity = Random.Range(2, 4);
					break;
				case 3:
					itemQuantity = 3;
					break;
				case 4:
					itemQuantity = Random.Range(3, 5);
					break;
				case 5:
					itemQuantity = 4;
					break;
				}

				int correctAns		= int.Parse(sQuestions.data.questions[i].answer);
				tempAnswer 			= correctAns.ToString();
				int distractorAns1	= -1;
				do { distractorAns1	= Random.Range(lowerRange, upperRange); }
				while (Mathf.Abs(correctAns - distractorAns1) < 2);
				int distractorAns2	= -1;
				if(itemQuantity >= 3) {
					do { distractorAns2	= Random.Range(lowerRange, upperRange); }
					while (Mathf.Abs(correctAns - distractorAns2) < 2 || distractorAns1 == distractorAns2);
				}
				int distractorAns3	= -1;
				if(itemQuantity >= 4) {
					do { distractorAns3	= Random.Range(lowerRange, upperRange); }
					while (Mathf.Abs(correctAns - distractorAns3) < 2 || distractorAns1 == distractorAns3 || distractorAns2 == distractorAns3);
				}
				
				int tempRand		= Random.Range(0,itemQuantity);
				switch(tempRand) {
				case 0:
					break;
				case 1:
					tempRand = distractorAns1;
					distractorAns1 = correctAns;
					correctAns = tempRand;
					break;
				case 2:
					tempRand = distractorAns2;
					distractorAns2 = correctAns;
					correctAns = tempRand;
					break;
				case 3:
					tempRand = distractorAns3;
					distractorAns3 = correctAns;
					correctAns = tempRand;
					break;
				}
				tempQuestionItem1 		= correctAns.ToString();
				tempQuestionItem2 		= distractorAns1.ToString();
				tempQuestionItem3 		= distractorAns2.ToString();
				tempQuestionItem4 		= distractorAns3.ToString();

				tempQuestionDisplay		= sQuestions.data.questions[i].question;
				
				listQuestionDisplay.Add(tempQuestionDisplay);
				listQuestionItem1.Add(tempQuestionItem1);
				listQuestionItem2.Add(tempQuestionItem2);
				listQuestionItem3.Add(tempQuestionItem3);
				listQuestionItem4.Add(tempQuestionItem4);
				listItemQuantity.Add(itemQuantity.ToString());
				listAnswer.Add(tempAnswer);

				Debug.Log((i+1).ToString()+": "+tempQuestionDisplay+" | "+tempQuestionItem1+" | "+tempQuestionItem2+" | "+tempQuestionItem3+" | "+tempQuestionItem4+" | "+itemQuantity+" | "+tempAnswer);
			}
		}

		//extra question used by the tutorial
		tempQuestionDisplay		= "Pick the correct junk by estimating the length";
		tempQuestionItem1		= "5";
		tempQuestionItem2		= "8";
		tempQuestionItem3		= tempQuestionItem4 = "-1";
		tempAnswer				= "5";
		listQuestionDisplay.Add(tempQuestionDisplay);
		listQuestionItem1.Add(tempQuestionItem1);
		listQuestionItem2.Add(tempQuestionItem2);
		listQuestionItem3.Add(tempQuestionItem3);
		listQuestionItem4.Add(tempQuestionItem4);
		listItemQuantity.Add("2");
		listAnswer.Add(tempAnswer);
	}

	void Update () {
		labelPlayerScore.text = (playerScore*1000).ToString();
		if(showReferenceWindow) {
			spriteReferenceObjectWindow.transform.localPosition = Vector3.Lerp(spriteReferenceObjectWindow.transform.localPosition, spriteReferenceObjectWindowShow, Time.deltaTime*8);
		}
		else {
			spriteReferenceObjectWindow.transform.localPosition = Vector3.Lerp(spriteReferenceObjectWindow.transform.localPosition, spriteReferenceObjectWindowHide, Time.deltaTime*8);
		}
	}

	void PlaySound(AudioClip clip) {
		if(audioSourceSFX != null && clip != null) {
			audioSourceSFX.PlayOneShot(clip);
		}
	}

	IEnumerator LeverAnimation() {
		yield return null;
		PlaySound(clipLeverActivate);

		for (float tempValue = 1.0f; tempValue > spriteLeverSubmitAdjustTarget; tempValue-= spriteLeverSubmitAdjustRate*Time.deltaTime) {
			spriteLeverHandleSubmit.transform.localScale = new Vector3(1, tempValue, 1);
			spriteLeverKnobSubmit.transform.localPosition = spriteLeverHandleSubmit.transform.localPosition+Vector3.up*spriteLeverHandleSubmit.height*tempValue;
			yield return null;
		}
		for (float tempValue = spriteLeverSubmitAdjustTarget; tempValue < 1; tempValue+= spriteLeverSubmitAdjustRate*Time.deltaTime*2) {
			spriteLeverHandleSubmit.transform.localScale = new Vector3(1, tempValue, 1);
			spriteLeverKnobSubmit.transform.localPosition = spriteLeverHandleSubmit.transform.localPosition+Vector3.up*spriteLeverHandleSubmit.height*tempValue;
			yield return null;
		}

		spriteLeverKnobSubmit.transform.localPosition = spriteLeverHandleSubmit.transform.localPosition+Vector3.up*spriteLeverHandleSubmit.height;
		spriteLeverHandleSubmit.transform.localScale = Vector3.one;
	}

	IEnumerator ShakeObjects() {
		yield return null;
		PlaySound(clipMachineShake);

		float shakeTime = 0;
		while(shakeTime < objectShakeOnSubmitDuration){
			foreach (GameObject temp in objectShakeOnSubmit) {
				temp.transform.localPosition += Vector3.down*objectShakeOnSubmitStrength;
			}
			for (float counter = 0; counter < objectShakeOnSubmitIntensity; counter+=Time.deltaTime) {
				shakeTime += Time.deltaTime;
				yield return null;
			}
			foreach (GameObject temp in objectShakeOnSubmit) {
				temp.transform.localPosition += Vector3.up*objectShakeOnSubmitStrength;
			}
			for (float counter = 0; counter < objectShakeOnSubmitIntensity; counter+=Time.deltaTime) {
				shakeTime += Time.deltaTime;
				yield return null;
			}
		}
	}

	IEnumerator ShakeObjectsPassively() {
		yield return null;
		while(true) {
			yield return new WaitForSeconds(objectShakePassiveBetweenBumps);
			if(objectShakePassive) {
				foreach (GameObject temp in objectShakeOnSubmit) {
					temp.transform.localPosition += Vector3.down*0.5f*objectShakeOnSubmitStrength;
				}
				yield return new WaitForSeconds(objectShakeOnSubmitIntensity*1.2f);
				foreach (GameObject temp in objectShakeOnSubmit) {
					temp.transform.localPosition += Vector3.up*0.5f*objectShakeOnSubmitStrength;
				}
			}
		}
	}

	IEnumerator GameRun() {
		yield return null;
		pixelPerUnit = pixelPerUnitPerDifficulty[currentDifficulty-1];
		StartCoroutine(ShakeObjectsPassively());

		while(currentQuestion < 5) {
			currentQuestion++;
			if (isPlayingTutorial) {
				currentQuestion = 6;
			}
			Debug.Log ("Question " + currentQuestion.ToString() + ".");

			int currentAnswer 			= -1;
			int correctAnswer 			= int.Parse(listAnswer[currentQuestion-1]);
			int currentItemQuantity		= int.Parse(listItemQuantity[currentQuestion-1]);
			int referenceObjectLength	= 0;
			do {
				switch(currentDifficulty) {
				case 1:
					referenceObjectLength = Random.Range(2,8);
					break;
				case 2:
					referenceObjectLength = Random.Range(3,10);
					break;
				default:
					referenceObjectLength = Random.Range(5,15);
					break;
				}
			} while(referenceObjectLength == correctAnswer);
			
			showReferenceWindow	= true;
			string measuringUnit = "cm";
			if(currentDifficulty == 2) {
				measuringUnit = "in";
			}
			else if(currentDifficulty > 2) {
				switch(Random.Range(0,3)) {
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
			}
			randomRotation = 90;
			switch(currentDifficulty) {
			case 1:
				break;
			case 5:
				randomRotation = Random.Range(45f,90f);
				break;
			default:
				randomRotation = Random.Range(45f,65f);
				break;
			}
			objectShakePassive = true;
			
			tappedObject1 = tappedObject2 = tappedObject3 = tappedSubmit = false;

			StartCoroutine(ScreenCoverFadeOut());
			objectCurrentQuestionWindow.SetActive(true);
			labelCurrentQuestion.text 		= GameSetting.GetLocalizedString(listQuestionDisplay[currentQuestion-1])+":\n"+correctAnswer.ToString()+" "+measuringUnit;

			int junkSpriteUse1 = Random.Range(0,listSpriteJunk.Length);
			int junkSpriteUse2 = 0;
			int junkSpriteUse3 = 0;
			int junkSpriteUse4 = 0;
			do {
				junkSpriteUse2 = Random.Range(0,listSpriteJunk.Length);
			} while (junkSpriteUse1 == junkSpriteUse2);
			if(currentItemQuantity >= 3) {
				do {
					junkSpriteUse3 = Random.Range(0,listSpriteJunk.Length);
				} while (junkSpriteUse1 == junkSpriteUse3 || junkSpriteUse2 == junkSpriteUse3);
			}
			if(currentItemQuantity >= 4) {
				do {
					junkSpriteUse4 = Random.Range(0,listSpriteJunk.Length);
				} while (junkSpriteUse1 == junkSpriteUse4 || junkSpriteUse2 == junkSpriteUse4 || junkSpriteUse3 == junkSpriteUse4);
			}

			for (int i = 0; i < spriteMeasureJunk.Length; i++) {
				spriteMeasureJunk[i].gameObject.SetActive(i < currentItemQuantity);
			}
			spriteMeasureJunkSelectedHighlight.gameObject.SetActive(false);
			spriteMeasureJunk[0].sprite2D = listSpriteJunk[junkSpriteUse1];
			spriteMeasureJunk[1].sprite2D = listSpriteJunk[junkSpriteUse2];
			if(currentItemQuantity >= 3) {
				spriteMeasureJunk[2].sprite2D = listSpriteJunk[junkSpriteUse3];
			}
			if(currentItemQuantity >= 4) {
				spriteMeasureJunk[3].sprite2D = listSpriteJunk[junkSpriteUse4];
			}
			
			spriteReferenceObject.gameObject.SetActive(true);
			spriteReferenceObject.width = referenceObjectLength*pixelPerUnit;
			spriteReferenceObject.transform.rotation = Quaternion.Euler(0, 0, randomRotation);
			spriteReferenceLengthBody.width = referenceObjectLength*pixelPerUnit - spriteReferenceLengthStart.width - spriteReferenceLengthEnd.width;
			spriteReferenceLengthStart.transform.localPosition	+= Vector3.right * ((referenceObjectLength*pixelPerUnit*0.5f - 0.51f*spriteReferenceLengthStart.width)*-1 - spriteReferenceLengthStart.transform.localPosition.x);
			spriteReferenceLengthEnd.transform.localPosition 	+= Vector3.right * (referenceObjectLength*pixelPerUnit*0.5f - 0.51f*spriteReferenceLengthEnd.width - spriteReferenceLengthEnd.transform.localPosition.x);
			labelReferenceObject.text = referenceObjectLength.ToString()+" "+measuringUnit;

			for (int i = 0; i < spriteMeasureJunk.Length && i < currentItemQuantity; i++) {
				spriteMeasureJunk[i].gameObject.SetActive(true);
				spriteMeasureJunk[i].transform.localPosition = spriteMeasureJunkPositionInitial+ Vector3.up*2000;
			
				float assistAngle = randomRotation;
				switch(currentDifficulty) {
				case 3:
				case 4:
					assistAngle = Random.Range(45f,65f);
					break;
				case 5:
					assistAngle = Random.Range(45f,90f);
					break;
				}
				int normalWidth = 0;
				int normalHeight = 0;
				if(!junkSpritesUseHeightInstead) {
					spriteMeasureJunk[i].transform.rotation = Quaternion.Euler(0, 0, assistAngle);
					if(i == 0)	normalWidth = int.Parse(listQuestionItem1[currentQuestion-1])*pixelPerUnit;
					if(i == 1)	normalWidth = int.Parse(listQuestionItem2[currentQuestion-1])*pixelPerUnit;
					if(i == 2)	normalWidth = int.Parse(listQuestionItem3[currentQuestion-1])*pixelPerUnit;
					if(i == 3)	normalWidth = int.Parse(listQuestionItem4[currentQuestion-1])*pixelPerUnit;
					normalHeight = Mathf.RoundToInt((float)spriteMeasureJunk[i].sprite2D.rect.height*normalWidth/(float)spriteMeasureJunk[i].sprite2D.rect.width);
				}
				else {
					spriteMeasureJunk[i].transform.rotation = Quaternion.Euler(0, 0, assistAngle-90);
					if(i == 0)	normalHeight = int.Parse(listQuestionItem1[currentQuestion-1])*pixelPerUnit;
					if(i == 1)	normalHeight = int.Parse(listQuestionItem2[currentQuestion-1])*pixelPerUnit;
					if(i == 2)	normalHeight = int.Parse(listQuestionItem3[currentQuestion-1])*pixelPerUnit;
					if(i == 3)	normalHeight = int.Parse(listQuestionItem4[currentQuestion-1])*pixelPerUnit;
					normalWidth = Mathf.RoundToInt((float)spriteMeasureJunk[i].sprite2D.rect.width*normalHeight/(float)spriteMeasureJunk[i].sprite2D.rect.height);
				}
				spriteMeasureJunk[i].width = normalWidth;
				spriteMeasureJunk[i].height = normalHeight;
			}
			
			if(isPlayingTutorial) {
				objectTutorialStep[0].SetActive(true);
			}
			while(true) {
				if(!isPlayingTutorial) {
					timeBonus -= Time.deltaTime;
				}
				if(tappedSubmit) {
					tappedSubmit = false;
					if(currentAnswer >= 0) {
						break;
					}
				}
				if(tappedObject1) {
					tappedObject1 = false;
					PlaySound(clipAnswerChange);
					currentAnswer = 0;
				}
				if(tappedObject2) {
					tappedObject2 = false;
					PlaySound(clipAnswerChange);
					currentAnswer = 1;
				}
				if(tappedObject3) {
					tappedObject3 = false;
					PlaySound(clipAnswerChange);
					currentAnswer = 2;
				}
				if(tappedObject4) {
					tappedObject4 = false;
					PlaySound(clipAnswerChange);
					currentAnswer = 3;
				}
				
				for(int i = 0; i < currentItemQuantity; i++) {
					if(i == currentAnswer) {
						spriteMeasureJunk[i].transform.localPosition = Vector3.Lerp(spriteMeasureJunk[i].transform.localPosition, spriteMeasureJunkPositionSelected, Time.deltaTime*spriteMeasureJunkMoveLerpRate);
						spriteMeasureJunkArrow[i].alpha = Mathf.Lerp(spriteMeasureJunkArrow[i].alpha, 0, Time.deltaTime*16);
					}
					else {
						Vector3 tempTargetPos = spriteMeasureJunkPositionInitial+spriteMeasureJunkPositionPerOther*(i - 0.5f*(currentItemQuantity-1)) + spriteMeasureJunkPositionFloatTo*Mathf.Sin(Time.time*(0.5f+0.1f*i));
						if(i != 0 && i != currentItemQuantity-1) {
							spriteMeasureJunk[i].transform.localPosition = Vector3.Lerp(spriteMeasureJunk[i].transform.localPosition, tempTargetPos+Vector3.up*100, Time.deltaTime*spriteMeasureJunkMoveLerpRate);
						}
						else {
							spriteMeasureJunk[i].transform.localPosition = Vector3.Lerp(spriteMeasureJunk[i].transform.localPosition, tempTargetPos, Time.deltaTime*spriteMeasureJunkMoveLerpRate);
						}
						spriteMeasureJunkArrowPivot[i].transform.localPosition = spriteMeasureJunk[i].transform.localPosition;
						spriteMeasureJunkArrow[i].alpha = Mathf.Lerp(spriteMeasureJunkArrow[i].alpha, 1, Time.deltaTime*8);
					}
				}

				if(currentAnswer >= 0) {
					spriteMeasureJunkSelectedHighlight.gameObject.SetActive(true);
					spriteLeverKnobGlow.gameObject.SetActive(true);
				}
				else {
					spriteMeasureJunkSelectedHighlight.gameObject.SetActive(false);
					spriteLeverKnobGlow.gameObject.SetActive(false);
				}
				if(isPlayingTutorial && currentAnswer >= 0) {
					objectTutorialStep[0].SetActive(false);
					objectTutorialStep[1].SetActive(true);
				}
				yield return null;
			}
			if(isPlayingTutorial) {
				objectTutorialStep[0].SetActive(false);
				objectTutorialStep[1].SetActive(false);
			}
			showReferenceWindow = objectShakePassive = false;
			foreach (UI2DSprite temp in spriteMeasureJunkArrow) {
				temp.alpha = 0;
			}
			StartCoroutine(LeverAnimation());
			spriteMeasureJunkSelectedHighlight.gameObject.SetActive(false);
			spriteLeverKnobGlow.gameObject.SetActive(false);
			spriteReferenceObject.gameObject.SetActive(false);

			yield return new WaitForSeconds(0.4f);
			PlaySound(clipJunkDrop);
			for (float counter = 0; counter < 0.8f; counter+=Time.deltaTime) {
				for(int i = 0; i < currentItemQuantity; i++) {
					if(i == currentAnswer) {
						spriteMeasureJunk[i].transform.localPosition = Vector3.Lerp(spriteMeasureJunk[i].transform.localPosition, spriteMeasureJunkPositionSelected+Vector3.down*600, Time.deltaTime*spriteMeasureJunkMoveLerpRate*0.5f);
					}
					else {
						Vector3 tempTargetPos = spriteMeasureJunkPositionInitial+spriteMeasureJunkPositionPerOther*(i - 0.5f*(currentItemQuantity-1));
						spriteMeasureJunk[i].transform.localPosition = Vector3.Lerp(spriteMeasureJunk[i].transform.localPosition, tempTargetPos+Vector3.up*1500, Time.deltaTime*spriteMeasureJunkMoveLerpRate);
					}
				}
				yield return null;
			}
			
			StartCoroutine(ShakeObjects());
			for (float counter = 0; counter < 1+objectShakeOnSubmitDuration; counter+=Time.deltaTime) {
				yield return null;
			}
			
			bool questionCorrect 		= false;
			AnswerP227 userAnswer		= new AnswerP227();
			switch(currentAnswer) {
			case 0:
				currentAnswer = int.Parse(listQuestionItem1[currentQuestion-1]);
				break;
			case 1:
				currentAnswer = int.Parse(listQuestionItem2[currentQuestion-1]);
				break;
			case 2:
				currentAnswer = int.Parse(listQuestionItem3[currentQuestion-1]);
				break;
			case 3:
				currentAnswer = int.Parse(listQuestionItem4[currentQuestion-1]);
				break;
			}
			// A dummy run has no server response, so its answers go without a question_id.
			if(!isPlayingTutorial) {
				if(sQuestions != null) {
					userAnswer.question_id		= sQuestions.data.questions[currentQuestion-1].id.ToString();
				}
				userAnswer.answer 			= currentAnswer.ToString();
			}
			if(currentAnswer == correctAnswer) {
				Debug.Log("Success!");
				PlaySound(clipProducePart);
				spriteResultAttention.GetComponent<TweenScale>().ResetToBeginning();
				spriteResultAttention.GetComponent<TweenScale>().PlayForward();
				spriteResultAttention.GetComponent<TweenAlpha>().ResetToBeginning();
				spriteResultAttention.GetComponent<TweenAlpha>().PlayForward();
				int correctItem = Random.Range(0, spriteResultCorrect.Length);
				spriteResultCorrect[correctItem].SetActive(true);
				spriteResultCorrect[correctItem].transform.localPosition = spriteResultSpawnPos;
				for (float descendSpeed = spriteResultDescendSpeedInitial; descendSpeed > 0; descendSpeed-=spriteResultDescendSpeedDecreaseRate*Time.deltaTime) {
					spriteResultCorrect[correctItem].transform.localPosition += Vector3.down*descendSpeed*Time.deltaTime;
					yield return null;
				}

				panelFeedback[0].SetActive(true);
				PlaySound(clipResultRight);
				for (float counter = 0; counter < 1.2f; counter+=Time.deltaTime) {
					yield return null;
				}
				if(!isPlayingTutorial) {
					panelProgressBar.UpdateProgressBar(currentQuestion-1, true);
					playerScore++;
					userAnswer.correct = "1";
				}
				for (float counter = 0; counter < 0.3f; counter+=Time.deltaTime) {
					yield return null;
				}
				StartCoroutine(ScreenCoverFadeIn());
				for (float counter = 0; counter < 1.0f; counter+=Time.deltaTime) {
					yield return null;
				}
				panelFeedback[0].SetActive(false);
				spriteResultCorrect[correctItem].SetActive(false);
				questionCorrect = true;
			}
			else {
				Debug.Log("Failure...");
				PlaySound(clipMachineBreak);
				foreach (UI2DSprite temp in spriteFailSmoke) {
					temp.gameObject.SetActive(true);
					temp.GetComponent<TweenAlpha>().ResetToBeginning();
					temp.GetComponent<TweenPosition>().ResetToBeginning();
				}
				yield return new WaitForSeconds(1.4f);
				panelFeedback[1].SetActive(true);
				PlaySound(clipResultWrong);
				for (float counter = 0; counter < 1.2f; counter+=Time.deltaTime) {
					yield return null;
				}
				if(!isPlayingTutorial) {
					panelProgressBar.UpdateProgressBar(currentQuestion-1, false);
					userAnswer.correct = "0";
				}
				for (float counter = 0; counter < 0.3f; counter+=Time.deltaTime) {
					yield return null;
				}
				StartCoroutine(ScreenCoverFadeIn());
				for (float counter = 0; counter < 1.0f; counter+=Time.deltaTime) {
					yield return null;
				}
				panelFeedback[1].SetActive(false);
				foreach (UI2DSprite temp in spriteFailSmoke) {
					temp.gameObject.SetActive(false);
				}
			}
			if(isPlayingTutorial) {
				if(questionCorrect) {
					isPlayingTutorial = false;
					objectTutorialStep[2].SetActive(true);
					tappedSubmit = false;
					yield return new WaitUntil(() => tappedSubmit);
					objectTutorialStep[2].SetActive(false);
				}
				else {
					objectTutorialStep[3].SetActive(true);
					tappedSubmit = false;
					yield return new WaitUntil(() => tappedSubmit);
					objectTutorialStep[3].SetActive(false);
				}
				currentQuestion = 0;
			}
			else {
				listUserAnswer.Add(userAnswer);
			}
		}
		//show finish result
		for (float counter = 0; counter < 0.5f; counter+=Time.deltaTime) {
			yield return null;
		}
		Debug.Log("Game run ended. Remaining time bonus: "+timeBonus.ToString("f2")+" seconds");
		StartCoroutine (StartCalculateResult ());
	}

	public void TapSubmit() {
		tappedSubmit = true;
	}
	public void TapObject1() {
		tappedObject1 = true;
	}
	public void TapObject2() {
		tappedObject2 = true;
	}
	public void TapObject3() {
		tappedObject3 = true;
	}
	public void TapObject4() {
		tappedObject4 = true;
	}
	
	IEnumerator ScreenCoverFadeIn() {
		StopCoroutine(ScreenCoverFadeOut());
		
		yield return null;
		spriteScreenCover.gameObject.SetActive(true);
		Color tempColor = spriteScreenCover.color;
		for(float tempAlpha = 0; tempAlpha < 1; tempAlpha += spriteScreenCoverOpacityAdjustRate * Time.deltaTime) {
			tempColor.a = tempAlpha;
			spriteScreenCover.color = tempColor;
			yield return null;
		}
		tempColor.a = 1;
		spriteScreenCover.color = tempColor;
	}

	IEnumerator ScreenCoverFadeOut() {
		StopCoroutine(ScreenCoverFadeIn());
		
		yield return null;
		Color tempColor = spriteScreenCover.color;
		for(float tempAlpha = 1; tempAlpha > 0; tempAlpha -= spriteScreenCoverOpacityAdjustRate * Time.deltaTime) {
			tempColor.a = tempAlpha;
			spriteScreenCover.color = tempColor;
			yield return null;
		}
		spriteScreenCover.gameObject.SetActive(false);
	}

	public void TutorialYes() {
		panelTutorial.SetActive(false);
		isPlayingTutorial = true;
		StartCoroutine(GameRun());
	}

	public void TutorialNo() {
		panelTutorial.SetActive(false);
		isPlayingTutorial = false;
		StartCoroutine(GameRun());
	}

	#region API CALLS 
	/************* API CALLS ************/
	public void GETQuestion() { 
		ServerRequest sr = new ServerRequest ();
		sr.Callback_GET += this.ConvertedReturnGETJSON;
		if(Debug.isDebugBuild && overrideDifficulty != string.Empty) {
			StartCoroutine (sr.wwwGETQuestion (planetID, overrideDifficulty));
		}
		else {
			StartCoroutine (sr.wwwGETQuestion (planetID, PlayerPrefs.GetString("playerSelectedDiff", "NULL")));
		}
	}
	
	private void ConvertedReturnGETJSON(string jsonStr) {
		print ("jsonStr : " + jsonStr);

		sQuestions = JsonConvert.DeserializeObject<JsonResponseP227> (jsonStr);
		
		currentDifficulty = sQuestions.data.status.difficulty;
		
		GameSetting.SetPlanetDiff (planetID, currentDifficulty.ToString());
		if (GameSetting.isOnline ()) {
			if (sQuestions.data.planet_top_score.Count != 0) {
				labelWorldRecord.text = sQuestions.data.planet_top_score [0].score.ToString();
				panelResult.GetComponent<ResultPageScript> ().setWorldScore (sQuestions.data.planet_top_score [0].score.ToString());
			}
		} else {
			labelWorldRecord.text = "Offline"; 
		}
		
		OnStoryPanelAfterGetQuestion();
	}

	IEnumerator StartCalculateResult()
	{
		audioSourceBGM.GetComponent<AudioSource>().Stop();
		
		// The difficulty is the server response's, or in a dummy run the one chosen in Start, and
		// the planet is this game's, so a dummy run with no sQuestions gets a result too.
		string diff = currentDifficulty.ToString();
		
		yield return new WaitForSeconds (0.2f);
		
		GameResult gameResult = new GameResult ();
		gameResult = GameUtilZap.calculateGameResult (planetID, diff, playerScore, currentQuestion, timeBonus, 60);
		print("gr.userScore : "+gameResult.userScore);

		JsonResultP227 jr = new JsonResultP227();
		BadgesP227 badges = new BadgesP227();
		badges.accuracy = gameResult.isAcquiredAccuracyBadge.ToString();
		badges.speed = gameResult.isAcquiredSpeedBadge.ToString();
		jr.score = gameResult.userScore.ToString();
		jr.status = gameResult.isPassed.ToString();
		jr.difficulty = diff;
		jr.badges = badges;
		jr.answers = listUserAnswer;
		
		
		string serializedResult = JsonConvert.SerializeObject(jr);
		
		ServerRequest sr = new ServerRequest ();
		sr.Callback_POST += this.ConvertedReturnPOSTJSON;
		StartCoroutine(sr.wwwPOSTGameResult(planetID, serializedResult));

		panelResult.gameObject.SetActive(true);
		panelGeneralUI.SetActive(false);
		panelResult.GetComponent<ResultPageScript>().setScore(planetID, gameResult.userAccuracy, gameResult.userScore, gameResult.rank, gameResult.isAcquiredSpeedBadge, gameResult.isAcquiredAccuracyBadge, 
		                                                      gameResult.isPassed, diff, gameTitle, listUserRankNames, labelWorldRecord.text,sQuestions != null ? sQuestions.data.coin_rewards : null);
	}

	private void ConvertedReturnPOSTJSON(string postResult) {
		print ("postResult : " + postResult);
	}
	#endregion
	#region NEW SCRIPTS
	public void OnStoryPanelAfterGetQuestion()
	{
		labelStoryText.text = GameSetting.GetLocalizedString(stringStoryText);
		StartCoroutine(GameSetup ());
	}
	#endregion

	#region TEMP MODELS
	//http://json2csharp.com/json-to-csharp ///= > this website convert json to class pattern
	public class JsonResponseP227
	{
		public string status { get; set; }
		public ResponseDataP227 data { get; set; }
	}

	public class ResponseDataP227
	{
		public ResponsePlanetP227 planet { get; set; }
		public ResponseStatusP227 status { get; set; }
		public List<PlanetTopScoreP227> planet_top_score { get; set; }
		public List<ResponseQuestionsP227> questions { get; set; }
		public ResponseCoinReward coin_rewards {get;set;}
	}
	
	public class PlanetTopScoreP227
	{
		public string nickname1 { get; set; }
		public string nickname2 { get; set; }
		public string avatar { get; set; }
		public int score { get; set; }
	}

	public class ResponseQuestionsP227
	{
		public int id { get; set; }
		public string question { get; set; }
		public string answer_option { get; set; }
		public string answer { get; set; }
		public int difficulty { get; set; }
	}
	
	public class ResponsePlanetP227
	{
		public int id { get; set; }
		public string name { get; set; }
		public string description { get; set; }
		public int question_count { get; set; }
		public BadgeGetP227 badges { get; set; }
	}
	public class SubjectP227
	{
		public string subject_code { get; set; }
		public string name { get; set; }
		public string description { get; set; }
	}
	
	public class ResponseSubjectsP227
	{
		public string id { get; set; }
		public string code { get; set; }
	}

	public class ResponseStatusP227
	{
		public int star { get; set; }
		public int difficulty { get; set; }
		public int top_score { get; set; }
	}

	public class BadgeGetP227
	{
		public string speed { get; set; }
		public string accuracy { get; set; }
		public string score_mul_base { get; set; }
		public string score_mul_accuracy { get; set; }
		public string score_mul_speed { get; set; }
	}

	public class JsonResultP227
	{
		public string score { get; set; }
		public string status { get; set; }
		public string difficulty { get; set; }
		public BadgesP227 badges { get; set; }
		public List<AnswerP227> answers { get; set; }
	}
	public class AnswerP227
	{
		public string question_id { get; set; }
		public string answer { get; set; }
		public string correct { get; set; }
	}
	
	public class BadgesP227
	{
		public string speed { get; set; }
		public string accuracy { get; set; }
	}

	#endregion
}
