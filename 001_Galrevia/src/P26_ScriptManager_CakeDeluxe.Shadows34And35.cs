/*
 * Builds two shadow-matching puzzle layouts on a shared cake grid, one for question 34 and one for
 * question 35. Each method makes two random picks: a grid placement and a set of option shapes. It
 * places fixed question shapes onto chosen grid cells, sizes the icing sprite from the first
 * chosen cell and fills the option shapes. It then gives each chosen cell a list of accepted shape
 * types and records the cells and question shapes in the active lists. Both methods read the
 * class's shape and grid arrays, set totalShapeObject and only add to activeQuestionShapeList and
 * activeGridList, so entries from an earlier layout remain unless the lists were emptied first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public partial class P26_ScriptManager_CakeDeluxe : MonoBehaviour
{
    /// <summary>
    /// Lays out question 34 on six cells taken as three pairs of neighbouring indices, each pair
    /// five above the one before.
    /// </summary>
    void SetUpShadowID34Rocket()
    {
        // Random.Range with int bounds excludes the upper bound, so shapeArrangementID is 0, 1 or
        // 2 and gridArragementID is 0 or 1, and each value has a matching branch below.
        int shapeArrangementID = Random.Range(0, 3), gridArragementID = Random.Range(0, 2);

        // Logs both random picks, which together fix the whole layout.
        Debug.Log("set up shadow question ID 34, rocket with gridArragementID: " + gridArragementID + ", ShapeArrangementID: " + shapeArrangementID);

        // Both switch cases replace this array. Its length of six must match answerShapeTypeList,
        // since the final loop indexes both with the same counter.
        int[] gridIndex = new int[] { 0, 0, 0, 0, 0, 0 };
        // Slot i holds the accepted shape types for the cell at gridIndex[i].
        List<ShapeType>[] answerShapeTypeList = new List<ShapeType>[6];
        // A cell is handed every type added to its list, so one arrangement can give a cell more
        // than one accepted type.
        List<ShapeType> answerShapeType1List = new List<ShapeType>();
        List<ShapeType> answerShapeType2List = new List<ShapeType>();
        List<ShapeType> answerShapeType3List = new List<ShapeType>();
        List<ShapeType> answerShapeType4List = new List<ShapeType>();
        List<ShapeType> answerShapeType5List = new List<ShapeType>();
        List<ShapeType> answerShapeType6List = new List<ShapeType>();


        // Case 1 adds one to every index of case 0, for example 6 becomes 7 and 17 becomes 18, so
        // the six cells keep the same relative layout.
        switch (gridArragementID)
        {               
            case 0:
                gridIndex = new int[] { 6, 7, 11, 12, 16, 17 };
                break;
            case 1:
                gridIndex = new int[] { 7, 8, 12, 13, 17, 18 };
                break;
        }

        // Question shapes sit only on gridIndex[0], [2], [4] and [5]. Cells [1] and [3] get no
        // question shape of their own but still receive answer lists below.
        questionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape
            ( ShapeType.ISOCELES_TRIANGLE_UP, gridObjectArray[gridIndex[0]], 0);

        questionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape
            (ShapeType.TRAPEZOID_UP, gridObjectArray[gridIndex[2]], 0);

        questionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape
            (ShapeType.EQUAL_TRIANGLE_DOWN, gridObjectArray[gridIndex[4]], 0);

        questionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape
            (ShapeType.EQUAL_TRIANGLE_DOWN, gridObjectArray[gridIndex[5]], 0);


        // Only the four shapes placed above are registered, so questionShapeArray entries from
        // index 4 on stay out of this layout's list.
        activeQuestionShapeList.Add(questionShapeArray[0]);
        activeQuestionShapeList.Add(questionShapeArray[1]);
        activeQuestionShapeList.Add(questionShapeArray[2]);
        activeQuestionShapeList.Add(questionShapeArray[3]);

        // Anchors the rocket sprite on the first chosen cell with a 2 by 3 span. The values 300
        // and 450 equal 2 and 3 times 150.
        SetUpIcingLayerSpriteSizeAndPosition(rocketSprite, gridObjectArray[gridIndex[0]], 2, 3, 150, 300, 450);

        // Arrangement 0 uses five options. Cells [2] and [3] both list TRAPEZOID_UP, although only
        // one trapezoid option is set.
        if (shapeArrangementID == 0)
        {
            optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_NXPY, true, true);
            optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_PXPY, true, true);

            optionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.TRAPEZOID_UP, true, true);

            optionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.EQUAL_TRIANGLE_DOWN, true, true);

            optionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.EQUAL_TRIANGLE_DOWN, true, true);

            // totalShapeObject matches the number of option slots set in this branch, 5 here.
            // Slots beyond that count are not touched by this method.
            totalShapeObject = 5;

            // Answer list n ends up on gridIndex[n-1], so list 1 belongs to the first chosen cell.
            answerShapeType1List.Add(ShapeType.RIGHT_TRIANGLE_NXPY);
            answerShapeType2List.Add(ShapeType.RIGHT_TRIANGLE_PXPY);

            answerShapeType3List.Add(ShapeType.TRAPEZOID_UP);
            answerShapeType4List.Add(ShapeType.TRAPEZOID_UP);

            answerShapeType5List.Add(ShapeType.EQUAL_TRIANGLE_DOWN);
            answerShapeType6List.Add(ShapeType.EQUAL_TRIANGLE_DOWN);
        }


        // Arrangement 1 uses ten options: two right triangles, two half-grid rectangles and six
        // quad-grid triangles. Cells [2] and [3] each accept a half-grid rectangle or one
        // quad-grid triangle. Cells [4] and [5] accept only the NXNY and the PXNY quad-grid
        // triangle respectively.
        if (shapeArrangementID == 1)
        {
            optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_NXPY, true, true);
            optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_PXPY, true, true);

            optionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, true, true);
            optionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, true, true);

            optionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXPY, true, true);
            optionShapeArray[5].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXPY, true, true);

            optionShapeArray[6].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY, true, true);
            optionShapeArray[7].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXNY, true, true);

            optionShapeArray[8].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY, true, true);
            optionShapeArray[9].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXNY, true, true);

            // Ten is the highest option count in either method, so optionShapeArray must hold at
            // least ten entries.
            totalShapeObject = 10;

            answerShapeType1List.Add(ShapeType.RIGHT_TRIANGLE_NXPY);
            answerShapeType2List.Add(ShapeType.RIGHT_TRIANGLE_PXPY);

            answerShapeType3List.Add(ShapeType.HALF_GRID_RECTANGLE_VERTICAL);
            answerShapeType4List.Add(ShapeType.HALF_GRID_RECTANGLE_VERTICAL);            

            answerShapeType3List.Add(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXPY);
            answerShapeType4List.Add(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXPY);

            answerShapeType5List.Add(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY);
            answerShapeType6List.Add(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXNY);

            answerShapeType5List.Add(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY);
            answerShapeType6List.Add(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXNY);
        }

        // Arrangement 2 uses eight options. Cells [2] and [3] each take an EQUAL_TRIANGLE_UP or
        // one quad-grid triangle, and cells [4] and [5] take one EQUAL_TRIANGLE_DOWN each.
        if (shapeArrangementID == 2)
        {
            optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_NXNY, true, true);
            optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_PXPY, true, true);

            optionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.EQUAL_TRIANGLE_UP, true, true);
            optionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.EQUAL_TRIANGLE_UP, true, true);

            optionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.EQUAL_TRIANGLE_DOWN, true, true);
            optionShapeArray[5].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.EQUAL_TRIANGLE_DOWN, true, true);

            optionShapeArray[6].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY, true, true);
            optionShapeArray[7].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXNY, true, true);
            totalShapeObject = 8;

            answerShapeType1List.Add(ShapeType.RIGHT_TRIANGLE_NXNY);
            answerShapeType2List.Add(ShapeType.RIGHT_TRIANGLE_PXPY);

            answerShapeType3List.Add(ShapeType.EQUAL_TRIANGLE_UP);
            answerShapeType3List.Add(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY);

            answerShapeType4List.Add(ShapeType.EQUAL_TRIANGLE_UP);
            answerShapeType4List.Add(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXNY);

            answerShapeType5List.Add(ShapeType.EQUAL_TRIANGLE_DOWN);

            answerShapeType6List.Add(ShapeType.EQUAL_TRIANGLE_DOWN);
        }

        // Packs the six lists into slots 0 to 5 in the same order as gridIndex.
        answerShapeTypeList[0] = answerShapeType1List;
        answerShapeTypeList[1] = answerShapeType2List;
        answerShapeTypeList[2] = answerShapeType3List;
        answerShapeTypeList[3] = answerShapeType4List;
        answerShapeTypeList[4] = answerShapeType5List;
        answerShapeTypeList[5] = answerShapeType6List;

        // Hands each answer list to its cell and marks the cell active. The i-th list pairs with
        // gridIndex[i], so reordering either array changes which cell accepts which shapes; with
        // gridArragementID 0, list 3 goes to cell 11.
        for (int i = 0; i < answerShapeTypeList.Length; i++)
        {
            gridObjectArray[gridIndex[i]].GetComponent<P26_CakeGridScript>().SetUpAnswerShapeTypeList(answerShapeTypeList[i]);
            activeGridList.Add(gridObjectArray[gridIndex[i]]);
        }
    }

    /// <summary>
    /// Lays out question 35 on seven cells in three runs of neighbouring indices: for case 0 these
    /// are 7, then 11 and 12, then 15 to 18.
    /// </summary>
    void SetUpShadowID35Ship()
    {
        // Same ranges as question 34: three shape arrangements and two grid placements.
        int shapeArrangementID = Random.Range(0, 3), gridArragementID = Random.Range(0, 2);

        Debug.Log("set up shadow question ID 35, ship with gridArragementID: " + gridArragementID + ", ShapeArrangementID: " + shapeArrangementID);
        // Seven entries to match the seven answer lists. Both switch cases replace it.
        int[] gridIndex = new int[] { 0, 0, 0, 0, 0, 0, 0 };
        List<ShapeType>[] answerShapeTypeList = new List<ShapeType>[7];

        List<ShapeType> answerShapeType1List = new List<ShapeType>();
        List<ShapeType> answerShapeType2List = new List<ShapeType>();
        List<ShapeType> answerShapeType3List = new List<ShapeType>();
        List<ShapeType> answerShapeType4List = new List<ShapeType>();
        List<ShapeType> answerShapeType5List = new List<ShapeType>();
        List<ShapeType> answerShapeType6List = new List<ShapeType>();
        List<ShapeType> answerShapeType7List = new List<ShapeType>();

        switch (gridArragementID)
        {               
            case 0:
                // Case 1 again adds one to each index of case 0, for example 15 becomes 16.
                gridIndex = new int[] { 7, 11, 12, 15, 16, 17, 18 };
                break;
            case 1:
                gridIndex = new int[] { 8, 12, 13, 16, 17, 18, 19 };
                break;
        }

        // Five question shapes go on gridIndex[0], [1], [4], [3] and [6]. questionShapeArray[2]
        // goes on gridIndex[4] and questionShapeArray[3] on gridIndex[3], so array order does not
        // follow cell order. Cells [2] and [5] hold no question shape.
        questionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape
            (ShapeType.HALF_GRID_RECTANGLE_VERTICAL , gridObjectArray[gridIndex[0]], 0);

        questionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape
            (ShapeType.TRAPEZOID_UP, gridObjectArray[gridIndex[1]], 0);

        questionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape
            (ShapeType.RECTANGLE_HORIZONTAL, gridObjectArray[gridIndex[4]], 0);

        questionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape
            (ShapeType.RIGHT_TRIANGLE_NXNY, gridObjectArray[gridIndex[3]], 0);

        questionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape
            (ShapeType.RIGHT_TRIANGLE_PXNY, gridObjectArray[gridIndex[6]], 0);

        // All five placed question shapes are registered, in array order rather than cell order.
        activeQuestionShapeList.Add(questionShapeArray[0]);
        activeQuestionShapeList.Add(questionShapeArray[1]);
        activeQuestionShapeList.Add(questionShapeArray[2]);
        activeQuestionShapeList.Add(questionShapeArray[3]);
        activeQuestionShapeList.Add(questionShapeArray[4]);

        // The ship sprite is anchored on gridIndex[0] with a 4 by 3 span. The values 600 and 450
        // equal 4 and 3 times 150.
        SetUpIcingLayerSpriteSizeAndPosition(shipSprite, gridObjectArray[gridIndex[0]], 4, 3, 150, 600, 450);

        // Arrangement 0 has five options, one for each question shape. Cells [1] and [2] both list
        // TRAPEZOID_UP, and cells [4] and [5] both list RECTANGLE_HORIZONTAL, each pair matching a
        // single option.
        if (shapeArrangementID == 0)
        {
            optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, true, true);

            optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.TRAPEZOID_UP, true, true);

            optionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RECTANGLE_HORIZONTAL, true, true);

            optionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_NXNY, true, true);

            optionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_PXNY, true, true);

            totalShapeObject = 5;

            answerShapeType1List.Add(ShapeType.HALF_GRID_RECTANGLE_VERTICAL);

            answerShapeType2List.Add(ShapeType.TRAPEZOID_UP);

            answerShapeType3List.Add(ShapeType.TRAPEZOID_UP);

            answerShapeType4List.Add(ShapeType.RIGHT_TRIANGLE_NXNY);

            answerShapeType5List.Add(ShapeType.RECTANGLE_HORIZONTAL);

            answerShapeType6List.Add(ShapeType.RECTANGLE_HORIZONTAL);

            answerShapeType7List.Add(ShapeType.RIGHT_TRIANGLE_PXNY);
        }


        // Arrangement 1 has eight options. Cells [4] and [5] each accept either a horizontal or a
        // vertical half-grid rectangle, while cell [0] takes only the vertical one.
        if (shapeArrangementID == 1)
        {
            optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_NXNY, true, true);
            optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_PXNY, true, true);

            optionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, true, true);
            optionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, true, true);

            optionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, true, true);
            optionShapeArray[5].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL, true, true);

            optionShapeArray[6].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL, true, true);

            optionShapeArray[7].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.TRAPEZOID_UP, true, true);

            totalShapeObject = 8;

            answerShapeType1List.Add(ShapeType.HALF_GRID_RECTANGLE_VERTICAL);

            answerShapeType2List.Add(ShapeType.TRAPEZOID_UP);

            answerShapeType3List.Add(ShapeType.TRAPEZOID_UP);

            answerShapeType4List.Add(ShapeType.RIGHT_TRIANGLE_NXNY);

            answerShapeType5List.Add(ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL);
            answerShapeType5List.Add(ShapeType.HALF_GRID_RECTANGLE_VERTICAL);

            answerShapeType6List.Add(ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL);
            answerShapeType6List.Add(ShapeType.HALF_GRID_RECTANGLE_VERTICAL);

            answerShapeType7List.Add(ShapeType.RIGHT_TRIANGLE_PXNY);
        }

        // Arrangement 2 has nine options and the widest answer lists. For example, cell [4] takes
        // ISOCELES_TRIANGLE_DOWN, RIGHT_TRIANGLE_PXNY or RIGHT_TRIANGLE_NXPY, and cell [5] takes
        // ISOCELES_TRIANGLE_DOWN, RIGHT_TRIANGLE_NXNY or RIGHT_TRIANGLE_PXPY.
        if (shapeArrangementID == 2)
        {
            optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, true, true);

            optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.EQUAL_TRIANGLE_UP, true, true);
            optionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.EQUAL_TRIANGLE_UP, true, true);

            optionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY, true, true);
            optionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXNY, true, true);

            optionShapeArray[5].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.ISOCELES_TRIANGLE_DOWN, true, true);
            optionShapeArray[6].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.ISOCELES_TRIANGLE_DOWN, true, true);

            optionShapeArray[7].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_NXPY, true, true);
            optionShapeArray[8].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_PXPY, true, true);

            totalShapeObject = 9;

            answerShapeType1List.Add(ShapeType.HALF_GRID_RECTANGLE_VERTICAL);

            answerShapeType2List.Add(ShapeType.EQUAL_TRIANGLE_UP);
            answerShapeType2List.Add(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY);

            answerShapeType3List.Add(ShapeType.EQUAL_TRIANGLE_UP);
            answerShapeType3List.Add(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXNY);

            answerShapeType4List.Add(ShapeType.ISOCELES_TRIANGLE_DOWN);
            answerShapeType4List.Add(ShapeType.RIGHT_TRIANGLE_NXNY);

            answerShapeType5List.Add(ShapeType.ISOCELES_TRIANGLE_DOWN);
            answerShapeType5List.Add(ShapeType.RIGHT_TRIANGLE_PXNY);
            answerShapeType5List.Add(ShapeType.RIGHT_TRIANGLE_NXPY);

            answerShapeType6List.Add(ShapeType.ISOCELES_TRIANGLE_DOWN);
            answerShapeType6List.Add(ShapeType.RIGHT_TRIANGLE_NXNY);
            answerShapeType6List.Add(ShapeType.RIGHT_TRIANGLE_PXPY);


            answerShapeType7List.Add(ShapeType.RIGHT_TRIANGLE_PXNY);
        }

        // Slot order 0 to 6 must line up with gridIndex, which the loop below relies on.
        answerShapeTypeList[0] = answerShapeType1List;
        answerShapeTypeList[1] = answerShapeType2List;
        answerShapeTypeList[2] = answerShapeType3List;
        answerShapeTypeList[3] = answerShapeType4List;
        answerShapeTypeList[4] = answerShapeType5List;
        answerShapeTypeList[5] = answerShapeType6List;
        answerShapeTypeList[6] = answerShapeType7List;

        // Uses the same pairing as question 34: with gridArragementID 1, list 1 goes to cell 8 and
        // list 7 to cell 19.
        for (int i = 0; i < answerShapeTypeList.Length; i++)
        {
            gridObjectArray[gridIndex[i]].GetComponent<P26_CakeGridScript>().SetUpAnswerShapeTypeList(answerShapeTypeList[i]);
            activeGridList.Add(gridObjectArray[gridIndex[i]]);
        }
    }
}
