/*
 * Builds two shadow puzzles for the cake decoration scene: a flower pot (ID 41) and a car (ID 42).
 * Each method first picks one of two grid placements at random and, for the flower pot, one of
 * three option-shape sets. It then fills a ten-entry table of grid indices, puts question shapes
 * on some of those cells and draws the puzzle sprite anchored at the first cell. Next it
 * configures the option shapes and records their count in totalShapeObject. Finally it gives each
 * of the ten cells a list of the shape types it accepts. Both methods only append to the class's
 * activeQuestionShapeList and activeGridList, so entries from an earlier puzzle stay there unless
 * they are cleared first.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class P26_ScriptManager_CakeDeluxe : MonoBehaviour
{
    private void SetUpShadowID41FlowerPot()
    {
        // Unity's integer Random.Range excludes the upper bound, so randomIndex is 0, 1 or 2 and
        // picks one of the three option blocks below, while random2Index is 0 or 1 and picks the
        // grid placement.
        int randomIndex = Random.Range(0, 3);
        int random2Index = Random.Range(0, 2);

        Debug.Log("set up shadow question ID 41, flower pot with gridArragementID: " + random2Index + ", ShapeArrangementID: " + randomIndex);

        //question
        int[] xyGridPosAnswer = new int[10];

        // answerShapeType[i] will hold the shape types accepted at grid cell xyGridPosAnswer[i];
        // the final loop pairs the two arrays by index.
        List<ShapeType>[] answerShapeType = new List<ShapeType>[10];

        // One list per answer cell, all created empty; if randomIndex matched no block, every cell
        // would receive an empty list and totalShapeObject would keep its previous value.
        List<ShapeType> list1 = new List<ShapeType>();
        List<ShapeType> list2 = new List<ShapeType>();
        List<ShapeType> list3 = new List<ShapeType>();
        List<ShapeType> list4 = new List<ShapeType>();
        List<ShapeType> list5 = new List<ShapeType>();
        List<ShapeType> list6 = new List<ShapeType>();
        List<ShapeType> list7 = new List<ShapeType>();
        List<ShapeType> list8 = new List<ShapeType>();
        List<ShapeType> list9 = new List<ShapeType>();
        List<ShapeType> list10 = new List<ShapeType>();

        // The placement must be chosen before anything below, because the question shapes, the
        // sprite anchor and the final loop all read xyGridPosAnswer; each case fully replaces the
        // zero-filled array.
        switch (random2Index)
        {
            case 0:
                // Entries come in neighbouring pairs (1,2), (6,7) and so on, each pair five
                // indices after the previous one; case 1 is case 0 with every index raised by one.
                xyGridPosAnswer = new int[10] { 1, 2, 6, 7, 11, 12, 16, 17, 21, 22 };
                break;
            case 1:
                xyGridPosAnswer = new int[10] { 2, 3, 7, 8, 12, 13, 17, 18, 22, 23 };
                break;
        }

        //set up question shape
        questionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.HALF_CIRCLE_UP, gridObjectArray[xyGridPosAnswer[0]], 0);
        // Only entries 0, 2, 4, 5, 6 and 8 get a question shape, so six of the ten cells anchor
        // one. With random2Index 0, for example, HALF_CIRCLE_UP goes on grid index 1 and
        // TRAPEZOID_DOWN on grid index 21.
        questionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.HALF_CIRCLE_DOWN, gridObjectArray[xyGridPosAnswer[2]], 0);
        questionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXPY, gridObjectArray[xyGridPosAnswer[4]], 4);
        questionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXPY, gridObjectArray[xyGridPosAnswer[5]], 3);
        questionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.RECTANGLE_HORIZONTAL, gridObjectArray[xyGridPosAnswer[6]], 0);
        questionShapeArray[5].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.TRAPEZOID_DOWN, gridObjectArray[xyGridPosAnswer[8]], 0);

        // Each question shape set up above is appended in the same order, and the list is never
        // reset here.
        activeQuestionShapeList.Add(questionShapeArray[0]);
        activeQuestionShapeList.Add(questionShapeArray[1]);
        activeQuestionShapeList.Add(questionShapeArray[2]);
        activeQuestionShapeList.Add(questionShapeArray[3]);
        activeQuestionShapeList.Add(questionShapeArray[4]);
        activeQuestionShapeList.Add(questionShapeArray[5]);


        //set up spr and size and position
        SetUpIcingLayerSpriteSizeAndPosition(flowerPotSprite, gridObjectArray[xyGridPosAnswer[0]], 2, 5, 150, 350, 750);

        // Exactly one of the three blocks runs for a given randomIndex; each block configures the
        // option shapes and fills the per-cell accepted-type lists.
        if (randomIndex == 0)
        {
            //set up option shape
            optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_CIRCLE_UP, true, true);
            optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_CIRCLE_DOWN, true, true);
            optionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXPY, true, true);
            optionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXPY, true, true);
            optionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.SQUARE, true, true);
            optionShapeArray[5].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.SQUARE, true, true);
            optionShapeArray[6].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.TRAPEZOID_DOWN, true, true);
            // Matches the seven option entries 0..6 configured just above.
            totalShapeObject = 7;

            // Cells 0-1 accept HALF_CIRCLE_UP, cells 2-3 HALF_CIRCLE_DOWN and cells 8-9
            // TRAPEZOID_DOWN. Cells 6 and 7 each accept SQUARE, matching the two SQUARE options,
            // while the question shows a single RECTANGLE_HORIZONTAL on cell 6.
            list1.Add(ShapeType.HALF_CIRCLE_UP);
            list2.Add(ShapeType.HALF_CIRCLE_UP);
            list3.Add(ShapeType.HALF_CIRCLE_DOWN);
            list4.Add(ShapeType.HALF_CIRCLE_DOWN);
            list5.Add(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXPY);
            list6.Add(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXPY);
            list7.Add(ShapeType.SQUARE);
            list8.Add(ShapeType.SQUARE);
            list9.Add(ShapeType.TRAPEZOID_DOWN);
            list10.Add(ShapeType.TRAPEZOID_DOWN);

        }
        if (randomIndex == 1)
        {
            // Left and right half circles replace the up and down ones: cells 0 and 2 accept LEFT,
            // and cells 1 and 3 accept RIGHT.
            optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_CIRCLE_LEFT, true, true);
            optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_CIRCLE_RIGHT, true, true);
            optionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXPY, true, true);
            optionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXPY, true, true);
            optionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_NXNY, true, true);
            optionShapeArray[5].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_NXPY, true, true);
            optionShapeArray[6].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_PXNY, true, true);
            optionShapeArray[7].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_PXPY, true, true);
            optionShapeArray[8].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.TRAPEZOID_DOWN, true, true);
            // Covers the nine option entries 0..8.
            totalShapeObject = 9;

            list1.Add(ShapeType.HALF_CIRCLE_LEFT);
            list2.Add(ShapeType.HALF_CIRCLE_RIGHT);
            list3.Add(ShapeType.HALF_CIRCLE_LEFT);
            list4.Add(ShapeType.HALF_CIRCLE_RIGHT);
            list5.Add(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXPY);
            list6.Add(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXPY);
            // Cell 6 accepts any of the four right triangles offered in option entries 4..7.
            list7.Add(ShapeType.RIGHT_TRIANGLE_NXNY);
            list7.Add(ShapeType.RIGHT_TRIANGLE_NXPY);
            list7.Add(ShapeType.RIGHT_TRIANGLE_PXNY);
            list7.Add(ShapeType.RIGHT_TRIANGLE_PXPY);
            // list8 becomes a separate List holding the same four types instead of sharing list7's
            // instance, so both cells accept the same set but a later change to one list does not
            // show in the other.
            list8 = new List<ShapeType>(list7);
            list9.Add(ShapeType.TRAPEZOID_DOWN);
            list10.Add(ShapeType.TRAPEZOID_DOWN);

        }
        if (randomIndex == 2)
        {
            // Four quarter circles replace the half circles, and totalShapeObject 10 covers option
            // entries 0..9.
            optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_CIRCLE_NXNY, true, true);
            optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_CIRCLE_NXPY, true, true);
            optionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_CIRCLE_PXNY, true, true);
            optionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_CIRCLE_PXPY, true, true);
            optionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXPY, true, true);
            optionShapeArray[5].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXPY, true, true);
            optionShapeArray[6].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.ISOCELES_TRIANGLE_UP, true, true);
            optionShapeArray[7].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_PXNY, true, true);
            optionShapeArray[8].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_NXNY, true, true);
            optionShapeArray[9].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.TRAPEZOID_DOWN, true, true);
            totalShapeObject = 10;

            // Cells 0..3 each accept exactly one quarter circle, in the order NXPY, PXPY, NXNY,
            // PXNY.
            list1.Add(ShapeType.QUAD_CIRCLE_NXPY);
            list2.Add(ShapeType.QUAD_CIRCLE_PXPY);
            list3.Add(ShapeType.QUAD_CIRCLE_NXNY);
            list4.Add(ShapeType.QUAD_CIRCLE_PXNY);
            list5.Add(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXPY);
            list6.Add(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXPY);
            // Cells 6 and 7 each accept ISOCELES_TRIANGLE_UP plus two right triangles. Of the
            // offered right triangles, RIGHT_TRIANGLE_PXNY is accepted at cell 6 and
            // RIGHT_TRIANGLE_NXNY at cell 7.
            list7.Add(ShapeType.ISOCELES_TRIANGLE_UP);
            list7.Add(ShapeType.RIGHT_TRIANGLE_NXPY);
            list7.Add(ShapeType.RIGHT_TRIANGLE_PXNY);
            list8.Add(ShapeType.ISOCELES_TRIANGLE_UP);
            list8.Add(ShapeType.RIGHT_TRIANGLE_PXPY);
            list8.Add(ShapeType.RIGHT_TRIANGLE_NXNY);
            list9.Add(ShapeType.TRAPEZOID_DOWN);
            list10.Add(ShapeType.TRAPEZOID_DOWN);


        }


        // Entry i is the list for grid index xyGridPosAnswer[i], and the array stores references
        // to these list objects.
        answerShapeType[0] = list1;
        answerShapeType[1] = list2;
        answerShapeType[2] = list3;
        answerShapeType[3] = list4;
        answerShapeType[4] = list5;
        answerShapeType[5] = list6;
        answerShapeType[6] = list7;
        answerShapeType[7] = list8;
        answerShapeType[8] = list9;
        answerShapeType[9] = list10;


        //set grid list
        for (int i = 0; i < answerShapeType.Length; i++)
        {
            // Runs over all ten entries, so xyGridPosAnswer must hold ten valid indices into
            // gridObjectArray. Each cell gets its accepted-type list and is then appended to
            // activeGridList.
            gridObjectArray[xyGridPosAnswer[i]].GetComponent<P26_CakeGridScript>().SetUpAnswerShapeTypeList(answerShapeType[i]);

            activeGridList.Add(gridObjectArray[xyGridPosAnswer[i]]);
        }

    }



    private void SetUpShadowID42Car()
    {
        // Random.Range(0, 1) on integers can only return 0, so the single option block below
        // always runs; random2Index still picks one of the two placements.
        int randomIndex = Random.Range(0, 1);
        int random2Index = Random.Range(0, 2);

        Debug.Log("set up shadow question ID 41, flower pot with gridArragementID: " + random2Index + ", ShapeArrangementID: " + randomIndex);

        //question
        int[] xyGridPosAnswer = new int[10];

        List<ShapeType>[] answerShapeType = new List<ShapeType>[10];

        List<ShapeType> list1 = new List<ShapeType>();
        List<ShapeType> list2 = new List<ShapeType>();
        List<ShapeType> list3 = new List<ShapeType>();
        List<ShapeType> list4 = new List<ShapeType>();
        List<ShapeType> list5 = new List<ShapeType>();
        List<ShapeType> list6 = new List<ShapeType>();
        List<ShapeType> list7 = new List<ShapeType>();
        List<ShapeType> list8 = new List<ShapeType>();
        List<ShapeType> list9 = new List<ShapeType>();
        List<ShapeType> list10 = new List<ShapeType>();

        switch (random2Index)
        {
            case 0:
                // Entries form runs of 2, 4 and 4 neighbouring indices (6-7, 10-13, 15-18), and
                // case 1 adds one to each.
                xyGridPosAnswer = new int[10] { 6, 7, 10, 11, 12, 13, 15, 16, 17, 18 };
                break;
            case 1:
                xyGridPosAnswer = new int[10] { 7, 8, 11, 12, 13, 14, 16, 17, 18, 19 };
                break;

        }

        //set up question shape
        questionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.TRAPEZOID_UP, gridObjectArray[xyGridPosAnswer[0]], 0);
        // The three TRAPEZOID_UP shapes anchor at entries 0, 2 and 4, and the four
        // HALF_GRID_RECTANGLE_VERTICAL shapes take entries 6..9, one per cell.
        questionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.TRAPEZOID_UP, gridObjectArray[xyGridPosAnswer[2]], 0);
        questionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.TRAPEZOID_UP, gridObjectArray[xyGridPosAnswer[4]], 4);
        questionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY, gridObjectArray[xyGridPosAnswer[3]], 4);
        questionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXNY, gridObjectArray[xyGridPosAnswer[4]], 3);
        questionShapeArray[5].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, gridObjectArray[xyGridPosAnswer[6]], 4);
        questionShapeArray[6].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, gridObjectArray[xyGridPosAnswer[7]], 3);
        questionShapeArray[7].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, gridObjectArray[xyGridPosAnswer[8]], 4);
        questionShapeArray[8].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, gridObjectArray[xyGridPosAnswer[9]], 3);

        // All nine are appended, so this puzzle adds three more entries to activeQuestionShapeList
        // than the flower pot does.
        activeQuestionShapeList.Add(questionShapeArray[0]);
        activeQuestionShapeList.Add(questionShapeArray[1]);
        activeQuestionShapeList.Add(questionShapeArray[2]);
        activeQuestionShapeList.Add(questionShapeArray[3]);
        activeQuestionShapeList.Add(questionShapeArray[4]);
        activeQuestionShapeList.Add(questionShapeArray[5]);
        activeQuestionShapeList.Add(questionShapeArray[6]);
        activeQuestionShapeList.Add(questionShapeArray[7]);
        activeQuestionShapeList.Add(questionShapeArray[8]);


        //set up spr and size and position
        SetUpIcingLayerSpriteSizeAndPosition(carSprite, gridObjectArray[xyGridPosAnswer[0]], 4, 3, 150, 600, 450);

        // Always true given the draw above. The nine options repeat the nine question shapes'
        // types in the same order, which matches totalShapeObject = 9.
        if (randomIndex == 0)
        {
            //set up option shape
            optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.TRAPEZOID_UP, true, true);
            optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.TRAPEZOID_UP, true, true);
            optionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.TRAPEZOID_UP, true, true);
            optionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY, true, true);
            optionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXNY, true, true);
            optionShapeArray[5].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, true, true);
            optionShapeArray[6].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, true, true);
            optionShapeArray[7].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, true, true);
            optionShapeArray[8].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, true, true);
            totalShapeObject = 9;

            // Cells 3 and 4 accept either TRAPEZOID_UP or a corner triangle, so with random2Index
            // 0 grid index 11 takes TRAPEZOID_UP or QUAD_GRID_TRIANGLE_VERTICAL_NXNY. Cells 6..9
            // accept only HALF_GRID_RECTANGLE_VERTICAL.
            list1.Add(ShapeType.TRAPEZOID_UP);
            list2.Add(ShapeType.TRAPEZOID_UP);
            list3.Add(ShapeType.TRAPEZOID_UP);
            list4.Add(ShapeType.TRAPEZOID_UP);
            list4.Add(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY);
            list5.Add(ShapeType.TRAPEZOID_UP);
            list5.Add(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXNY);
            list6.Add(ShapeType.TRAPEZOID_UP);
            list7.Add(ShapeType.HALF_GRID_RECTANGLE_VERTICAL);
            list8.Add(ShapeType.HALF_GRID_RECTANGLE_VERTICAL);
            list9.Add(ShapeType.HALF_GRID_RECTANGLE_VERTICAL);
            list10.Add(ShapeType.HALF_GRID_RECTANGLE_VERTICAL);

        }


        // Uses the same pairing as the flower pot: entry i belongs to grid index
        // xyGridPosAnswer[i].
        answerShapeType[0] = list1;
        answerShapeType[1] = list2;
        answerShapeType[2] = list3;
        answerShapeType[3] = list4;
        answerShapeType[4] = list5;
        answerShapeType[5] = list6;
        answerShapeType[6] = list7;
        answerShapeType[7] = list8;
        answerShapeType[8] = list9;
        answerShapeType[9] = list10;


        //set grid list
        for (int i = 0; i < answerShapeType.Length; i++)
        {
            // Same registration loop, so activeGridList gains ten cells per call; calling either
            // method again without clearing it would list cells twice.
            gridObjectArray[xyGridPosAnswer[i]].GetComponent<P26_CakeGridScript>().SetUpAnswerShapeTypeList(answerShapeType[i]);

            activeGridList.Add(gridObjectArray[xyGridPosAnswer[i]]);
        }

    }

}
