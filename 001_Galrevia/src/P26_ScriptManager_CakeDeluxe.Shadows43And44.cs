/*
 * Sets up two shadow-puzzle questions on the shared cake grid: a road lamp (ID 43) and a castle
 * (ID 44). Each method picks a random shape variant and a grid placement. It then places question
 * shapes on the chosen cells, positions the icing picture from the first chosen cell, and
 * configures the option shapes the player picks from. Last, it gives every chosen cell the list of
 * shape types that cell accepts. Both methods write into class fields used by the rest of the
 * manager: the question, option and grid object arrays, totalShapeObject, and the active question
 * and grid lists they append to.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class P26_ScriptManager_CakeDeluxe : MonoBehaviour {

    /// <summary>
    /// Builds the road lamp question on eight grid cells. It places six question shapes and then
    /// runs one of three option and answer arrangements. Last, it hands each cell its accepted
    /// types and appends it to activeGridList.
    /// </summary>
    private void SetUpShadowID43RoadLamp()
    {
        // Unity's integer Random.Range excludes the upper bound, so this is 0, 1 or 2, one value
        // for each arrangement region below.
        int shapeSetUpVariant = Random.Range(0, 3);
        // With bounds 0 and 1 the integer Random.Range can only return 0, so only the single grid
        // case in the switch below is taken.
        int gridVariant = Random.Range(0, 1);

        Debug.Log("set up shadow question ID 43, road lamp with gridArragementID: " + gridVariant + ", ShapeArrangementID: " + shapeSetUpVariant);

        // The switch replaces this array. The final loop reads one entry per answer list, so any
        // arrangement added here must hold exactly eight cell indices.
        int[] gridArrangement = new int[8];

        // Entry i holds the accepted types for cell gridArrangement[i]. The entries are filled
        // only after the arrangement blocks have added to the lists.
        List<ShapeType>[] answerShapeTypeInGridArray = new List<ShapeType>[8];

        // One list per chosen cell. A list can hold several types, as cells 4 and 5 do in the
        // third arrangement, so a cell may accept any of them.
        List<ShapeType> answerShapeTypeListInGrid0 = new List<ShapeType>();
        List<ShapeType> answerShapeTypeListInGrid1 = new List<ShapeType>();
        List<ShapeType> answerShapeTypeListInGrid2 = new List<ShapeType>();
        List<ShapeType> answerShapeTypeListInGrid3 = new List<ShapeType>();
        List<ShapeType> answerShapeTypeListInGrid4 = new List<ShapeType>();
        List<ShapeType> answerShapeTypeListInGrid5 = new List<ShapeType>();
        List<ShapeType> answerShapeTypeListInGrid6 = new List<ShapeType>();
        List<ShapeType> answerShapeTypeListInGrid7 = new List<ShapeType>();

        switch (gridVariant)
        {
            case 0:
                // Eight indices into gridObjectArray. Their order decides which answer list and
                // which question shape each cell receives.
                gridArrangement = new int[] { 2, 3, 4, 7, 11, 12, 16, 17 };
                break;
        }

        // Question shapes go on arrangement cells 0 to 4 and cell 6, six shapes for eight cells.
        // Cells 5 and 7 get no question shape of their own.
        questionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.QUAD_CIRCLE_NXPY, gridObjectArray[gridArrangement[0]], 0);
        questionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.SQUARE, gridObjectArray[gridArrangement[1]], 0);
        questionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.EQUAL_TRIANGLE_RIGHT, gridObjectArray[gridArrangement[2]], 0);
        questionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, gridObjectArray[gridArrangement[3]], 3);
        questionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.TRAPEZOID_UP, gridObjectArray[gridArrangement[4]], 0);
        questionShapeArray[5].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.HALF_CIRCLE_DOWN, gridObjectArray[gridArrangement[6]], 0);

        // All six configured question shapes are appended, so activeQuestionShapeList grows by six
        // on each call.
        activeQuestionShapeList.Add(questionShapeArray[0]);
        activeQuestionShapeList.Add(questionShapeArray[1]);
        activeQuestionShapeList.Add(questionShapeArray[2]);
        activeQuestionShapeList.Add(questionShapeArray[3]);
        activeQuestionShapeList.Add(questionShapeArray[4]);
        activeQuestionShapeList.Add(questionShapeArray[5]);

        // The road lamp sprite is anchored on the first arrangement cell, so it follows whatever
        // index gridArrangement[0] holds.
        SetUpIcingLayerSpriteSizeAndPosition(roadLampSprite, gridObjectArray[gridArrangement[0]], 4, 4, 150, 600, 600);

        #region SET_UP_FIRST_ARRANGEMENT
        // First arrangement: six options, one of each type used by the answers. Cells 4 and 5 both
        // list TRAPEZOID_UP and cells 6 and 7 both list HALF_CIRCLE_DOWN, yet only one option of
        // each of those types is made.
        if (shapeSetUpVariant == 0)
        {
            optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_CIRCLE_DOWN, true, true);
            optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.TRAPEZOID_UP, true, true);
            optionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, true, true);
            optionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_CIRCLE_NXPY, true, true);
            optionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.SQUARE, true, true);
            optionShapeArray[5].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.EQUAL_TRIANGLE_RIGHT, true, true);

            // Matches the six SetUpShape calls in this branch. Keep it equal to the number of
            // option shapes configured here.
            totalShapeObject = 6;

            // Each cell gets exactly one accepted type in this arrangement. The pairs 4/5 and 6/7
            // repeat the same type.
            answerShapeTypeListInGrid0.Add(ShapeType.QUAD_CIRCLE_NXPY);
            answerShapeTypeListInGrid1.Add(ShapeType.SQUARE);
            answerShapeTypeListInGrid2.Add(ShapeType.EQUAL_TRIANGLE_RIGHT);
            answerShapeTypeListInGrid3.Add(ShapeType.HALF_GRID_RECTANGLE_VERTICAL);
            answerShapeTypeListInGrid4.Add(ShapeType.TRAPEZOID_UP);
            answerShapeTypeListInGrid5.Add(ShapeType.TRAPEZOID_UP);
            answerShapeTypeListInGrid6.Add(ShapeType.HALF_CIRCLE_DOWN);
            answerShapeTypeListInGrid7.Add(ShapeType.HALF_CIRCLE_DOWN);
        }
        #endregion

        #region SET_UP_SECOND_ARRANGEMENT
        // Second arrangement: eight options, three of them HALF_GRID_RECTANGLE_VERTICAL. Only
        // cells 1 and 3 list that type, so one of those three options matches no additional cell.
        if (shapeSetUpVariant == 1)
        {
            optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_CIRCLE_NXPY, true, true);
            optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_CIRCLE_NXNY, true, true);
            optionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_CIRCLE_PXNY, true, true);
            optionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.EQUAL_TRIANGLE_RIGHT, true, true);
            optionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, true, true);
            optionShapeArray[5].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, true, true);
            optionShapeArray[6].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, true, true);
            optionShapeArray[7].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.TRAPEZOID_UP, true, true);

            // Equals the eight options configured in this branch.
            totalShapeObject = 8;

            // The three quarter-circle options go to cells 0, 6 and 7, one orientation per cell.
            // Cells 4 and 5 share a single TRAPEZOID_UP option type.
            answerShapeTypeListInGrid0.Add(ShapeType.QUAD_CIRCLE_NXPY);
            answerShapeTypeListInGrid1.Add(ShapeType.HALF_GRID_RECTANGLE_VERTICAL);
            answerShapeTypeListInGrid2.Add(ShapeType.EQUAL_TRIANGLE_RIGHT);
            answerShapeTypeListInGrid3.Add(ShapeType.HALF_GRID_RECTANGLE_VERTICAL);
            answerShapeTypeListInGrid4.Add(ShapeType.TRAPEZOID_UP);
            answerShapeTypeListInGrid5.Add(ShapeType.TRAPEZOID_UP);
            answerShapeTypeListInGrid6.Add(ShapeType.QUAD_CIRCLE_NXNY);
            answerShapeTypeListInGrid7.Add(ShapeType.QUAD_CIRCLE_PXNY);
        }
        #endregion

        #region SET_UP_THIRD_ARRANGEMENT
        // Third arrangement: ten options, including two HALF_GRID_RECTANGLE_HORIZONTAL and two
        // EQUAL_TRIANGLE_UP. Only cell 1 lists the horizontal rectangle.
        if (shapeSetUpVariant == 2)
        {
            optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_CIRCLE_NXPY, true, true);
            optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL, true, true);
            optionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL, true, true);
            optionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.EQUAL_TRIANGLE_RIGHT, true, true);
            optionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, true, true);
            optionShapeArray[5].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.EQUAL_TRIANGLE_UP, true, true);
            optionShapeArray[6].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.EQUAL_TRIANGLE_UP, true, true);
            optionShapeArray[7].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY, true, true);
            optionShapeArray[8].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXNY, true, true);
            optionShapeArray[9].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_CIRCLE_DOWN, true, true);

            // Equals the ten options configured in this branch.
            totalShapeObject = 10;

            answerShapeTypeListInGrid0.Add(ShapeType.QUAD_CIRCLE_NXPY);
            answerShapeTypeListInGrid1.Add(ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL);
            answerShapeTypeListInGrid2.Add(ShapeType.EQUAL_TRIANGLE_RIGHT);
            answerShapeTypeListInGrid3.Add(ShapeType.HALF_GRID_RECTANGLE_VERTICAL);
            // Cells 4 and 5 each accept two types. The two EQUAL_TRIANGLE_UP options can cover
            // both cells, and the NXNY and PXNY triangles are each listed in only one of them.
            answerShapeTypeListInGrid4.Add(ShapeType.EQUAL_TRIANGLE_UP);
            answerShapeTypeListInGrid4.Add(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY);
            answerShapeTypeListInGrid5.Add(ShapeType.EQUAL_TRIANGLE_UP);
            answerShapeTypeListInGrid5.Add(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXNY);
            answerShapeTypeListInGrid6.Add(ShapeType.HALF_CIRCLE_DOWN);
            answerShapeTypeListInGrid7.Add(ShapeType.HALF_CIRCLE_DOWN);
        }
        #endregion

        // Filled after the arrangement blocks so the array holds the lists as the chosen branch
        // left them.
        answerShapeTypeInGridArray[0] = answerShapeTypeListInGrid0;
        answerShapeTypeInGridArray[1] = answerShapeTypeListInGrid1;
        answerShapeTypeInGridArray[2] = answerShapeTypeListInGrid2;
        answerShapeTypeInGridArray[3] = answerShapeTypeListInGrid3;
        answerShapeTypeInGridArray[4] = answerShapeTypeListInGrid4;
        answerShapeTypeInGridArray[5] = answerShapeTypeListInGrid5;
        answerShapeTypeInGridArray[6] = answerShapeTypeListInGrid6;
        answerShapeTypeInGridArray[7] = answerShapeTypeListInGrid7;

        // Runs for all eight entries and pairs answer list i with cell gridArrangement[i]. Each
        // chosen cell is then appended to activeGridList.
        for (int i = 0; i < answerShapeTypeInGridArray.Length; i++)
        {
            gridObjectArray[gridArrangement[i]].GetComponent<P26_CakeGridScript>().SetUpAnswerShapeTypeList(answerShapeTypeInGridArray[i]);
            activeGridList.Add(gridObjectArray[gridArrangement[i]]);
        }
    }

    /// <summary>
    /// Builds the castle question on ten grid cells. It follows the same order as the road lamp:
    /// placement, question shapes, icing sprite, one of three arrangements, then answer lists per
    /// cell.
    /// </summary>
    private void SetUpShadowID44Castle()
    {
        // Gives 0, 1 or 2, since the integer Random.Range excludes its upper bound.
        int shapeSetUpVariant = Random.Range(0, 3);
        // Gives 0 or 1, choosing between the two placements in the switch.
        int gridVariant = Random.Range(0, 2);

        Debug.Log("set up shadow question ID 44, castle with gridArragementID: " + gridVariant + ", ShapeArrangementID: " + shapeSetUpVariant);

        // The switch replaces this array, and both placements supply ten indices to match the ten
        // answer lists.
        int[] gridArrangement = new int[10];

        // Entry i holds the accepted types for cell gridArrangement[i]. It is assigned after the
        // arrangement blocks, because those blocks may replace some of the lists.
        List<ShapeType>[] answerShapeTypeInGridArray = new List<ShapeType>[10];

        List<ShapeType> answerShapeTypeListInGrid0 = new List<ShapeType>();
        List<ShapeType> answerShapeTypeListInGrid1 = new List<ShapeType>();
        List<ShapeType> answerShapeTypeListInGrid2 = new List<ShapeType>();
        List<ShapeType> answerShapeTypeListInGrid3 = new List<ShapeType>();
        List<ShapeType> answerShapeTypeListInGrid4 = new List<ShapeType>();
        List<ShapeType> answerShapeTypeListInGrid5 = new List<ShapeType>();
        List<ShapeType> answerShapeTypeListInGrid6 = new List<ShapeType>();
        List<ShapeType> answerShapeTypeListInGrid7 = new List<ShapeType>();
        List<ShapeType> answerShapeTypeListInGrid8 = new List<ShapeType>();
        List<ShapeType> answerShapeTypeListInGrid9 = new List<ShapeType>();

        switch (gridVariant)
        {
            case 0:
                // First placement. Example: index 0 here is cell 6, while in the second placement
                // it is cell 7.
                gridArrangement = new int[] { 6, 7, 10, 11, 12, 13, 15, 16, 17, 18 };
                break;

            case 1:
                // Every index is one higher than in the first placement, so the whole castle
                // shifts by one cell.
                gridArrangement = new int[] { 7, 8, 11, 12, 13, 14, 16, 17, 18, 19 };
                break;
        }

        // Seven question shapes go on arrangement cells 0, 1, 2, 3, 5, 6 and 8. Cells 4, 7 and 9
        // get no question shape of their own.
        questionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXPY, gridObjectArray[gridArrangement[0]], 4);
        questionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXPY, gridObjectArray[gridArrangement[1]], 3);
        questionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.EQUAL_TRIANGLE_UP, gridObjectArray[gridArrangement[2]], 0);
        questionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.TRAPEZOID_UP, gridObjectArray[gridArrangement[3]], 0);
        questionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.EQUAL_TRIANGLE_UP, gridObjectArray[gridArrangement[5]], 0);
        questionShapeArray[5].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.RECTANGLE_HORIZONTAL, gridObjectArray[gridArrangement[6]], 0);
        questionShapeArray[6].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.RECTANGLE_HORIZONTAL, gridObjectArray[gridArrangement[8]], 0);

        // All seven configured question shapes are appended to the active list.
        activeQuestionShapeList.Add(questionShapeArray[0]);
        activeQuestionShapeList.Add(questionShapeArray[1]);
        activeQuestionShapeList.Add(questionShapeArray[2]);
        activeQuestionShapeList.Add(questionShapeArray[3]);
        activeQuestionShapeList.Add(questionShapeArray[4]);
        activeQuestionShapeList.Add(questionShapeArray[5]);
        activeQuestionShapeList.Add(questionShapeArray[6]);

        // The castle sprite is anchored on the first arrangement cell, so it shifts together with
        // the chosen placement.
        SetUpIcingLayerSpriteSizeAndPosition(castleSprite, gridObjectArray[gridArrangement[0]], 4, 3, 150, 620, 450);

        #region SET_UP_FIRST_ARRANGEMENT
        // First arrangement: four EQUAL_TRIANGLE_UP options and four oriented quad triangles, plus
        // two RECTANGLE_HORIZONTAL options for four rectangle cells.
        if (shapeSetUpVariant == 0)
        {
            optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.EQUAL_TRIANGLE_UP, true, true);
            optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.EQUAL_TRIANGLE_UP, true, true);
            optionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.EQUAL_TRIANGLE_UP, true, true);
            optionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.EQUAL_TRIANGLE_UP, true, true);
            optionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXPY, true, true);
            optionShapeArray[5].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXPY, true, true);
            optionShapeArray[6].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY, true, true);
            optionShapeArray[7].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXNY, true, true);
            optionShapeArray[8].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RECTANGLE_HORIZONTAL, true, true);
            optionShapeArray[9].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RECTANGLE_HORIZONTAL, true, true);

            // Equals the ten options configured in this branch, as in all three castle
            // arrangements.
            totalShapeObject = 10;

            // Cells 0 and 1 take the two upward quad triangles. Cells 3 and 4 also accept one
            // downward quad triangle each besides EQUAL_TRIANGLE_UP.
            answerShapeTypeListInGrid0.Add(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXPY);
            answerShapeTypeListInGrid1.Add(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXPY);
            answerShapeTypeListInGrid2.Add(ShapeType.EQUAL_TRIANGLE_UP);
            answerShapeTypeListInGrid3.Add(ShapeType.EQUAL_TRIANGLE_UP);
            answerShapeTypeListInGrid3.Add(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY);
            answerShapeTypeListInGrid4.Add(ShapeType.EQUAL_TRIANGLE_UP);
            answerShapeTypeListInGrid4.Add(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXNY);
            answerShapeTypeListInGrid5.Add(ShapeType.EQUAL_TRIANGLE_UP);
            // Cells 6 to 9 all list RECTANGLE_HORIZONTAL, four cells against two rectangle
            // options.
            answerShapeTypeListInGrid6.Add(ShapeType.RECTANGLE_HORIZONTAL);
            answerShapeTypeListInGrid7.Add(ShapeType.RECTANGLE_HORIZONTAL);
            answerShapeTypeListInGrid8.Add(ShapeType.RECTANGLE_HORIZONTAL);
            answerShapeTypeListInGrid9.Add(ShapeType.RECTANGLE_HORIZONTAL);
        }
        #endregion

        #region SET_UP_SECOND_ARRANGEMENT
        // Second arrangement: one TRAPEZOID_UP option for cells 3 and 4, and four right triangles
        // plus one rectangle offered for the bottom cells.
        if (shapeSetUpVariant == 1)
        {
            optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXPY, true, true);
            optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXPY, true, true);
            optionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.EQUAL_TRIANGLE_UP, true, true);
            optionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.EQUAL_TRIANGLE_UP, true, true);
            optionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.TRAPEZOID_UP, true, true);
            optionShapeArray[5].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RECTANGLE_HORIZONTAL, true, true);
            optionShapeArray[6].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_NXNY, true, true);
            optionShapeArray[7].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_NXPY, true, true);
            optionShapeArray[8].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_PXNY, true, true);
            optionShapeArray[9].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_PXPY, true, true);

            totalShapeObject = 10;

            answerShapeTypeListInGrid0.Add(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXPY);
            answerShapeTypeListInGrid1.Add(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXPY);
            answerShapeTypeListInGrid2.Add(ShapeType.EQUAL_TRIANGLE_UP);
            answerShapeTypeListInGrid3.Add(ShapeType.TRAPEZOID_UP);
            answerShapeTypeListInGrid4.Add(ShapeType.TRAPEZOID_UP);
            answerShapeTypeListInGrid5.Add(ShapeType.EQUAL_TRIANGLE_UP);
            // Cell 6 accepts the rectangle and all four right-triangle orientations, so any of
            // those five options fits there.
            answerShapeTypeListInGrid6.Add(ShapeType.RECTANGLE_HORIZONTAL);
            answerShapeTypeListInGrid6.Add(ShapeType.RIGHT_TRIANGLE_NXNY);
            answerShapeTypeListInGrid6.Add(ShapeType.RIGHT_TRIANGLE_NXPY);
            answerShapeTypeListInGrid6.Add(ShapeType.RIGHT_TRIANGLE_PXNY);
            answerShapeTypeListInGrid6.Add(ShapeType.RIGHT_TRIANGLE_PXPY);
            // Copies cell 6's list into new lists for cells 7 to 9. The original empty lists are
            // replaced, and each cell gets its own list object, so changing one leaves the others
            // alone.
            answerShapeTypeListInGrid7 = new List<ShapeType>(answerShapeTypeListInGrid6);
            answerShapeTypeListInGrid8 = new List<ShapeType>(answerShapeTypeListInGrid6);
            answerShapeTypeListInGrid9 = new List<ShapeType>(answerShapeTypeListInGrid6);
        }
        #endregion

        #region SET_UP_THIRD_ARRANGEMENT
        // Third arrangement: three NXPY and three PXPY quad triangles, one trapezoid, one
        // rectangle and two squares.
        if (shapeSetUpVariant == 2)
        {
            optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXPY, true, true);
            optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXPY, true, true);
            optionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXPY, true, true);
            optionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXPY, true, true);
            optionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXPY, true, true);
            optionShapeArray[5].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXPY, true, true);
            optionShapeArray[6].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.TRAPEZOID_UP, true, true);
            optionShapeArray[7].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RECTANGLE_HORIZONTAL, true, true);
            optionShapeArray[8].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.SQUARE, true, true);
            optionShapeArray[9].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.SQUARE, true, true);

            totalShapeObject = 10;

            // Cells 0 and 1 each accept a single orientation, while cell 2 accepts either one.
            answerShapeTypeListInGrid0.Add(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXPY);
            answerShapeTypeListInGrid1.Add(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXPY);
            answerShapeTypeListInGrid2.Add(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXPY);
            answerShapeTypeListInGrid2.Add(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXPY);
            // Cells 3 and 4 share one TRAPEZOID_UP option type.
            answerShapeTypeListInGrid3.Add(ShapeType.TRAPEZOID_UP);
            answerShapeTypeListInGrid4.Add(ShapeType.TRAPEZOID_UP);
            // Cell 5 gets a separate copy of cell 2's two-type list.
            answerShapeTypeListInGrid5 = new List<ShapeType>(answerShapeTypeListInGrid2);
            // Cell 6 accepts a square or a horizontal rectangle, and cells 7 to 9 copy this list
            // below.
            answerShapeTypeListInGrid6.Add(ShapeType.SQUARE);
            answerShapeTypeListInGrid6.Add(ShapeType.RECTANGLE_HORIZONTAL);
            answerShapeTypeListInGrid7 = new List<ShapeType>(answerShapeTypeListInGrid6);
            answerShapeTypeListInGrid8 = new List<ShapeType>(answerShapeTypeListInGrid6);
            answerShapeTypeListInGrid9 = new List<ShapeType>(answerShapeTypeListInGrid6);
        }
        #endregion

        // Must run after the arrangement blocks. The second and third blocks reassign lists 5, 7,
        // 8 and 9, and an earlier assignment would keep the empty originals.
        answerShapeTypeInGridArray[0] = answerShapeTypeListInGrid0;
        answerShapeTypeInGridArray[1] = answerShapeTypeListInGrid1;
        answerShapeTypeInGridArray[2] = answerShapeTypeListInGrid2;
        answerShapeTypeInGridArray[3] = answerShapeTypeListInGrid3;
        answerShapeTypeInGridArray[4] = answerShapeTypeListInGrid4;
        answerShapeTypeInGridArray[5] = answerShapeTypeListInGrid5;
        answerShapeTypeInGridArray[6] = answerShapeTypeListInGrid6;
        answerShapeTypeInGridArray[7] = answerShapeTypeListInGrid7;
        answerShapeTypeInGridArray[8] = answerShapeTypeListInGrid8;
        answerShapeTypeInGridArray[9] = answerShapeTypeListInGrid9;

        // Pairs answer list i with cell gridArrangement[i] for all ten entries and appends each
        // cell to activeGridList.
        for (int i = 0; i < answerShapeTypeInGridArray.Length; i++)
        {
            gridObjectArray[gridArrangement[i]].GetComponent<P26_CakeGridScript>().SetUpAnswerShapeTypeList(answerShapeTypeInGridArray[i]);
            activeGridList.Add(gridObjectArray[gridArrangement[i]]);
        }
    }
}
