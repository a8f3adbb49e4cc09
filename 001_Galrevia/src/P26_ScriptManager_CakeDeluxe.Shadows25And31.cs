/*
 * Builds two shadow-matching puzzles on the cake grid: a boat over four cells and an ice cream
 * over eight. Each setup method picks a random block of grid IDs and a random set of option
 * shapes. It places fixed question shapes and a backing sprite on those cells, then gives each
 * cell the list of shape types it accepts. Both methods write to shared fields of the partial
 * class: they append to activeQuestionShapeList and activeGridList without clearing them, and set
 * totalShapeObject to the number of option shapes prepared. They also index gridObjectArray,
 * questionShapeArray and optionShapeArray directly.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class P26_ScriptManager_CakeDeluxe : MonoBehaviour {

	// ---------------------------
	//* Self-define method area
	// ---------------------------

    private void SetUpShadowID25Boat()
    {

        // Random.Range with int bounds excludes the upper value, so shapeArrangementID is 0, 1 or
        // 2 and gridArragementID is 0 to 3. Each of those values is handled below.
        int shapeArrangementID = Random.Range(0, 3);
        int gridArragementID = Random.Range(0, 4);

        Debug.Log("set up shadow question ID 25, boat with gridArragementID: " + gridArragementID + ", ShapeArrangementID: " + shapeArrangementID);

        // gridIDArray[i] and the i-th answer list describe the same cell, and the final loop pairs
        // them by index, so both arrays must keep the same length.
        int[] gridIDArray = new int[4];
        List<ShapeType>[] answerShapeTypeListArray = new List<ShapeType>[4];
        List<ShapeType> answerShapeTypeList1 = new List<ShapeType>();
        List<ShapeType> answerShapeTypeList2 = new List<ShapeType>();
        List<ShapeType> answerShapeTypeList3 = new List<ShapeType>();
        List<ShapeType> answerShapeTypeList4 = new List<ShapeType>();

        // Within each block the IDs rise by 5; for example, case 3 gives 7, 12, 17, 22. The
        // highest ID used, 22, requires gridObjectArray to have at least 23 entries.
        switch (gridArragementID)
        {
            case 0:
                gridIDArray = new int[] { 1, 6, 11, 16 };
                break;
            case 1:
                gridIDArray = new int[] { 2, 7, 12, 17 };
                break;
            case 2:
                gridIDArray = new int[] { 3, 8, 13, 18 };
                break;
            case 3:
                gridIDArray = new int[] { 7, 12, 17, 22 };
                break;
        }

        // Question shapes sit at fixed places in the block: the up-triangle on the first cell, the
        // down-triangle on the last, and squares on the two middle cells. Note that
        // questionShapeArray[1] takes gridIDArray[3], not gridIDArray[1].
        questionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.EQUAL_TRIANGLE_UP, gridObjectArray[gridIDArray[0]], 0);
        questionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.EQUAL_TRIANGLE_DOWN, gridObjectArray[gridIDArray[3]], 0);
        questionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.SQUARE, gridObjectArray[gridIDArray[1]], 0);
        questionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.SQUARE, gridObjectArray[gridIDArray[2]], 0);

        // These calls only add, so entries from an earlier question stay in
        // activeQuestionShapeList unless it is cleared before this method runs.
        activeQuestionShapeList.Add(questionShapeArray[0]);
        activeQuestionShapeList.Add(questionShapeArray[1]);
        activeQuestionShapeList.Add(questionShapeArray[2]);
        activeQuestionShapeList.Add(questionShapeArray[3]);

        // Anchors the boat sprite at the first cell of the block. The boat passes 1 and 150 in the
        // second and fifth argument positions, where the ice-cream setup passes 2 and 300.
        SetUpIcingLayerSpriteSizeAndPosition(boatSprite, gridObjectArray[gridIDArray[0]], 1, 4, 150, 150, 600);

        // The three arrangements are separate if blocks, and shapeArrangementID is only 0 to 2, so
        // exactly one runs. If the random range were widened, no branch would run: the answer
        // lists would stay empty and totalShapeObject would keep its previous value.
        if (shapeArrangementID == 0)
        {
            /// set up the shape
            optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.EQUAL_TRIANGLE_UP, true, true);
            optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.EQUAL_TRIANGLE_DOWN, true, true);
            optionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.SQUARE, true, true);
            optionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.SQUARE, true, true);
            // Matches the number of option shapes set up just above; across the arrangements this
            // is 4, 6 or 8.
            totalShapeObject = 4;

            /// set up the answer shape to grid
            answerShapeTypeList1.Add(ShapeType.EQUAL_TRIANGLE_UP);
            // Answer list n belongs to gridIDArray[n-1]. This matches the question shapes:
            // up-triangle on the first cell, squares on the middle two, down-triangle on the last.
            answerShapeTypeList2.Add(ShapeType.SQUARE);

            answerShapeTypeList3.Add(ShapeType.SQUARE);
            answerShapeTypeList4.Add(ShapeType.EQUAL_TRIANGLE_DOWN);

        }
        // Each middle cell's list holds both half-rectangle types, and the options supply two
        // horizontal and two vertical halves, four pieces for the two middle cells.
        if (shapeArrangementID == 1)
        {
            /// set up the shape
            optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.EQUAL_TRIANGLE_UP, true, true);
            optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.EQUAL_TRIANGLE_DOWN, true, true);
            optionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL, true, true);
            optionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL, true, true);
            optionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, true, true);
            optionShapeArray[5].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, true, true);
            totalShapeObject = 6;

            /// set up the answer shape to grid
            answerShapeTypeList1.Add(ShapeType.EQUAL_TRIANGLE_UP);
            answerShapeTypeList2.Add(ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL);
            answerShapeTypeList2.Add(ShapeType.HALF_GRID_RECTANGLE_VERTICAL);

            answerShapeTypeList3.Add(ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL);
            answerShapeTypeList3.Add(ShapeType.HALF_GRID_RECTANGLE_VERTICAL);
            answerShapeTypeList4.Add(ShapeType.EQUAL_TRIANGLE_DOWN);
        }
        // The top and bottom cells each list two of the four quad-grid triangle types, and the
        // middle cells list both half-rectangle types. That gives 4 triangles + 2 vertical + 2
        // horizontal = 8 options.
        if (shapeArrangementID == 2)
        {
            /// set up the shape
            optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXPY, true, true);
            optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXPY, true, true);
            optionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY, true, true);
            optionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXNY, true, true);
            optionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, true, true);
            optionShapeArray[5].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, true, true);
            optionShapeArray[6].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL, true, true);
            optionShapeArray[7].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL, true, true);
            totalShapeObject = 8;

            /// set up the answer shape to grid
            answerShapeTypeList1.Add(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXPY);
            answerShapeTypeList1.Add(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXPY);
            answerShapeTypeList2.Add(ShapeType.HALF_GRID_RECTANGLE_VERTICAL);
            answerShapeTypeList2.Add(ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL);

            answerShapeTypeList3.Add(ShapeType.HALF_GRID_RECTANGLE_VERTICAL);
            answerShapeTypeList3.Add(ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL);
            answerShapeTypeList4.Add(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY);
            answerShapeTypeList4.Add(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXNY);
        }
        // This order fixes which cell gets which list; swapping these lines would move the
        // accepted shapes to the wrong cells.
        answerShapeTypeListArray[0] = answerShapeTypeList1;
        answerShapeTypeListArray[1] = answerShapeTypeList2;
        answerShapeTypeListArray[2] = answerShapeTypeList3;
        answerShapeTypeListArray[3] = answerShapeTypeList4;
        // Runs 4 times, once per cell. Each cell receives its accepted types and is appended to
        // activeGridList, which, like activeQuestionShapeList, is never cleared here.
        for (int i = 0; i < answerShapeTypeListArray.Length; i++)
        {
            gridObjectArray[gridIDArray[i]].GetComponent<P26_CakeGridScript>().SetUpAnswerShapeTypeList(answerShapeTypeListArray[i]);
            activeGridList.Add(gridObjectArray[gridIDArray[i]]);
        }
    }


    private void SetUpShadowID31IceCream()
    {
        // Same ranges as the boat setup: shape arrangement 0 to 2, grid arrangement 0 to 3.
        int shapeArrangementID = Random.Range(0, 3);
        int gridArragementID = Random.Range(0, 4);

        Debug.Log("set up shadow question ID 15, fountain with gridArragementID: " + gridArragementID + ", ShapeArrangementID: " + shapeArrangementID);

        // Eight cells here, so both arrays are sized 8 and the final loop covers all of them.
        int[] gridIDArray = new int[8];
        List<ShapeType>[] answerShapeTypeListArray = new List<ShapeType>[8];
        List<ShapeType> answerShapeTypeList1 = new List<ShapeType>();
        List<ShapeType> answerShapeTypeList2 = new List<ShapeType>();
        List<ShapeType> answerShapeTypeList3 = new List<ShapeType>();
        List<ShapeType> answerShapeTypeList4 = new List<ShapeType>();
        List<ShapeType> answerShapeTypeList5 = new List<ShapeType>();
        List<ShapeType> answerShapeTypeList6 = new List<ShapeType>();
        List<ShapeType> answerShapeTypeList7 = new List<ShapeType>();
        List<ShapeType> answerShapeTypeList8 = new List<ShapeType>();


        // Each case lists four pairs of side-by-side IDs, each pair 5 above the previous one; for
        // example, case 0 gives (1,2), (6,7), (11,12), (16,17). The highest ID, 23 in case 3,
        // needs gridObjectArray to hold at least 24 entries.
        switch (gridArragementID)
        {
            case 0:
                gridIDArray = new int[] { 1, 2, 6, 7, 11, 12, 16, 17 };
                break;
            case 1:
                gridIDArray = new int[] { 2, 3, 7, 8, 12, 13, 17, 18 };
                break;
            case 2:
                gridIDArray = new int[] { 6, 7, 11, 12, 16, 17, 21, 22 };
                break;
            case 3:
                gridIDArray = new int[] { 7, 8, 12, 13, 17, 18, 22, 23 };
                break;
        }

        // Five question shapes are placed. The half circle goes on the first cell of the top pair,
        // and horizontal rectangles on the first cell of the second and third pairs. Vertical
        // half-rectangles go on both cells of the bottom pair, which pass 4 and 3 as the last
        // argument instead of 0.
        questionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.HALF_CIRCLE_UP, gridObjectArray[gridIDArray[0]], 0);
        questionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.RECTANGLE_HORIZONTAL, gridObjectArray[gridIDArray[2]], 0);
        questionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.RECTANGLE_HORIZONTAL, gridObjectArray[gridIDArray[4]], 0);
        questionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, gridObjectArray[gridIDArray[6]], 4);
        questionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, gridObjectArray[gridIDArray[7]], 3);

        activeQuestionShapeList.Add(questionShapeArray[0]);
        activeQuestionShapeList.Add(questionShapeArray[1]);
        activeQuestionShapeList.Add(questionShapeArray[2]);
        activeQuestionShapeList.Add(questionShapeArray[3]);
        activeQuestionShapeList.Add(questionShapeArray[4]);

        // Same call as for the boat, with the second and fifth arguments doubled to 2 and 300 for
        // this two-ID-wide block.
        SetUpIcingLayerSpriteSizeAndPosition(iceCreamSprite, gridObjectArray[gridIDArray[0]], 2, 4, 150, 300, 600);

        // Exactly one of the three blocks runs. Each sets totalShapeObject to its option count (5,
        // 7 or 8), so optionShapeArray needs at least 8 entries.
        if (shapeArrangementID == 0)
        {
            /// set up the shape
            optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_CIRCLE_UP, true, true);
            optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RECTANGLE_HORIZONTAL, true, true);
            optionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RECTANGLE_HORIZONTAL, true, true);
            optionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, true, true);
            optionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, true, true);
            totalShapeObject = 5;

            /// set up the answer shape to grid
            answerShapeTypeList1.Add(ShapeType.HALF_CIRCLE_UP);
            // Both cells of the top pair list HALF_CIRCLE_UP, though only one half-circle option
            // is set up.
            answerShapeTypeList2.Add(ShapeType.HALF_CIRCLE_UP);
            // Lists 3 to 6 cover the second and third pairs, the four middle cells; all of them
            // accept a horizontal rectangle, with two rectangle options offered.
            answerShapeTypeList3.Add(ShapeType.RECTANGLE_HORIZONTAL);
            answerShapeTypeList4.Add(ShapeType.RECTANGLE_HORIZONTAL);
            answerShapeTypeList5.Add(ShapeType.RECTANGLE_HORIZONTAL);
            answerShapeTypeList6.Add(ShapeType.RECTANGLE_HORIZONTAL);
            answerShapeTypeList7.Add(ShapeType.HALF_GRID_RECTANGLE_VERTICAL);
            answerShapeTypeList8.Add(ShapeType.HALF_GRID_RECTANGLE_VERTICAL);
        }
        // Replaces the two rectangles with four squares, one per middle cell, which raises
        // totalShapeObject to 7.
        if (shapeArrangementID == 1)
        {
            /// set up the shape
            optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_CIRCLE_UP, true, true);
            optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.SQUARE, true, true);
            optionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.SQUARE, true, true);
            optionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.SQUARE, true, true);
            optionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.SQUARE, true, true);
            optionShapeArray[5].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, true, true);
            optionShapeArray[6].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, true, true);
            totalShapeObject = 7;

            /// set up the answer shape to grid
            answerShapeTypeList1.Add(ShapeType.HALF_CIRCLE_UP);
            answerShapeTypeList2.Add(ShapeType.HALF_CIRCLE_UP);
            answerShapeTypeList3.Add(ShapeType.SQUARE);
            answerShapeTypeList4.Add(ShapeType.SQUARE);
            answerShapeTypeList5.Add(ShapeType.SQUARE);
            answerShapeTypeList6.Add(ShapeType.SQUARE);
            answerShapeTypeList7.Add(ShapeType.HALF_GRID_RECTANGLE_VERTICAL);
            answerShapeTypeList8.Add(ShapeType.HALF_GRID_RECTANGLE_VERTICAL);
        }
        // Offers one vertical rectangle and four right triangles, and each of the four middle
        // cells accepts any of those five types.
        if (shapeArrangementID == 2)
        {
            /// set up the shape
            optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_CIRCLE_UP, true, true);
            optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_NXNY, true, true);
            optionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_NXPY, true, true);
            optionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_PXNY, true, true);
            optionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_PXPY, true, true);
            optionShapeArray[5].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RECTANGLE_VERTICAL, true, true);
            optionShapeArray[6].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, true, true);
            optionShapeArray[7].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, true, true);
            totalShapeObject = 8;

            /// set up the answer shape to grid
            answerShapeTypeList1.Add(ShapeType.HALF_CIRCLE_UP);
            answerShapeTypeList2.Add(ShapeType.HALF_CIRCLE_UP);
            answerShapeTypeList3.Add(ShapeType.RECTANGLE_VERTICAL);
            answerShapeTypeList3.Add(ShapeType.RIGHT_TRIANGLE_NXNY);
            answerShapeTypeList3.Add(ShapeType.RIGHT_TRIANGLE_NXPY);
            answerShapeTypeList3.Add(ShapeType.RIGHT_TRIANGLE_PXNY);
            answerShapeTypeList3.Add(ShapeType.RIGHT_TRIANGLE_PXPY);
            // The List copy constructor gives cells 4 to 6 their own list objects holding the same
            // five types. Assigning answerShapeTypeList3 directly would make all four cells share
            // one list, so a change through one cell would show in the others. In this branch the
            // lists created at the top for these variables are replaced.
            answerShapeTypeList4 = new List<ShapeType>(answerShapeTypeList3);
            answerShapeTypeList5 = new List<ShapeType>(answerShapeTypeList3);
            answerShapeTypeList6 = new List<ShapeType>(answerShapeTypeList3);
            answerShapeTypeList7.Add(ShapeType.HALF_GRID_RECTANGLE_VERTICAL);
            answerShapeTypeList8.Add(ShapeType.HALF_GRID_RECTANGLE_VERTICAL);
        }
        // Index i here must line up with gridIDArray[i]; lists 1 and 2 go to the top pair and
        // lists 7 and 8 to the bottom pair.
        answerShapeTypeListArray[0] = answerShapeTypeList1;
        answerShapeTypeListArray[1] = answerShapeTypeList2;
        answerShapeTypeListArray[2] = answerShapeTypeList3;
        answerShapeTypeListArray[3] = answerShapeTypeList4;
        answerShapeTypeListArray[4] = answerShapeTypeList5;
        answerShapeTypeListArray[5] = answerShapeTypeList6;
        answerShapeTypeListArray[6] = answerShapeTypeList7;
        answerShapeTypeListArray[7] = answerShapeTypeList8;
        // Runs 8 times, giving each cell its accepted types and appending it to activeGridList in
        // the same order as gridIDArray.
        for (int i = 0; i < answerShapeTypeListArray.Length; i++)
        {
            gridObjectArray[gridIDArray[i]].GetComponent<P26_CakeGridScript>().SetUpAnswerShapeTypeList(answerShapeTypeListArray[i]);
            activeGridList.Add(gridObjectArray[gridIDArray[i]]);
        }
    }
}
