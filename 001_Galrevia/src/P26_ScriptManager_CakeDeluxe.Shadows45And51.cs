/*
 * Sets up two shadow-matching cake questions that share one pattern: pick a random cell placement
 * and a random option set with Unity's Random.Range, put fixed question shapes on the chosen grid
 * cells, and size an icing sprite from the first chosen cell. Then configure the option shapes,
 * record their count in totalShapeObject, and give each chosen cell its list of accepted shape
 * types. Both methods work on the shared questionShapeArray, optionShapeArray and gridObjectArray.
 * They append to activeQuestionShapeList and activeGridList without clearing them, and gridListID
 * must be filled before any shape or cell is touched, since every later step indexes through it.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public partial class P26_ScriptManager_CakeDeluxe : MonoBehaviour
{

   private void SetUpShadowID45Saterlite()
   {
        // Random.Range with int bounds excludes the upper bound, so shapeArrangementID is 0, 1 or
        // 2 and picks one of three option sets. gridArrangementID is 0 to 3 and picks one of four
        // cell placements.
        int shapeArrangementID = Random.Range(0, 3);
        int gridArrangementID = Random.Range(0, 4);

        // Logs both random picks, so a given layout can be matched to the variants that produced
        // it.
        Debug.Log("set up shadow question ID 45, saterlite with gridArragementID: " + gridArrangementID + ", ShapeArrangementID: " + shapeArrangementID);

        // This array is replaced in the switch. Every value gridArrangementID can take has a case,
        // so gridListID always ends up holding exactly ten indices into gridObjectArray.
        int[] gridListID = new int[10];

        // Slot i of this array holds the accepted-shape list for the cell at gridListID[i]. The
        // pairing is purely positional, so the assignment order further down must match the order
        // of gridListID.
        List<ShapeType>[] allGridArray = new List<ShapeType>[10];

        // There is one list per chosen cell, and all start empty. A variant only fills them, so a
        // list a variant skipped would reach its cell empty.
        List<ShapeType> listLT =  new List<ShapeType>();
        List<ShapeType> listLB = new List<ShapeType>();
        List<ShapeType> listMMM = new List<ShapeType>();
        List<ShapeType> listMBL = new List<ShapeType>();
        List<ShapeType> listMMLL = new List<ShapeType>();
        List<ShapeType> listMMLB = new List<ShapeType>();
        List<ShapeType> listMMRT = new List<ShapeType>();
        List<ShapeType> listRT =  new List<ShapeType>();
        List<ShapeType> listRM = new List<ShapeType>();
        List<ShapeType> listRB =  new List<ShapeType>();

        // The four placements are the same pattern moved by a fixed amount. Case 1 adds 1 to each
        // index of case 0 (0 becomes 1, 13 becomes 14), case 2 adds 5 (0 becomes 5, 13 becomes
        // 18), and case 3 adds 6 (0 becomes 6, 13 becomes 19).
        switch (gridArrangementID)
        {
            case 0:
                gridListID = new int[] {0, 3, 5, 6, 7, 8, 10,11, 12, 13};
                break;
            case 1:
                gridListID = new int[] {1, 4, 6, 7, 8, 9, 11, 12, 13, 14};
                break;
            case 2:
                gridListID = new int[] {5, 8, 10, 11, 12, 13, 15, 16, 17, 18};
                break;
            case 3:
                gridListID = new int[] {6, 9, 11, 12, 13, 14, 16, 17, 18, 19};
                break;
        };

        // Eight question shapes go on the cells at gridListID positions 0, 1, 2, 3, 5, 6, 7 and 9.
        // Positions 4 and 8 get no question shape here but still receive an answer list in the
        // loop below. Question shape 4 therefore sits on gridListID[5], not gridListID[4].
        questionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL, gridObjectArray[gridListID[0]], 4);
        questionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL, gridObjectArray[gridListID[1]], 3);
        questionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.SQUARE, gridObjectArray[gridListID[2]], 0);
        questionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.TRAPEZOID_UP, gridObjectArray[gridListID[3]], 0);
        questionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.SQUARE, gridObjectArray[gridListID[5]], 0);
        questionShapeArray[5].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL, gridObjectArray[gridListID[6]], 0);
        questionShapeArray[6].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.HALF_CIRCLE_DOWN, gridObjectArray[gridListID[7]], 0);
        questionShapeArray[7].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL, gridObjectArray[gridListID[9]], 0);

        // All eight configured question shapes are registered in the same order they were set up.
        // Adding another question shape means extending both blocks.
        activeQuestionShapeList.Add(questionShapeArray[0]);
        activeQuestionShapeList.Add(questionShapeArray[1]);
        activeQuestionShapeList.Add(questionShapeArray[2]);
        activeQuestionShapeList.Add(questionShapeArray[3]);
        activeQuestionShapeList.Add(questionShapeArray[4]);
        activeQuestionShapeList.Add(questionShapeArray[5]);
        activeQuestionShapeList.Add(questionShapeArray[6]);
        activeQuestionShapeList.Add(questionShapeArray[7]);

        // The icing sprite is sized and placed using the first chosen cell, gridListID[0], as its
        // anchor, so it moves together with the selected placement.
        SetUpIcingLayerSpriteSizeAndPosition(saterliteSprite, gridObjectArray[gridListID[0]], 4, 3, 150, 600, 370);


        //Cara 1
        if (shapeArrangementID == 0)
        {
            // The first option set configures nine options, indices 0 to 8. optionShapeArray[9] is
            // not touched in this branch, and totalShapeObject below records the count of 9.
            optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL, true, true);
            optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL, true, true);
            optionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL, true, true);
            optionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL, true, true);
            optionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.SQUARE, true, true);
            optionShapeArray[5].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.SQUARE, true, true);
            optionShapeArray[6].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.TRAPEZOID_UP, true, true);
            optionShapeArray[7].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_CIRCLE_NXNY, true, true);
            optionShapeArray[8].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_CIRCLE_PXNY, true, true);

            totalShapeObject = 9;

            // Each cell list here holds a single accepted type. listMBL and listMMLL both accept
            // TRAPEZOID_UP, so the one trapezoid option could satisfy either of those cells.
            listLT.Add(ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL);
            listLB.Add(ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL);
            listMMM.Add(ShapeType.SQUARE);
            listMBL.Add(ShapeType.TRAPEZOID_UP);
            listMMLL.Add(ShapeType.TRAPEZOID_UP);
            listMMLB.Add(ShapeType.SQUARE);
            listMMRT.Add(ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL);
            listRT.Add(ShapeType.QUAD_CIRCLE_NXNY);
            listRM.Add(ShapeType.QUAD_CIRCLE_PXNY);
            listRB.Add(ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL);

        }

        //Cara 2
        if (shapeArrangementID == 1)
        {
            // The second option set uses all ten options, indices 0 to 9. Four horizontal and four
            // vertical half rectangles are followed by a trapezoid and a half circle.
            optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL, true, true);
            optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL, true, true);
            optionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL, true, true);
            optionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL, true, true);
            optionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, true, true);
            optionShapeArray[5].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, true, true);
            optionShapeArray[6].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, true, true);
            optionShapeArray[7].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, true, true);
            optionShapeArray[8].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.TRAPEZOID_UP, true, true);
            optionShapeArray[9].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_CIRCLE_DOWN, true, true);

            totalShapeObject = 10;

            listLT.Add(ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL);
            listLB.Add(ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL);
            // listMMM and listMMLB accept the vertical half rectangle. listRT and listRM both
            // accept HALF_CIRCLE_DOWN, although the options above include only one such shape.
            listMMM.Add(ShapeType.HALF_GRID_RECTANGLE_VERTICAL);
            listMBL.Add(ShapeType.TRAPEZOID_UP);
            listMMLL.Add(ShapeType.TRAPEZOID_UP);
            listMMLB.Add(ShapeType.HALF_GRID_RECTANGLE_VERTICAL);
            listMMRT.Add(ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL);
            listRT.Add(ShapeType.HALF_CIRCLE_DOWN);
            listRM.Add(ShapeType.HALF_CIRCLE_DOWN);
            listRB.Add(ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL);

        }

        //Cara 3
        if (shapeArrangementID == 2)
        {
            // The third option set is also ten options. It keeps the four horizontal half
            // rectangles and adds four RIGHT_TRIANGLE_NXNY options.
            optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL, true, true);
            optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL, true, true);
            optionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL, true, true);
            optionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL, true, true);
            optionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_NXNY, true, true);
            optionShapeArray[5].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_NXNY, true, true);
            optionShapeArray[6].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_NXNY, true, true);
            optionShapeArray[7].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_NXNY, true, true);
            optionShapeArray[8].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.TRAPEZOID_UP, true, true);
            optionShapeArray[9].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_CIRCLE_DOWN, true, true);

            totalShapeObject = 10;

            listLT.Add(ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL);
            listLB.Add(ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL);
            // listMMM accepts all four right-triangle orientations. A cell here is matched by any
            // of them, even though every triangle option is configured as NXNY.
            listMMM.Add(ShapeType.RIGHT_TRIANGLE_NXNY);
            listMMM.Add(ShapeType.RIGHT_TRIANGLE_NXPY);
            listMMM.Add(ShapeType.RIGHT_TRIANGLE_PXNY);
            listMMM.Add(ShapeType.RIGHT_TRIANGLE_PXPY);
            listMBL.Add(ShapeType.TRAPEZOID_UP);
            listMMLL.Add(ShapeType.TRAPEZOID_UP);
            // The List<ShapeType> constructor copies the items, so listMMLB gets the same four
            // accepted types as a separate list. Changing one list later does not affect the
            // other.
            listMMLB = new List<ShapeType>(listMMM);
            listMMRT.Add(ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL);
            listRT.Add(ShapeType.HALF_CIRCLE_DOWN);
            listRM.Add(ShapeType.HALF_CIRCLE_DOWN);
            listRB.Add(ShapeType.HALF_GRID_RECTANGLE_HORIZONTAL);

        }

        // The lists are stored in the same order as the gridListID positions they belong to. For
        // example, listMMLB goes in slot 5 and so lands on the cell at gridListID[5].
        allGridArray[0] = listLT;
        allGridArray[1] = listLB;
        allGridArray[2] = listMMM;
        allGridArray[3] = listMBL;
        allGridArray[4] = listMMLL;
        allGridArray[5] = listMMLB;
        allGridArray[6] = listMMRT;
        allGridArray[7] = listRT;
        allGridArray[8] = listRM;
        allGridArray[9] = listRB;

        // Each of the ten chosen cells receives its accepted-type list on its P26_CakeGridScript
        // and is then added to activeGridList. With placement 0, slot 2 goes to cell 5 and slot 9
        // goes to cell 13.
        for(int i = 0; i < allGridArray.Length; i++)
        {
            gridObjectArray[gridListID[i]].GetComponent<P26_CakeGridScript>().SetUpAnswerShapeTypeList(allGridArray[i]);
            activeGridList.Add(gridObjectArray[gridListID[i]]);
        }



   }



   /// <summary>
   /// Builds the second question with the same steps as the first, on nine chosen cells. Each
   /// random pick has only two variants here.
   /// </summary>
   private void SetUpShadowID51Lion()
   {
        // Both picks are 0 or 1, because the upper bound of Random.Range excludes itself.
        int shapeArrangementID = Random.Range(0, 2);
        int gridArrangementID = Random.Range(0, 2);

        Debug.Log("set up shadow question ID 51, lion with gridArragementID: " + gridArrangementID + ", ShapeArrangementID: " + shapeArrangementID);

        // This array is overwritten in the switch. Both possible values of gridArrangementID have
        // a case, so gridListID always holds nine indices.
        int[] gridListID = new int[9];

        List<ShapeType>[] allGridArray = new List<ShapeType>[9];

        List<ShapeType> listLT =  new List<ShapeType>();
        List<ShapeType> listLB = new List<ShapeType>();
        List<ShapeType> listMMM = new List<ShapeType>();
        List<ShapeType> listMBL = new List<ShapeType>();
        List<ShapeType> listMMLL = new List<ShapeType>();
        List<ShapeType> listMMLB = new List<ShapeType>();
        List<ShapeType> listMMRT =  new List<ShapeType>();
        List<ShapeType> listRT = new List<ShapeType>();
        List<ShapeType> listRM =  new List<ShapeType>();


        // Placement 1 is placement 0 with 1 added to each index. For example, 5 becomes 6 and 17
        // becomes 18.
        switch (gridArrangementID)
        {
            case 0:
                gridListID = new int[] {5, 6, 8, 10, 11, 12, 13, 16, 17};
                break;
            case 1:
                gridListID = new int[] {6, 7, 9, 11, 12, 13, 14, 17, 18};
                break;
        };

        // Seven question shapes are placed out of slot order: question shapes 2 and 3 go on
        // gridListID[4] and gridListID[6], and question shapes 4, 5 and 6 go on gridListID[2], [7]
        // and [8]. Positions 3 and 5 get no question shape but still receive an answer list.
        questionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.HALF_CIRCLE_LEFT, gridObjectArray[gridListID[0]], 0);
        questionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.QUAD_CIRCLE_PXPY, gridObjectArray[gridListID[1]], 0);
        questionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.RECTANGLE_HORIZONTAL, gridObjectArray[gridListID[4]], 0);
        questionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.EQUAL_TRIANGLE_RIGHT, gridObjectArray[gridListID[6]], 0);
        questionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXPY, gridObjectArray[gridListID[2]], 3);
        questionShapeArray[5].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY, gridObjectArray[gridListID[7]], 4);
        questionShapeArray[6].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY, gridObjectArray[gridListID[8]], 4);

        // All seven question shapes are registered in set-up order, matching the count placed
        // above.
        activeQuestionShapeList.Add(questionShapeArray[0]);
        activeQuestionShapeList.Add(questionShapeArray[1]);
        activeQuestionShapeList.Add(questionShapeArray[2]);
        activeQuestionShapeList.Add(questionShapeArray[3]);
        activeQuestionShapeList.Add(questionShapeArray[4]);
        activeQuestionShapeList.Add(questionShapeArray[5]);
        activeQuestionShapeList.Add(questionShapeArray[6]);

        // This sprite is anchored on gridListID[0], as in the first question. The last argument
        // differs from the other call, 450 here against 370 there.
        SetUpIcingLayerSpriteSizeAndPosition(lionSprite, gridObjectArray[gridListID[0]], 4, 3, 150, 600, 450);

        //cara 1
        if (shapeArrangementID == 0)
        {
            // The first option set uses all ten options. It offers each of the four right-triangle
            // orientations once, plus two QUAD_GRID_TRIANGLE_VERTICAL_NXNY for the two cells that
            // accept that type.
            optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_CIRCLE_UP, true, true);
            optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_CIRCLE_NXNY, true, true);
            optionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_NXNY, true, true);
            optionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_NXPY, true, true);
            optionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_PXNY, true, true);
            optionShapeArray[5].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_PXPY, true, true);
            optionShapeArray[6].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.EQUAL_TRIANGLE_RIGHT, true, true);
            optionShapeArray[7].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXPY, true, true);
            optionShapeArray[8].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY, true, true);
            optionShapeArray[9].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY, true, true);

            totalShapeObject = 10;

            // listLT and listLB both accept HALF_CIRCLE_UP, but only one such option is configured
            // above.
            listLT.Add(ShapeType.HALF_CIRCLE_UP);
            listLB.Add(ShapeType.HALF_CIRCLE_UP);
            listMMM.Add(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXPY);
            listMBL.Add(ShapeType.QUAD_CIRCLE_NXNY);
            // listMMLL accepts any of the four right-triangle orientations, so any one of those
            // four options fits this cell.
            listMMLL.Add(ShapeType.RIGHT_TRIANGLE_NXNY);
            listMMLL.Add(ShapeType.RIGHT_TRIANGLE_NXPY);
            listMMLL.Add(ShapeType.RIGHT_TRIANGLE_PXNY);
            listMMLL.Add(ShapeType.RIGHT_TRIANGLE_PXPY);
            // The list constructor copies listMMLL, so listMMLB accepts the same four orientations
            // as a separate list.
            listMMLB = new List<ShapeType>(listMMLL);
            listMMRT.Add(ShapeType.EQUAL_TRIANGLE_RIGHT);
            listRT.Add(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY);
            listRM.Add(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY);

        }

        //Cara 2
        if (shapeArrangementID == 1)
        {
            // The second option set is also ten options. It offers three quarter circles, two
            // squares, three vertical quad triangles and two horizontal quad triangles.
            optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_CIRCLE_NXPY, true, true);
            optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_CIRCLE_PXPY, true, true);
            optionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_CIRCLE_NXNY, true, true);
            optionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.SQUARE, true, true);
            optionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.SQUARE, true, true);
            optionShapeArray[5].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXPY, true, true);
            optionShapeArray[6].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY, true, true);
            optionShapeArray[7].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY, true, true);
            optionShapeArray[8].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_PXPY, true, true);
            optionShapeArray[9].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_PXNY, true, true);

            totalShapeObject = 10;

            // Each quarter circle option has exactly one cell accepting it, and each square
            // matches one of the two square cells.
            listLT.Add(ShapeType.QUAD_CIRCLE_NXPY);
            listLB.Add(ShapeType.QUAD_CIRCLE_PXPY);
            listMMM.Add(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXPY);
            listMBL.Add(ShapeType.QUAD_CIRCLE_NXNY);
            listMMLL.Add(ShapeType.SQUARE);
            listMMLB.Add(ShapeType.SQUARE);
            // listMMRT accepts either horizontal quad triangle, so either of options 8 and 9 fits
            // this cell.
            listMMRT.Add(ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_PXPY);
            listMMRT.Add(ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_PXNY);
            listRT.Add(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY);
            listRM.Add(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY);

        }


        // The nine lists are stored in gridListID order. Unlike the first question, there is no
        // tenth slot, matching the nine-element gridListID.
        allGridArray[0] = listLT;
        allGridArray[1] = listLB;
        allGridArray[2] = listMMM;
        allGridArray[3] = listMBL;
        allGridArray[4] = listMMLL;
        allGridArray[5] = listMMLB;
        allGridArray[6] = listMMRT;
        allGridArray[7] = listRT;
        allGridArray[8] = listRM;

        // Each of the nine chosen cells gets its accepted-type list on its P26_CakeGridScript and
        // is added to activeGridList. With placement 1, slot 0 goes to cell 6 and slot 8 goes to
        // cell 18.
        for(int i = 0; i < allGridArray.Length; i++)
        {
            gridObjectArray[gridListID[i]].GetComponent<P26_CakeGridScript>().SetUpAnswerShapeTypeList(allGridArray[i]);
            activeGridList.Add(gridObjectArray[gridListID[i]]);
        }



   }
}
