/*
 * Builds two "shadow" puzzle layouts for the cake-decorating game: a cross of five grid cells and
 * a fountain on a two-by-two block of cells. Each setup method randomly picks where the layout
 * sits on the grid and which set of pieces the player gets. It then places the question shapes and
 * sizes the icing sprite over the chosen cells. Next it configures the option pieces and records
 * their count in totalShapeObject. Finally it gives each target cell the list of shape types it
 * accepts, appending those cells and the question shapes to the shared active lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class P26_ScriptManager_CakeDeluxe : MonoBehaviour {

	/// <summary>
	/// Sets up the cross layout, where each cell is one square of the outline and the chosen
	/// arrangement decides how pieces may fill it.
	/// </summary>
	void SetUpShadowID14Cross(){

		// Range with int arguments excludes the upper bound, so both values fall in 0 to 2 and
		// every switch case and arrangement branch is reachable.
		int firstLayerShapeArrangement = UnityEngine.Random.Range (0, 3 ); //0 to 2
        int shadowGridID = UnityEngine.Random.Range (0, 3 );

		Debug.Log ("set up shadow question ID 14, cross with gridArragementID: " + shadowGridID + ", ShapeArrangementID: " + firstLayerShapeArrangement);

		int[] gridPos = new int[5];
		List<ShapeType>[] gridAnswerShapeList = new List<ShapeType>[5];
		List<ShapeType> optionShapeList1 = new List<ShapeType> ();
		List<ShapeType> optionShapeList2 = new List<ShapeType> ();
		List<ShapeType> optionShapeList3 = new List<ShapeType> ();
		List<ShapeType> optionShapeList4 = new List<ShapeType> ();
		List<ShapeType> optionShapeList5 = new List<ShapeType> ();

		switch (shadowGridID) {
		case 0:
			// Each set is listed as top, left, centre, right, bottom: for case 0, 12 is the
			// centre, 11 and 13 differ by 1, and 7 and 17 differ by 5. The answer-list loop relies
			// on this order.
			gridPos = new int[]{7,11,12,13,17};
			break;
		case 1:
			gridPos = new int[]{6,10,11,12,16};
			break;
		case 2:
			gridPos = new int[]{8,12,13,14,18};
			break;
		}

		//settingupQuestionShape
		questionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape (ShapeType.SQUARE, gridObjectArray[gridPos[0]], 0);
		questionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape (ShapeType.SQUARE, gridObjectArray[gridPos[1]], 0);
		questionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape (ShapeType.SQUARE, gridObjectArray[gridPos[2]], 0);
		questionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape (ShapeType.SQUARE, gridObjectArray[gridPos[3]], 0);
		questionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape (ShapeType.SQUARE, gridObjectArray[gridPos[4]], 0);


		activeQuestionShapeList.Add (questionShapeArray[0]);
		activeQuestionShapeList.Add (questionShapeArray[1]);
		activeQuestionShapeList.Add (questionShapeArray[2]);
		activeQuestionShapeList.Add (questionShapeArray[3]);
		activeQuestionShapeList.Add (questionShapeArray[4]);

        // The sprite is anchored at the top cell. Its 450 by 450 size equals the 3 by 3 cell count
        // times 150.
        SetUpIcingLayerSpriteSizeAndPosition(crossSprite, gridObjectArray[gridPos[0]], 3, 3, 150, 450, 450);

        //setting up option shape and answer grid
        if (firstLayerShapeArrangement == 0) {
			optionShapeArray [0].GetComponent<P26_CakeDecoShapeScript> ().SetUpShape (ShapeType.SQUARE, true, true);
			optionShapeArray [1].GetComponent<P26_CakeDecoShapeScript> ().SetUpShape (ShapeType.SQUARE, true, true);
			optionShapeArray [2].GetComponent<P26_CakeDecoShapeScript> ().SetUpShape (ShapeType.SQUARE, true, true);
			optionShapeArray [3].GetComponent<P26_CakeDecoShapeScript> ().SetUpShape (ShapeType.SQUARE, true, true);
			optionShapeArray [4].GetComponent<P26_CakeDecoShapeScript> ().SetUpShape (ShapeType.SQUARE, true, true);

			totalShapeObject = 5;

			optionShapeList1.Add (ShapeType.SQUARE);
			optionShapeList2.Add (ShapeType.SQUARE);
			optionShapeList3.Add (ShapeType.SQUARE);
			optionShapeList4.Add (ShapeType.SQUARE);
			optionShapeList5.Add (ShapeType.SQUARE);
		}
		if (firstLayerShapeArrangement == 1) {
			optionShapeArray [0].GetComponent<P26_CakeDecoShapeScript> ().SetUpShape (ShapeType.SQUARE, true, true);
			optionShapeArray [1].GetComponent<P26_CakeDecoShapeScript> ().SetUpShape (ShapeType.SQUARE, true, true);
			optionShapeArray [2].GetComponent<P26_CakeDecoShapeScript> ().SetUpShape (ShapeType.SQUARE, true, true);
			optionShapeArray [3].GetComponent<P26_CakeDecoShapeScript> ().SetUpShape (ShapeType.RECTANGLE_HORIZONTAL, true, true);
			
			// Three squares and one horizontal rectangle cover the five cells, so only four
			// objects are counted.
			totalShapeObject = 4;

			optionShapeList1.Add (ShapeType.SQUARE);
			optionShapeList2.Add (ShapeType.RECTANGLE_HORIZONTAL);
			optionShapeList2.Add (ShapeType.SQUARE);
			// The centre cell accepts only the rectangle, while the left and right cells accept
			// the rectangle or a square, and top and bottom accept only squares.
			optionShapeList3.Add (ShapeType.RECTANGLE_HORIZONTAL);
			optionShapeList4.Add (ShapeType.RECTANGLE_HORIZONTAL);
			optionShapeList4.Add (ShapeType.SQUARE);
			optionShapeList5.Add (ShapeType.SQUARE);
		}
		if (firstLayerShapeArrangement == 2) {
			optionShapeArray [0].GetComponent<P26_CakeDecoShapeScript> ().SetUpShape (ShapeType.SQUARE, true, true);
			optionShapeArray [1].GetComponent<P26_CakeDecoShapeScript> ().SetUpShape (ShapeType.SQUARE, true, true);
			optionShapeArray [2].GetComponent<P26_CakeDecoShapeScript> ().SetUpShape (ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL, true, true);
			optionShapeArray [3].GetComponent<P26_CakeDecoShapeScript> ().SetUpShape (ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL, true, true);
			optionShapeArray [4].GetComponent<P26_CakeDecoShapeScript> ().SetUpShape (ShapeType.HALF_GRID_RECTANGLE_VERTICAL, true, true);
			// This arrangement uses indexes 5 to 7, so optionShapeArray must hold at least eight
			// entries.
			optionShapeArray [5].GetComponent<P26_CakeDecoShapeScript> ().SetUpShape (ShapeType.HALF_GRID_RECTANGLE_VERTICAL, true, true);
			optionShapeArray [6].GetComponent<P26_CakeDecoShapeScript> ().SetUpShape (ShapeType.RIGHT_TRIANGLE_PXNY, true, true);
			optionShapeArray [7].GetComponent<P26_CakeDecoShapeScript> ().SetUpShape (ShapeType.RIGHT_TRIANGLE_NXPY, true, true);
		
			totalShapeObject = 8;

			optionShapeList1.Add (ShapeType.SQUARE);
			optionShapeList1.Add (ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL);
			optionShapeList1.Add (ShapeType.HALF_GRID_RECTANGLE_VERTICAL);
			optionShapeList1.Add (ShapeType.RIGHT_TRIANGLE_NXPY);
			optionShapeList1.Add (ShapeType.RIGHT_TRIANGLE_PXNY);
			// The List copy constructor gives each cell its own list with the same five accepted
			// types, instead of five references to one list.
			optionShapeList2 = new List<ShapeType> (optionShapeList1);
			optionShapeList3 = new List<ShapeType> (optionShapeList1);
			optionShapeList4 = new List<ShapeType> (optionShapeList1);
			optionShapeList5 = new List<ShapeType> (optionShapeList1);
		}


		gridAnswerShapeList [0] = optionShapeList1;
		gridAnswerShapeList [1] = optionShapeList2;
		gridAnswerShapeList [2] = optionShapeList3;
		gridAnswerShapeList [3] = optionShapeList4;
		gridAnswerShapeList [4] = optionShapeList5;

		// The loop pairs list i with gridPos[i], so the order of each position set must match the
		// order in which the option lists were filled.
		for (int i = 0; i < gridAnswerShapeList.Length; i++) {
			gridObjectArray [gridPos [i]].GetComponent<P26_CakeGridScript> ().SetUpAnswerShapeTypeList (gridAnswerShapeList [i]);

			activeGridList.Add (gridObjectArray[ gridPos [i]]);
		}
		
	}
	/// <summary>
	/// Sets up the fountain layout on a two-by-two block, with a half circle over a trapezoid.
	/// </summary>
	void SetUpShadowID15Fountain(){
		
		int firstLayerShapeArrangement = UnityEngine.Random.Range (0, 2 ); //0 to 1
		// Range(0, 4) yields 0 to 3, one value for each of the four block placements below.
		int shadowGridID = UnityEngine.Random.Range (0, 4 );

		Debug.Log ("set up shadow question ID 15, fountain with gridArragementID: " + shadowGridID + ", ShapeArrangementID: " + firstLayerShapeArrangement);

		int[] gridPos = new int[4];
		List<ShapeType>[] gridAnswerShapeList = new List<ShapeType>[4];
		List<ShapeType> optionShapeList1 = new List<ShapeType> ();
		List<ShapeType> optionShapeList2 = new List<ShapeType> ();
		List<ShapeType> optionShapeList3 = new List<ShapeType> ();
		List<ShapeType> optionShapeList4 = new List<ShapeType> ();


		switch (shadowGridID) {
		case 0:
			// Each block is listed as top-left, top-right, bottom-left, bottom-right: the two rows
			// differ by 5 and the two columns by 1.
			gridPos = new int[]{6,7,11,12};
			break;
		case 1:
			gridPos = new int[]{7,8,12,13};
			break;
		case 2:
			gridPos = new int[]{11,12,16,17};
			break;
		case 3:
			gridPos = new int[]{12,13,17,18};
			break;
		}

		//settingupQuestionShape
		questionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape (ShapeType.HALF_CIRCLE_UP, gridObjectArray[gridPos[0]], 0);
		// The trapezoid is placed on gridPos[2], the bottom-left cell, so it sits under the half
		// circle placed on gridPos[0].
		questionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape (ShapeType.TRAPEZOID_UP, gridObjectArray[gridPos [2]], 0);


		activeQuestionShapeList.Add (questionShapeArray[0]);
		activeQuestionShapeList.Add (questionShapeArray[1]);

		// This is the same rule as for the cross, at a 2 by 2 size: 2 times 150 gives 300.
		SetUpIcingLayerSpriteSizeAndPosition(fountainSprite, gridObjectArray[gridPos[0]], 2, 2, 150, 300, 300);


		//setting up option shape and answer grid
		if (firstLayerShapeArrangement == 0) {
			// Two whole pieces are enabled. The top pair of cells accepts only the half circle and
			// the bottom pair only the trapezoid.
			optionShapeArray [0].GetComponent<P26_CakeDecoShapeScript> ().SetUpShape (ShapeType.HALF_CIRCLE_UP, true, true);
			optionShapeArray [1].GetComponent<P26_CakeDecoShapeScript> ().SetUpShape (ShapeType.TRAPEZOID_UP, true, true);


			totalShapeObject = 2;

			optionShapeList1.Add (ShapeType.HALF_CIRCLE_UP);
			optionShapeList2.Add (ShapeType.HALF_CIRCLE_UP);
			optionShapeList3.Add (ShapeType.TRAPEZOID_UP);
			optionShapeList4.Add (ShapeType.TRAPEZOID_UP);
		}
		if (firstLayerShapeArrangement == 1) {
			// The fountain is split into six pieces. Each top cell takes one quarter circle, left
			// or right by its suffix, and each bottom cell takes the vertical half rectangle or
			// the quad triangle that matches its side.
			optionShapeArray [0].GetComponent<P26_CakeDecoShapeScript> ().SetUpShape (ShapeType.QUAD_CIRCLE_NXPY, true, true);
			optionShapeArray [1].GetComponent<P26_CakeDecoShapeScript> ().SetUpShape (ShapeType.QUAD_CIRCLE_PXPY, true, true);
			optionShapeArray [2].GetComponent<P26_CakeDecoShapeScript> ().SetUpShape (ShapeType.HALF_GRID_RECTANGLE_VERTICAL, true, true);
			optionShapeArray [3].GetComponent<P26_CakeDecoShapeScript> ().SetUpShape (ShapeType.HALF_GRID_RECTANGLE_VERTICAL, true, true);
			optionShapeArray [4].GetComponent<P26_CakeDecoShapeScript> ().SetUpShape (ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXPY, true, true);
			optionShapeArray [5].GetComponent<P26_CakeDecoShapeScript> ().SetUpShape (ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXPY, true, true);

			totalShapeObject = 6;

			optionShapeList1.Add (ShapeType.QUAD_CIRCLE_NXPY);
			optionShapeList2.Add (ShapeType.QUAD_CIRCLE_PXPY);
			optionShapeList3.Add (ShapeType.HALF_GRID_RECTANGLE_VERTICAL);
			optionShapeList3.Add (ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXPY);
			optionShapeList4.Add (ShapeType.HALF_GRID_RECTANGLE_VERTICAL);
			optionShapeList4.Add (ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXPY);
		}

		gridAnswerShapeList [0] = optionShapeList1;
		gridAnswerShapeList [1] = optionShapeList2;
		gridAnswerShapeList [2] = optionShapeList3;
		gridAnswerShapeList [3] = optionShapeList4;

		// The loop uses the same index pairing as in the cross method, with four lists for the
		// four block cells.
		for (int i = 0; i < gridAnswerShapeList.Length; i++) {
			gridObjectArray [gridPos [i]].GetComponent<P26_CakeGridScript> ().SetUpAnswerShapeTypeList (gridAnswerShapeList [i]);

			activeGridList.Add (gridObjectArray[ gridPos [i]]);
		}
		
	}
}
