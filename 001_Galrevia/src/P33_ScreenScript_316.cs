/*
 * Drives a fraction screen in tenths or hundredths mode. Tenths mode switches on the first
 * numerator objects and sets the labels. Hundredths mode needs RegisterFinalGridPosition to run
 * first, because SetUpScreenDetail100 places each square from the cached anchor positions. Setup
 * builds a block of squares from the vertical count and a block from the horizontal count, skips
 * ID pairs that already exist, and sorts the overlap into the virus list. Later calls fade the
 * screen in, reveal and mark squares, then run the zap sequence. ResetScreen100 destroys the
 * instances and empties all three lists so the next setup starts clean.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class P33_ScreenScript_316 : MonoBehaviour {

	public GameObject mainParent;

	public bool is10;
	public bool is100;
	public GameObject screenObject;
	public P33_FractionLabelScript_316 fractionLabelScript;
	/// <summary>
	/// Switched on in index order by SetUpScreenDetail10; ResetScreen10 indexes ten entries, so the
	/// array needs at least ten.
	/// </summary>
	public GameObject[] gridVHObjectArray = new GameObject[10];
	public UILabel decimalDisplayLabelClass;

	public GameObject finalGridPrefab;
	public GameObject finalGridSquareParent;
	public GameObject[] finalGridVerticalPoint = new GameObject[10];
	public GameObject[] finalGridHorizontalPoint = new GameObject[10];
	public UILabel finalScreenDecimalVLabelClass;
	public UILabel finalScreenDecimalHLabelClass;
	public Color verticalGridColor;
	public Color horizontalGridColor;
	public Color finalGridColor;

	/// <summary>
	/// Saved by SetUpScreenDetail100 so the animation coroutine can write the horizontal decimal
	/// label later.
	/// </summary>
	private int horizontalCount;
	/// <summary>
	/// finalGridScriptList holds every instantiated square in creation order; the horizontal and
	/// virus lists are subsets of it.
	/// </summary>
	private List<P33_FilledGridScript_316> finalHorizontalGridScriptList = new List<P33_FilledGridScript_316> ();
	private List<P33_FilledGridScript_316> finalGridScriptList = new List<P33_FilledGridScript_316> ();
	private List<P33_FilledGridScript_316> virusGridScriptList = new List<P33_FilledGridScript_316> ();
	private Vector3[] finalGridVerticalPosition = new Vector3[10];
	private Vector3[] finalGridHorizontalPosition = new Vector3[10];

	// Use this for initialization
	void Start () {
	
	}

	//register position
	public void RegisterFinalGridPosition() {

		// The loop runs over the vertical array's length but also indexes the horizontal array and
		// both ten-slot position arrays, so all four must be at least that long. If this is never
		// called, every cached position stays at the zero vector.
		for (int loopVar = 0; loopVar < this.finalGridVerticalPoint.Length; loopVar++) {
		
			this.finalGridVerticalPosition [loopVar] = finalGridVerticalPoint [loopVar].transform.localPosition;
			this.finalGridHorizontalPosition [loopVar] = finalGridHorizontalPoint [loopVar].transform.localPosition;
			finalGridVerticalPoint [loopVar].SetActive (false);
			finalGridHorizontalPoint [loopVar].SetActive (false);
		
		}//for loopVar
	}//RegisterFinalGridPosition

	//set up one tenth numberline 
	public void SetUpScreenDetail10(int in_numerator, int in_denomenator) {
	
		//turn on value
		for (int loopVar = 0; loopVar < in_numerator; loopVar++) {
		
			// A numerator of 3 activates indices 0 to 2; a numerator above the array length
			// throws.
			gridVHObjectArray [loopVar].SetActive (true);
		
		}//for loopVar

		fractionLabelScript.SetUpFractionLabel (in_numerator.ToString (), in_denomenator.ToString ());

		// Built by concatenation, so numerator 3 shows "0.3"; the label stays hidden until
		// PlayOnDisplayDecimalAnimation fades it in.
		decimalDisplayLabelClass.text = "0." + in_numerator;
		decimalDisplayLabelClass.alpha = 0f;
		screenObject.GetComponent<UIWidget> ().alpha = 0f;

	} //SetUpScreenDetail10

	//set up one hundreth numberline
	public void SetUpScreenDetail100(int in_numerator, int in_denomenator, int in_verticalCount, int in_horizontalCount) {
		//set up the grid first, then the ? fraction label
		this.horizontalCount = in_horizontalCount;

		//set up the grid
		//set up vertical square
		for (int v_count = 0; v_count < in_verticalCount; v_count++) {

			// Each of the first in_verticalCount columns gets ten squares, taking x from that
			// column's horizontal anchor and y from each row's vertical anchor; a vertical count
			// of 3 makes 30 squares.
			for (int i_count = 0; i_count < 10; i_count++) {

				if (!CheckIsHaveSameGrid (v_count, i_count)) {
					
					Vector3 tempPos = new Vector3 (finalGridHorizontalPosition [v_count].x, finalGridVerticalPosition [i_count].y, 0f);

					//instan prefab
					GameObject tempObject = Instantiate(finalGridPrefab);
					tempObject.transform.parent = finalGridSquareParent.transform;
					tempObject.transform.localScale = Vector3.one;
					tempObject.transform.localPosition = tempPos;

					//refer script
					P33_FilledGridScript_316 tempScript = tempObject.GetComponent<P33_FilledGridScript_316> ();
					tempScript.RegisterSpriteClass (verticalGridColor, v_count, i_count, false);

					finalGridScriptList.Add (tempScript);

				}

			}//for i_count

		}//for v_count

		//set up horizontal square
		for (int i_count = 0; i_count < 10; i_count++) {

			// Each of the ten columns gets rows 0 to in_horizontalCount minus 1. With counts 3 and
			// 2, this block yields 20 pairs, and the 6 already built are skipped, so 14 are added
			// and 44 exist in all.
			for (int h_count = 0; h_count < in_horizontalCount; h_count++) {

				//if got the same grid, pass
				if (!CheckIsHaveSameGrid (i_count, h_count)) {

					Vector3 tempPos = new Vector3 (finalGridHorizontalPosition [i_count].x, finalGridVerticalPosition [h_count].y, 0f);

					//instan prefab
					GameObject tempObject = Instantiate(finalGridPrefab);
					tempObject.transform.parent = finalGridSquareParent.transform;
					tempObject.transform.localScale = Vector3.one;
					tempObject.transform.localPosition = tempPos;

					//refer script
					P33_FilledGridScript_316 tempScript = tempObject.GetComponent<P33_FilledGridScript_316> ();
					tempScript.RegisterSpriteClass (horizontalGridColor, i_count, h_count, false);
					// Horizontal squares start invisible and are revealed later by the coroutine.
					tempScript.SetGridToTransparent();

					finalGridScriptList.Add (tempScript);
					finalHorizontalGridScriptList.Add (tempScript);

				}

			}//for h_count

		}//for i_count

		//setup virus square grid
		foreach (P33_FilledGridScript_316 gridScript in finalGridScriptList) {

			// Overlap is decided from the IDs each square reports; in the 3 by 2 example, 6
			// squares become virus squares and the other 38 get the life sprite.
			if (gridScript.horizontalID < in_horizontalCount && gridScript.verticalID < in_verticalCount) {
				virusGridScriptList.Add (gridScript);
			} else {
				gridScript.SetUpLifeAISprite ();
			}

		}

		//after that, set up labels and set screen alpha to zero
		fractionLabelScript.SetUpFractionLabel ("?", in_denomenator.ToString ());
		// Kept blank until the coroutine writes the horizontal decimal.
		finalScreenDecimalHLabelClass.text = string.Empty;
		finalScreenDecimalVLabelClass.text = "0." + in_verticalCount;
		screenObject.GetComponent<UIWidget> ().alpha = 0f;

	} //SetUpScreenDetail100

	/// <summary>
	/// Returns true only when a square with both IDs already exists, filtering by vertical ID first
	/// and then by horizontal ID; an empty list returns false. Each call scans the whole list.
	/// </summary>
	bool CheckIsHaveSameGrid(int in_verticalID, int in_horizontalID) {

		bool cbresult = true;

		//count if not zero
		if (finalGridScriptList.Count > 0) {

			List<P33_FilledGridScript_316> verticalFinal = finalGridScriptList.FindAll (x => x.verticalID == in_verticalID);
			List<P33_FilledGridScript_316> horizontalFinal = verticalFinal.FindAll (x => x.horizontalID == in_horizontalID);

			if (verticalFinal.Count == 0 || horizontalFinal.Count == 0) {
				cbresult = false;
			}
		} else {
		
			cbresult = false;
		}

		return cbresult;

	}//CheckIsHaveSameGrid

	//reset screen 10
	public void ResetScreen10() {

		for (int loopVar = 0; loopVar < 10; loopVar++) {

			gridVHObjectArray [loopVar].SetActive (false);

		}//for loopVar

		fractionLabelScript.SetUpFractionLabel (string.Empty, string.Empty);
		decimalDisplayLabelClass.text = string.Empty;
		screenObject.GetComponent<UIWidget> ().alpha = 0f;
	}

	//reset screen 100
	public void ResetScreen100() {
		
		foreach (P33_FilledGridScript_316 gridScript in finalGridScriptList) {
		
			Destroy (gridScript.gameObject);
		
		}

		finalGridScriptList.Clear ();
		virusGridScriptList.Clear ();
		finalHorizontalGridScriptList.Clear ();
		fractionLabelScript.SetUpFractionLabel (string.Empty, string.Empty);
		finalScreenDecimalVLabelClass.text = string.Empty;
		finalScreenDecimalHLabelClass.text = string.Empty;
		screenObject.GetComponent<UIWidget> ().alpha = 0f;
	}

	//PLAY ON SCREEN ANIMATON
	public void PlayOnScreenAnimation() {
	
		// Fades the screen widget in from the zero alpha that setup and reset leave it at.
		TweenAlpha.Begin (screenObject, 0.2f, 1f, 0f).method = UITweener.Method.BounceIn;
	
	}

	//play on display decimal animation
	public void PlayOnDisplayDecimalAnimation() {
	
		TweenAlpha.Begin (decimalDisplayLabelClass.gameObject, 0.2f, 1f, 0f).method = UITweener.Method.EaseInOut;

	}

	//play on horizontal and virus grid
	public void OnFinalHorizontalAndVirusGrid() {

		StartCoroutine (StartOnFinalHorizontalAndVirusGridAnimation ());

	}

	IEnumerator StartOnFinalHorizontalAndVirusGridAnimation() {
		//animate label
		finalScreenDecimalHLabelClass.text = "0." + horizontalCount.ToString();
		//run horizontal grid
		foreach (P33_FilledGridScript_316 horizontalScript in finalHorizontalGridScriptList) {
		
			horizontalScript.ShowGridSprite ();
		
		}
		// The short pause lets the horizontal reveal show before the overlap squares are
		// recoloured.
		yield return new WaitForSeconds(0.2f);
		//run virus grid
		foreach (P33_FilledGridScript_316 virusScript in virusGridScriptList) {
		
			virusScript.SetUpVirusSprite (finalGridColor);
		
		}

	}

	//play on grid status icon
	public void PlayOnGridStatusIcon() {
	
		foreach (P33_FilledGridScript_316 finalGrid in finalGridScriptList) {
		
			finalGrid.ShowGridStatusIcon ();
		
		}

	}

	//play grid zap animation
	public void PlayGridZapAnimation(int in_userGridAmount, bool in_isCorrect) {

		StartCoroutine (StartGridZapAnimation (in_userGridAmount, in_isCorrect));

	}

	IEnumerator StartGridZapAnimation(int in_userGridAmount, bool in_isCorrect) {
		//if player's input grid is above grid count, we will zap all grid
		if (in_userGridAmount > finalGridScriptList.Count) {

			foreach (P33_FilledGridScript_316 finalGrid in finalGridScriptList) {

				finalGrid.PlayZapAnimation ();

			}

		} else {

			if (in_isCorrect) {

				foreach (P33_FilledGridScript_316 virusGrid in virusGridScriptList) {

					virusGrid.PlayZapAnimation ();

				}
			} else {

				for (int loopVar = 0; loopVar < in_userGridAmount; loopVar++) {

					finalGridScriptList [loopVar].PlayZapAnimation ();

				}

			}

		}

		// Gives the zap animations three seconds before the squares change state.
		yield return new WaitForSeconds (3f);

		//change to life or virus

		if (in_isCorrect) {
		
			// Each pass yields 0.01 seconds, so the change ripples through the list instead of
			// landing in one frame.
			foreach (P33_FilledGridScript_316 virusGridScript in virusGridScriptList) {
			
				virusGridScript.ChangeToAI ();
				virusGridScriptList [0].ChangeToAI ();
				yield return new WaitForSeconds (0.01f);
			
			}
		} else {

			// A wrong answer turns every square into a virus, one per short wait.
			foreach (P33_FilledGridScript_316 gridScript in finalGridScriptList) {
			
				gridScript.ChangeToVirus ();
				finalGridScriptList [0].ChangeToVirus ();
				yield return new WaitForSeconds (0.01f);
			
			}
		
		}

	}

}
