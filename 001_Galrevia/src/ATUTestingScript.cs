/*
 * Builds a grid of named slot markers over a food tray widget, looks up slot positions by letter,
 * and in Start places one test food sprite on that grid. CreatePositionIDPoint measures the tray
 * edges from its widget size and sets the cell size unitBaseX/unitBaseY for a 3x3, 4x4 or 5x5
 * grid. It then instantiates one marker per cell, named "FoodSlot" plus a letter.
 * ReturnFoodSlotIDFromInt turns a cell index into that letter, and ReturnFoodSlotPosition finds
 * the marker by name and returns its local position. The grid must be built before any position
 * lookup or any sizing from unitBaseX/unitBaseY, since both rely on what CreatePositionIDPoint
 * leaves behind.
 */
using UnityEngine;
using System.Collections.Generic;

public class ATUTestingScript : MonoBehaviour 
{

	public int userCurrentAnswer;
	public int currentQuestionID;
	public UnityEngine.GameObject foodTrayWidget;
	/// <summary>
	/// Width of one grid cell, with unitBaseY below as its height; CreatePositionIDPoint sets both
	/// to the tray size divided by 3, 4 or 5 for the chosen grid.
	/// </summary>
	public float unitBaseX;
	public float unitBaseY;
	/// <summary>
	/// Tray edges in the tray's parent space, recomputed on every CreatePositionIDPoint call; the
	/// grid starts at leftPointX and topPointY and steps right and down from there.
	/// </summary>
	public float leftPointX;
	public float rightPointX;
	public float bottomPointY;
	public float topPointY;
	public GameObject foodPointPrefab;
	public GameObject foodSlotsParent;
	public GameObject testingFoodSpriteObject;
	/// <summary>
	/// Food sprites for the test object; Start reads the entry at index 1, so at least two must be
	/// assigned.
	/// </summary>
	public Sprite[] foodSprite = new Sprite[8];

	private static Dictionary<string, int> foodSlotIndexDictionary;
	public string answerEquation;

	// Use this for initialization
	void Start () 
	{
		// Must run first: it creates the FoodSlot markers that ReturnFoodSlotPosition finds by
		// name, and sets the unitBaseX/unitBaseY used for sizing below. Difficulty 1 gives a 3x3
		// grid.
		CreatePositionIDPoint(1);

		testingFoodSpriteObject.GetComponent<UI2DSprite>().sprite2D = foodSprite[1];
		// Sizes the sprite to span three cells wide and one cell high less 12. For example, with a
		// 300x300 tray and a 3x3 grid, unitBase is 100, so the sprite is 300 wide and 88 high.
		testingFoodSpriteObject.GetComponent<UI2DSprite>().height = (int)(1 * unitBaseY) - 12;
		testingFoodSpriteObject.GetComponent<UI2DSprite>().width = (int)(3 * unitBaseX);
		// Places the sprite at slot A, the top-left marker of the grid.
		testingFoodSpriteObject.transform.localPosition = ReturnFoodSlotPosition("A");
	}

	// Update is called once per frame
	void Update () 
	{
		
	}
		
	/// <summary>
	/// Difficulty 1 builds a 3x3 grid, 2 builds 4x4, and 3, 4 or 5 build 5x5; any other value only
	/// updates the edge fields and creates no slots. Each call instantiates new markers and removes
	/// none, so a second call leaves two markers per name and GameObject.Find returns only one of
	/// them.
	/// </summary>
	public void CreatePositionIDPoint(int in_difficulty)
	{
		// Edges are the tray centre plus or minus half its widget size; for example, a tray at x 0
		// and 300 wide gives leftPointX -150 and rightPointX 150. These values come from the
		// tray's local position but are applied as local positions under foodSlotsParent, so they
		// line up only when both share the same parent space.
		leftPointX = foodTrayWidget.transform.localPosition.x - (foodTrayWidget.GetComponent<UIWidget>().localSize.x/2);
		rightPointX = foodTrayWidget.transform.localPosition.x + (foodTrayWidget.GetComponent<UIWidget>().localSize.x/2);

		bottomPointY = foodTrayWidget.transform.localPosition.y - (foodTrayWidget.GetComponent<UIWidget>().localSize.y/2);
		topPointY = foodTrayWidget.transform.localPosition.y + (foodTrayWidget.GetComponent<UIWidget>().localSize.y/2);

		if(in_difficulty == 1)
		{
			//game mechanics, create food for 3x3
			Debug.Log("create food slot 3X3 with difficulty : " + in_difficulty);
			// Cell size is the tray size divided by the grid count; a 300x300 tray gives cells of
			// 100 by 100.
			unitBaseX = foodTrayWidget.GetComponent<UIWidget>().localSize.x/3;
			unitBaseY = foodTrayWidget.GetComponent<UIWidget>().localSize.y/3;

			// i is the column; each pass places one marker per row in that column, stepping down
			// from topPointY by one cell height per row. Markers therefore sit at the top-left
			// corner of each cell, not its centre.
			for(int i = 0 ; i<3; i++)
			{
				GameObject foodposition = Instantiate(foodPointPrefab);
				// Assigning transform.parent keeps the world transform, so local scale is reset to
				// 1 afterwards to keep the prefab's own size under foodSlotsParent.
				foodposition.transform.parent = foodSlotsParent.transform;
				foodposition.transform.localPosition = new Vector3(leftPointX + (i * unitBaseX), topPointY, 0);
				foodposition.transform.localScale = new Vector3(1, 1, 1);
				// Slot names use a fixed stride of five per row, index = 5 * row + column,
				// whatever the grid size, so a letter keeps the same row and column in every grid;
				// a 3x3 grid uses A-C, F-H and K-M. For example, column 1 of row 2 is index 11,
				// named FoodSlotL, placed at (-150 + 100, 150 - 200) = (-50, -50) for a 300x300
				// tray at the origin.
				foodposition.gameObject.name = "FoodSlot" + ReturnFoodSlotIDFromInt(0+i);

				GameObject foodposition2 = Instantiate(foodPointPrefab);
				foodposition2.transform.parent = foodSlotsParent.transform;
				foodposition2.transform.localPosition = new Vector3(leftPointX + (i * unitBaseX), topPointY - (1*unitBaseY), 0);
				foodposition2.transform.localScale = new Vector3(1, 1, 1);
				foodposition2.gameObject.name = "FoodSlot" + ReturnFoodSlotIDFromInt(5+i);

				GameObject foodposition3 = Instantiate(foodPointPrefab);
				foodposition3.transform.parent = foodSlotsParent.transform;
				foodposition3.transform.localPosition = new Vector3(leftPointX + (i * unitBaseX), topPointY - (2*unitBaseY), 0);
				foodposition3.transform.localScale = new Vector3(1, 1, 1);
				foodposition3.gameObject.name = "FoodSlot" + ReturnFoodSlotIDFromInt(10+i);
			}
		}
		else if(in_difficulty == 2)
		{
			Debug.Log("create food slot 4X4 with difficulty : " + in_difficulty);
			// Same layout with four columns and four rows; the last row's names are P to S
			// (indices 15 to 18).
			unitBaseX = foodTrayWidget.GetComponent<UIWidget>().localSize.x/4;
			unitBaseY = foodTrayWidget.GetComponent<UIWidget>().localSize.y/4;

			for(int i = 0 ; i<4; i++)
			{
				GameObject foodposition = Instantiate(foodPointPrefab);
				foodposition.transform.parent = foodSlotsParent.transform;
				foodposition.transform.localPosition = new Vector3(leftPointX + (i * unitBaseX), topPointY, 0);
				foodposition.transform.localScale = new Vector3(1, 1, 1);
				foodposition.gameObject.name = "FoodSlot" + ReturnFoodSlotIDFromInt(0+i);

				GameObject foodposition2 = Instantiate(foodPointPrefab);
				foodposition2.transform.parent = foodSlotsParent.transform;
				foodposition2.transform.localPosition = new Vector3(leftPointX + (i * unitBaseX), topPointY - (1*unitBaseY), 0);
				foodposition2.transform.localScale = new Vector3(1, 1, 1);
				foodposition2.gameObject.name = "FoodSlot" + ReturnFoodSlotIDFromInt(5+i);

				GameObject foodposition3 = Instantiate(foodPointPrefab);
				foodposition3.transform.parent = foodSlotsParent.transform;
				foodposition3.transform.localPosition = new Vector3(leftPointX + (i * unitBaseX), topPointY - (2*unitBaseY), 0);
				foodposition3.transform.localScale = new Vector3(1, 1, 1);
				foodposition3.gameObject.name = "FoodSlot" + ReturnFoodSlotIDFromInt(10+i);

				GameObject foodposition4 = Instantiate(foodPointPrefab);
				foodposition4.transform.parent = foodSlotsParent.transform;
				foodposition4.transform.localPosition = new Vector3(leftPointX + (i * unitBaseX), topPointY - (3*unitBaseY), 0);
				foodposition4.transform.localScale = new Vector3(1, 1, 1);
				foodposition4.gameObject.name = "FoodSlot" + ReturnFoodSlotIDFromInt(15+i);
			}
		}
		else if(in_difficulty == 3 || in_difficulty == 4 || in_difficulty == 5)
		{
			Debug.Log("create food slot 5X5 with difficulty : " + in_difficulty);
			// Five columns and five rows fill every letter from A to Y; difficulties 3, 4 and 5
			// all share this one layout.
			unitBaseX = foodTrayWidget.GetComponent<UIWidget>().localSize.x/5;
			unitBaseY = foodTrayWidget.GetComponent<UIWidget>().localSize.y/5;

			for(int i = 0 ; i<5; i++)
			{
				GameObject foodposition = Instantiate(foodPointPrefab);
				foodposition.transform.parent = foodSlotsParent.transform;
				foodposition.transform.localPosition = new Vector3(leftPointX + (i * unitBaseX), topPointY, 0);
				foodposition.transform.localScale = new Vector3(1, 1, 1);
				foodposition.gameObject.name = "FoodSlot" + ReturnFoodSlotIDFromInt(0+i);

				GameObject foodposition2 = Instantiate(foodPointPrefab);
				foodposition2.transform.parent = foodSlotsParent.transform;
				foodposition2.transform.localPosition = new Vector3(leftPointX + (i * unitBaseX), topPointY - (1*unitBaseY), 0);
				foodposition2.transform.localScale = new Vector3(1, 1, 1);
				foodposition2.gameObject.name = "FoodSlot" + ReturnFoodSlotIDFromInt(5+i);

				GameObject foodposition3 = Instantiate(foodPointPrefab);
				foodposition3.transform.parent = foodSlotsParent.transform;
				foodposition3.transform.localPosition = new Vector3(leftPointX + (i * unitBaseX), topPointY - (2*unitBaseY), 0);
				foodposition3.transform.localScale = new Vector3(1, 1, 1);
				foodposition3.gameObject.name = "FoodSlot" + ReturnFoodSlotIDFromInt(10+i);

				GameObject foodposition4 = Instantiate(foodPointPrefab);
				foodposition4.transform.parent = foodSlotsParent.transform;
				foodposition4.transform.localPosition = new Vector3(leftPointX + (i * unitBaseX), topPointY - (3*unitBaseY), 0);
				foodposition4.transform.localScale = new Vector3(1, 1, 1);
				foodposition4.gameObject.name = "FoodSlot" + ReturnFoodSlotIDFromInt(15+i);

				GameObject foodposition5 = Instantiate(foodPointPrefab);
				foodposition5.transform.parent = foodSlotsParent.transform;
				foodposition5.transform.localPosition = new Vector3(leftPointX + (i * unitBaseX), topPointY - (4*unitBaseY), 0);
				foodposition5.transform.localScale = new Vector3(1, 1, 1);
				foodposition5.gameObject.name = "FoodSlot" + ReturnFoodSlotIDFromInt(20+i);
			}
		}
	}

	/// <summary>
	/// Maps a cell index 0-24 to the letters A-Y in order (0 is A, 11 is L, 24 is Y); any other
	/// index logs an error and returns a single space, which matches no marker name.
	/// </summary>
	public string ReturnFoodSlotIDFromInt(int in_int)
	{
		string foodSlotID = string.Empty;
		switch(in_int)
		{
		case 0:
			foodSlotID = "A";
			break;
		case 1:
			foodSlotID = "B";
			break;
		case 2:
			foodSlotID = "C";
			break;
		case 3:
			foodSlotID = "D";
			break;
		case 4:
			foodSlotID = "E";
			break;
		case 5:
			foodSlotID = "F";
			break;
		case 6:
			foodSlotID = "G";
			break;
		case 7:
			foodSlotID = "H";
			break;
		case 8:
			foodSlotID = "I";
			break;
		case 9:
			foodSlotID = "J";
			break;
		case 10:
			foodSlotID = "K";
			break;
		case 11:
			foodSlotID = "L";
			break;
		case 12:
			foodSlotID = "M";
			break;
		case 13:
			foodSlotID = "N";
			break;
		case 14:
			foodSlotID = "O";
			break;
		case 15:
			foodSlotID = "P";
			break;
		case 16:
			foodSlotID = "Q";
			break;
		case 17:
			foodSlotID = "R";
			break;
		case 18:
			foodSlotID = "S";
			break;
		case 19:
			foodSlotID = "T";
			break;
		case 20:
			foodSlotID = "U";
			break;
		case 21:
			foodSlotID = "V";
			break;
		case 22:
			foodSlotID = "W";
			break;
		case 23:
			foodSlotID = "X";
			break;
		case 24:
			foodSlotID = "Y";
			break;
		default:
			Debug.Log("Error in return food slot ID");
			foodSlotID = " ";
			break;
		}
		return foodSlotID;
	}

	/// <summary>
	/// Finds the marker named "FoodSlot" plus the given letter and returns its local position,
	/// which is relative to foodSlotsParent. GameObject.Find searches only active objects, so the
	/// marker must exist and be active, and the letter must belong to the current grid (E, for
	/// example, is not created for a 3x3 grid). A letter outside A-Y logs an error and falls back
	/// to slot A's position.
	/// </summary>
	public Vector3 ReturnFoodSlotPosition(string in_foodSlotID)
	{
		Debug.Log("inside return food slot position for food slot ID : " + in_foodSlotID);
		GameObject foodSlotObj;
		Vector3 foodSlotPosition = Vector3.zero;
		switch(in_foodSlotID)
		{
		case "A":
			foodSlotObj = GameObject.Find("FoodSlotA");
			foodSlotPosition = foodSlotObj.transform.localPosition;
			break;
		case "B":
			foodSlotObj = GameObject.Find("FoodSlotB");
			foodSlotPosition = foodSlotObj.transform.localPosition;
			break;
		case "C":
			foodSlotObj = GameObject.Find("FoodSlotC");
			foodSlotPosition = foodSlotObj.transform.localPosition;
			break;
		case "D":
			foodSlotObj = GameObject.Find("FoodSlotD");
			foodSlotPosition = foodSlotObj.transform.localPosition;
			break;
		case "E":
			foodSlotObj = GameObject.Find("FoodSlotE");
			foodSlotPosition = foodSlotObj.transform.localPosition;
			break;
		case "F":
			foodSlotObj = GameObject.Find("FoodSlotF");
			foodSlotPosition = foodSlotObj.transform.localPosition;
			break;
		case "G":
			foodSlotObj = GameObject.Find("FoodSlotG");
			foodSlotPosition = foodSlotObj.transform.localPosition;
			break;
		case "H":
			foodSlotObj = GameObject.Find("FoodSlotH");
			foodSlotPosition = foodSlotObj.transform.localPosition;
			break;
		case "I":
			foodSlotObj = GameObject.Find("FoodSlotI");
			foodSlotPosition = foodSlotObj.transform.localPosition;
			break;
		case "J":
			foodSlotObj = GameObject.Find("FoodSlotJ");
			foodSlotPosition = foodSlotObj.transform.localPosition;
			break;
		case "K":
			foodSlotObj = GameObject.Find("FoodSlotK");
			foodSlotPosition = foodSlotObj.transform.localPosition;
			break;
		case "L":
			foodSlotObj = GameObject.Find("FoodSlotL");
			foodSlotPosition = foodSlotObj.transform.localPosition;
			break;
		case "M":
			foodSlotObj = GameObject.Find("FoodSlotM");
			foodSlotPosition = foodSlotObj.transform.localPosition;
			break;
		case "N":
			foodSlotObj = GameObject.Find("FoodSlotN");
			foodSlotPosition = foodSlotObj.transform.localPosition;
			break;
		case "O":
			foodSlotObj = GameObject.Find("FoodSlotO");
			foodSlotPosition = foodSlotObj.transform.localPosition;
			break;
		case "P":
			foodSlotObj = GameObject.Find("FoodSlotP");
			foodSlotPosition = foodSlotObj.transform.localPosition;
			break;
		case "Q":
			foodSlotObj = GameObject.Find("FoodSlotQ");
			foodSlotPosition = foodSlotObj.transform.localPosition;
			break;
		case "R":
			foodSlotObj = GameObject.Find("FoodSlotR");
			foodSlotPosition = foodSlotObj.transform.localPosition;
			break;
		case "S":
			foodSlotObj = GameObject.Find("FoodSlotS");
			foodSlotPosition = foodSlotObj.transform.localPosition;
			break;
		case "T":
			foodSlotObj = GameObject.Find("FoodSlotT");
			foodSlotPosition = foodSlotObj.transform.localPosition;
			break;
		case "U":
			foodSlotObj = GameObject.Find("FoodSlotU");
			foodSlotPosition = foodSlotObj.transform.localPosition;
			break;
		case "V":
			foodSlotObj = GameObject.Find("FoodSlotV");
			foodSlotPosition = foodSlotObj.transform.localPosition;
			break;
		case "W":
			foodSlotObj = GameObject.Find("FoodSlotW");
			foodSlotPosition = foodSlotObj.transform.localPosition;
			break;
		case "X":
			foodSlotObj = GameObject.Find("FoodSlotX");
			foodSlotPosition = foodSlotObj.transform.localPosition;
			break;
		case "Y":
			foodSlotObj = GameObject.Find("FoodSlotY");
			foodSlotPosition = foodSlotObj.transform.localPosition;
			break;
		default:
			Debug.Log("Error in return food slot ID");
			foodSlotObj = GameObject.Find("FoodSlotA");
			foodSlotPosition = foodSlotObj.transform.localPosition;
			break;
		}
		return foodSlotPosition;
	}
}
