/*
 * Builds two shadow-matching puzzles for the cake decorating scene, a duck and a fox, each
 * choosing at random between two grid placements and two sets of draggable option shapes. Each
 * method places the target question shapes on grid cells taken from gridObjectArray and sizes the
 * icing sprite from the first of those cells. It then fills optionShapeArray, sets
 * totalShapeObject, and hands every arranged grid cell its list of ShapeType values. Both methods
 * write into state shared across the partial class: questionShapeArray, optionShapeArray,
 * activeQuestionShapeList, activeGridList and totalShapeObject. They add to the two active lists
 * without clearing them.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class P26_ScriptManager_CakeDeluxe : MonoBehaviour
{
    /// <summary>
    /// Sets up the duck puzzle with seven arranged grid cells, eight question shapes, and either
    /// eight or ten option shapes depending on the shape arrangement picked.
    /// </summary>
    private void SetUpShadowID52Duck()
    {
        // Random.Range with int arguments excludes the upper bound, so both picks are 0 or 1,
        // matching the two branches of each choice below.
        int currentRandomArrangementShape = Random.Range(0, 2);
        int currentRandomArrangementGrid = Random.Range(0, 2);
        Debug.Log("set up shadow question ID 51, lion with gridArragementID: " + currentRandomArrangementGrid + ", ShapeArrangementID: " + currentRandomArrangementShape);
        // The placeholder array is always replaced in the switch, since the grid pick can only be
        // 0 or 1. Its length of 7 must match answerArray so the final loop can pair the two by
        // index.
        int[] currentGridArrangementArray = new int[7];

        // Holds one list of shape types per arranged grid cell, in the same order as
        // currentGridArrangementArray.
        List<ShapeType>[] answerArray = new List<ShapeType>[7];
        List<ShapeType> answerList01 = new List<ShapeType>();
        List<ShapeType> answerList02 = new List<ShapeType>();
        List<ShapeType> answerList03 = new List<ShapeType>();
        List<ShapeType> answerList04 = new List<ShapeType>();
        List<ShapeType> answerList05 = new List<ShapeType>();
        List<ShapeType> answerList06 = new List<ShapeType>();
        List<ShapeType> answerList07 = new List<ShapeType>();

        // Each case lists gridObjectArray indices. Case 1 is case 0 with every index raised by one
        // (5 becomes 6, 17 becomes 18), so the whole figure moves one cell along the grid array.
        switch (currentRandomArrangementGrid)
        {
            case 0:
                currentGridArrangementArray = new int[7] { 5, 6, 8, 11, 12, 13, 17 };
                break;
            case 1:
                currentGridArrangementArray = new int[7] { 6, 7, 9, 12, 13, 14, 18 };
                break;
        }

            // Each question shape gets a type, the grid cell it sits on, and a final integer
            // argument that SetUpQuestionShape interprets. Up to shape 5, question shape k uses
            // arrangement position k.
            questionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(
            ShapeType.RIGHT_TRIANGLE_NXPY,
            gridObjectArray[currentGridArrangementArray[0]],
            0);
        questionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(
            ShapeType.QUAD_CIRCLE_PXPY,
            gridObjectArray[currentGridArrangementArray[1]],
            0);
        questionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(
            ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_NXPY,
            gridObjectArray[currentGridArrangementArray[2]],
            2);
        questionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(
            ShapeType.TRAPEZOID_DOWN,
            gridObjectArray[currentGridArrangementArray[3]],
            0);
        questionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(
            ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXPY,
            gridObjectArray[currentGridArrangementArray[4]],
            4);
        questionShapeArray[5].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(
            ShapeType.RIGHT_TRIANGLE_PXNY,
            gridObjectArray[currentGridArrangementArray[5]],
            0);
        // Question shapes 6 and 7 both use arrangement position 6, so one cell carries two NXNY
        // vertical triangles that differ only in the last argument (3 and 4). This is why the duck
        // has eight question shapes for seven cells.
        questionShapeArray[6].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(
             ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY,
             gridObjectArray[currentGridArrangementArray[6]],
             3);
        questionShapeArray[7].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(
             ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY,
             gridObjectArray[currentGridArrangementArray[6]],
             4);

        // All eight configured question shapes are appended in index order.
        activeQuestionShapeList.Add(questionShapeArray[0]);
        activeQuestionShapeList.Add(questionShapeArray[1]);
        activeQuestionShapeList.Add(questionShapeArray[2]);
        activeQuestionShapeList.Add(questionShapeArray[3]);
        activeQuestionShapeList.Add(questionShapeArray[4]);
        activeQuestionShapeList.Add(questionShapeArray[5]);
        activeQuestionShapeList.Add(questionShapeArray[6]);
        activeQuestionShapeList.Add(questionShapeArray[7]);

        // Places the duck sprite from the first arranged cell. The last two numbers equal the
        // first two times 150 (4 × 150 = 600, 3 × 150 = 450).
        SetUpIcingLayerSpriteSizeAndPosition(duckSprite, gridObjectArray[currentGridArrangementArray[0]], 4, 3, 150, 600, 450);

        // Arrangement 0 fills eight option slots, one for each question shape type, including two
        // NXNY vertical triangles matching the two question shapes on the shared cell.
        if (currentRandomArrangementShape == 0)
        {
            optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_CIRCLE_PXPY, true, true);
            optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_NXPY, true, true);
            optionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.TRAPEZOID_DOWN, true, true);
            optionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXPY, true, true);
            optionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_NXPY, true, true);
            optionShapeArray[5].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_PXNY, true, true);
            optionShapeArray[6].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY, true, true);
            optionShapeArray[7].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY, true, true);
            // Records how many option slots were filled: 8 here and 10 in the other arrangement.
            // Slots 8 and 9 are not set in this branch.
            totalShapeObject = 8;

            // Each answer list goes to the cell at the same arrangement position. List 05 holds
            // TRAPEZOID_DOWN as well as the NXPY vertical triangle, and list 07 holds the NXNY
            // triangle twice, once for each question shape stacked on that cell.
            answerList01.Add(ShapeType.RIGHT_TRIANGLE_NXPY);
            answerList02.Add(ShapeType.QUAD_CIRCLE_PXPY);
            answerList03.Add(ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_NXPY);
            answerList04.Add(ShapeType.TRAPEZOID_DOWN);
            answerList05.Add(ShapeType.TRAPEZOID_DOWN);
            answerList05.Add(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXPY);
            answerList06.Add(ShapeType.RIGHT_TRIANGLE_PXNY);
            answerList07.Add(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY);
            answerList07.Add(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY);
        }
        // Arrangement 1 drops the trapezoid and the NXPY vertical triangle. It adds a half-grid
        // vertical rectangle, two more NXNY vertical triangles, and NXNY and PXPY right triangles,
        // for ten options.
        if (currentRandomArrangementShape == 1)
        {
            optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_CIRCLE_PXPY, true, true);
            optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_NXPY, true, true);
            optionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, true, true);
            optionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY, true, true);
            optionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY, true, true);
            optionShapeArray[5].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY, true, true);
            optionShapeArray[6].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_NXPY, true, true);
            optionShapeArray[7].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_PXNY, true, true);
            optionShapeArray[8].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_NXNY, true, true);
            optionShapeArray[9].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_PXPY, true, true);
            totalShapeObject = 10;

            // Here positions 3 and 4 each hold two shape types taken from the extra options, and
            // position 6 lists the NXNY triangle only once rather than twice.
            answerList01.Add(ShapeType.RIGHT_TRIANGLE_NXPY);
            answerList02.Add(ShapeType.QUAD_CIRCLE_PXPY);
            answerList03.Add(ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_NXPY);
            answerList04.Add(ShapeType.HALF_GRID_RECTANGLE_VERTICAL);
            answerList04.Add(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY);
            answerList05.Add(ShapeType.RIGHT_TRIANGLE_NXNY);
            answerList05.Add(ShapeType.RIGHT_TRIANGLE_PXPY);
            answerList06.Add(ShapeType.RIGHT_TRIANGLE_PXNY);
            answerList07.Add(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY);
        }

        // Positions 0 to 6 of answerArray line up with positions 0 to 6 of the grid arrangement.
        answerArray[0] = answerList01;
        answerArray[1] = answerList02;
        answerArray[2] = answerList03;
        answerArray[3] = answerList04;
        answerArray[4] = answerList05;
        answerArray[5] = answerList06;
        answerArray[6] = answerList07;

        // For each position i, the cell gridObjectArray[currentGridArrangementArray[i]] receives
        // answerArray[i] and is added to activeGridList. For example, with grid case 0, i = 3
        // sends list 04 to cell 11. Every arranged cell is registered whichever shape arrangement
        // was picked.
        for (int i = 0; i < answerArray.Length; i++)
        {
            gridObjectArray[currentGridArrangementArray[i]].GetComponent<P26_CakeGridScript>().SetUpAnswerShapeTypeList(answerArray[i]);
            activeGridList.Add(gridObjectArray[currentGridArrangementArray[i]]);
        }

    }

    /// <summary>
    /// Sets up the fox puzzle with eleven arranged grid cells, nine question shapes, and nine or
    /// ten option shapes depending on the shape arrangement.
    /// </summary>
    private void SetUpShadowID53Fox()
    {
        int currentRandomArrangementShape = Random.Range(0, 2);
        int currentRandomArrangementGrid = Random.Range(0, 2);
        Debug.Log("set up shadow question ID 51, lion with gridArragementID: " + currentRandomArrangementGrid + ", ShapeArrangementID: " + currentRandomArrangementShape);
        // Always replaced in the switch for the same reason as in the duck setup. Its length of 11
        // must match answerArray for the pairing loop at the end.
        int[] currentGridArrangementArray = new int[11];

        List<ShapeType>[] answerArray = new List<ShapeType>[11];
        List<ShapeType> answerList01 = new List<ShapeType>();
        List<ShapeType> answerList02 = new List<ShapeType>();
        List<ShapeType> answerList03 = new List<ShapeType>();
        List<ShapeType> answerList04 = new List<ShapeType>();
        List<ShapeType> answerList05 = new List<ShapeType>();
        List<ShapeType> answerList06 = new List<ShapeType>();
        List<ShapeType> answerList07 = new List<ShapeType>();
        List<ShapeType> answerList08 = new List<ShapeType>();
        List<ShapeType> answerList09 = new List<ShapeType>();
        List<ShapeType> answerList10 = new List<ShapeType>();
        List<ShapeType> answerList11 = new List<ShapeType>();

        // Case 1 is case 0 with every index raised by five (0 becomes 5, 18 becomes 23), so the
        // figure keeps its shape and moves five cells along the grid array.
        switch (currentRandomArrangementGrid)
        {
            case 0:
                currentGridArrangementArray = new int[11] { 0, 1, 5, 6, 9, 10, 11, 12, 13, 16, 18 };
                break;
            case 1:
                currentGridArrangementArray = new int[11] { 5, 6, 10, 11, 14, 15, 16, 17, 18, 21, 23 };
                break;
        }

        // The question shapes skip arrangement positions 3 and 7: shape 3 uses position 4 and
        // shape 6 uses position 8. Those two cells get no question shape of their own but still
        // receive answer lists below.
        questionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(
        ShapeType.RIGHT_TRIANGLE_PXPY,
        gridObjectArray[currentGridArrangementArray[0]],
        0);
        questionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(
            ShapeType.RIGHT_TRIANGLE_NXPY,
            gridObjectArray[currentGridArrangementArray[1]],
            0);
        questionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(
            ShapeType.RECTANGLE_HORIZONTAL,
            gridObjectArray[currentGridArrangementArray[2]],
            0);
        questionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(
            ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_PXNY,
            gridObjectArray[currentGridArrangementArray[4]],
            2);
        questionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(
            ShapeType.RIGHT_TRIANGLE_NXNY,
            gridObjectArray[currentGridArrangementArray[5]],
            0);
        questionShapeArray[5].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(
            ShapeType.RECTANGLE_HORIZONTAL,
            gridObjectArray[currentGridArrangementArray[6]],
            0);
        questionShapeArray[6].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(
             ShapeType.EQUAL_TRIANGLE_RIGHT,
             gridObjectArray[currentGridArrangementArray[8]],
             0);
        // Two half-grid vertical rectangles sit on positions 9 and 10 and differ only in the last
        // argument, 2 and 1.
        questionShapeArray[7].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(
             ShapeType.HALF_GRID_RECTANGLE_VERTICAL,
             gridObjectArray[currentGridArrangementArray[9]],
             2);
        questionShapeArray[8].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(
             ShapeType.HALF_GRID_RECTANGLE_VERTICAL,
             gridObjectArray[currentGridArrangementArray[10]],
             1);

        // Nine question shapes are appended, one for each configured slot.
        activeQuestionShapeList.Add(questionShapeArray[0]);
        activeQuestionShapeList.Add(questionShapeArray[1]);
        activeQuestionShapeList.Add(questionShapeArray[2]);
        activeQuestionShapeList.Add(questionShapeArray[3]);
        activeQuestionShapeList.Add(questionShapeArray[4]);
        activeQuestionShapeList.Add(questionShapeArray[5]);
        activeQuestionShapeList.Add(questionShapeArray[6]);
        activeQuestionShapeList.Add(questionShapeArray[7]);
        activeQuestionShapeList.Add(questionShapeArray[8]);

        // Sized like the duck's sprite but 5 by 4: 5 × 150 = 750 and 4 × 150 = 600, anchored on
        // the first arranged cell.
        SetUpIcingLayerSpriteSizeAndPosition(foxSprite, gridObjectArray[currentGridArrangementArray[0]], 5, 4, 150, 750, 600);

        // Arrangement 0 fills nine option slots, with RECTANGLE_HORIZONTAL appearing twice.
        if (currentRandomArrangementShape == 0)
        {
            optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_PXPY, true, true);
            optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_NXPY, true, true);
            optionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RECTANGLE_HORIZONTAL, true, true);
            optionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_PXNY, true, true);
            optionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_NXNY, true, true);
            optionShapeArray[5].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RECTANGLE_HORIZONTAL, true, true);
            optionShapeArray[6].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.EQUAL_TRIANGLE_RIGHT, true, true);
            optionShapeArray[7].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, true, true);
            optionShapeArray[8].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, true, true);
            // Nine slots were filled, so slot 9 is not set in this branch.
            totalShapeObject = 9;

            // Positions 2, 3, 6 and 7 all hold RECTANGLE_HORIZONTAL. Only positions 2 and 6 carry
            // a question shape of that type, while 3 and 7 are the positions without any question
            // shape.
            answerList01.Add(ShapeType.RIGHT_TRIANGLE_PXPY);
            answerList02.Add(ShapeType.RIGHT_TRIANGLE_NXPY);
            answerList03.Add(ShapeType.RECTANGLE_HORIZONTAL);
            answerList04.Add(ShapeType.RECTANGLE_HORIZONTAL);
            answerList05.Add(ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_PXNY);
            answerList06.Add(ShapeType.RIGHT_TRIANGLE_NXNY);
            answerList07.Add(ShapeType.RECTANGLE_HORIZONTAL);
            answerList08.Add(ShapeType.RECTANGLE_HORIZONTAL);
            answerList09.Add(ShapeType.EQUAL_TRIANGLE_RIGHT);
            answerList10.Add(ShapeType.HALF_GRID_RECTANGLE_VERTICAL);
            answerList11.Add(ShapeType.HALF_GRID_RECTANGLE_VERTICAL);
        }
        // Arrangement 1 replaces the second horizontal rectangle option with two SQUARE options,
        // giving ten filled slots.
        if (currentRandomArrangementShape == 1)
        {
            optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_PXPY, true, true);
            optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_NXPY, true, true);
            optionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RECTANGLE_HORIZONTAL, true, true);
            optionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_PXNY, true, true);
            optionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_NXNY, true, true);
            optionShapeArray[5].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.SQUARE, true, true);
            optionShapeArray[6].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.SQUARE, true, true);
            optionShapeArray[7].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.EQUAL_TRIANGLE_RIGHT, true, true);
            optionShapeArray[8].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, true, true);
            optionShapeArray[9].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, true, true);
            totalShapeObject = 10;

            // In this arrangement, positions 2, 3, 6 and 7 each hold both RECTANGLE_HORIZONTAL and
            // SQUARE. The other positions keep the single type they had in arrangement 0.
            answerList01.Add(ShapeType.RIGHT_TRIANGLE_PXPY);
            answerList02.Add(ShapeType.RIGHT_TRIANGLE_NXPY);
            answerList03.Add(ShapeType.RECTANGLE_HORIZONTAL);
            answerList03.Add(ShapeType.SQUARE);
            answerList04.Add(ShapeType.RECTANGLE_HORIZONTAL);
            answerList04.Add(ShapeType.SQUARE);
            answerList05.Add(ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_PXNY);
            answerList06.Add(ShapeType.RIGHT_TRIANGLE_NXNY);
            answerList07.Add(ShapeType.RECTANGLE_HORIZONTAL);
            answerList07.Add(ShapeType.SQUARE);
            answerList08.Add(ShapeType.RECTANGLE_HORIZONTAL);
            answerList08.Add(ShapeType.SQUARE);
            answerList09.Add(ShapeType.EQUAL_TRIANGLE_RIGHT);
            answerList10.Add(ShapeType.HALF_GRID_RECTANGLE_VERTICAL);
            answerList11.Add(ShapeType.HALF_GRID_RECTANGLE_VERTICAL);
        }

        // Maps the eleven lists to the eleven arrangement positions, in order.
        answerArray[0] = answerList01;
        answerArray[1] = answerList02;
        answerArray[2] = answerList03;
        answerArray[3] = answerList04;
        answerArray[4] = answerList05;
        answerArray[5] = answerList06;
        answerArray[6] = answerList07;
        answerArray[7] = answerList08;
        answerArray[8] = answerList09;
        answerArray[9] = answerList10;
        answerArray[10] = answerList11;

        // Uses the same pairing loop as the duck. For example, with grid case 1, i = 10 sends list
        // 11 to cell 23 and adds that cell to activeGridList.
        for (int i = 0; i < answerArray.Length; i++)
        {
            gridObjectArray[currentGridArrangementArray[i]].GetComponent<P26_CakeGridScript>().SetUpAnswerShapeTypeList(answerArray[i]);
            activeGridList.Add(gridObjectArray[currentGridArrangementArray[i]]);
        }

    }

}
