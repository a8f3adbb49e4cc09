/*
 * Drives one gem widget that shows a triangle, square, pentagon or hexagon shape, either as a
 * plain display gem or as a question gem with some pieces lit and two text labels. A string ID
 * from "0" to "3" picks which shape parent is activated and remembered as the current one, and the
 * tween methods then act on that parent or on the shared main parent. For a question gem, the
 * label holding "?" is remembered so a later answer call can fill it and start its color tween.
 * The two Off methods return objects to inactive, default scale, position or alpha and clear the
 * remembered references, so a setup call is needed before tweening the current gem.
 */
using UnityEngine;

public class P13_GemScript_128_AL : MonoBehaviour {

    public bool isDisplayGem;
    public bool isQuestionGem;

	public GameObject mainParent;

	public GameObject triangleGemParent;
	public GameObject squareGemParent;
	public GameObject pentagonGemParent;
	public GameObject hexagonGemParent;

	/// <summary>
	/// Set by either setup method and cleared by both Off methods; PlayQuestionGemTAlpha fades
	/// whatever it holds.
	/// </summary>
	private GameObject currentGemParent;

	/// <summary>
	/// Each array has one slot per side of its shape; pieces are lit from index 0 upward.
	/// </summary>
	public GameObject[] trianglePiecesObjectArray = new GameObject[3];
	public GameObject[] squarePiecesObjectArray = new GameObject[4];
	public GameObject[] pentagonPiecesObjectArray = new GameObject[5];
	public GameObject[] hexagonPiecesObjectArray = new GameObject[6];

	/// <summary>
	/// Zero until InitializeDisplayGemPosition runs, so call that before switching the position
	/// tween off.
	/// </summary>
	private Vector3 initialGemPosition;

	/// <summary>
	/// Points at whichever display label was given "?", or null when neither was.
	/// </summary>
	private UILabel questionMarkLabelClass;

	public UILabel upperDisplayLabelClass;
	public UILabel lowerDisplayLabelClass;

	public P13_GameManager_128_AL gameManager128AL;

	// Use this for initialization
	void Start () {
		
	}

	/// <summary>
	/// Other shape parents are not switched off here, so call OffAllDisplayGems first; an unknown
	/// ID only logs and leaves the current parent unchanged.
	/// </summary>
	public void SetUpDisplayGem(string in_gemID)
	{
		
		switch(in_gemID)
		{

			case "0":
				triangleGemParent.SetActive(true);
				currentGemParent = triangleGemParent;
				break;
			case "1":
				squareGemParent.SetActive(true);
				currentGemParent = squareGemParent;
				break;
			case "2":
				pentagonGemParent.SetActive(true);
				currentGemParent = pentagonGemParent;
				break;
			case "3":
				hexagonGemParent.SetActive(true);
				currentGemParent = hexagonGemParent;
				break;
			default:
				Debug.Log("error set up gem object: " + in_gemID);
				break;
		}
	}

	/// <summary>
	/// Stops the main parent's position tween and zeroes each shape's local position, so the next
	/// setup starts from a resting layout.
	/// </summary>
	public void OffAllDisplayGems()
	{
		triangleGemParent.transform.localScale = Vector3.one;
		squareGemParent.transform.localScale = Vector3.one;
		pentagonGemParent.transform.localScale = Vector3.one;
		hexagonGemParent.transform.localScale = Vector3.one;

		mainParent.GetComponent<TweenPosition>().enabled = false;
		triangleGemParent.transform.localPosition = Vector3.zero;
		squareGemParent.transform.localPosition = Vector3.zero;
		pentagonGemParent.transform.localPosition = Vector3.zero;
		hexagonGemParent.transform.localPosition = Vector3.zero;

		triangleGemParent.SetActive(false);
		squareGemParent.SetActive(false);
		pentagonGemParent.SetActive(false);
		hexagonGemParent.SetActive(false);

		currentGemParent = null;

	}

	public void OnOffDisplayGemTPosition(bool in_isOn)
	{

		mainParent.GetComponent<TweenPosition>().enabled = in_isOn;

		// Disabling the tween leaves the object wherever it stopped, so it is snapped back to the
		// captured start position.
		if(in_isOn == false)
		{
			mainParent.transform.localPosition = initialGemPosition;
		}
			
	}

	public void InitializeDisplayGemPosition()
	{
		initialGemPosition = mainParent.transform.localPosition;
	}

	public void SetUpQuestionGem(string in_gemID, string in_upperDisplay, string in_lowerDisplay, int in_gemDenomenator, int in_totalDarken, int in_gemIndex, string in_difficulty)
	{

		// Stays 0 for an unknown ID, so the log below then reports no lit pieces.
		int totalLightUp = 0;

		switch(in_gemID)
		{
			
			case "0":
				triangleGemParent.SetActive(true);
				currentGemParent = triangleGemParent;

				if(in_difficulty == "5") //if this minigame
				{

					// Integer math: denominator 6 and 4 darkened gives 6/3 = 2 per piece and 4/2 =
					// 2, so 3 - 2 = 1 piece lit here, or 2 pieces in the else branch. The
					// denominator must be at least the side count or the divisor becomes zero, and
					// the result must stay within the piece array's length.
					totalLightUp = 3 - (in_totalDarken / (in_gemDenomenator/3));

				}
				else
				{

					totalLightUp = in_totalDarken / (in_gemDenomenator/3);
				}

				// Only turns pieces on, relying on OffAllQuestionGems having turned all of them
				// off.
				for(int i = 0; i < totalLightUp; ++i)
				{
					trianglePiecesObjectArray[i].SetActive(true);
				}

				break;

			case "1":
				squareGemParent.SetActive(true);

				currentGemParent = squareGemParent;

				if(in_difficulty == "5") //if this minigame
				{

					totalLightUp = 4 - (in_totalDarken / (in_gemDenomenator/4));

				}
				else
				{

					totalLightUp = in_totalDarken / (in_gemDenomenator/4);
				}

				for(int i = 0; i < totalLightUp; ++i)
				{
					squarePiecesObjectArray[i].SetActive(true);
				}

				break;

			case "2":
				pentagonGemParent.SetActive(true);

				currentGemParent = pentagonGemParent;


				if(in_difficulty == "5") //if this minigame
				{

					totalLightUp = 5 - (in_totalDarken / (in_gemDenomenator/5));

				}
				else
				{

					totalLightUp = in_totalDarken / (in_gemDenomenator/5);
				}

				for(int i = 0; i < totalLightUp; ++i)
				{
					pentagonPiecesObjectArray[i].SetActive(true);
				}

				break;

			case "3":
				hexagonGemParent.SetActive(true);

				currentGemParent = hexagonGemParent;


				if(in_difficulty == "5") //if this minigame
				{

					totalLightUp = 6 - (in_totalDarken / (in_gemDenomenator/6));

				}
				else
				{

					totalLightUp = in_totalDarken / (in_gemDenomenator/6);
				}

				for(int i = 0; i < totalLightUp; ++i)
				{
					hexagonPiecesObjectArray[i].SetActive(true);
				}

				break;

				default:
				Debug.Log("error set up gem object: " + in_gemID);
					break;
		}

		Debug.Log("total darken: " + in_totalDarken + ", total light up: " + totalLightUp + ", denomenator: " + in_gemDenomenator);

		//set the current gem question ID
		//the other display shows nothing, or fraction
		//since current gem shows question mark
		if(in_upperDisplay == "?")
		{
			gameManager128AL.SetUpCurrentQuestionGemID(in_gemID, in_gemIndex);
			questionMarkLabelClass = upperDisplayLabelClass;
		}
		else if(in_lowerDisplay == "?")
		{
			gameManager128AL.SetUpCurrentQuestionGemID(in_gemID, in_gemIndex);
			questionMarkLabelClass = lowerDisplayLabelClass;
		}

		upperDisplayLabelClass.text = in_upperDisplay;
		lowerDisplayLabelClass.text = in_lowerDisplay;
		
	}

	public void OffAllQuestionGems()
	{

		foreach(GameObject trianglePiece in trianglePiecesObjectArray)
		{
			trianglePiece.SetActive(false);
		}

		foreach(GameObject squarePiece in squarePiecesObjectArray)
		{
			squarePiece.SetActive(false);
		}

		foreach(GameObject pentagonPiece in pentagonPiecesObjectArray)
		{
			pentagonPiece.SetActive(false);
		}

		foreach(GameObject hexagonPiece in hexagonPiecesObjectArray)
		{
			hexagonPiece.SetActive(false);
		}

		// Restores full alpha because PlayQuestionGemTAlpha fades the current shape to zero.
		triangleGemParent.GetComponent<UIWidget>().alpha = 1;
		squareGemParent.GetComponent<UIWidget>().alpha = 1;
		pentagonGemParent.GetComponent<UIWidget>().alpha = 1;
		hexagonGemParent.GetComponent<UIWidget>().alpha = 1;

		triangleGemParent.SetActive(false);
		squareGemParent.SetActive(false);
		pentagonGemParent.SetActive(false);
		hexagonGemParent.SetActive(false);

		// The whole gem starts hidden so PlayQuestionGemParentTAlpha can fade it in.
		mainParent.GetComponent<UIWidget>().alpha = 0;

		upperDisplayLabelClass.gameObject.GetComponent<TweenColor>().enabled = false;
		lowerDisplayLabelClass.gameObject.GetComponent<TweenColor>().enabled = false;

		upperDisplayLabelClass.color = Color.white;
		lowerDisplayLabelClass.color = Color.white;

		questionMarkLabelClass = null;

		currentGemParent = null;

	}

	public void PlayQuestionGemParentTAlpha(float in_finalAlpha)
	{

		// Fades the whole gem to the given alpha over one second with a bounce-in curve.
		TweenAlpha.Begin(mainParent, 1f, in_finalAlpha, 0f).method = UITweener.Method.BounceIn;
	
	}

	public void PlayQuestionGemTAlpha()
	{

		// Fades only the current shape out over half a second; the labels under the main parent
		// stay visible.
		TweenAlpha.Begin(currentGemParent, 0.5f, 0f, 0f).method = UITweener.Method.EaseOut;

	}

	public void PlayShowAnswerTColor(string in_answer)
	{

		// Null after OffAllQuestionGems or when no label was given "?", in which case nothing is
		// shown.
		if(questionMarkLabelClass != null)
		{

			questionMarkLabelClass.text = in_answer;
			questionMarkLabelClass.gameObject.GetComponent<TweenColor>().enabled = true;

		}
		else
		{

			Debug.Log("error in play show answer tween color");
		}

	}
}
