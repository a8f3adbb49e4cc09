/*
 * Builds the cake-decoration shadow puzzles and starts each question. SetUpQuestion and
 * SetUpInteractiveTutorialQuestion run the same order of calls: reset, choose a puzzle ID, let
 * SetUpShadowQuestion send that ID to a builder, show the option shapes, then enable the buttons.
 * A builder such as the mask or UFO one does several jobs. It picks a random grid placement and
 * option set, anchors question shapes on grid cells, sets up the option shapes and
 * totalShapeObject, and gives every cell it uses a list of answer shape types. It also appends
 * those cells and question shapes to activeGridList and activeQuestionShapeList.
 * PutAllOptionsOnScreen reads totalShapeObject, so it must run after the builder.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class P26_ScriptManager_CakeDeluxe : MonoBehaviour
{
	/// <summary>
	/// Builds the mask puzzle on fourteen grid cells. The grid placement and the option set are
	/// drawn separately, so any of four combinations can come up.
	/// </summary>
	void SetUpShadowID54Mask()
	{
		// With int arguments Random.Range leaves out the upper bound, so each ID is 0 or 1.
		int shapeArrangementID = UnityEngine.Random.Range(0, 2);
		int gridArragementID = UnityEngine.Random.Range(0, 2);
		Debug.Log("set up shadow question ID 54, mask with gridArragementID: " + gridArragementID + ", ShapeArrangementID: " + shapeArrangementID);

		// gridID[i] is paired by position with shapeTypeList_(i+1) in the final loop. Both switch
		// cases replace this starting array.
		int[] gridID = new int[14];
		List<ShapeType>[] shapeTypeList = new List<ShapeType>[14];
		List<ShapeType> shapeTypeList_1 = new List<ShapeType>();
		List<ShapeType> shapeTypeList_2 = new List<ShapeType>();
		List<ShapeType> shapeTypeList_3 = new List<ShapeType>();
		List<ShapeType> shapeTypeList_4 = new List<ShapeType>();
		List<ShapeType> shapeTypeList_5 = new List<ShapeType>();
		List<ShapeType> shapeTypeList_6 = new List<ShapeType>();
		List<ShapeType> shapeTypeList_7 = new List<ShapeType>();
		List<ShapeType> shapeTypeList_8 = new List<ShapeType>();
		List<ShapeType> shapeTypeList_9 = new List<ShapeType>();
		List<ShapeType> shapeTypeList_10 = new List<ShapeType>();
		List<ShapeType> shapeTypeList_11 = new List<ShapeType>();
		List<ShapeType> shapeTypeList_12 = new List<ShapeType>();
		List<ShapeType> shapeTypeList_13 = new List<ShapeType>();
		List<ShapeType> shapeTypeList_14 = new List<ShapeType>();
		// Placement 1 is placement 0 with every index raised by 5, for example 0→5 and 18→23, so
		// the whole figure moves as one block.
		switch (gridArragementID)
		{
			case 0:
				gridID = new int[] { 0, 1, 2, 3, 4, 6, 7, 8, 11, 12, 13, 16, 17, 18 };
				break;
			case 1:
				gridID = new int[] { 5, 6, 7, 8, 9, 11, 12, 13, 16, 17, 18, 21, 22, 23 };
				break;
		}
		// Question shapes sit on only nine of the fourteen cells: gridID 0, 2, 3, 5, 6, 7, 11, 12
		// and 13. Cells 1, 4, 8, 9 and 10 get answer lists below but no question shape.
		questionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.ISOCELES_TRIANGLE_UP, gridObjectArray[gridID[0]], 0);
		questionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.EQUAL_TRIANGLE_UP, gridObjectArray[gridID[2]], 0);
		questionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.ISOCELES_TRIANGLE_UP, gridObjectArray[gridID[3]], 0);
		questionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.RECTANGLE_VERTICAL, gridObjectArray[gridID[5]], 0);
		questionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.RECTANGLE_VERTICAL, gridObjectArray[gridID[6]], 0);
		questionShapeArray[5].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.RECTANGLE_VERTICAL, gridObjectArray[gridID[7]], 0);
		questionShapeArray[6].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.QUAD_CIRCLE_NXNY, gridObjectArray[gridID[11]], 0);
		questionShapeArray[7].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.SQUARE, gridObjectArray[gridID[12]], 0);
		questionShapeArray[8].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.QUAD_CIRCLE_PXNY, gridObjectArray[gridID[13]], 0);
		//save actvie shape into list
		activeQuestionShapeList.Add(questionShapeArray[0]);
		activeQuestionShapeList.Add(questionShapeArray[1]);
		activeQuestionShapeList.Add(questionShapeArray[2]);
		activeQuestionShapeList.Add(questionShapeArray[3]);
		activeQuestionShapeList.Add(questionShapeArray[4]);
		activeQuestionShapeList.Add(questionShapeArray[5]);
		activeQuestionShapeList.Add(questionShapeArray[6]);
		activeQuestionShapeList.Add(questionShapeArray[7]);
		activeQuestionShapeList.Add(questionShapeArray[8]);

		// Anchored on gridID[0], the first cell of the chosen placement. The last two numbers
		// equal the two counts times 150: 5×150=750 and 4×150=600.
		SetUpIcingLayerSpriteSizeAndPosition(maskSprite, gridObjectArray[gridID[0]], 5, 4, 150, 750, 600);

		switch (shapeArrangementID)
		{
			case 0:
				// Arrangement 0 offers nine options, one for each question shape. totalShapeObject
				// = 9 limits PutAllOptionsOnScreen to optionShapeArray[0..8], so this case never
				// sets up entry 9.
				optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.ISOCELES_TRIANGLE_UP, true, true);
				optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.ISOCELES_TRIANGLE_UP, true, true);
				optionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.EQUAL_TRIANGLE_UP, true, true);
				optionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RECTANGLE_VERTICAL, true, true);
				optionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RECTANGLE_VERTICAL, true, true);
				optionShapeArray[5].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RECTANGLE_VERTICAL, true, true);
				optionShapeArray[6].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_CIRCLE_NXNY, true, true);
				optionShapeArray[7].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_CIRCLE_PXNY, true, true);
				optionShapeArray[8].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.SQUARE, true, true);
				totalShapeObject = 9;
				/* Set up shape for each ICING!!!*/

				//list for gridID[0]
				shapeTypeList_1.Add(ShapeType.ISOCELES_TRIANGLE_UP);
				// Cells gridID[0], [1], [3] and [4] each list two types. Each pairs
				// ISOCELES_TRIANGLE_UP with a right triangle: NXPY on cells 0 and 3, PXPY on cells
				// 1 and 4.
				shapeTypeList_1.Add(ShapeType.RIGHT_TRIANGLE_NXPY);
				//list for gridID[1]
				shapeTypeList_2.Add(ShapeType.ISOCELES_TRIANGLE_UP);
				shapeTypeList_2.Add(ShapeType.RIGHT_TRIANGLE_PXPY);

				//list for gridID[2]
				shapeTypeList_3.Add(ShapeType.EQUAL_TRIANGLE_UP);

				//list for gridID[3]
				shapeTypeList_4.Add(ShapeType.ISOCELES_TRIANGLE_UP);
				shapeTypeList_4.Add(ShapeType.RIGHT_TRIANGLE_NXPY);
				//list for gridID[4]
				shapeTypeList_5.Add(ShapeType.ISOCELES_TRIANGLE_UP);
				shapeTypeList_5.Add(ShapeType.RIGHT_TRIANGLE_PXPY);
				//list for gridID[5] - gridID[10]
				shapeTypeList_6.Add(ShapeType.RECTANGLE_VERTICAL);
				shapeTypeList_7.Add(ShapeType.RECTANGLE_VERTICAL);
				shapeTypeList_8.Add(ShapeType.RECTANGLE_VERTICAL);
				shapeTypeList_9.Add(ShapeType.RECTANGLE_VERTICAL);
				shapeTypeList_10.Add(ShapeType.RECTANGLE_VERTICAL);
				shapeTypeList_11.Add(ShapeType.RECTANGLE_VERTICAL);
				//list for gridID[11]
				shapeTypeList_12.Add(ShapeType.QUAD_CIRCLE_NXNY);
				//list for gridID[12]
				shapeTypeList_13.Add(ShapeType.SQUARE);
				//list for gridID[13]
				shapeTypeList_14.Add(ShapeType.QUAD_CIRCLE_PXNY);
				break;

			case 1:
				// Arrangement 1 swaps two vertical rectangles for horizontal ones and the square
				// for two right triangles, giving ten options. The lists below change to match.
				optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.ISOCELES_TRIANGLE_UP, true, true);
				optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.ISOCELES_TRIANGLE_UP, true, true);
				optionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.EQUAL_TRIANGLE_UP, true, true);
				optionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RECTANGLE_VERTICAL, true, true);
				optionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RECTANGLE_HORIZONTAL, true, true);
				optionShapeArray[5].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RECTANGLE_HORIZONTAL, true, true);
				optionShapeArray[6].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_CIRCLE_NXNY, true, true);
				optionShapeArray[7].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_CIRCLE_PXNY, true, true);
				optionShapeArray[8].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_NXNY, true, true);
				optionShapeArray[9].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_PXPY, true, true);
				totalShapeObject = 10;
				/* Set up shape for each ICING!!!*/

				//list for gridID[0]
				shapeTypeList_1.Add(ShapeType.ISOCELES_TRIANGLE_UP);
				shapeTypeList_1.Add(ShapeType.RIGHT_TRIANGLE_NXPY);
				//list for gridID[1]
				shapeTypeList_2.Add(ShapeType.ISOCELES_TRIANGLE_UP);
				shapeTypeList_2.Add(ShapeType.RIGHT_TRIANGLE_PXPY);

				//list for gridID[2]
				shapeTypeList_3.Add(ShapeType.EQUAL_TRIANGLE_UP);

				//list for gridID[3]
				shapeTypeList_4.Add(ShapeType.ISOCELES_TRIANGLE_UP);
				shapeTypeList_4.Add(ShapeType.RIGHT_TRIANGLE_NXPY);
				//list for gridID[4]
				shapeTypeList_5.Add(ShapeType.ISOCELES_TRIANGLE_UP);
				shapeTypeList_5.Add(ShapeType.RIGHT_TRIANGLE_PXPY);
				//list for gridID[5] - gridID[10]
				shapeTypeList_6.Add(ShapeType.RECTANGLE_VERTICAL);
				// Among cells gridID[5]–[10], lists 7 and 10 accept only RECTANGLE_HORIZONTAL and
				// the other four accept either orientation. This matches the one vertical and two
				// horizontal rectangles offered.
				shapeTypeList_6.Add(ShapeType.RECTANGLE_HORIZONTAL);
				shapeTypeList_7.Add(ShapeType.RECTANGLE_HORIZONTAL);
				shapeTypeList_8.Add(ShapeType.RECTANGLE_VERTICAL);
				shapeTypeList_8.Add(ShapeType.RECTANGLE_HORIZONTAL);
				shapeTypeList_9.Add(ShapeType.RECTANGLE_VERTICAL);
				shapeTypeList_9.Add(ShapeType.RECTANGLE_HORIZONTAL);
				shapeTypeList_10.Add(ShapeType.RECTANGLE_HORIZONTAL);
				shapeTypeList_11.Add(ShapeType.RECTANGLE_VERTICAL);
				shapeTypeList_11.Add(ShapeType.RECTANGLE_HORIZONTAL);
				//list for gridID[11]
				shapeTypeList_12.Add(ShapeType.QUAD_CIRCLE_NXNY);
				//list for gridID[12]
				shapeTypeList_13.Add(ShapeType.RIGHT_TRIANGLE_NXNY);
				// SQUARE is not offered in this arrangement, so gridID[12] accepts the two right
				// triangles instead.
				shapeTypeList_13.Add(ShapeType.RIGHT_TRIANGLE_PXPY);
				//list for gridID[13]
				shapeTypeList_14.Add(ShapeType.QUAD_CIRCLE_PXNY);
				break;
		}
		// Packs the fourteen lists in order, so index i holds the list for gridID[i].
		shapeTypeList[0] = shapeTypeList_1;
		shapeTypeList[1] = shapeTypeList_2;
		shapeTypeList[2] = shapeTypeList_3;
		shapeTypeList[3] = shapeTypeList_4;
		shapeTypeList[4] = shapeTypeList_5;
		shapeTypeList[5] = shapeTypeList_6;
		shapeTypeList[6] = shapeTypeList_7;
		shapeTypeList[7] = shapeTypeList_8;
		shapeTypeList[8] = shapeTypeList_9;
		shapeTypeList[9] = shapeTypeList_10;
		shapeTypeList[10] = shapeTypeList_11;
		shapeTypeList[11] = shapeTypeList_12;
		shapeTypeList[12] = shapeTypeList_13;
		shapeTypeList[13] = shapeTypeList_14;
		// Each pass gives one cell its answer list and appends the cell to activeGridList. This
		// method only appends to activeGridList and activeQuestionShapeList and never clears them.
		for (int i = 0; i < shapeTypeList.Length; i++)
		{
			gridObjectArray[gridID[i]].GetComponent<P26_CakeGridScript>().SetUpAnswerShapeTypeList(shapeTypeList[i]);
			activeGridList.Add(gridObjectArray[gridID[i]]);
		}
	}

	/// <summary>
	/// Builds the UFO puzzle on eight grid cells, again with a random placement and a random option
	/// set drawn separately.
	/// </summary>
	void SetUpShadowID55UFO()
	{
		int shapeArrangementID = UnityEngine.Random.Range(0, 2);
		int gridArragementID = UnityEngine.Random.Range(0, 2);
		Debug.Log("set up shadow question ID 55, UFO with gridArragementID: " + gridArragementID + ", ShapeArrangementID: " + shapeArrangementID);

		int[] gridID = new int[8];
		List<ShapeType>[] shapeTypeList = new List<ShapeType>[8];
		List<ShapeType> shapeTypeList_1 = new List<ShapeType>();
		List<ShapeType> shapeTypeList_2 = new List<ShapeType>();
		List<ShapeType> shapeTypeList_3 = new List<ShapeType>();
		List<ShapeType> shapeTypeList_4 = new List<ShapeType>();
		List<ShapeType> shapeTypeList_5 = new List<ShapeType>();
		List<ShapeType> shapeTypeList_6 = new List<ShapeType>();
		List<ShapeType> shapeTypeList_7 = new List<ShapeType>();
		List<ShapeType> shapeTypeList_8 = new List<ShapeType>();
		// Placement 1 shifts every index of placement 0 by 1, for example 6→7 and 17→18.
		switch (gridArragementID)
		{
			case 0:
				gridID = new int[] { 6, 7, 10, 11, 12, 13, 16, 17 };
				break;
			case 1:
				gridID = new int[] { 7, 8, 11, 12, 13, 14, 17, 18 };
				break;
		}
		// Four question shapes sit on gridID 0, 2, 4 and 6. Cells 1, 3, 5 and 7 carry answer lists
		// with no question shape anchored on them.
		questionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.TRAPEZOID_UP, gridObjectArray[gridID[0]], 0);
		questionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.RECTANGLE_HORIZONTAL, gridObjectArray[gridID[2]], 0);
		questionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.RECTANGLE_HORIZONTAL, gridObjectArray[gridID[4]], 0);
		questionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.HALF_CIRCLE_DOWN, gridObjectArray[gridID[6]], 0);
		//save actvie shape into list
		activeQuestionShapeList.Add(questionShapeArray[0]);
		activeQuestionShapeList.Add(questionShapeArray[1]);
		activeQuestionShapeList.Add(questionShapeArray[2]);
		activeQuestionShapeList.Add(questionShapeArray[3]);

		// Same pattern as the mask call: 4×150=600 and 3×150=450.
		SetUpIcingLayerSpriteSizeAndPosition(ufoSprite, gridObjectArray[gridID[0]], 4, 3, 150, 600, 450);


		switch (shapeArrangementID)
		{
			case 0:
				// Arrangement 0 offers the question's rectangles only as eight half-grid pieces,
				// four horizontal and four vertical, plus the trapezoid and the half circle: ten
				// options in all.
				optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.TRAPEZOID_UP, true, true);
				optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_CIRCLE_DOWN, true, true);
				optionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL, true, true);
				optionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL, true, true);
				optionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL, true, true);
				optionShapeArray[5].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL, true, true);
				optionShapeArray[6].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, true, true);
				optionShapeArray[7].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, true, true);
				optionShapeArray[8].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, true, true);
				optionShapeArray[9].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, true, true);
				totalShapeObject = 10;
				/* Set up shape for each ICING!!!*/

				//list for gridID[0]
				shapeTypeList_1.Add(ShapeType.TRAPEZOID_UP);
				//list for gridID[1]
				shapeTypeList_2.Add(ShapeType.TRAPEZOID_UP);

				//list for gridID[2]
				shapeTypeList_3.Add(ShapeType.HALF_GRID_RECTANGLE_VERTICAL);
				shapeTypeList_3.Add(ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL);
				// new List<ShapeType>(shapeTypeList_3) copies the entries into a new list. Cells
				// gridID[2]–[5] get equal contents but separate list objects, and the empty lists
				// made earlier for 4–6 are dropped.
				shapeTypeList_4 = new List<ShapeType>(shapeTypeList_3);
				shapeTypeList_5 = new List<ShapeType>(shapeTypeList_3);
				shapeTypeList_6 = new List<ShapeType>(shapeTypeList_3);

				//list for gridID[6]
				shapeTypeList_7.Add(ShapeType.HALF_CIRCLE_DOWN);
				//list for gridID[7]
				shapeTypeList_8.Add(ShapeType.HALF_CIRCLE_DOWN);
				break;

			case 1:
				// Arrangement 1 offers no trapezoid. Instead gridID[0] accepts a half-grid
				// vertical rectangle or the NXPY quad-grid triangle, and gridID[1] the same
				// rectangle or the PXPY triangle. One full horizontal rectangle is offered next to
				// six half-grid pieces.
				optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXPY, true, true);
				optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXPY, true, true);
				optionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RECTANGLE_HORIZONTAL, true, true);
				optionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, true, true);
				optionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, true, true);
				optionShapeArray[5].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, true, true);
				optionShapeArray[6].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, true, true);
				optionShapeArray[7].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL, true, true);
				optionShapeArray[8].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL, true, true);
				optionShapeArray[9].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_CIRCLE_DOWN, true, true);
				totalShapeObject = 10;
				/* Set up shape for each ICING!!!*/

				//list for gridID[0]
				shapeTypeList_1.Add(ShapeType.HALF_GRID_RECTANGLE_VERTICAL);
				shapeTypeList_1.Add(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXPY);
				//list for gridID[1]
				shapeTypeList_2.Add(ShapeType.HALF_GRID_RECTANGLE_VERTICAL);
				shapeTypeList_2.Add(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXPY);

				//list for gridID[2]
				shapeTypeList_3.Add(ShapeType.RECTANGLE_HORIZONTAL);
				// gridID[2]–[5] accept the full horizontal rectangle or either half-grid
				// rectangle. Copies of this three-entry list go to cells 3–5 on the following
				// lines.
				shapeTypeList_3.Add(ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL);
				shapeTypeList_3.Add(ShapeType.HALF_GRID_RECTANGLE_VERTICAL);
				shapeTypeList_4 = new List<ShapeType>(shapeTypeList_3);
				shapeTypeList_5 = new List<ShapeType>(shapeTypeList_3);
				shapeTypeList_6 = new List<ShapeType>(shapeTypeList_3);

				//list for gridID[6]
				shapeTypeList_7.Add(ShapeType.HALF_CIRCLE_DOWN);
				//list for gridID[7]
				shapeTypeList_8.Add(ShapeType.HALF_CIRCLE_DOWN);
				break;
		}
		// Same pairing as in the mask puzzle: index i holds the list for gridID[i], for eight
		// cells.
		shapeTypeList[0] = shapeTypeList_1;
		shapeTypeList[1] = shapeTypeList_2;
		shapeTypeList[2] = shapeTypeList_3;
		shapeTypeList[3] = shapeTypeList_4;
		shapeTypeList[4] = shapeTypeList_5;
		shapeTypeList[5] = shapeTypeList_6;
		shapeTypeList[6] = shapeTypeList_7;
		shapeTypeList[7] = shapeTypeList_8;
		// Hands each of the eight cells its list and appends the cell to activeGridList, again
		// without clearing it.
		for (int i = 0; i < shapeTypeList.Length; i++)
		{
			gridObjectArray[gridID[i]].GetComponent<P26_CakeGridScript>().SetUpAnswerShapeTypeList(shapeTypeList[i]);
			activeGridList.Add(gridObjectArray[gridID[i]]);
		}
	}


	//==================================List all functions =============================

	//this for interactive tutorial
	void SetUpInteractiveTutorialQuestion()
	{
		// Runs the same sequence as SetUpQuestion but skips the question-count check, so it builds
		// whatever currentQuestionIndex holds.
		Debug.Log("set up tutorial question");
		//reset
		ResetObjectsBeforeQuestion();
		// Order matters: PutAllOptionsOnScreen has to follow the build because it loops up to the
		// totalShapeObject value the builder just set.
		SetUpDummyQuestion();
		PutAllOptionsOnScreen();
		OnOffButtons(true);
		Debug.Log("tutorial start!!!");
	}

	void SetUpQuestion()
	{
		// Once currentQuestionIndex passes 5 (for example 6), no question is built;
		// StartCalculateResult runs as a coroutine and the method returns. Indices up to 5 build a
		// question.
		if (currentQuestionIndex > 5)
		{
			Debug.Log("5th questions already!!");
			StartCoroutine(StartCalculateResult());
			return;
		}

		Debug.Log("set up question " + currentQuestionIndex);
		//reset
		ResetObjectsBeforeQuestion();
		// The question is built through SetUpDummyQuestion. Buttons are switched on only after the
		// options are on screen.
		SetUpDummyQuestion();
		PutAllOptionsOnScreen();
		OnOffButtons(true);
		Debug.Log("game start!!!");
	}

	void SetUpDummyQuestion()
	{
		// typeID is 0 to 4, upper bound excluded.
		int typeID = UnityEngine.Random.Range(0, 5);
		// Joins the digits as text: index 3 with type 2 gives "32" → 32, and index 10 with type 4
		// gives 104.
		shadowID = int.Parse(currentQuestionIndex.ToString() + typeID.ToString());
		// The builder is picked by the fixed value 14, which SetUpShadowQuestion sends to
		// SetUpShadowID15Fountain. The shadowID set above does not change which layout is built.
		SetUpShadowQuestion(14);                    //dummy
	}

	void SetUpRealQuestion()
	{
		// The question text must parse as an integer, or int.Parse throws FormatException.
		int questionID = int.Parse(sQuestions.data.questions[currentQuestionIndex].question);
		// Puts the difficulty digits in front of the question number. For example difficulty 5 and
		// question "4" give 54, which builds the UFO. Difficulty 3 with question "12" gives 312,
		// which reaches the default branch.
		shadowID = int.Parse(sQuestions.data.questions[currentQuestionIndex].difficulty.ToString() + questionID.ToString());
		SetUpShadowQuestion(shadowID);
	}

	void SetUpShadowQuestion(int in_shadowID)
	{
		// The tens digit picks a group from 1 to 5. Units 0–4 and 5–9 reach the same builder,
		// number (units mod 5)+1 in its group. For example 53 and 58 both build ID54Mask, and 54
		// builds ID55UFO.
		switch (in_shadowID)
		{
			case 10:
			case 15:
				SetUpShadowID11CircleBall();
				break;
			case 11:
			case 16:
				SetUpShadowID12Fishes();
				break;
			case 12:
			case 17:
				SetUpShadowID13HexagonGem();
				break;
			case 13:
			case 18:
				SetUpShadowID14Cross();
				break;
			case 14:
			case 19:
				SetUpShadowID15Fountain();
				break;
			case 20:
			case 25:
				SetUpShadowID21MagicCube();
				break;
			case 21:
			case 26:
				SetUpShadowID22WaterGun();
				break;
			case 22:
			case 27:
				SetUpShadowID23UpArrow();
				break;
			case 23:
			case 28:
				SetUpShadowID24BabyCar();
				break;
			case 24:
			case 29:
				SetUpShadowID25Boat();
				break;
			case 30:
			case 35:
				SetUpShadowID31IceCream();
				break;
			case 31:
			case 36:
				SetUpShadowID32Machine1();
				break;
			case 32:
			case 37:
				SetUpShadowID33House();
				break;
			case 33:
			case 38:
				SetUpShadowID34Rocket();
				break;
			case 34:
			case 39:
				SetUpShadowID35Ship();
				break;
			case 40:
			case 45:
				SetUpShadowID41FlowerPot();
				break;
			case 41:
			case 46:
				SetUpShadowID42Car();
				break;
			case 42:
			case 47:
				SetUpShadowID43RoadLamp();
				break;
			case 43:
			case 48:
				SetUpShadowID44Castle();
				break;
			case 44:
			case 49:
				SetUpShadowID45Saterlite();
				break;
			case 50:
			case 55:
				SetUpShadowID51Lion();
				break;
			case 51:
			case 56:
				SetUpShadowID52Duck();
				break;
			case 52:
			case 57:
				SetUpShadowID53Fox();
				break;
			case 53:
			case 58:
				SetUpShadowID54Mask();
				break;
			case 54:
			case 59:
				SetUpShadowID55UFO();
				break;

			// Any ID outside these fifty cases only logs. No builder runs, so totalShapeObject and
			// the active lists stay as they were.
			default:
				Debug.Log("error in set up shadow question because of wrong ID");
				break;
		}
	}

	void PutAllOptionsOnScreen()
	{
		// Shows only the first totalShapeObject options. A count above the length of
		// optionShapeArray would throw IndexOutOfRangeException.
		for (int i = 0; i < totalShapeObject; i++)
		{
			optionShapeArray[i].GetComponent<P26_CakeDecoShapeScript>().PutOptionShapeOnScreen();
		}
	}
}
