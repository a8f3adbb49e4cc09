/*
 * Shows one of four shaped gems (triangle, square, pentagon, hexagon), picked by a string ID from
 * "0" to "3", either as a plain display gem or as a question gem with some pieces lit and a
 * fraction shown on two labels. The setup methods activate a shape parent and remember it in
 * currentGemParent, which the fade tween later acts on. Both Off methods deactivate every shape
 * and clear that reference, so a new setup call must come between an Off call and any tween call.
 * For a question gem, the label holding "?" is reported to the game manager and kept, so the
 * answer can later be written into it.
 */
using UnityEngine;

public class P13_GemScript_128 : MonoBehaviour
{
	public bool isDisplayGem = false;
	public bool isQuestionGem = false;

	public GameObject mainParent;
	public GameObject triangleGemParent;
	public GameObject squareGemParent;
	public GameObject pentagonGemParent;
	public GameObject hexagonGemParent;
	public GameObject[] trianglePiecesObjectArray = new GameObject[3];
	public GameObject[] squarePiecesObjectArray = new GameObject[4];
	public GameObject[] pentagonPiecesObjectArray = new GameObject[5];
	public GameObject[] hexagonPiecesObjectArray = new GameObject[6];
	/// <summary>
	/// Shape parent chosen by the last successful setup call; set to null by either Off method and
	/// left unchanged when the ID matches no case.
	/// </summary>
	private GameObject currentGemParent;
	/// <summary>
	/// Local position of mainParent captured by InitializeDisplayGemPosition and restored when the
	/// position tween is switched off; it stays Vector3.zero until captured.
	/// </summary>
	private Vector3 initialGemPosition;

	/// <summary>
	/// The upper or lower label that showed "?" in the last question setup, or null;
	/// PlayShowAnswerTColor writes the answer into it.
	/// </summary>
	private UILabel questionMarkLabelClass;
	public UILabel upperDisplayLabelClass;
	public UILabel lowerDisplayLabelClass;

	public P13_GameManager_128 gameManager128;

	void Start()
	{
		
	}

	/// <summary>
	/// Only activates the matching shape and leaves the other shapes as they were, so
	/// OffAllDisplayGems has to run first if a different shape was showing.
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
				Debug.Log("error set up gem object: "+in_gemID);
			break;
		}
	}
	/// <summary>
	/// The position tween on mainParent is disabled so it stops moving the gem once the shapes are
	/// reset; mainParent's own position is not restored here.
	/// </summary>
	public void OffAllDisplayGems()
	{
		// reset gem parent scale
		triangleGemParent.transform.localScale = Vector3.one;
		squareGemParent.transform.localScale = Vector3.one;
		pentagonGemParent.transform.localScale = Vector3.one;
		hexagonGemParent.transform.localScale = Vector3.one;

		// reset gem parent position
		mainParent.GetComponent<TweenPosition>().enabled = false;
		triangleGemParent.transform.localPosition = Vector3.zero;
		squareGemParent.transform.localPosition = Vector3.zero;
		pentagonGemParent.transform.localPosition = Vector3.zero;
		hexagonGemParent.transform.localPosition = Vector3.zero;

		// off all gem parents
		triangleGemParent.SetActive(false);
		squareGemParent.SetActive(false);
		pentagonGemParent.SetActive(false);
		hexagonGemParent.SetActive(false);

		currentGemParent = null;
	}
	/// <summary>
	/// Stopping the tween also puts mainParent back at the position saved by
	/// InitializeDisplayGemPosition, so that method must run before the first stop.
	/// </summary>
	public void OnOffDisplayGemTPosition(bool in_isOn)
	{
		mainParent.GetComponent<TweenPosition>().enabled = in_isOn;
		if(!in_isOn)
		{
			mainParent.transform.localPosition = initialGemPosition;	
		}
	}
	public void InitializeDisplayGemPosition()
	{
		initialGemPosition = mainParent.transform.localPosition;
	}

#region question gem function
	/// <summary>
	/// Lights a number of pieces worked out from the darkened count, the denominator and the
	/// shape's side count, with integer division. The denominator must be at least the side count,
	/// or the inner division is zero and throws. A count above the piece array length throws on
	/// indexing, and a negative count lights nothing.
	/// </summary>
	public void SetUpQuestionGem(string in_gemID, string in_upperDisplay, string in_lowerDisplay, int in_gemDenomenator, int in_totalDarken, int in_gemIndex, string in_difficulty)
	{
		int totalLightUp = 0;

		switch(in_gemID)
		{
			case "0":
				triangleGemParent.SetActive(true);
				currentGemParent = triangleGemParent;
				if(in_difficulty == "5")//easy mode
				{
					// Example for the square branch with denominator 8 and totalDarken 6: 8/4 = 2
					// and 6/2 = 3, so 4 - 3 = 1 piece is lit when difficulty is "5" and 3
					// otherwise.
					totalLightUp = 3 - (in_totalDarken/(in_gemDenomenator/3));
				}
				else
				{
					totalLightUp = (in_totalDarken/(in_gemDenomenator/3));
				}
				for(int i = 0; i < totalLightUp; i++)
				{
					trianglePiecesObjectArray[i].SetActive(true);
				}
			break;
			case "1":
				squareGemParent.SetActive(true);
				currentGemParent = squareGemParent;
				if(in_difficulty == "5")//easy mode
				{
					totalLightUp = 4 - (in_totalDarken/(in_gemDenomenator/4));
				}
				else
				{
					totalLightUp = (in_totalDarken/(in_gemDenomenator/4));
				}
				for(int i = 0; i < totalLightUp; i++)
				{
					squarePiecesObjectArray[i].SetActive(true);
				}
			break;
			case "2":
				pentagonGemParent.SetActive(true);
				currentGemParent = pentagonGemParent;
				if(in_difficulty == "5")//easy mode
				{
					totalLightUp = 5 - (in_totalDarken/(in_gemDenomenator/5));
				}
				else
				{
					totalLightUp = (in_totalDarken/(in_gemDenomenator/5));
				}
				for(int i = 0; i < totalLightUp; i++)
				{
					pentagonPiecesObjectArray[i].SetActive(true);
				}
			break;
			case "3":
				hexagonGemParent.SetActive(true);
				currentGemParent = hexagonGemParent;
				if(in_difficulty == "5")//easy mode
				{
					totalLightUp = 6 - (in_totalDarken/(in_gemDenomenator/6));
				}
				else
				{
					totalLightUp = (in_totalDarken/(in_gemDenomenator/6));
				}
				for(int i = 0; i < totalLightUp; i++)
				{
					hexagonPiecesObjectArray[i].SetActive(true);
				}
			break;
			default:
				Debug.Log("error set up gem object: "+in_gemID);
			break;
		}

		Debug.Log("total darken: "+in_totalDarken+", total light up: "+totalLightUp+", denomenator: "+in_gemDenomenator);

		// Only one label is recorded, and the upper one wins over the lower. If neither holds "?",
		// the game manager is not told and questionMarkLabelClass keeps its previous value.
		if(in_upperDisplay == "?")
		{
			gameManager128.SetUpCurrentQuestionGemID(in_gemID, in_gemIndex);
			questionMarkLabelClass = upperDisplayLabelClass;
		}
		else if(in_lowerDisplay == "?")
		{
			gameManager128.SetUpCurrentQuestionGemID(in_gemID, in_gemIndex);
			questionMarkLabelClass = lowerDisplayLabelClass;
		}

		upperDisplayLabelClass.text = in_upperDisplay;
		lowerDisplayLabelClass.text = in_lowerDisplay;
	}
	/// <summary>
	/// Returns every question-gem element to a hidden start state: pieces off, shapes inactive at
	/// full alpha, and mainParent at alpha 0 so PlayQuestionGemParentTAlpha fades it in from
	/// nothing. It also stops the label color tweens and resets the label colors to white.
	/// </summary>
	public void OffAllQuestionGems()
	{
		for(int i = 0; i < trianglePiecesObjectArray.Length; i++)
		{
			trianglePiecesObjectArray[i].SetActive(false);
		}
		for(int i = 0; i < squarePiecesObjectArray.Length; i++)
		{
			squarePiecesObjectArray[i].SetActive(false);	
		}
		for(int i = 0; i < pentagonPiecesObjectArray.Length; i++)
		{
			pentagonPiecesObjectArray[i].SetActive(false);
		}
		for(int i = 0; i < hexagonPiecesObjectArray.Length; i++)
		{
			hexagonPiecesObjectArray[i].SetActive(false);
		}

		// Alpha is restored here because PlayQuestionGemTAlpha fades the current shape to 0;
		// without this, the next setup of that shape would be invisible.
		triangleGemParent.GetComponent<UIWidget>().alpha = 1.0f;
		squareGemParent.GetComponent<UIWidget>().alpha = 1.0f;
		pentagonGemParent.GetComponent<UIWidget>().alpha = 1.0f;
		hexagonGemParent.GetComponent<UIWidget>().alpha = 1.0f;

		triangleGemParent.SetActive(false);
		squareGemParent.SetActive(false);
		pentagonGemParent.SetActive(false);
		hexagonGemParent.SetActive(false);

		mainParent.GetComponent<UIWidget>().alpha = 0.0f;
		upperDisplayLabelClass.gameObject.GetComponent<TweenColor>().enabled = false;
		lowerDisplayLabelClass.gameObject.GetComponent<TweenColor>().enabled = false;
		upperDisplayLabelClass.color = Color.white;
		lowerDisplayLabelClass.color = Color.white;
		questionMarkLabelClass = null;
		currentGemParent = null;
	}
	/// <summary>
	/// Fades mainParent to in_finalAlpha over one second with a bounce curve.
	/// </summary>
	public void PlayQuestionGemParentTAlpha(float in_finalAlpha)
	{
		var gemTween = TweenAlpha.Begin(mainParent, 1.0f, in_finalAlpha, 0.0f);
		gemTween.method = UITweener.Method.BounceIn;
	}
	/// <summary>
	/// Fades only the shape from the last setup to transparent over half a second. currentGemParent
	/// must be set, so this cannot follow an Off call without a new setup.
	/// </summary>
	public void PlayQuestionGemTAlpha()
	{
		var currentGemTween = TweenAlpha.Begin(currentGemParent, 0.5f, 0, 0);
		currentGemTween.method = UITweener.Method.EaseOut;
	}
	/// <summary>
	/// Replaces the "?" with the answer and starts that label's color tween, which
	/// OffAllQuestionGems later stops. When no "?" label was recorded, it only logs an error.
	/// </summary>
	public void PlayShowAnswerTColor(string in_answer)
	{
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
#endregion
}
