/*
 * Skins three food buttons and question icons from food indices and toggles the buttons'
 * colliders. Each food index selects the same entry in buttonColour, foodIcon and numberColor, so
 * those arrays need an entry for every index used. Start creates currFood and caches the
 * colliders, so the other methods need it to have run first.
 */
using UnityEngine;
using UnityEngine.UI;



public class P11_PanelGameScript : MonoBehaviour
{
	FoodType foodType;
	public P11_GameManagerScript gameManagerScript;
	public GameObject[] buttons, questionIcons;
	public Color32[] numberColor;
	public GameObject[] numberIndicators;
	public int[] currFood;
	public Sprite[] foodLandSprites, buttonColour, foodIcon;
	public GameObject greensPos, pattyPos, slotPos01, slotPos02;

	BoxCollider2D[] boxCols;

	// Use this for initialization
	void Start ()
	{
		currFood = new int[3];
		boxCols = new BoxCollider2D[buttons.Length];
		for(int i = 0;i<buttons.Length;i++)
		{
			boxCols [i] = buttons [i].GetComponent<BoxCollider2D> ();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void SetFoodForButtons(int food01, int food02, int food03)
	{
		currFood [0] = food01;
		currFood [1] = food02;
		currFood [2] = food03;

		for (int i = 0; i < 3; i++) 
		{
			// Child index 1 of each button holds its food icon.
			buttons [i].transform.GetComponent<UI2DSprite>().sprite2D = buttonColour [currFood [i]];
			buttons [i].transform.GetComponent<UIButton>().normalSprite2D = buttonColour [currFood [i]];
			buttons [i].transform.GetChild (1).GetComponent<UI2DSprite>().sprite2D = foodIcon [currFood [i]];
			questionIcons [i].transform.GetComponent<UI2DSprite>().sprite2D = foodIcon [currFood [i]];
			questionIcons [i].transform.GetComponent<UI2DSprite>().MakePixelPerfect ();
			questionIcons[i].transform.localScale = new Vector3(1.5f, 1.5f, 1f);
			numberIndicators [i].transform.GetComponent<UI2DSprite> ().color = numberColor [currFood [i]];
			numberIndicators [i].transform.GetChild (1).GetComponent<UI2DSprite> ().color = numberColor [currFood [i]];
		}
	}

	public void ActivateButtons(bool areActive)
	{
		for(int i = 0;i<buttons.Length;i++)
		{
			boxCols [i].enabled = areActive;
		}
	}

	public void ActivateFoodButtons (bool areActive)
	{

		// Stops one short, leaving the last button's collider unchanged.
		for (int i = 0; i < buttons.Length-1; i++) 
		{
			boxCols [i].enabled = areActive;
		}
			
	}


	public void SetupQuestionIcons(int difficulty)
	{
		// && binds before ||, so the difficulty limit applies only to planet "183". The other
		// three IDs take this branch at any difficulty.
		if (gameManagerScript.planetID == "153" || gameManagerScript.planetID == "173" || gameManagerScript.planetID == "174" || gameManagerScript.planetID == "183" && difficulty < 3) 
		{
			questionIcons [2].SetActive (false);

			questionIcons[0].transform.localPosition = slotPos01.transform.localPosition;
			questionIcons[1].transform.localPosition = slotPos02.transform.localPosition;
		}
	}

	public void SetupButtons(int difficulty)
	{
		// Uses the same condition as SetupQuestionIcons. It hides the third button and the
		// manager's cheese object, then moves the first two buttons into the freed layout.
		if (gameManagerScript.planetID == "153" || gameManagerScript.planetID == "173" || gameManagerScript.planetID == "174" || gameManagerScript.planetID == "183" && difficulty < 3) 
		{
			print ("yeap it's in");
			gameManagerScript.cheese.SetActive (false);

			buttons [2].SetActive (false);
			buttons [0].transform.localPosition = greensPos.transform.localPosition;
			buttons [1].transform.localPosition = pattyPos.transform.localPosition;
		}
	}
}
