/*
 * Runs a cake-decorating shape puzzle in which the player drags pieces onto grid cells. Start
 * numbers the 25 grid cells, hides the options and buttons, and calls GETQuestion. The Yes, No and
 * Continue handlers then lead either into the interactive tutorial or into SetUpQuestion. Each
 * SetUpShadowID method picks a random cell block and piece set, places outline pieces on the cake,
 * sizes the icing picture over the block, enables option pieces, and gives each cell the list of
 * shape types it accepts. It records those cells in activeGridList and the number of enabled
 * pieces in totalShapeObject. Dragging a piece switches on matching colliders only in those active
 * cells, and Submit goes to CheckAnswer or CheckTutorialAnswer depending on isInteractiveTutorial.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class P26_ScriptManager_CakeDeluxe : MonoBehaviour
{
	public JsonResponseP199 sQuestions;
	public int userCorrectCount;
	public bool isGaming = false;
	public bool isOffGame = false;
	public bool isEndGame = false;
	public GameSetting.GameTypeID gameTypeID;
	string planetID = "199";
	string gameTitle = "Gametry";
	string[] rankNameArr = { "Beginner", "Rookie", "Captain", "Ranger", "Champion" };
	string playerCurrentDifficulty; 
	string diff = string.Empty;
	int rank;
	float timeBonus = 240;
	
	public Sprite[] storyCardSpriteArray;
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
	public GameObject storyLabelObject;
	
	public bool isInteractiveTutorial;
	
	string storyTextArray = "Hi, we are decorating the cake.";
	string tutorialText1 = "Drag and drop the pieces on the cake.";
	string tutorialWrongFeedbackString = "That's not right. Try again.";
	string tutorialCorrectFeedbackString = "Well done, good luck to you in the upcoming challenges.";
	
	public GameObject resetButtonObject;
	public GameObject submitButtonObject;
	
	public string questionPuzzleID;
	public int totalShapeObject;
	public int totalUserAnswer;
	/// <summary>
	/// Pool of draggable pieces. Each setup method enables a leading run of it (indices 0 upward,
	/// at most eight in the setups here) and sets totalShapeObject to the number it enabled.
	/// </summary>
	public GameObject[] optionShapeArray = new GameObject[10];
	/// <summary>
	/// Outline pieces drawn on the cake. The setups here use at most the first five.
	/// </summary>
	public GameObject[] questionShapeArray = new GameObject[10];
	
	/// <summary>
	/// Cake cells. Start makes each cell's gridID equal to its index here, so the indices in
	/// gridObjectIndex and the IDs the grid scripts carry name the same cells.
	/// </summary>
	public GameObject[] gridObjectArray = new GameObject[25];
	
	/// <summary>
	/// Both lists are filled by the setup methods and only grow in the code here. activeGridList is
	/// the set the drag handlers walk.
	/// </summary>
	List<GameObject> activeQuestionShapeList = new List<GameObject>();
	List<GameObject> activeGridList = new List<GameObject>();
	
	public int shadowID;
	
	public GameObject icingSpriteObject;
	/// <summary>
	/// Animation state read by FixedUpdate: while the flag is set, icingFillAmount is pushed into
	/// the icing sprite's fillAmount.
	/// </summary>
	bool isPuttingIcing;
	float icingFillAmount;
	
	public Sprite ballSprite;
	public Sprite fishesSprite;
	public Sprite hexagonGemSprite;
    public Sprite crossSprite;
    public Sprite fountainSprite;
    public Sprite magicCubeSprite;
    public Sprite waterGunSprite;
    public Sprite babyCarSprite;
    public Sprite upArrowSprite;
    public Sprite boatSprite;
	public Sprite iceCreamSprite;
	public Sprite machine1Sprite;
	public Sprite houseSprite;
	public Sprite rocketSprite;
	public Sprite shipSprite;
	public Sprite flowerPotSprite;
	public Sprite carSprite;
	public Sprite roadLampSprite;
	public Sprite castleSprite;
	public Sprite saterliteSprite;
	public Sprite lionSprite;
	public Sprite duckSprite;
	public Sprite foxSprite;
	public Sprite maskSprite;
	public Sprite ufoSprite;
	
	
	public GameObject userScoreLabelObject;
	public GameObject worldScoreLabelObject;
	
	public GameObject pFeedbackObject;
	public GameObject nFeedbackObject;
	public AudioClip pFeedbackAudio;
	public AudioClip nFeedbackAudio;
	
	public TutorialObjectsManagerScript tutorialObjectsScript;
	
	public AnswerP199 userAnswer = new AnswerP199();
	public List<AnswerP199> userAnswerArray = new List<AnswerP199>();
    

	void Start()
	{
		currentQuestionIndex = 1;

		isInteractiveTutorial = false;	
		
		OnOffAllInteractiveTutorialObjects(false);

		OnOffButtons(false);

		OffAllOptions();

        // This runs before GETQuestion so every cell already has its ID when a question is placed.
        for (int i = 0; i < gridObjectArray.Length; i++)
		{
			gridObjectArray[i].GetComponent<P26_CakeGridScript>().gridID = i;
        }

		GETQuestion();
	}
	
	void Update ()
	{
	}
	
	void FixedUpdate()
	{
		if(isPuttingIcing)
		{
			// The fill rises by 3 per second of physics time, so from 0 it fills in about a third
			// of a second. With a 0.02 s step it gains 0.06 per step and stops after 17 steps at
			// 1.02, slightly past full.
			icingFillAmount += Time.deltaTime * 3.0f;
			
			icingSpriteObject.GetComponent<UI2DSprite>().fillAmount = icingFillAmount;
			
			// The flag is cleared once full, but the amount is not reset here.
			if(icingFillAmount >= 1.0f)
			{
				isPuttingIcing = false;
			}
		}
	}
	
	public void OnClickYesTutorialButton()
	{
		tutorialConfirmationPanel.SetActive (false);
		
		isInteractiveTutorial = true;
		
		StartCoroutine(StartInteractiveTutorialAnimation());
	}
	
	public void OnClickNoTutorialButton()
	{
		tutorialConfirmationPanel.SetActive (false);
		
		isInteractiveTutorial = false;
		
		SetUpQuestion();
	}
	
	public void OnClickContinueGameButton()
	{
		tutorialObjectsScript.OffInteractiveTutorialMainPanel ();

		isInteractiveTutorial = false;

		SetUpQuestion();
	}
	
	public void OnClickSubmitButton()
	{
		Debug.Log("pressing submit button");
		
		// The same Submit button serves both modes, and isInteractiveTutorial picks the checker.
		if(!isInteractiveTutorial)
		{
			CheckAnswer();
		}
		else
		{
			CheckTutorialAnswer();
		}
	}

	public void OnClickResetButton()
	{
		Debug.Log("pressing reset button");
		
		ResetQuestion();
	}

	/// <summary>
	/// Called when a piece starts dragging. Only the cells of the current question get colliders
	/// for the dragged piece's type, so cells outside the puzzle block never react.
	/// </summary>
	public void OnDragOptionShape(ColliderType in_colliderType)
	{
		foreach(GameObject eachGameObject in activeGridList)
		{
			eachGameObject.GetComponent<P26_CakeGridScript>().TurnOnCollidersAccordingShapeType(in_colliderType);
		}
	}

	/// <summary>
	/// Counterpart to OnDragOptionShape. It switches every active cell's colliders off again, so it
	/// must follow each drag.
	/// </summary>
	public void StopDragOptionShape()
	{
		foreach(GameObject eachGameObject in activeGridList)
		{
			eachGameObject.GetComponent<P26_CakeGridScript>().OffAllColliders();
		}
	}
	
	/// <summary>
	/// Counter of pieces the player has placed. It is compared elsewhere against totalShapeObject.
	/// </summary>
	public void Add1ToTotalUserAnswer()
	{
		totalUserAnswer++;
	}
	
	/// <summary>
	/// Sets the icing sprite's pixel size and moves it from the top-left block cell toward the
	/// block's centre. The offset on each axis is (cells − 1) times half a cell, computed in
	/// integer arithmetic before conversion to float.
	/// </summary>
	void SetUpIcingLayerSpriteSizeAndPosition(Sprite in_icingSprite, GameObject in_mainGridObject, int in_gridX, int in_gridY, int in_gridWidth, int in_width, int in_height)
	{
		icingSpriteObject.GetComponent<UI2DSprite>().sprite2D = in_icingSprite;
		icingSpriteObject.GetComponent<UI2DSprite>().width = in_width;
		icingSpriteObject.GetComponent<UI2DSprite>().height = in_height;
		
		// Example: gridX 2 and cell width 150 give (2*150)/(2*2) = 75, times 1, so +75. gridY 3
		// gives 450/6 = 75, times 2, so −150 on the y line below, moving the sprite down.
		float posX = in_mainGridObject.transform.localPosition.x + ((in_gridX-1) * ((in_gridX*in_gridWidth)/(in_gridX*2)));
		float posY = in_mainGridObject.transform.localPosition.y - ((in_gridY-1) * ((in_gridY*in_gridWidth)/(in_gridY*2)));
		
		icingSpriteObject.transform.localPosition = new Vector3(posX, posY, 0);
	}
		
	
	
	/// <summary>
	/// Ball puzzle on a 2-by-2 cell block. It has one outline half on the left of each row and one
	/// of three piece sets.
	/// </summary>
	void SetUpShadowID11CircleBall()
	{
		// Integer Random.Range excludes the upper bound, so this yields 0, 1 or 2, one for each
		// piece-set branch below.
		int shapeArrangementID = UnityEngine.Random.Range(0, 3);
		
		int gridArrangementID = UnityEngine.Random.Range(0, 3);
		
		Debug.Log("set up shadow question ID 11, circle"
		          + " with gridArragementID: " + gridArrangementID + ", ShapeArrangementID: " + shapeArrangementID);
		
		int[] gridObjectIndex = new int[4];
		
		List<ShapeType>[] answerArray = new List<ShapeType>[4];
		
		List<ShapeType> answer1List = new List<ShapeType>();
		List<ShapeType> answer2List = new List<ShapeType>();
		List<ShapeType> answer3List = new List<ShapeType>();
		List<ShapeType> answer4List = new List<ShapeType>();
		
		switch (gridArrangementID)
		{
		case 0:
			// Each block is two adjacent cells with the two cells five indices further on, for
			// example 6, 7 over 11, 12, which treats the 25 cells as five rows of five.
			gridObjectIndex = new int[]{6, 7, 11, 12};
			break;
		case 1:
			gridObjectIndex = new int[]{7, 8, 12, 13};
			break;
		case 2:
			gridObjectIndex = new int[]{11, 12, 16, 17};
			break;
		case 3:
			gridObjectIndex = new int[]{12, 13, 17, 18};
			break;
		}
		
		// Outlines go on block positions 0 and 2, the left cell of each row.
		questionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.HALF_CIRCLE_UP, gridObjectArray[gridObjectIndex[0]], 0);
		questionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.HALF_CIRCLE_DOWN, gridObjectArray[gridObjectIndex[2]], 0);
		
		activeQuestionShapeList.Add(questionShapeArray[0]);
		activeQuestionShapeList.Add(questionShapeArray[1]);
		
		// A 300 by 300 icing sprite covers two 150-pixel cells each way, shifted +75, −75 from the
		// top-left cell.
		SetUpIcingLayerSpriteSizeAndPosition(ballSprite, gridObjectArray[gridObjectIndex[0]], 2, 2, 150, 300, 300);
		
		// Set 0: two pieces. Both top cells accept the upward half and both bottom cells the
		// downward half.
		if(shapeArrangementID == 0)
		{
			optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_CIRCLE_UP, true, true);
			optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_CIRCLE_DOWN, true, true);
			
			totalShapeObject = 2;

			answer1List.Add(ShapeType.HALF_CIRCLE_UP);
			answer2List.Add(ShapeType.HALF_CIRCLE_UP);
			answer3List.Add(ShapeType.HALF_CIRCLE_DOWN);
			answer4List.Add(ShapeType.HALF_CIRCLE_DOWN);

		}
		if(shapeArrangementID == 1)
		{
			// Set 1: the left column cells accept the left half and the right column cells the
			// right half.
			optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_CIRCLE_LEFT, true, true);
			optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_CIRCLE_RIGHT, true, true);
			
			totalShapeObject = 2;
			
			answer1List.Add(ShapeType.HALF_CIRCLE_LEFT);
			answer2List.Add(ShapeType.HALF_CIRCLE_RIGHT);
			answer3List.Add(ShapeType.HALF_CIRCLE_LEFT);
			answer4List.Add(ShapeType.HALF_CIRCLE_RIGHT);
			
		}
		if(shapeArrangementID == 2)
		{
			// Set 2: four quarter pieces, with exactly one accepted per cell. Top-left takes NXPY,
			// top-right PXPY, bottom-left NXNY and bottom-right PXNY.
			optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_CIRCLE_NXNY, true, true);
			optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_CIRCLE_NXPY, true, true);
			optionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_CIRCLE_PXNY, true, true);
			optionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_CIRCLE_PXPY, true, true);
			
			totalShapeObject = 4;
			
			answer1List.Add(ShapeType.QUAD_CIRCLE_NXPY);
			answer2List.Add(ShapeType.QUAD_CIRCLE_PXPY);
			answer3List.Add(ShapeType.QUAD_CIRCLE_NXNY);
			answer4List.Add(ShapeType.QUAD_CIRCLE_PXNY);
			
		}
		
		answerArray[0] = answer1List;
		answerArray[1] = answer2List;
		answerArray[2] = answer3List;
		answerArray[3] = answer4List;
		
		// answerArray[i] goes to the cell at gridObjectIndex[i]. The list order must therefore
		// follow top-left, top-right, bottom-left, bottom-right.
		for(int i = 0; i < answerArray.Length ; i++)
		{
			gridObjectArray[gridObjectIndex[i]].GetComponent<P26_CakeGridScript>().SetUpAnswerShapeTypeList(answerArray[i]);
			
			activeGridList.Add(gridObjectArray[gridObjectIndex[i]]);
		}
		
	}
	
	void SetUpShadowID12Fishes()
	{
		// Fixed at 2, so only the three-piece branch runs for this puzzle.
		int shapeArrangementID = 2;
		
		int gridArrangementID = UnityEngine.Random.Range(0, 3);
		
		Debug.Log("set up shadow question ID 12, fishes"
		          + " with gridArragementID: " + gridArrangementID + ", ShapeArrangementID: " + shapeArrangementID);
		
		int[] gridObjectIndex = new int[4];
		
		List<ShapeType>[] answerArray = new List<ShapeType>[4];
		
		List<ShapeType> answer1List = new List<ShapeType>();
		List<ShapeType> answer2List = new List<ShapeType>();
		List<ShapeType> answer3List = new List<ShapeType>();
		List<ShapeType> answer4List = new List<ShapeType>();
		
		switch (gridArrangementID)
		{
		case 0:
			gridObjectIndex = new int[]{6, 7, 11, 12};
			break;
		case 1:
			gridObjectIndex = new int[]{7, 8, 12, 13};
			break;
		case 2:
			gridObjectIndex = new int[]{11, 12, 16, 17};
			break;
		case 3:
			gridObjectIndex = new int[]{12, 13, 17, 18};
			break;
		}
		
		// Both outlines sit on the top row, positions 0 and 1 of the block.
		questionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.ISOCELES_TRIANGLE_LEFT, gridObjectArray[gridObjectIndex[0]], 0);
		questionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.ISOCELES_TRIANGLE_LEFT, gridObjectArray[gridObjectIndex[1]], 0);
		
		activeQuestionShapeList.Add(questionShapeArray[0]);
		activeQuestionShapeList.Add(questionShapeArray[1]);
		
		// Same 2-by-2 icing size and offset as the ball puzzle.
		SetUpIcingLayerSpriteSizeAndPosition(fishesSprite, gridObjectArray[gridObjectIndex[0]], 2, 2, 150, 300, 300);
		
		if(shapeArrangementID == 0)
		{
			optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.ISOCELES_TRIANGLE_LEFT, true, true);
			optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.ISOCELES_TRIANGLE_LEFT, true, true);
			
			totalShapeObject = 2;

			answer1List.Add(ShapeType.ISOCELES_TRIANGLE_LEFT);
			answer1List.Add(ShapeType.RIGHT_TRIANGLE_NXPY);
			
			answer2List.Add(ShapeType.ISOCELES_TRIANGLE_LEFT);
			answer2List.Add(ShapeType.RIGHT_TRIANGLE_NXPY);
			
			answer3List.Add(ShapeType.ISOCELES_TRIANGLE_LEFT);
			answer3List.Add(ShapeType.RIGHT_TRIANGLE_NXNY);
			
			answer4List.Add(ShapeType.ISOCELES_TRIANGLE_LEFT);
			answer4List.Add(ShapeType.RIGHT_TRIANGLE_NXNY);
			
		}
		if(shapeArrangementID == 1)
		{
			optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_NXNY, true, true);
			optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_NXNY, true, true);
			optionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_NXPY, true, true);
			optionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_NXPY, true, true);
			
			totalShapeObject = 4;
			
			answer1List.Add(ShapeType.RIGHT_TRIANGLE_NXPY);
			answer2List.Add(ShapeType.RIGHT_TRIANGLE_NXPY);
			answer3List.Add(ShapeType.RIGHT_TRIANGLE_NXNY);
			answer4List.Add(ShapeType.RIGHT_TRIANGLE_NXNY);
			
		}
		if(shapeArrangementID == 2)
		{
			// One isosceles and two right triangles make three pieces. Each cell accepts two
			// types: top cells the isosceles or NXPY, bottom cells the isosceles or NXNY.
			optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.ISOCELES_TRIANGLE_LEFT, true, true);
			optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_NXNY, true, true);
			optionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_NXPY, true, true);

			totalShapeObject = 3;
			
			answer1List.Add (ShapeType.ISOCELES_TRIANGLE_LEFT);
			answer1List.Add (ShapeType.RIGHT_TRIANGLE_NXPY);
			
			answer2List.Add (ShapeType.ISOCELES_TRIANGLE_LEFT);
			answer2List.Add (ShapeType.RIGHT_TRIANGLE_NXPY);
			
			answer3List.Add (ShapeType.ISOCELES_TRIANGLE_LEFT);
			answer3List.Add (ShapeType.RIGHT_TRIANGLE_NXNY);
			
			answer4List.Add (ShapeType.ISOCELES_TRIANGLE_LEFT);
			answer4List.Add (ShapeType.RIGHT_TRIANGLE_NXNY);
		}
		
		answerArray[0] = answer1List;
		answerArray[1] = answer2List;
		answerArray[2] = answer3List;
		answerArray[3] = answer4List;
		
		for(int i = 0; i < answerArray.Length ; i++)
		{
			gridObjectArray[gridObjectIndex[i]].GetComponent<P26_CakeGridScript>().SetUpAnswerShapeTypeList(answerArray[i]);
			
			activeGridList.Add(gridObjectArray[gridObjectIndex[i]]);
		}
	}
	
	/// <summary>
	/// Hexagon puzzle on a 2-wide, 3-tall block. Four corner triangles are fixed, and the middle
	/// row is filled by one of three piece sets.
	/// </summary>
	void SetUpShadowID13HexagonGem()
	{
		int shapeArrangementID = UnityEngine.Random.Range(0, 3);
		
		// Yields 0 or 1, matching the two block layouts below.
		int gridArrangementID = UnityEngine.Random.Range(0, 2);
		
		Debug.Log("set up shadow question ID 13, hexagon gem"
		          + " with gridArragementID: " + gridArrangementID + ", ShapeArrangementID: " + shapeArrangementID);
		
		// Six entries here, one per cell of the 2-by-3 block, against four in the 2-by-2 puzzles.
		int[] gridObjectIndex = new int[6];
		
		List<ShapeType>[] answerArray = new List<ShapeType>[6];
		
		List<ShapeType> answer1List = new List<ShapeType>();
		List<ShapeType> answer2List = new List<ShapeType>();
		List<ShapeType> answer3List = new List<ShapeType>();
		List<ShapeType> answer4List = new List<ShapeType>();
		List<ShapeType> answer5List = new List<ShapeType>();
		List<ShapeType> answer6List = new List<ShapeType>();
		
		switch (gridArrangementID)
		{
		case 0:
			// Columns 1 and 2 or columns 2 and 3, each spanning rows 1 to 3.
			gridObjectIndex = new int[]{6, 7, 11, 12, 16, 17};
			break;
		case 1:
			gridObjectIndex = new int[]{7, 8, 12, 13, 17, 18};
			break;
		}
		
		// Five outlines over six cells. Position 3, the middle-right cell, gets none, while
		// position 2 carries the horizontal rectangle outline.
		questionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_NXPY, gridObjectArray[gridObjectIndex[0]], 2);
		questionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_PXPY, gridObjectArray[gridObjectIndex[1]], 2);
		questionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.RECTANGLE_HORIZONTAL, gridObjectArray[gridObjectIndex[2]], 0);
		questionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_NXNY, gridObjectArray[gridObjectIndex[4]], 1);
		questionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_PXNY, gridObjectArray[gridObjectIndex[5]], 1);
		
		activeQuestionShapeList.Add(questionShapeArray[0]);
		activeQuestionShapeList.Add(questionShapeArray[1]);
		activeQuestionShapeList.Add(questionShapeArray[2]);
		activeQuestionShapeList.Add(questionShapeArray[3]);
		activeQuestionShapeList.Add(questionShapeArray[4]);
		
		// A 300 by 450 sprite covers 2 by 3 cells. The offset works out to +75 and −150 from the
		// top-left cell.
		SetUpIcingLayerSpriteSizeAndPosition(hexagonGemSprite, gridObjectArray[gridObjectIndex[0]], 2, 3, 150, 300, 450);
		
		// These four triangles are enabled for every set and always take option slots 0 to 3, so
		// the middle-row pieces start at slot 4.
		optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_NXNY, true, true);
		optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_NXPY, true, true);
		optionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_PXNY, true, true);
		optionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_PXPY, true, true);
		
		// The top cells list NXPY and PXPY, while the bottom cells list NXNY and
		// PXNY. These lists have to match what the outline pieces above expect.
		answer1List.Add(ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_NXPY);
		answer2List.Add(ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_PXPY);
		answer5List.Add(ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_NXNY);
		answer6List.Add(ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_PXNY); //bottomm right
		
		// Set 0: a single rectangle piece, yet both middle cells accept it, giving 4 + 1 = 5
		// pieces in total.
		if(shapeArrangementID == 0)
		{
			optionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RECTANGLE_HORIZONTAL, true, true);
			
			totalShapeObject = 5;

			answer3List.Add (ShapeType.RECTANGLE_HORIZONTAL);
			answer4List.Add (ShapeType.RECTANGLE_HORIZONTAL);
		}
		if(shapeArrangementID == 1)
		{
			// Set 1: two squares, one for each middle cell, giving 6 pieces.
			optionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.SQUARE, true, true);
			optionShapeArray[5].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.SQUARE, true, true);
			
			totalShapeObject = 6;

			answer3List.Add (ShapeType.SQUARE);
			answer4List.Add (ShapeType.SQUARE);
		}
		if(shapeArrangementID == 2)
		{
			// Set 2: four right triangles, giving 8 pieces. Either middle cell accepts any of the
			// four.
			optionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_NXNY, true, true);
			optionShapeArray[5].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_NXPY, true, true);
			optionShapeArray[6].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_PXNY, true, true);
			optionShapeArray[7].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_PXPY, true, true);
			
			totalShapeObject = 8;

			answer3List.Add (ShapeType.RIGHT_TRIANGLE_NXNY);
			answer3List.Add (ShapeType.RIGHT_TRIANGLE_NXPY);
			answer3List.Add (ShapeType.RIGHT_TRIANGLE_PXNY);
			answer3List.Add (ShapeType.RIGHT_TRIANGLE_PXPY);
			
			// Gives the second middle cell its own list with the same four entries, rather than
			// the same list object.
			answer4List = new List<ShapeType>(answer3List);
		}
		
		answerArray[0] = answer1List;
		answerArray[1] = answer2List;
		answerArray[2] = answer3List;
		answerArray[3] = answer4List;
		answerArray[4] = answer5List;
		answerArray[5] = answer6List;
		
		// Six iterations here. Every cell, including the outline-free position 3, gets an answer
		// list and joins activeGridList.
		for(int i = 0; i < answerArray.Length ; i++)
		{
			gridObjectArray[gridObjectIndex[i]].GetComponent<P26_CakeGridScript>().SetUpAnswerShapeTypeList(answerArray[i]);
			
			activeGridList.Add(gridObjectArray[gridObjectIndex[i]]);
		}
	}
	

	
}
