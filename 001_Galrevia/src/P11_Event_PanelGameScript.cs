/*
 * A food-choice panel whose buttons, question icons and number indicators are styled from shared
 * per-food sprite and colour arrays, given three food indices. Start caches each button's
 * BoxCollider2D and allocates currFood, so it must run before any public method here. The Activate
 * methods then toggle those cached colliders to allow or block taps. Below difficulty 3 the setup
 * methods hide the third slot and move the first two to fixed positions.
 */
using UnityEngine;

public class P11_Event_PanelGameScript : MonoBehaviour {

    private EFoodType foodType;

    public P11_Event_GameManagerScript gameManagerScript;

	public GameObject[] buttons;
	public GameObject[] questionIcons;

	public Color32[] numberColor;
	public GameObject[] numberIndicators;

	/// <summary>
	/// Start replaces any value set in the inspector with a new three-element array.
	/// </summary>
	public int[] currFood;

	public Sprite[] foodLandSprites;
	public Sprite[] buttonColour;
	public Sprite[] foodIcon;

	public GameObject greensPos;
	public GameObject pattyPos;

	private BoxCollider2D[] boxCols;

	public GameObject slotPos01;
	public GameObject slotPos02;

	

	// Use this for initialization
	void Start () {
		currFood = new int[3];
		boxCols = new BoxCollider2D[buttons.Length];

		for(int i =0;i<buttons.Length;i++){
			boxCols[i] = buttons[i].GetComponent<BoxCollider2D>();
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Each food value indexes buttonColour, foodIcon and numberColor, so it must be below each
	/// array's length; for example, food02 = 1 gives button 1 buttonColour[1], foodIcon[1] and
	/// numberColor[1].
	/// </summary>
	public void SetFoodForButtons(int food01, int food02, int food03){
		currFood [0] = food01;
		currFood [1] = food02;
		currFood [2] = food03;

        for (int i = 0; i < 3; i++)
        {
            buttons[i].transform.GetComponent<UI2DSprite>().sprite2D = buttonColour[currFood[i]];
            buttons[i].transform.GetComponent<UIButton>().normalSprite2D = buttonColour[currFood[i]];

            // The food icon goes on the button's second child.
            buttons[i].transform.GetChild(1).gameObject.GetComponent<UI2DSprite>().sprite2D = foodIcon[currFood[i]];
            buttons[i].transform.GetChild(1).gameObject.GetComponent<UI2DSprite>().MakePixelPerfect();

            questionIcons[i].transform.gameObject.GetComponent<UI2DSprite>().sprite2D = foodIcon[currFood[i]];
            questionIcons[i].transform.gameObject.GetComponent<UI2DSprite>().MakePixelPerfect();

            questionIcons[i].transform.localScale = new Vector3(0.8f, 0.8f, 1f);

            numberIndicators[i].transform.GetComponent<UI2DSprite>().color = numberColor[currFood[i]];
            numberIndicators[i].transform.GetChild(1).gameObject.GetComponent<UI2DSprite>().color = numberColor[currFood[i]];
        }
	}

	//this activates and deactivates the collier of the "buttons"
	public void ActivateButtons(bool areActive){
		for (int i = 0; i < buttons.Length; i++) {
			boxCols[i].enabled=areActive;
		}

	}

	public void ActivateFoodButtons(bool areActive){
		// The loop stops one short, so the last button's collider is left unchanged; with four
		// buttons only indices 0 to 2 are toggled.
		for (int i = 0; i < buttons.Length-1; i++) {
			boxCols[i].enabled=areActive;
		}
	}

	public void SetupQuestionIcons(int difficulty){
		if (difficulty < 3) {
			questionIcons[2].SetActive(false);
			questionIcons[0].transform.localPosition=slotPos01.transform.localPosition;
			questionIcons[1].transform.localPosition=slotPos02.transform.localPosition;
		}
	}

	

	public void SetupButtons(int difficulty){
		if (difficulty < 3) {
            print("yeap it's in");
			// The manager's cheese object is hidden together with the third button.
			gameManagerScript.cheese.SetActive(false);
			buttons[2].SetActive(false);
			buttons [0].transform.localPosition = greensPos.transform.localPosition;
			buttons [1].transform.localPosition = pattyPos.transform.localPosition;
		}
	}
}
