/*
 * Builds one layout of a shape-fitting question on a grid of cells. It picks a 2 by 2 block of
 * cells at random and marks the block's two rows with horizontal rectangle outlines. It also
 * places the cube sprite on the block, configures the option shapes the player gets, and gives
 * each of the four cells the list of shape types it accepts. All of this happens in one method
 * that writes into fields shared with the rest of the partial class: questionShapeArray,
 * optionShapeArray, gridObjectArray, activeQuestionShapeList, activeGridList and totalShapeObject.
 * The block is random, but the option set comes from a constant, so each call builds exactly one
 * of the nine option-and-answer configurations.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class P26_ScriptManager_CakeDeluxe : MonoBehaviour
{
	/// <summary>
	/// Expects questionShapeArray, optionShapeArray and gridObjectArray to be filled already. It
	/// reads P26_CakeDecoShapeScript from the outline and option objects and P26_CakeGridScript
	/// from the chosen cells. The two active lists are only appended to, never cleared here, so
	/// entries from an earlier setup stay unless something removes them before this call.
	/// </summary>
	private void SetUpShadowID21MagicCube()
	{
		// Unity's integer overload of Random.Range excludes its upper bound, so this yields 0, 1
		// or 2, each naming one of the blocks in the switch below.
		int gridArrangementID = UnityEngine.Random.Range(0, 3);
		// The constant 7 selects the trapezoid and vertical quad-grid triangle set. The if blocks
		// below test the values 0 to 8 one by one and can't overlap, so exactly one of them runs
		// for any value in that range.
		int shapeArrangementID = 7;
		// Logs both IDs so the chosen block and option set can be read from the console when a
		// layout needs checking.
		Debug.Log("set up shadow question ID 21, magic cube with gridArragementID: " + gridArrangementID + ", ShapeArrangementID: " + shapeArrangementID);
		// Placeholder only: every switch case replaces the whole array. If no case matched, all
		// four slots would point at cell 0, and the outlines, sprite and answers would pile onto
		// that single cell.
		int[] gridObjectIndex = new int[]
		{
			0,
			0,
			0,
			0
		};
		// Within each case the two pairs differ by 1 inside a row and by 5 between rows, so
		// gridObjectArray is read with a row stride of 5. For example, case 0 gives cells 6 and 7
		// on one row and 11 and 12 directly below them, and case 2 gives 11, 12 and then 16, 17.
		switch (gridArrangementID)
		{
		case 0:
			gridObjectIndex = new int[]
			{
				6,
				7,
				11,
				12
			};
			break;
		case 1:
			gridObjectIndex = new int[]
			{
				7,
				8,
				12,
				13
			};
			break;
		case 2:
			gridObjectIndex = new int[]
			{
				11,
				12,
				16,
				17
			};
			break;
		case 3:
			gridObjectIndex = new int[]
			{
				12,
				13,
				17,
				18
			};
			break;
		}
		// The two question outlines are horizontal rectangles anchored at the left cell of each
		// row, gridObjectIndex[0] and gridObjectIndex[2]. Each one spans that row of the block.
		this.questionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(P26_ScriptManager_CakeDeluxe.ShapeType.RECTANGLE_HORIZONTAL, this.gridObjectArray[gridObjectIndex[0]], 0);
		this.questionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(P26_ScriptManager_CakeDeluxe.ShapeType.RECTANGLE_HORIZONTAL, this.gridObjectArray[gridObjectIndex[2]], 0);
		// Registering the outlines here is what makes them part of the active question. The list
		// is appended to, so the count after this call is two only if it was empty before.
		this.activeQuestionShapeList.Add(this.questionShapeArray[0]);
		this.activeQuestionShapeList.Add(this.questionShapeArray[1]);
		// The cube sprite is anchored on the same top-left cell as the first outline, so the
		// sprite and that outline share one origin whichever block was drawn. The numeric
		// arguments go unchanged to SetUpIcingLayerSpriteSizeAndPosition.
		this.SetUpIcingLayerSpriteSizeAndPosition(this.magicCubeSprite, this.gridObjectArray[gridObjectIndex[0]], 2, 2, 150, 300, 300);
		// Each slot holds the shape types that count as correct for one block cell, indexed like
		// gridObjectIndex. The four lists start empty, so if no branch below matches, every cell gets an
		// empty list.
		List<P26_ScriptManager_CakeDeluxe.ShapeType>[] answerArray = new List<P26_ScriptManager_CakeDeluxe.ShapeType>[4];
		// These are four separate list objects, one per cell, so adding a type to one cell's list
		// never changes another cell's list. That matters in the last two sets, where neighbouring
		// cells accept different triangles.
		List<P26_ScriptManager_CakeDeluxe.ShapeType> answer1List = new List<P26_ScriptManager_CakeDeluxe.ShapeType>();
		List<P26_ScriptManager_CakeDeluxe.ShapeType> answer2List = new List<P26_ScriptManager_CakeDeluxe.ShapeType>();
		List<P26_ScriptManager_CakeDeluxe.ShapeType> answer3List = new List<P26_ScriptManager_CakeDeluxe.ShapeType>();
		List<P26_ScriptManager_CakeDeluxe.ShapeType> answer4List = new List<P26_ScriptManager_CakeDeluxe.ShapeType>();
		// In every branch, totalShapeObject equals the number of option shapes configured, and
		// those shapes fill optionShapeArray from index 0 upward with no gaps. For example, the
		// set with three shapes configures indices 0 to 2 and sets the total to 3. Any new branch
		// should keep both of these, so the count and the configured slots agree.
		if (shapeArrangementID == 0)
		{
			// Two horizontal rectangles are offered, and every cell accepts that one type, so the
			// answer lists don't tie either rectangle to a particular row.
			this.optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.RECTANGLE_HORIZONTAL, true, true);
			this.optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.RECTANGLE_HORIZONTAL, true, true);
			this.totalShapeObject = 2;
			answer1List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RECTANGLE_HORIZONTAL);
			answer2List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RECTANGLE_HORIZONTAL);
			answer3List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RECTANGLE_HORIZONTAL);
			answer4List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RECTANGLE_HORIZONTAL);
		}
		if (shapeArrangementID == 1)
		{
			// The same pattern with vertical rectangles: two shapes, and every cell accepts only
			// RECTANGLE_VERTICAL.
			this.optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.RECTANGLE_VERTICAL, true, true);
			this.optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.RECTANGLE_VERTICAL, true, true);
			this.totalShapeObject = 2;
			answer1List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RECTANGLE_VERTICAL);
			answer2List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RECTANGLE_VERTICAL);
			answer3List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RECTANGLE_VERTICAL);
			answer4List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RECTANGLE_VERTICAL);
		}
		if (shapeArrangementID == 2)
		{
			// Four squares, matching the four cells of the block, and every cell accepts SQUARE
			// alone.
			this.optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.SQUARE, true, true);
			this.optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.SQUARE, true, true);
			this.optionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.SQUARE, true, true);
			this.optionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.SQUARE, true, true);
			this.totalShapeObject = 4;
			answer1List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.SQUARE);
			answer2List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.SQUARE);
			answer3List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.SQUARE);
			answer4List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.SQUARE);
		}
		if (shapeArrangementID == 3)
		{
			// One horizontal rectangle and two squares give a total of 3. Each cell accepts either
			// type, so the answer lists leave open which cells the rectangle ends up on.
			this.optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.RECTANGLE_HORIZONTAL, true, true);
			this.optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.SQUARE, true, true);
			this.optionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.SQUARE, true, true);
			this.totalShapeObject = 3;
			answer1List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RECTANGLE_HORIZONTAL);
			answer1List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.SQUARE);
			answer2List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RECTANGLE_HORIZONTAL);
			answer2List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.SQUARE);
			answer3List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RECTANGLE_HORIZONTAL);
			answer3List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.SQUARE);
			answer4List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RECTANGLE_HORIZONTAL);
			answer4List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.SQUARE);
		}
		if (shapeArrangementID == 4)
		{
			// Eight right triangles, two for each of the four orientations. Every cell accepts all
			// four orientations, so no orientation is bound to a corner of the block.
			this.optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXNY, true, true);
			this.optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXNY, true, true);
			this.optionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXPY, true, true);
			this.optionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXPY, true, true);
			this.optionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXNY, true, true);
			this.optionShapeArray[5].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXNY, true, true);
			this.optionShapeArray[6].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXPY, true, true);
			this.optionShapeArray[7].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXPY, true, true);
			// Eight is the largest total of any branch, so this branch needs optionShapeArray to
			// hold at least eight entries.
			this.totalShapeObject = 8;
			answer1List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXNY);
			answer1List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXPY);
			answer1List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXNY);
			answer1List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXPY);
			answer2List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXNY);
			answer2List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXPY);
			answer2List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXNY);
			answer2List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXPY);
			answer3List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXNY);
			answer3List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXPY);
			answer3List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXNY);
			answer3List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXPY);
			answer4List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXNY);
			answer4List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXPY);
			answer4List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXNY);
			answer4List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXPY);
		}
		if (shapeArrangementID == 5)
		{
			// Two isosceles triangles plus the four right-triangle orientations give six options.
			// All four cells accept the same six types, although the Add calls list them in
			// different orders per cell.
			this.optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_UP, true, true);
			this.optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_DOWN, true, true);
			this.optionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXNY, true, true);
			this.optionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXPY, true, true);
			this.optionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXNY, true, true);
			this.optionShapeArray[5].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXPY, true, true);
			this.totalShapeObject = 6;
			// Cells answer1List and answer3List list PXNY and PXPY before the NX variants, while
			// the other two cells list the NX variants first. The set of types is the same in all
			// four lists.
			answer1List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_UP);
			answer1List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_DOWN);
			answer1List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXNY);
			answer1List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXPY);
			answer1List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXNY);
			answer1List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXPY);
			answer2List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_UP);
			answer2List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_DOWN);
			answer2List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXNY);
			answer2List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXPY);
			answer2List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXNY);
			answer2List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXPY);
			answer3List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_UP);
			answer3List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_DOWN);
			answer3List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXNY);
			answer3List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXPY);
			answer3List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXNY);
			answer3List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXPY);
			answer4List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_UP);
			answer4List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_DOWN);
			answer4List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXNY);
			answer4List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXPY);
			answer4List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXNY);
			answer4List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXPY);
		}
		if (shapeArrangementID == 6)
		{
			// The same structure as the previous set, with left and right isosceles triangles in
			// place of up and down. Again, all four cells accept an identical six-type set.
			this.optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_LEFT, true, true);
			this.optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_RIGHT, true, true);
			this.optionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXNY, true, true);
			this.optionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXPY, true, true);
			this.optionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXNY, true, true);
			this.optionShapeArray[5].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXPY, true, true);
			this.totalShapeObject = 6;
			// Only the order in which the types are added varies from cell to cell here; every
			// list ends with the same six members.
			answer1List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_LEFT);
			answer1List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_RIGHT);
			answer1List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXNY);
			answer1List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXNY);
			answer1List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXPY);
			answer1List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXPY);
			answer2List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_LEFT);
			answer2List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_RIGHT);
			answer2List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXNY);
			answer2List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXNY);
			answer2List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXPY);
			answer2List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXPY);
			answer3List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_LEFT);
			answer3List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_RIGHT);
			answer3List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXPY);
			answer3List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXPY);
			answer3List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXNY);
			answer3List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXNY);
			answer4List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_LEFT);
			answer4List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.ISOCELES_TRIANGLE_RIGHT);
			answer4List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXPY);
			answer4List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXPY);
			answer4List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_PXNY);
			answer4List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.RIGHT_TRIANGLE_NXNY);
		}
		if (shapeArrangementID == 7)
		{
			// Two trapezoids and four vertical quad-grid triangles. The left cells (answer1List and
			// answer3List) accept only the PX triangle variants, and the right cells (answer2List and answer4List)
			// accept only the NX variants. Both trapezoids are accepted everywhere.
			this.optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_UP, true, true);
			this.optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_DOWN, true, true);
			this.optionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY, true, true);
			this.optionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXPY, true, true);
			this.optionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXNY, true, true);
			this.optionShapeArray[5].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXPY, true, true);
			this.totalShapeObject = 6;
			// The top-left cell takes TRAPEZOID_UP, TRAPEZOID_DOWN and the two PX vertical
			// triangles. For example, with block case 0 this list goes to cell 6.
			answer1List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_UP);
			answer1List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_DOWN);
			answer1List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXNY);
			answer1List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXPY);
			// The top-right cell gets the NX vertical triangles. With block case 0 this list goes
			// to cell 7, directly right of cell 6.
			answer2List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_UP);
			answer2List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_DOWN);
			answer2List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY);
			answer2List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXPY);
			// The bottom-left cell repeats the top-left rule, which is cell 11 with block case 0.
			answer3List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_UP);
			answer3List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_DOWN);
			answer3List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXNY);
			answer3List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXPY);
			// The bottom-right cell repeats the top-right rule, which is cell 12 with block case
			// 0.
			answer4List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_UP);
			answer4List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_DOWN);
			answer4List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY);
			answer4List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXPY);
		}
		if (shapeArrangementID == 8)
		{
			// Two trapezoids and four horizontal quad-grid triangles. The top cells (answer1List and
			// answer2List) accept only the NY variants, and the bottom cells (answer3List and answer4List) accept
			// only the PY variants.
			this.optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_LEFT, true, true);
			this.optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_RIGHT, true, true);
			this.optionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_NXNY, true, true);
			this.optionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_NXPY, true, true);
			this.optionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_PXNY, true, true);
			this.optionShapeArray[5].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_PXPY, true, true);
			this.totalShapeObject = 6;
			// The top-left cell takes TRAPEZOID_LEFT, TRAPEZOID_RIGHT and the two NY horizontal
			// triangles. With block case 2, cells 11 and 12 would get the NY lists and cells 16
			// and 17 the PY lists.
			answer1List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_LEFT);
			answer1List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_RIGHT);
			answer1List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_PXNY);
			answer1List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_NXNY);
			answer2List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_LEFT);
			answer2List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_RIGHT);
			answer2List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_PXNY);
			answer2List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_NXNY);
			// The bottom rows switch to the PY horizontal triangles. This is the only difference
			// from the top two lists in this set.
			answer3List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_LEFT);
			answer3List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_RIGHT);
			answer3List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_PXPY);
			answer3List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_NXPY);
			answer4List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_LEFT);
			answer4List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.TRAPEZOID_RIGHT);
			answer4List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_PXPY);
			answer4List.Add(P26_ScriptManager_CakeDeluxe.ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_NXPY);
		}
		// The order matters: answer1List goes to top-left, answer2List to top-right, answer3List to bottom-left and
		// answer4List to bottom-right, matching gridObjectIndex's order. Swapping these entries would give cells
		// the wrong orientation rules in the last two sets.
		answerArray[0] = answer1List;
		answerArray[1] = answer2List;
		answerArray[2] = answer3List;
		answerArray[3] = answer4List;
		// Pairs answerArray[i] with gridObjectIndex[i] for all four slots. For example, with block
		// case 1 and the vertical triangle set, cells 7 and 12 receive the PX lists and cells 8
		// and 13 receive the NX lists.
		for (int i = 0; i < answerArray.Length; i++)
		{
			// Each cell's P26_CakeGridScript receives its own list object, so the type rules stay
			// separate per cell.
			this.gridObjectArray[gridObjectIndex[i]].GetComponent<P26_CakeGridScript>().SetUpAnswerShapeTypeList(answerArray[i]);
			// The chosen cells are appended to activeGridList in top-left, top-right, bottom-left,
			// bottom-right order. That order matches the slots of answerArray.
			this.activeGridList.Add(this.gridObjectArray[gridObjectIndex[i]]);
		}
	}
}
