/*
 * Runs a fossil-dig counting round on a 7x7 grid of sand cells. It fetches questions from the
 * server, hides one to three rectangular fossils under randomly chosen free cells, lets the player
 * uncover them, and then asks for the total covered area on a slider. Start builds the grid and
 * sends the request, and the GET callback shows the story and a tutorial prompt; either choice
 * leads to SetUpQuestion. Each question goes through ResetObjectsBeforeQuestion, random placement,
 * a finding phase that ends in Found1FossilSandGrid, and a submit that CheckAnswer turns into a
 * list of cells to blacken for StartFeedbackAnimation. After question index 4, or a first miss in
 * accuracy mode, StartCalculateResult scores the run, posts it and opens the result page.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine.SceneManagement;

public class P26_GameManager_210 : MonoBehaviour
{
	/// <summary>
	/// Root of the GET reply, filled by ConvertedReturnGETJSON; the property names here and in the
	/// nested classes are the JSON keys, so renaming one breaks the mapping.
	/// </summary>
	public class JsonResponseP210 //For JSON Response
	{
		public string status { get; set; }
		public ResponseDataP210 data { get; set; }
	}

	/// <summary>
	/// Everything one run reads: the planet id used when posting, the player's difficulty, the coin
	/// rewards passed to the result page, the world top scores, and the question list indexed by
	/// currentQuestionIndex.
	/// </summary>
	public class ResponseDataP210
	{
		public ResponsePlanetP210 planet { get; set; }
		public ResponseStatusP210 status { get; set; }
		public ResponseCoinReward coin_rewards { get; set; }
		/// <summary>
		/// Only the first entry's score is read, as the world best shown in play and on the result
		/// page; an empty list leaves both displays unchanged.
		/// </summary>
		public List<PlanetTopScoreP210> planet_top_score { get; set; }
		public List<ResponseQuestionsP210> questions { get; set; }
	}

	public class PlanetTopScoreP210
	{
		public string nickname1 { get; set; }
		public string nickname2 { get; set; }
		public string avatar { get; set; }
		public int score { get; set; }
	}
	
	/// <summary>
	/// The question_object fields are read as fossil areas with int.Parse, the question_param
	/// fields as the matching orientations "h" or "v", and difficulty decides how many fossils are
	/// placed.
	/// </summary>
	public class ResponseQuestionsP210
	{
		public int id { get; set; }
		public string question_object_1 { get; set; }
		public string question_object_2 { get; set; }
		public string question_object_3 { get; set; }
		public string question_param_1 { get; set; }
		public string question_param_2 { get; set; }
		public string question_param_3 { get; set; }
		public int difficulty { get; set; }
	}
	
	public class ResponsePlanetP210
	{
		public int id { get; set; }
		public string name { get; set; }
		public string description { get; set; }
		public int question_count { get; set; }
		public P26_GameManager_210.BadgeGetP210 badges { get; set; }
	}
	
	public class SubjectP210
	{
		public string subject_code { get; set; }
		public string name { get; set; }
		public string description { get; set; }
	}
	
	public class ResponseSubjectsP210
	{
		public string id { get; set; }
		public string code { get; set; }
	}
	
	/// <summary>
	/// difficulty is the player's level on this planet; it is stored through GameSetting and sent
	/// back with the result.
	/// </summary>
	public class ResponseStatusP210
	{
		public int star { get; set; }
		public int difficulty { get; set; }
		public int top_score { get; set; }
	}
	
	public class BadgeGetP210
	{
		public string speed { get; set; }
		public string accuracy { get; set; }
		public string score_mul_base { get; set; }
		public string score_mul_accuracy { get; set; }
		public string score_mul_speed { get; set; }
	}
	
	// sending results class (Newtonjson serialize)
	
	public class JsonResultP210
	{
		public int score { get; set; }
		public string status { get; set; }
		public string difficulty { get; set; }
		public BadgesP210 badges { get; set; }
		/// <summary>
		/// Filled from userAnswerArray, one entry per answered question in play order.
		/// </summary>
		public List<AnswerP210> answers { get; set; }
	}
	
	/// <summary>
	/// answer holds the slider value as text and correct is 1 or 0, both set in
	/// StartFeedbackAnimation.
	/// </summary>
	public class AnswerP210
	{
		public int question_id { get; set; }
		public string answer { get; set; }
		public int correct { get; set; }
	}
	
	public class BadgesP210
	{
		public string speed { get; set; }
		public string accuracy { get; set; }
	}
	
	/// <summary>
	/// Set once by ConvertedReturnGETJSON; question setup and final scoring both read it, so
	/// nothing that touches questions may run before the GET reply arrives.
	/// </summary>
	public JsonResponseP210 sQuestions;
	/// <summary>
	/// Replaced with a new instance for each answer in StartFeedbackAnimation, so entries already
	/// in userAnswerArray are not overwritten.
	/// </summary>
	public AnswerP210 userAnswer = new AnswerP210();
	public List<AnswerP210> userAnswerArray = new List<AnswerP210>();
	/// <summary>
	/// Count of correct answers; shown as the score times 1000 during play and passed to the result
	/// calculation, and zeroed on a miss in accuracy mode.
	/// </summary>
	public int userCorrectCount = 0;
	/// <summary>
	/// True from the first real question until StartCalculateResult; while true, Update drains
	/// timeBonus and watches the pause panel.
	/// </summary>
	public bool isGaming = false;
	public bool isOffGame = false;
	public bool isEndGame = false;

	public GameSetting.GameTypeID gameTypeID;
	string playerCurrentDifficulty;
	int rank; // ranking
	/// <summary>
	/// Sent with the GET request and used as the key for GameSetting.SetPlanetDiff.
	/// </summary>
	private string planetID = "210";
	private string gameTitle = "Fossil Dig";
	/// <summary>
	/// Passed to the result page together with the calculated rank.
	/// </summary>
	private string[] rankNameArr = new string[] {"Beginner", "Rookie", "Captain", "Ranger", "Champion"};
	/// <summary>
	/// Difficulty string handed to scoring; StartCalculateResult overwrites it from the server
	/// status, so the tutorial's "1" does not reach the result.
	/// </summary>
	string diff = string.Empty;
	/// <summary>
	/// Seconds left, reduced by Time.deltaTime in Update only while isGaming, including during
	/// feedback animations, and passed as is to the score calculation.
	/// </summary>
	private float timeBonus = 240; //60 * 4

	/// <summary>
	/// Source texts: the story and instruction strings go through GameSetting.GetLocalizedString
	/// before display, while the tutorial strings are handed to the tutorial script as they are.
	/// </summary>
	private string storyTextArray = "An archaeological survey has indicated that a fossil is here! We shall dig it up and take it back. Be careful not to damage it!";
	private string tutorialText1 = "First tap to clear the dig site. Then, tap and drag to select the fossil.";
	private string tutorialWrongFeedbackString = "That's not right. Try again.";
	private string tutorialCorrectFeedbackString = "Well done, good luck to you in the upcoming challenges.";
	
	private string instruction1String = "Find the fossil.";
	private string instruction2String = "Count the number of squares the fossil is occupying.";

	public Sprite[] storyCardSpriteArray;
	
	/// <summary>
	/// Index into sQuestions.data.questions; it advances only after feedback, and SetUpQuestion
	/// ends the run once it passes 4.
	/// </summary>
	public int currentQuestionIndex;

	public GameObject gamePanel;
	public GameObject loadingPanel;
	public GameObject resultPanel;
	public GameObject generalUIPanel;
	public GameObject pauseGamePanel;
	public GameObject progressBarPanel;
	public GameObject feedbackPanel;
	public GameObject storyCardPanel;
	public GameObject tutorialConfirmationPanel;
	public GameObject fossilListPanel;
	public GameObject fossilAreaInputPanel;
	
	public GameObject storyLabelObject;
	
	public bool isInteractiveTutorial;
	
	public GameObject userScoreLabelObject;
	public GameObject worldScoreLabelObject;
	public GameObject userFossilAreaLabelObject;
	public GameObject instructionLabelObject;
	public GameObject instructionLabelParent;
	public GameObject submitButtonObject;
	public GameObject sliderObject;
	/// <summary>
	/// Switched on by Found1FossilSandGrid once all fossil cells are uncovered; while on, Update
	/// clamps the thumb and recomputes userAreaAmount every frame.
	/// </summary>
	public bool isAreaAmountSliderOn;
	
	/// <summary>
	/// Follows the pointer while a press is held and isCanOnParticle is set; hidden on release.
	/// </summary>
	public GameObject draggedObject;
	public Vector3 fingerPosition;
	
	/// <summary>
	/// Hold flag set by either a touch or a mouse press and cleared when it ends.
	/// </summary>
	public bool isSenseTouch;
	/// <summary>
	/// Gate for the drag effect: on during the finding and counting phases, off during feedback and
	/// while the pause panel is open.
	/// </summary>
	public bool isCanOnParticle;

	public GameObject sandGridPrefab;
	public GameObject sandGridParent;
	/// <summary>
	/// The 49 cells of the 7x7 field in row-major order: index = row*7 + column, both 0-based, so
	/// row 2 column 5 is 19. Every placement offset below depends on this layout.
	/// </summary>
	public GameObject[] sandGridObjectArray = new GameObject[49];
	
	/// <summary>
	/// Cells covered by fossils in the current question; filled during placement, used to reject
	/// overlapping placements and to mark cells with isFossilUnderneth.
	/// </summary>
	public List<GameObject> fossiledSandGridList = new List<GameObject>();
	
	/// <summary>
	/// Seven markers; a cell takes its x from the marker of its column and its y from the marker of
	/// its row.
	/// </summary>
	public GameObject[] gridPositionIndicatorArray = new GameObject[7];
	/// <summary>
	/// Pixel size of one cell, used to size fossil sprites and to offset them to the middle of
	/// their block.
	/// </summary>
	private int gridSize = 100;

	/// <summary>
	/// Slot i holds the i-th fossil of the question; only the first totalFossilNumber slots are
	/// used.
	/// </summary>
	public GameObject[] fossilObjectArray = new GameObject[3];
	public GameObject[] displayFossilObjectArray = new GameObject[3];
	
	public int totalFossilNumber;
	
	/// <summary>
	/// Sum of the three areas from the question; it is the target both for the uncover count and
	/// for the slider answer.
	/// </summary>
	public int totalFossilGridArea;
	/// <summary>
	/// Raised by one per call to Found1FossilSandGrid and zeroed at each question reset.
	/// </summary>
	public int userFoundFossilGridNumber;
	/// <summary>
	/// Slider answer, from 0 to 30.
	/// </summary>
	public int userAreaAmount;

	/// <summary>
	/// Anchors in the fossil list panel for questions with one, two or three fossils.
	/// </summary>
	public GameObject oneDisplayFossilPosition;
	public GameObject[] twoDisplayFossilPositionArray = new GameObject[2];
	public GameObject[] threeDisplayFossilPositionArray = new GameObject[3];
	
	/// <summary>
	/// The random index drawn from the matching field sprite array is also used here, so each
	/// display array needs at least as many entries as its field array.
	/// </summary>
	public Sprite[] spriteDisplayFossil3x2Array = new Sprite[3];
	public Sprite[] spriteDisplayFossil2x1Array = new Sprite[3];
	public Sprite spriteDisplayFossil4x2;
	
	public Sprite[] spriteFossil3x2Array = new Sprite[3];
	public Sprite[] spriteFossil2x1Array = new Sprite[3];
	public Sprite spriteFossil4x2;
	
	public GameObject sliderThumbObject;
	
	public GameObject leftSliderSide;
	public GameObject rightSliderSide;
	
	public GameObject diggerAlienObject;
	public GameObject professorAlienObject;
	public GameObject tentDoorPosition;
	
	/// <summary>
	/// Captured in Start before any walk animation, because both walk routines tween back to these
	/// home points.
	/// </summary>
	private Vector3 initialDiggerAlienPosition;
	private Vector3 initialProfessorAlienPosition;
	
	public GameObject tentSpriteObject;
	
	public Sprite tentDoorClosedSprite;
	public Sprite tentDoorOpenedSprite;
	
	/// <summary>
	/// Frames by leg: 1 and 2 for the two legs toward the tent, 3 for leaving the door, 0 for the
	/// last leg home.
	/// </summary>
	public Sprite[] diggerAlienMovementSpriteArray = new Sprite[4];
	public Sprite[] professorAlienMovementSpriteArray = new Sprite[4];
	
	/// <summary>
	/// Cells blackened during feedback; CheckAnswer sizes it to equal userAreaAmount.
	/// </summary>
	public List<GameObject> absorbedSandGridList = new List<GameObject>();
	
	public GameObject lightParent;
	public GameObject rocksParent;
	public GameObject pFeedbackObject;
	public GameObject nTooLessFeedbackObject;
	public GameObject nTooMuchFeedbackObject;
	
	public AudioClip pFeedbackAudio;
	public AudioClip nFeedbackAudio;
	
	public TutorialObjectsManagerScript tutorialObjectsScript;
	
	/// <summary>
	/// Order matters: the grid must exist before SetUpSandGridID and before any reset iterates it,
	/// and the alien home positions are read before any animation moves them. The GET request goes
	/// out last with the loading panel shown, and play continues only from its callback.
	/// </summary>
	void Start()
	{
		currentQuestionIndex = 0;

		draggedObject.SetActive(false);
		
		isInteractiveTutorial = false;
		OnOffAllInteractiveTutorialObjects(false);
		
		initialDiggerAlienPosition = diggerAlienObject.transform.localPosition;
		initialProfessorAlienPosition = professorAlienObject.transform.localPosition;
		
		OnOffButtons(false);
		
		SetUpSandGridAndPosition();
		
		isCanOnParticle = false;
		
		SetUpSandGridID();
		
		tutorialConfirmationPanel.SetActive(false);
		
		progressBarPanel.SetActive(true);
		gamePanel.SetActive(false);
		storyCardPanel.SetActive(false);
		resultPanel.SetActive(false);
		feedbackPanel.SetActive(false);
		
		loadingPanel.SetActive(true);
		GETQuestion();
	}

	/// <summary>
	/// Polls input, the slider and the round timer every frame; the press handling accepts both
	/// touch and mouse.
	/// </summary>
	void Update()
	{
		// A touch that begins sets the hold flag; an ended or cancelled touch hides the dragged
		// object and clears it.
		if (Input.touchCount > 0)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Began)
			{
				isSenseTouch = true;
			}

			if (Input.GetTouch(0).phase == TouchPhase.Canceled || Input.GetTouch(0).phase == TouchPhase.Ended)
			{
				draggedObject.SetActive(false);
				isSenseTouch = false;
			}
		}
		
		//test using mouse
		if (Input.GetMouseButtonDown(0))
		{
			isSenseTouch = true;
		}
		
		if (Input.GetMouseButtonUp(0))
		{
			draggedObject.SetActive(false);
			isSenseTouch = false;
		}
		
		// Input.mousePosition is used for both kinds of press; it is converted through the NGUI
		// camera so the dragged object sits under the pointer.
		if (isSenseTouch && isCanOnParticle)
		{
			draggedObject.SetActive(true);
			
			fingerPosition = UICamera.mainCamera.ScreenToWorldPoint (Input.mousePosition);
			draggedObject.transform.position = fingerPosition;
		}
		
		if (isAreaAmountSliderOn)
		{
			Vector3 sliderThumbPosition = sliderThumbObject.transform.localPosition;
			
			// Fixed limits in local units keep the thumb inside the track on every frame;
			// OnReleasingThumb also snaps it back to the side markers on release.
			sliderThumbPosition.x = Mathf.Clamp(sliderThumbPosition.x, -420f, 50f);

			sliderThumbObject.transform.localPosition = sliderThumbPosition;
			
			// The slider value from 0 to 1 is scaled by 30 and truncated: 0.5 gives 15, 0.99 gives
			// 29, and only the full right end gives 30.
			userAreaAmount = (int)(sliderObject.GetComponent<UISlider>().value * 30);
			
			userFossilAreaLabelObject.GetComponent<UILabel>().text = userAreaAmount.ToString();
		}
		
		// The timer runs on every frame of a real round, feedback included, and stops when
		// StartCalculateResult clears isGaming.
		if (isGaming)
		{
			timeBonus -= Time.deltaTime;
			
			// The pause panel counts as open when scaled above 0.5 and as closed below 0.2;
			// between those neither branch runs and the last state is kept.
			if (pauseGamePanel.transform.localScale.x > 0.5f)
			{
				// Every cell's smoke effect is switched off while paused.
				for (int i = 0; i < sandGridObjectArray.Length; i++)
				{
					sandGridObjectArray[i].GetComponent<P26_SandGridScript>().OnOffSmokeParticleObject(false);
				}
				
				isCanOnParticle = false;
			}
			
			if (pauseGamePanel.transform.localScale.x < 0.2f)
			{
				isCanOnParticle = true;
			}
		}
	}

	#region button functions and onclick functions
	
	/// <summary>
	/// Hides the prompt and starts the tutorial round; isInteractiveTutorial routes the next
	/// submits to CheckTutorialAnswer.
	/// </summary>
	public void OnClickYesTutorialButton()
	{
		tutorialConfirmationPanel.SetActive(false);
		isInteractiveTutorial = true;
		
		StartCoroutine(StartInteractiveTutorialAnimation());
	}
	
	/// <summary>
	/// Skips the tutorial and goes straight to the first real question.
	/// </summary>
	public void OnClickNoTutorialButton()
	{
		tutorialConfirmationPanel.SetActive(false);
		isInteractiveTutorial = false;
		SetUpQuestion();
	}
	
	/// <summary>
	/// Leaves the tutorial after a correct tutorial answer and starts the first real question;
	/// currentQuestionIndex is still 0 because tutorial answers never advance it.
	/// </summary>
	public void OnClickContinueGameButton()
	{
		tutorialObjectsScript.OffInteractiveTutorialMainPanel();
		isInteractiveTutorial = false;
		SetUpQuestion();
	}
	
	/// <summary>
	/// The tutorial flag decides which checker runs; both compare userAreaAmount with
	/// totalFossilGridArea.
	/// </summary>
	public void OnClickSubmitButton()
	{
		Debug.Log("pressing submit button");
		if (!isInteractiveTutorial)
		{
			CheckAnswer();
		}
		else
		{
			CheckTutorialAnswer();
		}
	}
	
	/// <summary>
	/// Rebuilds the current question from scratch with a new random placement; progress on it is
	/// lost and no answer is recorded.
	/// </summary>
	public void OnClickResetButton()
	{
		Debug.Log("pressing reset button");
		ResetQuestion();
	}
	
	/// <summary>
	/// Called on thumb release: if the thumb ended past either side marker it tweens back to that
	/// marker over 0.2 s, and inside the range it stays where it was dropped.
	/// </summary>
	public void OnReleasingThumb()
	{
		if (sliderThumbObject.transform.localPosition.x < leftSliderSide.transform.localPosition.x)
		{
			Debug.Log("lesser than min");
			TweenPosition.Begin(sliderThumbObject, 0.2f, leftSliderSide.transform.localPosition);
		}
		else if (sliderThumbObject.transform.localPosition.x > rightSliderSide.transform.localPosition.x)
		{
			Debug.Log("over than max");
			TweenPosition.Begin(sliderThumbObject, 0.2f, rightSliderSide.transform.localPosition);
		}
	}
	
	/// <summary>
	/// Counts one more uncovered fossil cell. When the count equals totalFossilGridArea the finding
	/// phase ends: the fossil list gives way to the area input, the instruction switches to
	/// counting, the slider starts updating and the buttons are enabled. The equality test fires
	/// once, so later calls only raise the count. Three fossils of 2, 6 and 8 cells switch on the
	/// 16th call.
	/// </summary>
	public void Found1FossilSandGrid()
	{
		userFoundFossilGridNumber++;
		
		Debug.Log("founded fossiled grid: " + userFoundFossilGridNumber);
		
		if (userFoundFossilGridNumber == totalFossilGridArea)
		{
			StartCoroutine(StartFossilAndInstructionPanelBouncingAnimation());

			fossilListPanel.SetActive(false);
			
			fossilAreaInputPanel.SetActive(true);
			
			instructionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString(instruction2String);
			
			isAreaAmountSliderOn = true;
			
			OnOffButtons(true);
		}
	}
	#endregion
	
	#region set up field, grid, and questions
	
	/// <summary>
	/// Instantiates the 49 cells with row j outer and column i inner, so the array index is j*7 + i
	/// and matches the placement offsets. Each cell gets 1-based grid ids, a reference back to this
	/// manager, and its smoke effect turned off.
	/// </summary>
	void SetUpSandGridAndPosition()
	{
		int sandGridObjectArrayNumber = 0;
		
		for (int j=0; j<7; j++)
		{
			for (int i=0; i<7; i++)
			{
				//Spawn PREFAB
				GameObject P_TempPrefab = Instantiate(sandGridPrefab);
				//Set its PARENT
				P_TempPrefab.transform.parent = sandGridParent.transform;
				
				//Set scale
				P_TempPrefab.transform.localScale = new Vector3(1f,1f,1f);
				
				float tempX = gridPositionIndicatorArray[i].transform.localPosition.x;
				float tempY = gridPositionIndicatorArray[j].transform.localPosition.y;
				//Set POSITION
				P_TempPrefab.transform.localPosition = new Vector3(tempX, tempY, 0);
				
				//Set id
				P_TempPrefab.GetComponent<P26_SandGridScript>().gridXID = i + 1;
				P_TempPrefab.GetComponent<P26_SandGridScript>().gridYID = j + 1;
				
				P_TempPrefab.GetComponent<P26_SandGridScript>().adScriptManager = this.gameObject.GetComponent<P26_GameManager_210>();
				
				P_TempPrefab.GetComponent<P26_SandGridScript>().OnOffSmokeParticleObject(false);
				
				P_TempPrefab.SetActive(true);
				
				sandGridObjectArray[sandGridObjectArrayNumber] = P_TempPrefab;
				
				sandGridObjectArrayNumber += 1;
			}
		}
	}

	/// <summary>
	/// Walks the array in the same row-major order and writes 1-based column and row ids, giving
	/// the same values SetUpSandGridAndPosition assigns: index 19 gets x 6 and y 3.
	/// </summary>
	void SetUpSandGridID()
	{
		int[] positionID = new int[]{1,2,3,4,5,6,7};
		
		int sandGridObjectArrayNumber = 0;
		
		for (int j=0; j<7; j++)
		{
			for (int i=0; i<7; i++)
			{
				sandGridObjectArray[sandGridObjectArrayNumber].GetComponent<P26_SandGridScript>().gridXID = positionID[i];
				sandGridObjectArray[sandGridObjectArrayNumber].GetComponent<P26_SandGridScript>().gridYID = positionID[j];
				
				sandGridObjectArrayNumber++;
			}
		}
	}
	
	
	#region set up field
	
	/// <summary>
	/// Each of these setups clears the covered list before placing, so cells from a previous
	/// question cannot block new ones; the display anchor depends on how many fossils the question
	/// has.
	/// </summary>
	void SetUpOnly1Fossil(int in_fossilArea, string in_HorV)
	{
		totalFossilNumber = 1;
		
		fossiledSandGridList.Clear();
		
		SetUpFossilAccordingFossilData(0, oneDisplayFossilPosition, in_fossilArea, in_HorV);
		
		Debug.Log("finish set up fossil 1 with total area: " + fossiledSandGridList.Count);
	}
	
	/// <summary>
	/// The second fossil is placed after the first has recorded its cells, so it cannot overlap it.
	/// </summary>
	void SetUp2Fossil(int in_fossil1Area, string in_HorV1, int in_fossil2Area, string in_HorV2)
	{
		totalFossilNumber = 2;
		
		fossiledSandGridList.Clear();
		
		SetUpFossilAccordingFossilData(0, twoDisplayFossilPositionArray[0], in_fossil1Area, in_HorV1);

		SetUpFossilAccordingFossilData(1, twoDisplayFossilPositionArray[1], in_fossil2Area, in_HorV2);
		
		Debug.Log("finish set up fossil 2 with total area: " + fossiledSandGridList.Count);
	}
	
	/// <summary>
	/// Fossils go into slots 0, 1 and 2 in order, and each one is checked against the cells of the
	/// earlier ones.
	/// </summary>
	void SetUp3Fossil(int in_fossil1Area, string in_HorV1, int in_fossil2Area, string in_HorV2, int in_fossil3Area, string in_HorV3)
	{
		totalFossilNumber = 3;
		
		fossiledSandGridList.Clear();
		
		SetUpFossilAccordingFossilData(0, threeDisplayFossilPositionArray[0], in_fossil1Area, in_HorV1);

		SetUpFossilAccordingFossilData(1, threeDisplayFossilPositionArray[1], in_fossil2Area, in_HorV2);

		SetUpFossilAccordingFossilData(2, threeDisplayFossilPositionArray[2], in_fossil3Area, in_HorV3);
		
		Debug.Log("finish set up fossil 3 with total area: " + fossiledSandGridList.Count);
	}
	
	
	/// <summary>
	/// Chooses the footprint from the area: 2 is 2x1, 6 is 3x2, 8 is 4x2 and 24 is 6x4 cells, laid
	/// flat for "h" or "H" and turned 90 degrees for "v" or "V". It draws random top-left cells
	/// until every cell of the block is free, places the field piece and the list piece, then
	/// appends the block's cells to fossiledSandGridList. An area other than these four places
	/// nothing.
	/// </summary>
	void SetUpFossilAccordingFossilData(int in_fossilIndex, GameObject in_displayPosition, int in_fossilSpriteType, string in_HorV)
	{
		Debug.Log("set up fossil: " + in_fossilIndex + ", with type" + in_fossilSpriteType + ", isHorV: " + in_HorV);
		
		//2x1 sprites
		if (in_fossilSpriteType == 2)
		{
			// Random.Range with int bounds excludes the upper bound, so any sprite index can be
			// picked.
			int spriteRandomNumber = UnityEngine.Random.Range(0, spriteFossil2x1Array.Length);
			
			int randomXAxisNumber = -1;
			int randomYAxisNumber = -1;
			int selectedGridObjectArrayNumber = -1;
			int followingGridObjectArrayNumber = -1;
			
			Quaternion rotateRotation = Quaternion.Euler(0, 0, 0);
			
			int spawnedFossilObjectNumber = 0;
			
			if (in_HorV == "h" || in_HorV == "H")
			{
				rotateRotation = Quaternion.Euler(0, 0, 0);
				// The loop repeats until it finds a spot whose cells are all free.
				do
				{
					// Columns 0 to 5 keep the second cell, one to the right, in the same row; rows
					// 0 to 6. Column 5, row 2 gives cells 19 and 20.
					randomXAxisNumber = UnityEngine.Random.Range(0, 6);
					randomYAxisNumber = UnityEngine.Random.Range(0, 7);
					
					selectedGridObjectArrayNumber = randomYAxisNumber*7 + randomXAxisNumber;
					followingGridObjectArrayNumber = selectedGridObjectArrayNumber + 1;
					
					//check if the selected grid and the following grid haven't selected before
					if ( !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumber])) 
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[followingGridObjectArrayNumber])))
					{
						
						SetFossilOnSandGrid
						(spriteFossil2x1Array[spriteRandomNumber], 
						fossilObjectArray[in_fossilIndex], 
						sandGridObjectArray[selectedGridObjectArrayNumber],
						2, 
						1, 
						2, 
						1, 
						rotateRotation);
						
						spawnedFossilObjectNumber++;
						
						Debug.Log("fossil "+ in_fossilIndex +", 2x1, 2x1 horizontal, selected grid index: " + selectedGridObjectArrayNumber);
					}
				}
				while (spawnedFossilObjectNumber < 1);
			}
			else if (in_HorV == "v" || in_HorV == "V")
			{
				// Vertical pieces keep the 2x1 sprite size and rotate it 90 degrees so that it
				// covers one column and two rows.
				rotateRotation = Quaternion.Euler(0, 0, 90);
				do
				{
					// Rows 0 to 5 keep the cell below, at +7, inside the field; column 5, row 5
					// gives 40 and 47.
					randomXAxisNumber = UnityEngine.Random.Range(0, 7);
					randomYAxisNumber = UnityEngine.Random.Range(0, 6);
					
					selectedGridObjectArrayNumber = randomYAxisNumber*7 + randomXAxisNumber;
					followingGridObjectArrayNumber = selectedGridObjectArrayNumber + 7;
					
					//check if the selected grid and the following grid haven't selected before
					if ( !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumber])) 
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[followingGridObjectArrayNumber])))
					{
						
						SetFossilOnSandGrid
						(spriteFossil2x1Array[spriteRandomNumber], 
						fossilObjectArray[in_fossilIndex], 
						sandGridObjectArray[selectedGridObjectArrayNumber],
						1, 
						2, 
						2, 
						1, 
						rotateRotation);
						
						spawnedFossilObjectNumber++;
						
						Debug.Log("fossil "+ in_fossilIndex +", 1x2, 2x1 vertical, selected grid index: " + selectedGridObjectArrayNumber);
					}
				}
				while (spawnedFossilObjectNumber < 1);
			}
			
			// The list piece uses 100 per unit, giving a 200x100 display, with the same rotation
			// as the field piece.
			SetDisplayFossilOnList
			(spriteDisplayFossil2x1Array[spriteRandomNumber], 
			displayFossilObjectArray[in_fossilIndex], 
			in_displayPosition, 
			2, 
			1, 
			100,
			rotateRotation);
			
			// Cells are recorded only after a successful placement, so later fossils of the same
			// question test against them.
			fossiledSandGridList.Add(sandGridObjectArray[selectedGridObjectArrayNumber]);
			fossiledSandGridList.Add(sandGridObjectArray[followingGridObjectArrayNumber]);
		}
		//3x2 sprites
		else if (in_fossilSpriteType == 6)
		{
			int spriteRandomNumber = UnityEngine.Random.Range(0, spriteFossil3x2Array.Length);
			
			int randomXAxisNumber = -1;
			int randomYAxisNumber = -1;
			int selectedGridObjectArrayNumber = -1;
			int followingGridObjectArrayNumber = -1;
			
			int following2GridObjectArrayNumber = -1;
			int following3GridObjectArrayNumber = -1;
			int following4GridObjectArrayNumber = -1;
			int following5GridObjectArrayNumber = -1;
			
			Quaternion rotateRotation = Quaternion.Euler(0, 0, 0);
			
			int spawnedFossilObjectNumber = 0;
			
			if (in_HorV == "h" || in_HorV == "H")
			{
				do
				{
					// Columns 0 to 4 and rows 0 to 5 keep the 3x2 block inside the field; offsets
					// +0, +1, +2 form the top row and +7, +8, +9 the row below. Column 4, row 5
					// gives 39 to 41 and 46 to 48.
					randomXAxisNumber = UnityEngine.Random.Range(0, 5);
					randomYAxisNumber = UnityEngine.Random.Range(0, 6);
					
					selectedGridObjectArrayNumber = randomYAxisNumber*7 + randomXAxisNumber;
					followingGridObjectArrayNumber = selectedGridObjectArrayNumber + 1;
					
					// 2 3 4
					// 9 10 11
					
					following2GridObjectArrayNumber = selectedGridObjectArrayNumber + 2;
					following3GridObjectArrayNumber = selectedGridObjectArrayNumber + 7;
					following4GridObjectArrayNumber = selectedGridObjectArrayNumber + 8;
					following5GridObjectArrayNumber = selectedGridObjectArrayNumber + 9;
					
					//check if the selected grid and the following grid haven't selected before
					if ( !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumber]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[followingGridObjectArrayNumber]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[following2GridObjectArrayNumber]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[following3GridObjectArrayNumber]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[following4GridObjectArrayNumber]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[following5GridObjectArrayNumber])))
					{
						
						SetFossilOnSandGrid
						(spriteFossil3x2Array[spriteRandomNumber], 
						fossilObjectArray[in_fossilIndex], 
						sandGridObjectArray[selectedGridObjectArrayNumber],
						3, 
						2, 
						3, 
						2, 
						rotateRotation);
						
						spawnedFossilObjectNumber++;
						
						Debug.Log("fossil "+ in_fossilIndex +", 3x2, 3x2 horizontal, selected grid index: " + selectedGridObjectArrayNumber);
					}
				}
				while (spawnedFossilObjectNumber < 1);
			}
			else if (in_HorV == "v" || in_HorV == "V")
			{
				rotateRotation = Quaternion.Euler(0, 0, 90);
				do
				{
					// The turned block is 2 columns by 3 rows: columns 0 to 5, rows 0 to 4,
					// offsets +0, +1, +7, +8, +14, +15. Column 5, row 4 ends at 48.
					randomXAxisNumber = UnityEngine.Random.Range(0, 6);
					randomYAxisNumber = UnityEngine.Random.Range(0, 5);
					
					selectedGridObjectArrayNumber = randomYAxisNumber*7 + randomXAxisNumber;
					followingGridObjectArrayNumber = selectedGridObjectArrayNumber + 1;
					
					following2GridObjectArrayNumber = selectedGridObjectArrayNumber + 7;
					following3GridObjectArrayNumber = selectedGridObjectArrayNumber + 8;
					following4GridObjectArrayNumber = selectedGridObjectArrayNumber + 14;
					following5GridObjectArrayNumber = selectedGridObjectArrayNumber + 15;

					//check if the selected grid and the following grid haven't selected before
					if ( !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumber]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[followingGridObjectArrayNumber]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[following2GridObjectArrayNumber]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[following3GridObjectArrayNumber]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[following4GridObjectArrayNumber]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[following5GridObjectArrayNumber])))
					{
						
						// The 2x3 footprint sets the position, while the sprite is still sized 3x2
						// and the 90-degree rotation turns it onto that footprint.
						SetFossilOnSandGrid
						(spriteFossil3x2Array[spriteRandomNumber], 
						fossilObjectArray[in_fossilIndex], 
						sandGridObjectArray[selectedGridObjectArrayNumber],
						2, 
						3, 
						3, 
						2, 
						rotateRotation);
						
						spawnedFossilObjectNumber++;
						
						Debug.Log("fossil "+ in_fossilIndex +", 2x3, 3x2 horizontal, selected grid index: " + selectedGridObjectArrayNumber);
					}
				}
				while (spawnedFossilObjectNumber < 1);
			}
			
			// The list piece is 3x2 units at 75 each, giving 225x150.
			SetDisplayFossilOnList
			(spriteDisplayFossil3x2Array[spriteRandomNumber], 
			displayFossilObjectArray[in_fossilIndex], 
			in_displayPosition, 
			3, 
			2, 
			75,
			rotateRotation);
			
			fossiledSandGridList.Add(sandGridObjectArray[selectedGridObjectArrayNumber]);
			fossiledSandGridList.Add(sandGridObjectArray[followingGridObjectArrayNumber]);
			
			fossiledSandGridList.Add(sandGridObjectArray[following2GridObjectArrayNumber]);
			fossiledSandGridList.Add(sandGridObjectArray[following3GridObjectArrayNumber]);
			
			fossiledSandGridList.Add(sandGridObjectArray[following4GridObjectArrayNumber]);
			fossiledSandGridList.Add(sandGridObjectArray[following5GridObjectArrayNumber]);
		}
		else if (in_fossilSpriteType == 8)
		{
			int randomXAxisNumber = -1;
			int randomYAxisNumber = -1;
			
			// Eight block indices; the -1 values are overwritten by the first attempt.
			int[] selectedGridObjectArrayNumberArray = new int[8] {-1, -1, -1, -1, -1, -1, -1, -1};
			
			/*
				0 1 2 3
				4 5 6 7
			*/
			
			Quaternion rotateRotation = Quaternion.Euler(0, 0, 0);
			
			int spawnedFossilObjectNumber = 0;
			
			if (in_HorV == "h" || in_HorV == "H")
			{
				do
				{
					// Columns 0 to 3 and rows 0 to 5 fit a block 4 wide and 2 tall, with offsets
					// +0 to +3 and +7 to +10. Column 3, row 5 gives 38 to 41 and 45 to 48.
					randomXAxisNumber = UnityEngine.Random.Range(0, 4);
					randomYAxisNumber = UnityEngine.Random.Range(0, 6);
					
					selectedGridObjectArrayNumberArray[0] = randomYAxisNumber*7 + randomXAxisNumber;
					selectedGridObjectArrayNumberArray[1] = selectedGridObjectArrayNumberArray[0] + 1;
					selectedGridObjectArrayNumberArray[2] = selectedGridObjectArrayNumberArray[0] + 2;
					selectedGridObjectArrayNumberArray[3] = selectedGridObjectArrayNumberArray[0] + 3;
					
					selectedGridObjectArrayNumberArray[4] = selectedGridObjectArrayNumberArray[0] + 7;
					selectedGridObjectArrayNumberArray[5] = selectedGridObjectArrayNumberArray[0] + 8;
					selectedGridObjectArrayNumberArray[6] = selectedGridObjectArrayNumberArray[0] + 9;
					selectedGridObjectArrayNumberArray[7] = selectedGridObjectArrayNumberArray[0] + 10;
					
					
					//check if the selected grid and the following grid haven't selected before
					if ( !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[0]]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[1]]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[2]]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[3]]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[4]]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[5]]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[6]]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[7]])))
					{
						
						SetFossilOnSandGrid
						(spriteFossil4x2, 
						fossilObjectArray[in_fossilIndex],
						sandGridObjectArray[selectedGridObjectArrayNumberArray[0]],
						4, 
						2, 
						4, 
						2, 
						rotateRotation);
						
						spawnedFossilObjectNumber++;
						
						Debug.Log("fossil "+ in_fossilIndex +", 4x2, 4x2 horizontal, selected grid index: " + selectedGridObjectArrayNumberArray[0]);
					}
				}
				while (spawnedFossilObjectNumber < 1);
			}
			else if (in_HorV == "v" || in_HorV == "V")
			{
				rotateRotation = Quaternion.Euler(0, 0, 90);
				do
				{
					// The turned block is 2 columns by 4 rows: columns 0 to 5, rows 0 to 3,
					// offsets +0 and +1 on each of four rows 7 apart. Column 5, row 3 starts at 26
					// and ends at 48.
					randomXAxisNumber = UnityEngine.Random.Range(0, 6);
					randomYAxisNumber = UnityEngine.Random.Range(0, 4);
					
					selectedGridObjectArrayNumberArray[0] = randomYAxisNumber*7 + randomXAxisNumber;
					selectedGridObjectArrayNumberArray[1] = selectedGridObjectArrayNumberArray[0] + 1;
					selectedGridObjectArrayNumberArray[2] = selectedGridObjectArrayNumberArray[0] + 7;
					selectedGridObjectArrayNumberArray[3] = selectedGridObjectArrayNumberArray[0] + 8;
					
					selectedGridObjectArrayNumberArray[4] = selectedGridObjectArrayNumberArray[0] + 14;
					selectedGridObjectArrayNumberArray[5] = selectedGridObjectArrayNumberArray[0] + 15;
					selectedGridObjectArrayNumberArray[6] = selectedGridObjectArrayNumberArray[0] + 21;
					selectedGridObjectArrayNumberArray[7] = selectedGridObjectArrayNumberArray[0] + 22;

					//check if the selected grid and the following grid haven't selected before
					if ( !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[0]]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[1]]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[2]]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[3]]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[4]]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[5]]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[6]]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[7]])))
					{
						
						SetFossilOnSandGrid
						(spriteFossil4x2, 
						fossilObjectArray[in_fossilIndex],
						sandGridObjectArray[selectedGridObjectArrayNumberArray[0]],
						2, 
						4, 
						4, 
						2, 
						rotateRotation);
						
						spawnedFossilObjectNumber++;
						
						Debug.Log("fossil "+ in_fossilIndex +", 2x4, 4x2 horizontal, selected grid index: " + selectedGridObjectArrayNumberArray[0]);
					}
				}
				while (spawnedFossilObjectNumber < 1);
			}
			
			// The display for this piece is sized 3x2 units at 75, giving 225x150, with the same
			// rotation as the field piece.
			SetDisplayFossilOnList
			(spriteDisplayFossil4x2, 
			displayFossilObjectArray[in_fossilIndex], 
			in_displayPosition, 
			3, 
			2, 
			75,
			rotateRotation);
			
			for (int i = 0; i < selectedGridObjectArrayNumberArray.Length; i++)
			{
				fossiledSandGridList.Add(sandGridObjectArray[selectedGridObjectArrayNumberArray[i]]);
			}
		}
		else if (in_fossilSpriteType == 24)
		{
			// This area uses the 3x2 sprite sets, stretched over 6x4 cells on the field.
			int spriteRandomNumber = UnityEngine.Random.Range(0, spriteFossil3x2Array.Length);
			
			int randomXAxisNumber = -1;
			int randomYAxisNumber = -1;
			
			// The 24 indices of a 6x4 block, set to -1 before the first attempt.
			int[] selectedGridObjectArrayNumberArray = new int[24];
			for (int i = 0; i < selectedGridObjectArrayNumberArray.Length; i++)
			{
				selectedGridObjectArrayNumberArray[i] = -1;
			}
			
			/*
				 0  1  2  3  4  5
				 7  8  9 10 11 12
				14 15 16 17 18 19
				21 22 23 24 25 26
			*/
			
			Quaternion rotateRotation = Quaternion.Euler(0, 0, 0);
			
			int spawnedFossilObjectNumber = 0;
			
			if (in_HorV == "h" || in_HorV == "H")
			{
				do
				{
					// Only columns 0 to 1 and rows 0 to 3 fit a block 6 wide and 4 tall, so there
					// are just 8 candidate spots; each row adds 7. Column 1, row 3 gives 22 to 27
					// in the top row and 43 to 48 in the last.
					randomXAxisNumber = UnityEngine.Random.Range(0, 2);
					randomYAxisNumber = UnityEngine.Random.Range(0, 4);
					
					selectedGridObjectArrayNumberArray[0] = randomYAxisNumber*7 + randomXAxisNumber;
					selectedGridObjectArrayNumberArray[1] = selectedGridObjectArrayNumberArray[0] + 1;
					selectedGridObjectArrayNumberArray[2] = selectedGridObjectArrayNumberArray[0] + 2;
					selectedGridObjectArrayNumberArray[3] = selectedGridObjectArrayNumberArray[0] + 3;
					selectedGridObjectArrayNumberArray[4] = selectedGridObjectArrayNumberArray[0] + 4;
					selectedGridObjectArrayNumberArray[5] = selectedGridObjectArrayNumberArray[0] + 5;
					
					selectedGridObjectArrayNumberArray[6] = selectedGridObjectArrayNumberArray[0] + 7;
					selectedGridObjectArrayNumberArray[7] = selectedGridObjectArrayNumberArray[0] + 8;
					selectedGridObjectArrayNumberArray[8] = selectedGridObjectArrayNumberArray[0] + 9;
					selectedGridObjectArrayNumberArray[9] = selectedGridObjectArrayNumberArray[0] + 10;
					selectedGridObjectArrayNumberArray[10] = selectedGridObjectArrayNumberArray[0] + 11;
					selectedGridObjectArrayNumberArray[11] = selectedGridObjectArrayNumberArray[0] + 12;
					
					selectedGridObjectArrayNumberArray[12] = selectedGridObjectArrayNumberArray[0] + 14;
					selectedGridObjectArrayNumberArray[13] = selectedGridObjectArrayNumberArray[0] + 15;
					selectedGridObjectArrayNumberArray[14] = selectedGridObjectArrayNumberArray[0] + 16;
					selectedGridObjectArrayNumberArray[15] = selectedGridObjectArrayNumberArray[0] + 17;
					selectedGridObjectArrayNumberArray[16] = selectedGridObjectArrayNumberArray[0] + 18;
					selectedGridObjectArrayNumberArray[17] = selectedGridObjectArrayNumberArray[0] + 19;
					
					selectedGridObjectArrayNumberArray[18] = selectedGridObjectArrayNumberArray[0] + 21;
					selectedGridObjectArrayNumberArray[19] = selectedGridObjectArrayNumberArray[0] + 22;
					selectedGridObjectArrayNumberArray[20] = selectedGridObjectArrayNumberArray[0] + 23;
					selectedGridObjectArrayNumberArray[21] = selectedGridObjectArrayNumberArray[0] + 24;
					selectedGridObjectArrayNumberArray[22] = selectedGridObjectArrayNumberArray[0] + 25;
					selectedGridObjectArrayNumberArray[23] = selectedGridObjectArrayNumberArray[0] + 26;						
					
					//check if the selected grid and the following grid haven't selected before
					if ( !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[0]]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[1]]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[2]]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[3]]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[4]]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[5]]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[6]]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[7]]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[8]]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[9]]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[10]]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[11]]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[12]]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[13]]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[14]]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[15]]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[16]]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[17]]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[18]]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[19]]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[20]]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[21]]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[22]]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[23]])))
					{
						
						// The sprite is sized 6x4 cells, 600x400 pixels, anchored on the block's
						// top-left cell.
						SetFossilOnSandGrid
						(spriteFossil3x2Array[spriteRandomNumber], 
						fossilObjectArray[in_fossilIndex], 
						sandGridObjectArray[selectedGridObjectArrayNumberArray[0]],
						6, 
						4, 
						6, 
						4, 
						rotateRotation);
						
						spawnedFossilObjectNumber++;
						
						Debug.Log("fossil "+ in_fossilIndex +", 6x4, 3x2 horizontal, selected grid index: " + selectedGridObjectArrayNumberArray[0]);
					}
				}
				while (spawnedFossilObjectNumber < 1);
			}
			else if (in_HorV == "v" || in_HorV == "V")
			{
				rotateRotation = Quaternion.Euler(0, 0, 90);
				do
				{
					// The turned block is 4 columns by 6 rows: columns 0 to 3, rows 0 to 1,
					// offsets +0 to +3 on each of six rows 7 apart. Column 3, row 1 gives 10 to 13
					// first and 45 to 48 last.
					randomXAxisNumber = UnityEngine.Random.Range(0, 4);
					randomYAxisNumber = UnityEngine.Random.Range(0, 2);
					
					selectedGridObjectArrayNumberArray[0] = randomYAxisNumber*7 + randomXAxisNumber;
					selectedGridObjectArrayNumberArray[1] = selectedGridObjectArrayNumberArray[0] + 1;
					selectedGridObjectArrayNumberArray[2] = selectedGridObjectArrayNumberArray[0] + 2;
					selectedGridObjectArrayNumberArray[3] = selectedGridObjectArrayNumberArray[0] + 3;
					
					selectedGridObjectArrayNumberArray[4] = selectedGridObjectArrayNumberArray[0] + 7;
					selectedGridObjectArrayNumberArray[5] = selectedGridObjectArrayNumberArray[0] + 8;
					selectedGridObjectArrayNumberArray[6] = selectedGridObjectArrayNumberArray[0] + 9;
					selectedGridObjectArrayNumberArray[7] = selectedGridObjectArrayNumberArray[0] + 10;
					
					selectedGridObjectArrayNumberArray[8] = selectedGridObjectArrayNumberArray[0] + 14;
					selectedGridObjectArrayNumberArray[9] = selectedGridObjectArrayNumberArray[0] + 15;
					selectedGridObjectArrayNumberArray[10] = selectedGridObjectArrayNumberArray[0] + 16;
					selectedGridObjectArrayNumberArray[11] = selectedGridObjectArrayNumberArray[0] + 17;
					
					selectedGridObjectArrayNumberArray[12] = selectedGridObjectArrayNumberArray[0] + 21;
					selectedGridObjectArrayNumberArray[13] = selectedGridObjectArrayNumberArray[0] + 22;
					selectedGridObjectArrayNumberArray[14] = selectedGridObjectArrayNumberArray[0] + 23;
					selectedGridObjectArrayNumberArray[15] = selectedGridObjectArrayNumberArray[0] + 24;
					
					selectedGridObjectArrayNumberArray[16] = selectedGridObjectArrayNumberArray[0] + 28;
					selectedGridObjectArrayNumberArray[17] = selectedGridObjectArrayNumberArray[0] + 29;
					selectedGridObjectArrayNumberArray[18] = selectedGridObjectArrayNumberArray[0] + 30;
					selectedGridObjectArrayNumberArray[19] = selectedGridObjectArrayNumberArray[0] + 31;
					
					selectedGridObjectArrayNumberArray[20] = selectedGridObjectArrayNumberArray[0] + 35;
					selectedGridObjectArrayNumberArray[21] = selectedGridObjectArrayNumberArray[0] + 36;
					selectedGridObjectArrayNumberArray[22] = selectedGridObjectArrayNumberArray[0] + 37;
					selectedGridObjectArrayNumberArray[23] = selectedGridObjectArrayNumberArray[0] + 38;
					
					//check if the selected grid and the following grid haven't selected before
					if ( !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[0]]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[1]]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[2]]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[3]]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[4]]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[5]]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[6]]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[7]]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[8]]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[9]]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[10]]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[11]]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[12]]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[13]]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[14]]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[15]]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[16]]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[17]]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[18]]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[19]]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[20]]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[21]]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[22]]))
					    && !(fossiledSandGridList.Contains(sandGridObjectArray[selectedGridObjectArrayNumberArray[23]])))
					{
						
						// The 4x6 footprint sets the position, and the 6x4 sprite is rotated 90
						// degrees to cover it.
						SetFossilOnSandGrid
						(spriteFossil3x2Array[spriteRandomNumber], 
						fossilObjectArray[in_fossilIndex], 
						sandGridObjectArray[selectedGridObjectArrayNumberArray[0]],
						4, 
						6, 
						6, 
						4, 
						rotateRotation);
						
						spawnedFossilObjectNumber++;
						
						Debug.Log("fossil "+ in_fossilIndex +", 6x4, 3x2 horizontal, selected grid index: " + selectedGridObjectArrayNumberArray[0]);
					}
				}
				while (spawnedFossilObjectNumber < 1);
			}
			
			SetDisplayFossilOnList
			(spriteDisplayFossil3x2Array[spriteRandomNumber], 
			displayFossilObjectArray[in_fossilIndex], 
			in_displayPosition, 
			3, 
			2, 
			75,
			rotateRotation);
			
			// All 24 cells are recorded, so any further fossil must avoid them.
			for (int i = 0; i < selectedGridObjectArrayNumberArray.Length; i++)
			{
				fossiledSandGridList.Add(sandGridObjectArray[selectedGridObjectArrayNumberArray[i]]);
			}
		}
		
	}
	
	/// <summary>
	/// Sets the sprite, rotation and pixel size from the unrotated sprite dimensions, then centres
	/// the piece over its block. The offset (n-1) * (n*gridSize/(n*2)) is integer math that always
	/// reduces to (n-1)*50, half of the block's extent beyond the first cell, added to x and
	/// subtracted from y. A 3x2 block whose top-left cell sits at (0,0) is placed at (100,-50).
	/// </summary>
	void SetFossilOnSandGrid(Sprite in_fossilSprite, GameObject in_fossilObject, GameObject in_mainGridObject, int in_gridTotalX, int in_gridTotalY, int in_spriteTotalX, int in_spriteTotalY, Quaternion in_rotation)
	{
		in_fossilObject.GetComponent<UI2DSprite>().sprite2D = in_fossilSprite;
		
		in_fossilObject.transform.localRotation = in_rotation;
		
		SetUpSpriteSize(in_fossilObject, in_spriteTotalX*gridSize, in_spriteTotalY*gridSize);
		
		float tempX = in_mainGridObject.transform.localPosition.x + (in_gridTotalX-1) * (in_gridTotalX * gridSize / (in_gridTotalX*2));
		float tempY = in_mainGridObject.transform.localPosition.y - (in_gridTotalY-1) * (in_gridTotalY * gridSize / (in_gridTotalY*2));
		
		in_fossilObject.transform.localPosition = new Vector3(tempX, tempY, 0);
		
		in_fossilObject.SetActive(true);
	}
	
	/// <summary>
	/// Display pieces are sized in_amountX*in_size1 by in_amountY*in_size1, placed on the anchor's
	/// local position and given the same rotation as the field piece.
	/// </summary>
	void SetDisplayFossilOnList(Sprite in_fossilSprite, GameObject in_displayFossilObject, GameObject in_position, int in_amountX, int in_amountY, int in_size1, Quaternion in_rotation)
	{
		in_displayFossilObject.GetComponent<UI2DSprite>().sprite2D = in_fossilSprite;

		SetUpSpriteSize(in_displayFossilObject, in_amountX*in_size1 , in_amountY*in_size1);
		
		in_displayFossilObject.transform.localPosition = in_position.transform.localPosition;
		in_displayFossilObject.transform.localRotation = in_rotation;
		in_displayFossilObject.SetActive(true);
	}
	
	#endregion
	
	#region set up questions
	
	/// <summary>
	/// Tutorial round: resets the field, places a single vertical 6-cell fossil, marks its cells
	/// and enables input. isGaming is not set, so the timer does not run.
	/// </summary>
	void SetUpInteractiveTutorialQuestion()
	{
		Debug.Log ("set up tutorial question");
		
		ResetObjectsBeforeQuestion();
		
		SetUpDummyQuestion();
		
		// Cells are marked only after placement finishes, because the reset above runs
		// SetUpSandGridData(false) on every cell first.
		foreach (GameObject tempGridObject in fossiledSandGridList)
		{
			tempGridObject.GetComponent<P26_SandGridScript>().isFossilUnderneth = true;
		}
		
		OnOffButtons(true);
		
		fossilListPanel.SetActive(true);
		fossilAreaInputPanel.SetActive(false);
		
		isCanOnParticle = true;
	}

	/// <summary>
	/// Ends the run once indices 0 to 4 have been played; otherwise it rebuilds the field for
	/// currentQuestionIndex and starts the timer. The reset button also uses it to replay the same
	/// index.
	/// </summary>
	void SetUpQuestion()
	{
		if (currentQuestionIndex > 4)
		{
			Debug.Log("5th questions already!!");

			StartCoroutine(StartCalculateResult());
		}
		else
		{
			Debug.Log ("set up question "+ currentQuestionIndex);
			
			ResetObjectsBeforeQuestion();
			
			SetUpRealQuestion();

			foreach (GameObject tempGridObject in fossiledSandGridList)
			{
				tempGridObject.GetComponent<P26_SandGridScript>().isFossilUnderneth = true;
			}
			
			OnOffButtons(true);

			fossilListPanel.SetActive(true);
			fossilAreaInputPanel.SetActive(false);
			
			isGaming = true;

			Debug.Log ("game start ");
			
			isCanOnParticle = true;
		}
	}

	/// <summary>
	/// Fixed tutorial data: one 6-cell fossil placed vertically, so the target area is 6.
	/// </summary>
	void SetUpDummyQuestion()
	{
		totalFossilGridArea = 6;
		
		diff = "1";
		SetUpOnly1Fossil(6, "v");
	}
	
	/// <summary>
	/// Reads the three areas with int.Parse, which throws on text that is not a whole number. The
	/// target area is the sum of all three, even when the difficulty places fewer fossils.
	/// Difficulty 1 or 2 places one fossil, 3 or 4 places two, 5 places three; any other value
	/// places none and only logs.
	/// </summary>
	void SetUpRealQuestion()
	{
		int fossil1Area = int.Parse(sQuestions.data.questions[currentQuestionIndex].question_object_1);
		int fossil2Area = int.Parse(sQuestions.data.questions[currentQuestionIndex].question_object_2);
		int fossil3Area = int.Parse(sQuestions.data.questions[currentQuestionIndex].question_object_3);
		
		totalFossilGridArea = fossil1Area + fossil2Area + fossil3Area;
		
		Debug.Log("set up fossil1: " + fossil1Area + ", fossil2: " + fossil2Area + ", fossil3: " + fossil3Area);
		
		switch (sQuestions.data.questions[currentQuestionIndex].difficulty)
		{
		case 1:
		case 2:
			//1 fossil
			SetUpOnly1Fossil(fossil1Area, sQuestions.data.questions[currentQuestionIndex].question_param_1);
			break;
		case 3:
		case 4:
			//2 fossils
			SetUp2Fossil(fossil1Area, sQuestions.data.questions[currentQuestionIndex].question_param_1,
				fossil2Area, 
				sQuestions.data.questions[currentQuestionIndex].question_param_2);
			break;
		case 5:
			//3 fossils
			SetUp3Fossil(fossil1Area,
				sQuestions.data.questions[currentQuestionIndex].question_param_1,
				fossil2Area, 
				sQuestions.data.questions[currentQuestionIndex].question_param_2,
				fossil3Area, 
				sQuestions.data.questions[currentQuestionIndex].question_param_3);
			break;
		default:
			Debug.Log("something wrong in set up real question");
			break;
		}
	}
	
	/// <summary>
	/// Sets the NGUI widget's pixel width and height.
	/// </summary>
	void SetUpSpriteSize(GameObject in_spriteObject, int in_width, int in_height)
	{
		in_spriteObject.GetComponent<UI2DSprite>().width = in_width;
		in_spriteObject.GetComponent<UI2DSprite>().height = in_height;
	}
	
	#endregion
	
	/// <summary>
	/// Returns everything to the start of a question: instruction text and scale, slider at 0, all
	/// counters zeroed, both cell lists emptied, fossil and display pieces hidden at scale 1, every
	/// cell reset, aliens walking out of the tent, and the light and rocks hidden. The light's
	/// alpha of 0 is the starting point for the fade-in in StartFeedbackAnimation.
	/// </summary>
	void ResetObjectsBeforeQuestion()
	{
		instructionLabelParent.transform.localScale = new Vector3(1f, 1f, 1f);
		instructionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString(instruction1String);
		
		sliderObject.GetComponent<UISlider>().value = 0;
		
		userFoundFossilGridNumber = 0;
		userAreaAmount = 0;
		totalFossilGridArea = 0;
		totalFossilNumber = 0;

		isAreaAmountSliderOn = false;
		
		fossiledSandGridList.Clear();
		absorbedSandGridList.Clear();
		
		for (int i = 0; i < 3; i++)
		{
			fossilObjectArray[i].transform.localScale = new Vector3(1f, 1f, 1f);
			fossilObjectArray[i].SetActive(false);
			displayFossilObjectArray[i].SetActive(false);
		}
		
		foreach (GameObject tempSandGridObject in sandGridObjectArray)
		{
			tempSandGridObject.GetComponent<P26_SandGridScript>().SetUpSandGridData(false);
		}
		
		StartAliensWalkOutAnimationFunction();

		lightParent.SetActive(false);

		rocksParent.SetActive(false);
		rocksParent.transform.localPosition = new Vector3(0f, -200f, 0f);

		lightParent.GetComponent<UI2DSprite>().alpha = 0f;
	}
	
	void ResetQuestion()
	{
		SetUpQuestion();
	}
	
	/// <summary>
	/// Builds absorbedSandGridList so that its size equals the player's answer, then starts
	/// feedback with 1 for exact, 0 for too few and 2 for too many. Too few removes random fossil
	/// cells: with target 6 and answer 4, 2 are removed and 4 are blackened. Too many adds random
	/// unlisted cells from all 49: with target 6 and answer 9, 3 are added and 9 are blackened.
	/// </summary>
	void CheckAnswer()
	{
		int resultID = -1;
		
		// A copy, so removing entries leaves the fossil list intact.
		absorbedSandGridList = new List<GameObject>(fossiledSandGridList);
		
		if (userAreaAmount == totalFossilGridArea)
		{
			Debug.Log("answer correct");
			
			resultID = 1;
		}
		else if (userAreaAmount < totalFossilGridArea)
		{
			resultID = 0;
			
			int tooLessAmount = totalFossilGridArea - userAreaAmount;
			
			Debug.Log("answer too less, less number: " + tooLessAmount);
			
			int absorbN = 0;
			// The do-while runs at least once, which matches this branch because the shortfall is
			// at least 1.
			do
			{
				int random = UnityEngine.Random.Range(0, absorbedSandGridList.Count);
				
				absorbedSandGridList.RemoveAt(random);
				absorbN ++;
			}
			while (absorbN < tooLessAmount);
		}
		else if (userAreaAmount > totalFossilGridArea)
		{
			resultID = 2;
			
			int tooMuchAmount = userAreaAmount - totalFossilGridArea;
			
			Debug.Log("answer too much, extra number: " + tooMuchAmount);

			int fillN = 0;
			do
			{
				int random = UnityEngine.Random.Range(0, 49);
				
				// Cells already in the list are skipped so that each counts once; the loop ends
				// after tooMuchAmount new cells.
				if (!absorbedSandGridList.Contains(sandGridObjectArray[random]))
				{
					absorbedSandGridList.Add(sandGridObjectArray[random]);
				
					fillN ++;
				}
			}
			while (fillN < tooMuchAmount);
		}

		StartCoroutine(StartFeedbackAnimation(resultID));
	}
	
	/// <summary>
	/// Same comparison as CheckAnswer, reduced to right or wrong; the tutorial feedback does not
	/// blacken the copied list.
	/// </summary>
	void CheckTutorialAnswer()
	{
		absorbedSandGridList = new List<GameObject>(fossiledSandGridList);
		
		if (userAreaAmount == totalFossilGridArea)
		{
			StartCoroutine(StartTutorialFeedbackAnimation(true));
		}
		else
		{
			StartCoroutine(StartTutorialFeedbackAnimation(false));
		}
	}

	/// <summary>
	/// Shows or hides submit and enables or disables the thumb's collider, so the thumb cannot be
	/// dragged while the buttons are off.
	/// </summary>
	void OnOffButtons(bool in_isOn)
	{
		submitButtonObject.SetActive(in_isOn);
		
		sliderThumbObject.GetComponent<BoxCollider2D>().enabled = in_isOn;
	}
	
	/// <summary>
	/// Switches the four tutorial highlight objects on or off together.
	/// </summary>
	void OnOffAllInteractiveTutorialObjects(bool in_isOnOff)
	{
		tutorialObjectsScript.submitButtonHighlightObject.SetActive(in_isOnOff);
		tutorialObjectsScript.questionHighlightObject.SetActive(in_isOnOff);
		tutorialObjectsScript.optionHighlightObject.SetActive(in_isOnOff);
		tutorialObjectsScript.extraHighlightObject.SetActive(in_isOnOff);
	}
	
	/// <summary>
	/// Shows the highlights and the first tutorial text, then builds the tutorial round after 0.1
	/// s.
	/// </summary>
	IEnumerator StartInteractiveTutorialAnimation()
	{
		OnOffAllInteractiveTutorialObjects(true);
		
		tutorialObjectsScript.SetupTutorialLabelPanel();
		tutorialObjectsScript.OnOffTutorialTextParentWithText(1, tutorialText1);
		
		yield return new WaitForSeconds(0.1f);
		
		SetUpInteractiveTutorialQuestion();
	}
	
	/// <summary>
	/// Disables input first so that no second submit arrives during feedback. A right answer hides
	/// the highlights and shows the continue panel, whose button leads to
	/// OnClickContinueGameButton. A wrong answer shows the retry text, rebuilds the tutorial round
	/// after 1 s with a new random spot, and restores the instruction text 1 s later.
	/// </summary>
	IEnumerator StartTutorialFeedbackAnimation(bool in_isCorrect)
	{
		OnOffButtons(false);
		
		isCanOnParticle = false;
		
		if (in_isCorrect)
		{
			OnOffAllInteractiveTutorialObjects(false);
			
			tutorialObjectsScript.SetupContinueGameLabelPanel(tutorialCorrectFeedbackString);
			
			this.gameObject.GetComponent<AudioSource>().PlayOneShot(pFeedbackAudio);
			
			yield return new WaitForSeconds(0.1f);
		}
		else
		{
			tutorialObjectsScript.OnOffTutorialTextParentWithText(1, tutorialWrongFeedbackString);
			
			this.gameObject.GetComponent<AudioSource>().PlayOneShot(nFeedbackAudio);
			
			yield return new WaitForSeconds(1f);
			
			SetUpInteractiveTutorialQuestion();
			
			yield return new WaitForSeconds(1f);
			
			tutorialObjectsScript.OnOffTutorialTextParentWithText(1, tutorialText1);
		}
	}
	
	/// <summary>
	/// Runs about 6.9 s: the light fades in, the absorbed cells turn black after 0.8 s, the light
	/// fades out 1.3 s later, the aliens walk into the tent, then the matching feedback animation
	/// and sound play for 2 s. It then records the answer, updates the score label, waits 0.5 s and
	/// moves on.
	/// </summary>
	IEnumerator StartFeedbackAnimation(int in_resultID)
	{
		OnOffButtons(false);
		
		isCanOnParticle = false;

		feedbackPanel.SetActive(true);
		
		// A fresh instance per answer, because the previous one is already held by
		// userAnswerArray.
		userAnswer = new AnswerP210();
		
		userAnswer.answer = userAreaAmount.ToString();
		// The question id is read before the index advances at the end of this routine.
		userAnswer.question_id = sQuestions.data.questions[currentQuestionIndex].id;
		
		lightParent.SetActive(true);
		TweenAlpha.Begin(lightParent, 0.5f, 1f, 0f);
		
		yield return new WaitForSeconds(0.8f);
		
		foreach (GameObject tempAbsorbedGridObject in absorbedSandGridList)
		{
			tempAbsorbedGridObject.GetComponent<P26_SandGridScript>().ChangeGridToBlack();
		}
		
		yield return new WaitForSeconds(1.3f);
		
		TweenAlpha.Begin(lightParent, 0.5f, 0f, 0f);
		
		yield return new WaitForSeconds(0.8f);
		
		StartAliensWalkToTentAnimationFunction();
		
		yield return new WaitForSeconds(1.5f);

		if (in_resultID == 1)
		{
			Debug.Log("correct~~");
			
			pFeedbackObject.SetActive(true);
			pFeedbackObject.GetComponent<Animator>().enabled = true;
			
			this.gameObject.GetComponent<AudioSource>().PlayOneShot(pFeedbackAudio);

			yield return new WaitForSeconds(2f);

			pFeedbackObject.GetComponent<Animator>().enabled = false;
			pFeedbackObject.SetActive(false);

			userCorrectCount ++;
			userAnswer.correct = 1;
			// Marks progress bar slot currentQuestionIndex as right or wrong.
			progressBarPanel.GetComponent<ProgressBar>().UpdateProgressBar(currentQuestionIndex, true);
		}
		else if (in_resultID == 0)
		{
			Debug.Log("too less!!");
			
			nTooLessFeedbackObject.SetActive(true);
			nTooLessFeedbackObject.GetComponent<Animator>().enabled = true;
			
			this.gameObject.GetComponent<AudioSource>().PlayOneShot(nFeedbackAudio);

			yield return new WaitForSeconds(2f);

			nTooLessFeedbackObject.GetComponent<Animator>().enabled = false;
			nTooLessFeedbackObject.SetActive(false);

			userAnswer.correct = 0;
			progressBarPanel.GetComponent<ProgressBar>().UpdateProgressBar(currentQuestionIndex, false);
		}
		else if (in_resultID == 2)
		{
			Debug.Log("too much!!");
			
			nTooMuchFeedbackObject.SetActive(true);
			nTooMuchFeedbackObject.GetComponent<Animator>().enabled = true;
			
			this.gameObject.GetComponent<AudioSource>().PlayOneShot(nFeedbackAudio);

			yield return new WaitForSeconds(2f);

			nTooMuchFeedbackObject.GetComponent<Animator>().enabled = false;
			nTooMuchFeedbackObject.SetActive(false);

			userAnswer.correct = 0;
			progressBarPanel.GetComponent<ProgressBar>().UpdateProgressBar(currentQuestionIndex, false);
		}
		

		// The score shown during play is the correct count times 1000, so 3 correct shows 3000.
		userScoreLabelObject.GetComponent<UILabel>().text = (userCorrectCount * 1000).ToString();
		
		userAnswerArray.Add(userAnswer);

		yield return new WaitForSeconds(0.5f);
		
		// In accuracy mode any wrong answer ends the run at once, and the correct count is zeroed
		// before scoring. Other modes always move on to the next question.
		if (in_resultID != 1 && gameTypeID == GameSetting.GameTypeID.ACCURACY)
		{
			userCorrectCount = 0;
			
			StartCoroutine(StartCalculateResult());
		}
		else
		{
			currentQuestionIndex++;

			SetUpQuestion();
		}
	}
	
	/// <summary>
	/// Opens the tent and starts both walk-in routines in parallel; the professor's is the longer
	/// one and closes the door when it ends.
	/// </summary>
	void StartAliensWalkToTentAnimationFunction()
	{
		tentSpriteObject.GetComponent<UI2DSprite>().sprite2D = tentDoorOpenedSprite;
		
		StartCoroutine(StartDiggerAlienWalkToTentAnimation());
		StartCoroutine(StartProfessorAlienWalkToTentAnimation());
	}
	
	/// <summary>
	/// Opens the tent and starts both walk-out routines; the digger's closes the door once the
	/// digger has appeared.
	/// </summary>
	void StartAliensWalkOutAnimationFunction()
	{
		tentSpriteObject.GetComponent<UI2DSprite>().sprite2D = tentDoorOpenedSprite;
		
		StartCoroutine(StartDiggerAlienWalkOutAnimation());
		StartCoroutine(StartProfessorAlienWalkOutAnimation());
	}

	/// <summary>
	/// Two legs: to the door's height at the home x over 0.3 s, then across to the door over 0.7 s,
	/// then hidden. Each wait matches the length of its tween.
	/// </summary>
	IEnumerator StartDiggerAlienWalkToTentAnimation()
	{
		diggerAlienObject.GetComponent<UI2DSprite>().sprite2D = diggerAlienMovementSpriteArray[1];
		TweenPosition.Begin(diggerAlienObject, 0.3f, 
			new Vector3(initialDiggerAlienPosition.x, tentDoorPosition.transform.localPosition.y, 0f));
		
		yield return new WaitForSeconds(0.3f);
		
		diggerAlienObject.GetComponent<UI2DSprite>().sprite2D = diggerAlienMovementSpriteArray[2];
		TweenPosition.Begin(diggerAlienObject, 0.7f, 
			new Vector3(tentDoorPosition.transform.localPosition.x, tentDoorPosition.transform.localPosition.y, 0f));
		
		yield return new WaitForSeconds(0.7f);
		
		diggerAlienObject.SetActive(false);
	}
	
	IEnumerator StartProfessorAlienWalkToTentAnimation()
	{
		professorAlienObject.GetComponent<UI2DSprite>().sprite2D = professorAlienMovementSpriteArray[1];
		TweenPosition.Begin(professorAlienObject, 0.3f, 
			new Vector3(initialProfessorAlienPosition.x, tentDoorPosition.transform.localPosition.y, 0f));
		
		yield return new WaitForSeconds(0.3f);

		professorAlienObject.GetComponent<UI2DSprite>().sprite2D = professorAlienMovementSpriteArray[2];
		TweenPosition.Begin(professorAlienObject, 1f, 
			new Vector3(tentDoorPosition.transform.localPosition.x, tentDoorPosition.transform.localPosition.y, 0f));
		
		yield return new WaitForSeconds(1f);
		
		professorAlienObject.SetActive(false);
		
		tentSpriteObject.GetComponent<UI2DSprite>().sprite2D = tentDoorClosedSprite;
	}
	
	/// <summary>
	/// Waits 0.3 s so that the digger leaves after the professor, then appears at the door, walks
	/// to its home x at door height and then back to its home spot.
	/// </summary>
	IEnumerator StartDiggerAlienWalkOutAnimation()
	{
		yield return new WaitForSeconds(0.3f);

		diggerAlienObject.transform.localPosition = tentDoorPosition.transform.localPosition;
		diggerAlienObject.SetActive(true);
		
		diggerAlienObject.GetComponent<UI2DSprite>().sprite2D = diggerAlienMovementSpriteArray[3];
		TweenPosition.Begin(diggerAlienObject, 0.7f, 
			new Vector3(initialDiggerAlienPosition.x, tentDoorPosition.transform.localPosition.y, 0f));

		tentSpriteObject.GetComponent<UI2DSprite>().sprite2D = tentDoorClosedSprite;
		
		yield return new WaitForSeconds(0.7f);
		
		diggerAlienObject.GetComponent<UI2DSprite>().sprite2D = diggerAlienMovementSpriteArray[0];
		TweenPosition.Begin(diggerAlienObject, 0.3f, 
			new Vector3(initialDiggerAlienPosition.x, initialDiggerAlienPosition.y, 0f));
		
		yield return new WaitForSeconds(0.3f);
	}
	
	/// <summary>
	/// Starts at the door at once and walks the two legs of the walk-in in reverse.
	/// </summary>
	IEnumerator StartProfessorAlienWalkOutAnimation()
	{
		professorAlienObject.transform.localPosition = tentDoorPosition.transform.localPosition;
		professorAlienObject.SetActive(true);
		
		professorAlienObject.GetComponent<UI2DSprite>().sprite2D = professorAlienMovementSpriteArray[3];
		TweenPosition.Begin(professorAlienObject, 0.7f, 
			new Vector3(initialProfessorAlienPosition.x, tentDoorPosition.transform.localPosition.y, 0f));
		
		yield return new WaitForSeconds(0.7f);

		professorAlienObject.GetComponent<UI2DSprite>().sprite2D = professorAlienMovementSpriteArray[0];
		TweenPosition.Begin(professorAlienObject, 0.3f, 
			new Vector3(initialProfessorAlienPosition.x, initialProfessorAlienPosition.y, 0f));
		
		yield return new WaitForSeconds(0.3f);
		
	}
	
	/// <summary>
	/// Bounces each placed fossil to scale 1.1 and back over 0.2 s, waits 0.5 s, then bounces the
	/// instruction panel the same way; looping to totalFossilNumber leaves unused slots alone.
	/// </summary>
	IEnumerator StartFossilAndInstructionPanelBouncingAnimation()
	{
		for (int i = 0; i < totalFossilNumber; i++)
		{			
			TweenScale.Begin(fossilObjectArray[i], 0.1f, new Vector3(1.1f, 1.1f, 1.1f));
		}
		
		yield return new WaitForSeconds(0.1f);
		
		for (int i = 0; i < totalFossilNumber; i++)
		{			
			TweenScale.Begin(fossilObjectArray[i], 0.1f, new Vector3(1f, 1f, 1f));
		}
		
		yield return new WaitForSeconds(0.5f);
		
		TweenScale.Begin(instructionLabelParent, 0.1f, new Vector3(1.1f, 1.1f, 1.1f));
		
		yield return new WaitForSeconds(0.1f);
		
		TweenScale.Begin(instructionLabelParent, 0.1f, new Vector3(1f, 1f, 1f));
	}
	
	
	#endregion

	#region Restful
	/// <summary>
	/// Registers the callback before the request coroutine starts, so the reply goes to
	/// ConvertedReturnGETJSON. The difficulty comes from the PlayerPrefs key playerSelectedDiff,
	/// with "NULL" as the fallback text.
	/// </summary>
	public void GETQuestion()
	{
		ServerRequest sr = new ServerRequest();
		sr.Callback_GET += new ServerRequest.CallbackEventHandler(ConvertedReturnGETJSON);
		StartCoroutine(sr.wwwGETQuestion(planetID, PlayerPrefs.GetString("playerSelectedDiff", "NULL")));
	}
	
	/// <summary>
	/// Deserializes the reply into sQuestions, stores the server difficulty for this planet, fills
	/// in the world best score when online or shows Offline, and then opens the story panel and
	/// tutorial prompt.
	/// </summary>
	void ConvertedReturnGETJSON(string jsonStr)
	{
		print ("jsonStr : " + jsonStr);
		
		sQuestions = JsonConvert.DeserializeObject<JsonResponseP210>(jsonStr);
		
		playerCurrentDifficulty = sQuestions.data.status.difficulty.ToString();
		GameSetting.SetPlanetDiff(planetID, playerCurrentDifficulty);

		if (GameSetting.isOnline()) // ONLINE
		{
			// An empty top-score list leaves both world score displays as they were.
			if (sQuestions.data.planet_top_score.Count != 0)
			{
				worldScoreLabelObject.GetComponent<UILabel>().text = sQuestions.data.planet_top_score[0].score.ToString();
				resultPanel.GetComponent<ResultPageScript>().setWorldScore(sQuestions.data.planet_top_score[0].score.ToString());
			}
		}
		else // OFFLINE
		{
			worldScoreLabelObject.GetComponent<UILabel>().text = "Offline";
		}
		
		OnStoryPanelAfterGetQuestion();
	}
	
	/// <summary>
	/// Stops the timer and the audio, then after 0.2 s computes the result from the correct count,
	/// currentQuestionIndex and the remaining timeBonus. currentQuestionIndex is 5 after a full run
	/// but stays at the failed question's index in accuracy mode, for example 2 for a miss on the
	/// third. The result is posted without waiting for the reply, and the result page opens right
	/// away.
	/// </summary>
	IEnumerator StartCalculateResult()
	{
		isGaming = false;
		
		this.gameObject.GetComponent<AudioSource>().Stop();
		
		diff = sQuestions.data.status.difficulty.ToString();
		yield return new WaitForSeconds(0.2f);
		
		Debug.Log("game end and calculating score");
		GameResult gr = new GameResult();
		gr = GameUtilZap.calculateGameResult(sQuestions.data.planet.id.ToString(), diff, userCorrectCount, currentQuestionIndex, timeBonus, 60);
		print ("gr.userScore : " + gr.userScore );

		JsonResultP210 jr = new JsonResultP210();
		BadgesP210 badges = new BadgesP210();
		
		badges.accuracy = gr.isAcquiredAccuracyBadge.ToString();
		badges.speed = gr.isAcquiredSpeedBadge.ToString();
		
		jr.score = gr.userScore;
		jr.status = gr.isPassed.ToString();
		jr.difficulty = sQuestions.data.status.difficulty.ToString();
		jr.badges = badges;
		jr.answers = userAnswerArray;
		
		// Serialized with the property names as JSON keys: score, status, difficulty, badges and
		// answers.
		string serializedResult = JsonConvert.SerializeObject(jr);
		
		ServerRequest sr = new ServerRequest();
		sr.Callback_POST += new ServerRequest.CallbackEventHandler(sr_PostCallBack);
		StartCoroutine(sr.wwwPOSTGameResult(sQuestions.data.planet.id.ToString(), serializedResult));
		
		resultPanel.SetActive(true);
		gamePanel.SetActive(false);
		generalUIPanel.SetActive(false);

		resultPanel.GetComponent<ResultPageScript>().setScore(sQuestions.data.planet.id.ToString(), gr.userAccuracy, gr.userScore, gr.rank,
			gr.isAcquiredSpeedBadge, gr.isAcquiredAccuracyBadge, gr.isPassed, diff, gameTitle, rankNameArr, 
			worldScoreLabelObject.GetComponent<UILabel>().text,sQuestions.data.coin_rewards);
	}
	
	/// <summary>
	/// Only logs the server reply; nothing else uses it.
	/// </summary>
	void sr_PostCallBack(string postResult)
	{
		print ("postResult : " + postResult);
	}
	
	/// <summary>
	/// Hides loading, shows the game panel with the localized story, and opens the tutorial prompt
	/// whose buttons start play.
	/// </summary>
	public void OnStoryPanelAfterGetQuestion()
	{
		loadingPanel.SetActive(false);
		gamePanel.SetActive(true);

		storyLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString(storyTextArray);
		
		tutorialConfirmationPanel.SetActive(true);
	}
	#endregion
}
