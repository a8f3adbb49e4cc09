/*
 * Sets up and animates a table of up to ten seats, each pairing a character with the food object
 * at the same list index. RegisterInitialFoodPosition must run first: it records each food's
 * placed position as its served spot and fills the character script list that the other methods
 * index into. SetUpTableDetail shows the first totalFoodActivated characters and gives every food
 * the chosen sprite. PlayFoodInAnimation slides those foods in, PlayResultAnimation plays the
 * characters' result state, and OffAllCharactersAndFoods returns everything to the hidden starting
 * state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class P62_TableScript_309 : MonoBehaviour 
{
	public GameObject tableMainParent;
	public bool isNormalTable;
	public bool isRatioTable;
	public GameObject tableAndChairParent;
	public GameObject foodsParent;
	public GameObject foodIconSpriteObject;
	public GameObject ratioScreenSpriteObject;
	public UI2DSprite ratioFoodIconSpriteClass;
	public UILabel ratioValueLabelClass;
	public int totalFoodActivated;
	public List<GameObject> foodObjectList = new List<GameObject>();
	public List<GameObject> characterObjectList = new List<GameObject>();

	public Sprite cupcakeSprite;
	public Sprite saladSprite;
	public Sprite hamSprite;
	public Sprite sandwishSprite;
	public GameObject initialFoodPoint;
	private Vector3 initialFoodPosition;
	/// <summary>
	/// Holds one served position per food, so foodObjectList may have at most ten entries, and
	/// characterObjectList must have at least as many entries as foodObjectList.
	/// </summary>
	private Vector3[] servedFoodPosition = new Vector3[10];

	private List<P62_CharacterScript_309> characterScriptList = new List<P62_CharacterScript_309>();

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

	public void RegisterInitialFoodPosition()
	{		
		initialFoodPosition = initialFoodPoint.transform.localPosition;
		for(int i = 0; i < foodObjectList.Count; i++)
		{
			servedFoodPosition[i] = foodObjectList[i].transform.localPosition;
			// Each food's current position is taken as its served spot, so this must run while the
			// foods still sit at their placed positions, before OffAllCharactersAndFoods moves
			// them to initialFoodPoint.
			characterScriptList.Add(characterObjectList[i].GetComponent<P62_CharacterScript_309>());
			characterObjectList[i].GetComponent<P62_CharacterScript_309>().RegisterAnimator();
		}
	}

	public void SetUpTableDetail(int in_totalFoodActivated, int in_charID, int in_foodID)
	{
		Debug.Log("set up normal table detail");
		totalFoodActivated = in_totalFoodActivated;
		SetUpCharacterAndFoodSprite(in_charID, in_foodID);
	}

	public void SetUpTableDetail(int in_totalFoodActivated, int in_ratio, int in_charID, int in_foodID)
	{
		Debug.Log("set up ratio table detail");
		totalFoodActivated = in_totalFoodActivated;
		ratioValueLabelClass.text = in_ratio.ToString();
		SetUpCharacterAndFoodSprite(in_charID, in_foodID);
	}

	private void SetUpCharacterAndFoodSprite(int in_charID, int in_foodID)
	{
		for(int i = 0; i < totalFoodActivated; i++) 
		{
			// Random.Range with float arguments returns a value from 4 to 10 inclusive, giving
			// each character its own value for SetIdleState.
			float subtractedNum = Random.Range(4f,10f);
			characterObjectList[i].SetActive(true);
			characterScriptList[i].SetIdleState(subtractedNum);
		}

		//food icon displayed on the food
		for(int i = 0; i < totalFoodActivated; i++) 
		{
			SetUpFoodIconSprite(in_foodID, foodObjectList[i].GetComponent<UI2DSprite>());
		}
		SetUpFoodIconSprite(in_foodID, foodIconSpriteObject.GetComponent<UI2DSprite>());
		foodIconSpriteObject.transform.localScale = new Vector3(1.2f, 1.2f, 1f);

		if(isRatioTable == true)
		{
			SetUpFoodIconSprite(in_foodID, ratioFoodIconSpriteClass.GetComponent<UI2DSprite>());
		}
	}

	/// <summary>
	/// Food IDs 0 to 3 pick a sprite; any other ID leaves the current sprite in place, and
	/// MakePixelPerfect then resizes it to its native size.
	/// </summary>
	private void SetUpFoodIconSprite(int in_foodID, UI2DSprite in_foodIconObject)
	{
		//food ID
//		0 = cupcake
//		1 = salad
//		2 = ham
//		3 = sandwhich

		switch(in_foodID)
		{
		case 0:
			in_foodIconObject.sprite2D = cupcakeSprite;
			break;
		case 1:
			in_foodIconObject.sprite2D = saladSprite;
			break;
		case 2:
			in_foodIconObject.sprite2D = hamSprite;
			break;
		case 3:
			in_foodIconObject.sprite2D = sandwishSprite;
			break;
		}
		in_foodIconObject.MakePixelPerfect();
	}

	public void OffAllCharactersAndFoods()
	{
		for(int i = 0; i < foodObjectList.Count; i++)
		{
			// Parking each food at initialFoodPosition is what makes the serve tween slide it from
			// that point to its served spot.
			foodObjectList[i].transform.localPosition = initialFoodPosition;
			foodObjectList[i].SetActive(false);
			characterScriptList[i].ResetAllState();
			characterObjectList[i].SetActive(false);
		}
	}

	public void PlayResultAnimation(bool in_isCorrect)
	{
		StartCoroutine(StartResultAnimation(in_isCorrect));
	}

	public void PlayFoodInAnimation()
	{	
		StartCoroutine(StartServeFoodAnimation());
	}

	IEnumerator StartServeFoodAnimation()
	{
		// Serves from the last active seat down to the first, one every 0.2 seconds with a
		// 0.2-second bounce each; for example, three foods start moving at 0, 0.2 and 0.4 seconds.
		for(int i = (totalFoodActivated - 1); i >= 0; i--)
		{
			foodObjectList[i].SetActive(true);
			TweenPosition.Begin(foodObjectList[i], 0.2f, servedFoodPosition[i]).method = UITweener.Method.BounceIn;
			yield return new WaitForSeconds(0.2f);
		}

		yield return new WaitForSeconds(0.1f);
	}

	IEnumerator StartResultAnimation(bool in_isCorrect)
	{
		// A correct result ripples across the characters 0.1 seconds apart; a wrong result sets
		// every character's state at once.
		if(in_isCorrect == true)
		{
			for(int i = 0; i < totalFoodActivated; i++) 
			{
				characterScriptList[i].SetResultState(in_isCorrect);
				yield return new WaitForSeconds(0.1f);
			}
		}
		else
		{
			for(int i = 0; i < totalFoodActivated; i++) 
			{
				characterScriptList[i].SetResultState(in_isCorrect);
			}
		}

		yield return new WaitForSeconds(0.1f);
	}
}
