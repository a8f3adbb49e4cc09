/*
 * Builds three of the cake-decorating shadow puzzles, and each method follows the same steps. It
 * draws random arrangement numbers and picks a table of grid cell indices, then places question
 * shapes on cells from that table. Next it sizes and anchors the icing-layer sprite at the table's
 * first cell, configures the option shapes for the drawn arrangement, and gives each table cell
 * its list of shape types. All three methods work on the class's shared questionShapeArray,
 * optionShapeArray and gridObjectArray, and they append to activeQuestionShapeList and
 * activeGridList without clearing them. Each also sets totalShapeObject to the number of option
 * shapes it configured, so that count and the options set up must change together.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class P26_ScriptManager_CakeDeluxe : MonoBehaviour {

	/// <summary>
	/// Sets up the water-gun puzzle on a fixed seven-cell table; only the shape arrangement is
	/// chosen at random.
	/// </summary>
	private void SetUpShadowID22WaterGun()
	{
		// The grid arrangement is fixed at 0 here and is only logged; the cell table below does
		// not depend on it.
		int gridArragement = 0;
		// Random.Range with int arguments excludes the upper bound, so this draws 0, 1 or 2, one
		// value for each of the three if blocks below.
		int shapeArrangement = Random.Range(0,3);

		Debug.Log("set up shadow question ID 22, water gun with gridArragementID: " + gridArragement + ", ShapeArrangementID: " + shapeArrangement);
		
		// Entry i of this table is the gridObjectArray index for answer list i. All seven cells
		// receive an answer list in the final loop, while question shapes go on only entries 0, 2,
		// 3, 4 and 5 (cells 6, 8, 9, 11 and 12).
		int[] availableAnswerIndexArray = new int[7]{6,7,8,9,11,12,16};
		// Seven slots, one per table entry; the final loop runs over this array's length, so it
		// must not exceed the table's length.
		List<P26_ScriptManager_CakeDeluxe.ShapeType>[] answerShapeTypeArray = new List<P26_ScriptManager_CakeDeluxe.ShapeType>[7];

		List<P26_ScriptManager_CakeDeluxe.ShapeType> answer0ShapeTypeList = new List<P26_ScriptManager_CakeDeluxe.ShapeType>();
		List<P26_ScriptManager_CakeDeluxe.ShapeType> answer1ShapeTypeList = new List<P26_ScriptManager_CakeDeluxe.ShapeType>();
		List<P26_ScriptManager_CakeDeluxe.ShapeType> answer2ShapeTypeList = new List<P26_ScriptManager_CakeDeluxe.ShapeType>();
		List<P26_ScriptManager_CakeDeluxe.ShapeType> answer3ShapeTypeList = new List<P26_ScriptManager_CakeDeluxe.ShapeType>();
		List<P26_ScriptManager_CakeDeluxe.ShapeType> answer4ShapeTypeList = new List<P26_ScriptManager_CakeDeluxe.ShapeType>();
		List<P26_ScriptManager_CakeDeluxe.ShapeType> answer5ShapeTypeList = new List<P26_ScriptManager_CakeDeluxe.ShapeType>();
		List<P26_ScriptManager_CakeDeluxe.ShapeType> answer6ShapeTypeList = new List<P26_ScriptManager_CakeDeluxe.ShapeType>();


		// The question layout is the same for every arrangement; only the option shapes and the
		// per-cell type lists below vary with shapeArrangement.
		questionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(P26_ScriptManager_CakeDeluxe.ShapeType.RECTANGLE_HORIZONTAL,gridObjectArray[availableAnswerIndexArray[0]],0);
		questionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(P26_ScriptManager_CakeDeluxe.ShapeType.SQUARE,gridObjectArray[availableAnswerIndexArray[2]],0);
		questionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_CIRCLE_PXPY,gridObjectArray[availableAnswerIndexArray[3]],0);
		questionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(P26_ScriptManager_CakeDeluxe.ShapeType.RECTANGLE_VERTICAL,gridObjectArray[availableAnswerIndexArray[4]],0);
		questionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXNY,gridObjectArray[availableAnswerIndexArray[5]],3);

		// Adds exactly the five question slots configured above, in array order.
		this.activeQuestionShapeList.Add(questionShapeArray[0]);
		this.activeQuestionShapeList.Add(questionShapeArray[1]);
		this.activeQuestionShapeList.Add(questionShapeArray[2]);
		this.activeQuestionShapeList.Add(questionShapeArray[3]);
		this.activeQuestionShapeList.Add(questionShapeArray[4]);

		// Anchored at cell 6, the table's first entry; the last two arguments equal the 4 and 3
		// arguments times the 150 argument (4 x 150 = 600, 3 x 150 = 450).
		SetUpIcingLayerSpriteSizeAndPosition(waterGunSprite, gridObjectArray[availableAnswerIndexArray[0]],4,3,150,600,450);

		// Arrangement 0 offers exactly the five question shapes, one option each, which is why
		// totalShapeObject is 5.
		if(shapeArrangement == 0)
		{
			optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.RECTANGLE_HORIZONTAL,true,true);
			optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.SQUARE,true,true);
			optionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_CIRCLE_PXPY,true,true);
			optionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.RECTANGLE_VERTICAL,true,true);
			optionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXNY,true,true);

			this.totalShapeObject = 5;

			// Each list is handed to the matching table cell in the final loop; here cell 6 gets
			// three types and cell 7 gets one.
			answer0ShapeTypeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.SQUARE);
			answer0ShapeTypeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RECTANGLE_HORIZONTAL);
			answer0ShapeTypeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RECTANGLE_VERTICAL);
			
			answer1ShapeTypeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RECTANGLE_HORIZONTAL);
			
			answer2ShapeTypeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RECTANGLE_HORIZONTAL);
			answer2ShapeTypeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.SQUARE);
			
			answer3ShapeTypeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_CIRCLE_PXPY);
			
			answer4ShapeTypeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RECTANGLE_VERTICAL);
			
			answer5ShapeTypeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXNY);
			
			answer6ShapeTypeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.SQUARE);
			answer6ShapeTypeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RECTANGLE_VERTICAL);
			
		}
		// Arrangement 1 replaces the rectangles with three squares and four
		// HALF_GRID_RECTANGLE_VERTICAL pieces, filling optionShapeArray slots 0 to 8 for nine
		// options.
		if(shapeArrangement == 1)
		{
			optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.SQUARE,true,true);
			optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.SQUARE,true,true);
			optionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.SQUARE,true,true);
			optionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.HALF_GRID_RECTANGLE_VERTICAL,true,true);
			optionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.HALF_GRID_RECTANGLE_VERTICAL,true,true);
			optionShapeArray[5].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.HALF_GRID_RECTANGLE_VERTICAL,true,true);
			optionShapeArray[6].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.HALF_GRID_RECTANGLE_VERTICAL,true,true);
			optionShapeArray[7].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_CIRCLE_PXPY,true,true);
			optionShapeArray[8].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXNY,true,true);

			this.totalShapeObject = 9;

			answer0ShapeTypeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.SQUARE);
			answer0ShapeTypeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.HALF_GRID_RECTANGLE_VERTICAL);
			
			// The List copy constructor gives cells 7 and 8 their own lists with the same two
			// types. The copies are taken after answer0 is filled, so moving these lines above the
			// Adds would leave them empty.
			answer1ShapeTypeList = new List<P26_ScriptManager_CakeDeluxe.ShapeType>(answer0ShapeTypeList);
			answer2ShapeTypeList = new List<P26_ScriptManager_CakeDeluxe.ShapeType>(answer0ShapeTypeList);

			// Cells 9 and 11 keep single-type lists that match the quarter-circle and
			// vertical-triangle question shapes, as in arrangement 0.
			answer3ShapeTypeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_CIRCLE_PXPY);

			answer4ShapeTypeList =  new List<P26_ScriptManager_CakeDeluxe.ShapeType>(answer0ShapeTypeList);
			
			answer5ShapeTypeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXNY);

			answer6ShapeTypeList =  new List<P26_ScriptManager_CakeDeluxe.ShapeType>(answer0ShapeTypeList);
			
		}
		// Arrangement 2 swaps the half rectangles for the four RIGHT_TRIANGLE orientations; the
		// three squares, the quarter circle and the quad triangle remain, so there are nine
		// options again.
		if(shapeArrangement == 2)
		{
			optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.SQUARE,true,true);
			optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.SQUARE,true,true);
			optionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.SQUARE,true,true);
			optionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXNY,true,true);
			optionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXPY,true,true);
			optionShapeArray[5].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXNY,true,true);
			optionShapeArray[6].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXPY,true,true);
			optionShapeArray[7].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_CIRCLE_PXPY,true,true);
			optionShapeArray[8].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXNY,true,true);
			
			this.totalShapeObject = 9;
			// Cell 6 accepts a square or any of the four right-triangle orientations; copies of
			// this five-entry list then go to cells 7, 8, 12 and 16.
			answer0ShapeTypeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.SQUARE);
			answer0ShapeTypeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXNY);
			answer0ShapeTypeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXPY);
			answer0ShapeTypeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXNY);
			answer0ShapeTypeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXPY);
			
			answer1ShapeTypeList = new List<P26_ScriptManager_CakeDeluxe.ShapeType>(answer0ShapeTypeList);
			answer2ShapeTypeList = new List<P26_ScriptManager_CakeDeluxe.ShapeType>(answer0ShapeTypeList);

			answer3ShapeTypeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_CIRCLE_PXPY);

			answer4ShapeTypeList = new List<P26_ScriptManager_CakeDeluxe.ShapeType>(answer0ShapeTypeList);
			
			answer5ShapeTypeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXNY);
			
			answer6ShapeTypeList = new List<P26_ScriptManager_CakeDeluxe.ShapeType>(answer0ShapeTypeList);			
		}


		// Slot i pairs with availableAnswerIndexArray[i], so reordering either side moves the type
		// lists to different cells.
		answerShapeTypeArray[0] = answer0ShapeTypeList;
		answerShapeTypeArray[1] = answer1ShapeTypeList;
		answerShapeTypeArray[2] = answer2ShapeTypeList;
		answerShapeTypeArray[3] = answer3ShapeTypeList;
		answerShapeTypeArray[4] = answer4ShapeTypeList;
		answerShapeTypeArray[5] = answer5ShapeTypeList;
		answerShapeTypeArray[6] = answer6ShapeTypeList;


		// For each slot, hands the list to the cell's P26_CakeGridScript and records the cell
		// object in activeGridList; for example, i = 6 sends answer6's list to cell 16.
		for(int i = 0; i < answerShapeTypeArray.Length; i++)
		{
			gridObjectArray[availableAnswerIndexArray[i]].GetComponent<P26_CakeGridScript>().SetUpAnswerShapeTypeList(answerShapeTypeArray[i]);
			this.activeGridList.Add(gridObjectArray[availableAnswerIndexArray[i]]);
		}
	}

	/// <summary>
	/// Sets up the up-arrow puzzle on one of two six-cell tables, with two possible option sets.
	/// </summary>
	private void SetUpShadowID23UpArrow()
	{
		// Both draws give 0 or 1, since the int upper bound is exclusive.
		int shapeArrangement = Random.Range(0,2);
		int gridArragement = Random.Range(0,2);
		Debug.Log("set up shadow question ID 23, up arrow with gridArragementID: " + gridArragement + ", ShapeArrangementID: " + shapeArrangement);
		// This four-element array is a placeholder: gridArragement is only ever 0 or 1, so the
		// switch replaces it with a six-element table before any indexing.
		int[] availableAnswerIndexArray = new int[4];
		// Six answer slots; the final loop uses each slot number to index the six-element table.
		List<P26_ScriptManager_CakeDeluxe.ShapeType>[] answerShapeTypeArray = new List<P26_ScriptManager_CakeDeluxe.ShapeType>[6];
		
		List<P26_ScriptManager_CakeDeluxe.ShapeType> answer0ShapeTypeList = new List<P26_ScriptManager_CakeDeluxe.ShapeType>();
		List<P26_ScriptManager_CakeDeluxe.ShapeType> answer1ShapeTypeList = new List<P26_ScriptManager_CakeDeluxe.ShapeType>();
		List<P26_ScriptManager_CakeDeluxe.ShapeType> answer2ShapeTypeList = new List<P26_ScriptManager_CakeDeluxe.ShapeType>();
		List<P26_ScriptManager_CakeDeluxe.ShapeType> answer3ShapeTypeList = new List<P26_ScriptManager_CakeDeluxe.ShapeType>();
		List<P26_ScriptManager_CakeDeluxe.ShapeType> answer4ShapeTypeList = new List<P26_ScriptManager_CakeDeluxe.ShapeType>();
		List<P26_ScriptManager_CakeDeluxe.ShapeType> answer5ShapeTypeList = new List<P26_ScriptManager_CakeDeluxe.ShapeType>();

		switch(gridArragement)
		{
			case 0:
			// Table 1 is table 0 with every index plus 1 (6 becomes 7, 17 becomes 18).
			availableAnswerIndexArray = new int[6]{6,7,11,12,16,17};
			break;
			case 1:
			availableAnswerIndexArray = new int[6]{7,8,12,13,17,18};
			break;
		}
		
		// Entries 0 and 1 get the two right-triangle orientations, and entries 2 to 5 get vertical
		// half rectangles whose trailing argument alternates 4, 3, 4, 3.
		questionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXPY,gridObjectArray[availableAnswerIndexArray[0]],0);
		questionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXPY,gridObjectArray[availableAnswerIndexArray[1]],0);
		questionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(P26_ScriptManager_CakeDeluxe.ShapeType.HALF_GRID_RECTANGLE_VERTICAL,gridObjectArray[availableAnswerIndexArray[2]],4);
		questionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(P26_ScriptManager_CakeDeluxe.ShapeType.HALF_GRID_RECTANGLE_VERTICAL,gridObjectArray[availableAnswerIndexArray[3]],3);
		questionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(P26_ScriptManager_CakeDeluxe.ShapeType.HALF_GRID_RECTANGLE_VERTICAL,gridObjectArray[availableAnswerIndexArray[4]],4);
		questionShapeArray[5].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(P26_ScriptManager_CakeDeluxe.ShapeType.HALF_GRID_RECTANGLE_VERTICAL,gridObjectArray[availableAnswerIndexArray[5]],3);
		
		this.activeQuestionShapeList.Add(questionShapeArray[0]);
		this.activeQuestionShapeList.Add(questionShapeArray[1]);
		this.activeQuestionShapeList.Add(questionShapeArray[2]);
		this.activeQuestionShapeList.Add(questionShapeArray[3]);
		this.activeQuestionShapeList.Add(questionShapeArray[4]);
		this.activeQuestionShapeList.Add(questionShapeArray[5]);
		
		// The 2 by 3 arguments at 150 give 300 by 450; the anchor is the table's first cell, so
		// the sprite moves with the chosen grid arrangement.
		SetUpIcingLayerSpriteSizeAndPosition(upArrowSprite, gridObjectArray[availableAnswerIndexArray[0]],2,3,150,300,450);
		
		// Arrangement 0 offers exactly the six question shapes, and each cell's list holds only
		// the type placed on it as a question.
		if(shapeArrangement == 0)
		{
			optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXPY,true,true);
			optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXPY,true,true);
			optionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.HALF_GRID_RECTANGLE_VERTICAL,true,true);
			optionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.HALF_GRID_RECTANGLE_VERTICAL,true,true);
			optionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.HALF_GRID_RECTANGLE_VERTICAL,true,true);
			optionShapeArray[5].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.HALF_GRID_RECTANGLE_VERTICAL,true,true);
			
			this.totalShapeObject = 6;
			answer0ShapeTypeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXPY);

			answer1ShapeTypeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXPY);

			answer2ShapeTypeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.HALF_GRID_RECTANGLE_VERTICAL);

			answer3ShapeTypeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.HALF_GRID_RECTANGLE_VERTICAL);

			answer4ShapeTypeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.HALF_GRID_RECTANGLE_VERTICAL);

			answer5ShapeTypeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.HALF_GRID_RECTANGLE_VERTICAL);
		}
		
		
		// Arrangement 1 offers an ISOCELES_TRIANGLE_UP piece instead of the two right triangles,
		// and replaces two of the four half rectangles with the four QUAD_GRID_TRIANGLE_VERTICAL
		// orientations, for seven options in total.
		if(shapeArrangement == 1)
		{
			optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_UP,true,true);
			optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.HALF_GRID_RECTANGLE_VERTICAL,true,true);
			optionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.HALF_GRID_RECTANGLE_VERTICAL,true,true);
			optionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY,true,true);
			optionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXPY,true,true);
			optionShapeArray[5].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXNY,true,true);
			optionShapeArray[6].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXPY,true,true);
			
			this.totalShapeObject = 7;
			
			answer0ShapeTypeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_UP);
			answer0ShapeTypeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXPY);

			answer1ShapeTypeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_UP);
			answer0ShapeTypeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXPY);

			// Table entry 2 accepts a half rectangle or any of the four vertical quad triangles;
			// entries 3 to 5 then receive independent copies of this five-type list.
			answer2ShapeTypeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.HALF_GRID_RECTANGLE_VERTICAL);
			answer2ShapeTypeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY);
			answer2ShapeTypeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXPY);
			answer2ShapeTypeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXNY);
			answer2ShapeTypeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXPY);

			answer3ShapeTypeList = new List<P26_ScriptManager_CakeDeluxe.ShapeType>(answer2ShapeTypeList);

			answer4ShapeTypeList = new List<P26_ScriptManager_CakeDeluxe.ShapeType>(answer2ShapeTypeList);

			answer5ShapeTypeList = new List<P26_ScriptManager_CakeDeluxe.ShapeType>(answer2ShapeTypeList);
		}
		
		
		// Slot order pairs with the six table entries used in the loop below.
		answerShapeTypeArray[0] = answer0ShapeTypeList;
		answerShapeTypeArray[1] = answer1ShapeTypeList;
		answerShapeTypeArray[2] = answer2ShapeTypeList;
		answerShapeTypeArray[3] = answer3ShapeTypeList;
		answerShapeTypeArray[4] = answer4ShapeTypeList;
		answerShapeTypeArray[5] = answer5ShapeTypeList;
		
	
		// Runs six times; with table 0, i = 5 writes to cell 17, and with table 1 it writes to
		// cell 18.
		for(int i = 0; i < answerShapeTypeArray.Length; i++)
		{
			gridObjectArray[availableAnswerIndexArray[i]].GetComponent<P26_CakeGridScript>().SetUpAnswerShapeTypeList(answerShapeTypeArray[i]);
			this.activeGridList.Add(gridObjectArray[availableAnswerIndexArray[i]]);
		}
	}

	/// <summary>
	/// Sets up the baby-car puzzle on one of four four-cell tables, with three question shapes and
	/// two option sets.
	/// </summary>
	private void SetUpShadowID24BabyCar()
	{
		int shapeArrangement = Random.Range(0,2);
		// Draws 0 to 3, one value per switch case below.
		int gridArragement = Random.Range(0,4);

		Debug.Log("set up shadow question ID 15, fountain with gridArragementID: " + gridArragement + ", ShapeArrangementID: " + shapeArrangement);
		
		// Placeholder that every switch case replaces, since gridArragement only takes the four
		// handled values.
		int[] availableAnswerIndexArray = new int[4];
		List<P26_ScriptManager_CakeDeluxe.ShapeType>[] answerShapeTypeArray = new List<P26_ScriptManager_CakeDeluxe.ShapeType>[4];

		List<P26_ScriptManager_CakeDeluxe.ShapeType> answer0ShapeTypeList = new List<P26_ScriptManager_CakeDeluxe.ShapeType>();
		List<P26_ScriptManager_CakeDeluxe.ShapeType> answer1ShapeTypeList = new List<P26_ScriptManager_CakeDeluxe.ShapeType>();
		List<P26_ScriptManager_CakeDeluxe.ShapeType> answer2ShapeTypeList = new List<P26_ScriptManager_CakeDeluxe.ShapeType>();
		List<P26_ScriptManager_CakeDeluxe.ShapeType> answer3ShapeTypeList = new List<P26_ScriptManager_CakeDeluxe.ShapeType>();
		
		switch(gridArragement)
		{
			case 0:
			// Cases 1, 2 and 3 shift this table by 1, 5 and 6 respectively (for example 6 + 5 = 11
			// in case 2, 12 + 6 = 18 in case 3).
			availableAnswerIndexArray = new int[4]{6,7,11,12};
			break;
			case 1:
			availableAnswerIndexArray = new int[4]{7,8,12,13};
			break;
			case 2:
			availableAnswerIndexArray = new int[4]{11,12,16,17};
			break;
			case 3:
			availableAnswerIndexArray = new int[4]{12,13,17,18};
			break;
		}
		
		// Only table entries 0 to 2 receive question shapes; entry 3 still gets a type list in the
		// final loop.
		questionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXPY,gridObjectArray[availableAnswerIndexArray[0]],0);
		questionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_CIRCLE_PXPY,gridObjectArray[availableAnswerIndexArray[1]],0);
		questionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(P26_ScriptManager_CakeDeluxe.ShapeType.HALF_CIRCLE_DOWN,gridObjectArray[availableAnswerIndexArray[2]],0);
		
		
		this.activeQuestionShapeList.Add(questionShapeArray[0]);
		this.activeQuestionShapeList.Add(questionShapeArray[1]);
		this.activeQuestionShapeList.Add(questionShapeArray[2]);
		
		// The 2 by 2 arguments at 150 give 300 by 300, anchored at the first table cell.
		SetUpIcingLayerSpriteSizeAndPosition(babyCarSprite, gridObjectArray[availableAnswerIndexArray[0]],2,2,150,300,300);
		
		// Arrangement 0 offers only the three question shapes; entries 2 and 3 both list
		// HALF_CIRCLE_DOWN, though only one option of that type is set up.
		if(shapeArrangement == 0)
		{
			optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXPY,true,true);
			optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_CIRCLE_PXPY,true,true);
			optionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.HALF_CIRCLE_DOWN,true,true);
			
			this.totalShapeObject = 3;
			answer0ShapeTypeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXPY);

			answer1ShapeTypeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_CIRCLE_PXPY);

			answer2ShapeTypeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.HALF_CIRCLE_DOWN);

			answer3ShapeTypeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.HALF_CIRCLE_DOWN);

		}
		
		// Arrangement 1 offers four options, each listed on exactly one table entry, with two more
		// quarter-circle orientations on entries 2 and 3.
		if(shapeArrangement == 1)
		{
			optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXPY,true,true);
			optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_CIRCLE_PXPY,true,true);
			optionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_CIRCLE_NXNY,true,true);
			optionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_CIRCLE_PXNY,true,true);
			
			this.totalShapeObject = 4;
			answer0ShapeTypeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXPY);

			answer1ShapeTypeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_CIRCLE_PXPY);

			answer2ShapeTypeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_CIRCLE_NXNY);

			answer3ShapeTypeList.Add(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_CIRCLE_PXNY);
		}
		
		
		// Four slots match the four-entry table that the loop indexes.
		answerShapeTypeArray[0] = answer0ShapeTypeList;
		answerShapeTypeArray[1] = answer1ShapeTypeList;
		answerShapeTypeArray[2] = answer2ShapeTypeList;
		answerShapeTypeArray[3] = answer3ShapeTypeList;
		
	
		// Example with table 3: i = 0 to 3 write to cells 12, 13, 17 and 18 in that order.
		for(int i = 0; i < answerShapeTypeArray.Length; i++)
		{
			gridObjectArray[availableAnswerIndexArray[i]].GetComponent<P26_CakeGridScript>().SetUpAnswerShapeTypeList(answerShapeTypeArray[i]);
			this.activeGridList.Add(gridObjectArray[availableAnswerIndexArray[i]]);
		}
	}
}
