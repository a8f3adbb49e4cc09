/*
 * Each method builds one shadow puzzle on the cake grid. It draws random layout and shape indices,
 * places fixed question shapes onto chosen grid objects and sizes an icing sprite over them. It
 * then configures the option shapes for the chosen shape set and records their count in
 * totalShapeObject. Finally each chosen grid gets its own list of answer shape types and joins
 * activeGridList. Both methods share questionShapeArray, optionShapeArray, gridObjectArray,
 * activeQuestionShapeList, activeGridList and totalShapeObject. Each timeline list is filled in
 * the branch before it is stored in answerTimelineByGrids and handed to its grid.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class P26_ScriptManager_CakeDeluxe : MonoBehaviour
{
    /// <summary>
    /// Sets up puzzle 32 on eight grid slots. Slot i of gridsIDArray and timeline i of
    /// answerTimelineByGrids always belong together, because the final loop pairs them by the same
    /// index.
    /// </summary>
    private void SetUpShadowID32Machine1()
    {
        // Unity's integer Random.Range excludes its upper bound, so this yields 0, 1 or 2, and
        // each value matches one of the three shape-arrangement branches below.
        int shapeArragementIDX = Random.Range(0, 3);
        // With an exclusive upper bound of 1 this is always 0, so only the single grid layout
        // below is ever chosen.
        int gridArragementIDX = Random.Range(0, 1);

        // Logs both random picks, so a given puzzle layout can be matched to the branch that
        // produced it.
        Debug.Log("set up shadow question ID 32, machine with gridArragementID: " + gridArragementIDX + ", ShapeArrangementID: " + shapeArragementIDX);

        // Set up GRID ARRAGMENT
        int[] gridsIDArray = new int[8];
        // Holds one answer list per grid slot. It is filled only after the shape-arrangement
        // branch has populated the timelines.
        List<ShapeType>[] answerTimelineByGrids = new List<ShapeType>[8];

        // Timelines A to H belong to slots 0 to 7 of gridsIDArray. All eight are created empty
        // here, so every slot receives a non-null list even if a branch adds nothing to it.
        List<ShapeType> timelineA = new List<ShapeType>();
        List<ShapeType> timelineB = new List<ShapeType>();
        List<ShapeType> timelineC = new List<ShapeType>();
        List<ShapeType> timelineD = new List<ShapeType>();
        List<ShapeType> timelineE = new List<ShapeType>();
        List<ShapeType> timelineF = new List<ShapeType>();
        List<ShapeType> timelineG = new List<ShapeType>();
        List<ShapeType> timelineH = new List<ShapeType>();

        if (gridArragementIDX == 0)
        {
            // The eight grid IDs skip 17. After the loop below, A goes to grid 6, D to grid 11 and
            // H to grid 18.
            gridsIDArray = new int[] { 6, 7, 8, 11, 12, 13, 16, 18 };
        }

        // SET UP question, answer
        questionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXPY, gridObjectArray[gridsIDArray[0]], 0);
        questionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.RECTANGLE_VERTICAL, gridObjectArray[gridsIDArray[1]], 0);
        questionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXPY, gridObjectArray[gridsIDArray[2]], 0);
        questionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY, gridObjectArray[gridsIDArray[3]], 3);
        // The question index and the slot index diverge from here on. Question 4 sits on slot 5,
        // question 5 on slot 3, question 6 on slot 5, and questions 7 and 8 on slots 6 and 7.
        // Slots 3 and 5 therefore each host two question shapes and slot 4 hosts none. The third
        // argument is passed through unchanged.
        questionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXNY, gridObjectArray[gridsIDArray[5]], 4);
        questionShapeArray[5].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, gridObjectArray[gridsIDArray[3]], 4);
        questionShapeArray[6].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, gridObjectArray[gridsIDArray[5]], 3);
        questionShapeArray[7].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, gridObjectArray[gridsIDArray[6]], 4);
        questionShapeArray[8].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, gridObjectArray[gridsIDArray[7]], 3);

        // All nine configured question shapes are appended in index order. This method adds to the
        // list but never clears it.
        this.activeQuestionShapeList.Add(questionShapeArray[0]);
        this.activeQuestionShapeList.Add(questionShapeArray[1]);
        this.activeQuestionShapeList.Add(questionShapeArray[2]);
        this.activeQuestionShapeList.Add(questionShapeArray[3]);
        this.activeQuestionShapeList.Add(questionShapeArray[4]);
        this.activeQuestionShapeList.Add(questionShapeArray[5]);
        this.activeQuestionShapeList.Add(questionShapeArray[6]);
        this.activeQuestionShapeList.Add(questionShapeArray[7]);
        this.activeQuestionShapeList.Add(questionShapeArray[8]);

        // The icing sprite is anchored on the grid in slot 0, the first ID of the layout. The
        // remaining numeric arguments are passed as given.
        SetUpIcingLayerSpriteSizeAndPosition(machine1Sprite, gridObjectArray[gridsIDArray[0]], 3, 3, 150, 450, 450);

        // SET UP shapeArragementIDX
        if (shapeArragementIDX == 0)
        {
            // Arrangement 0 configures option indices 0 to 8. The value 9 stored in
            // totalShapeObject equals the number of option shapes set up in this branch.
            optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RECTANGLE_VERTICAL, true, true);
            optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXPY, true, true);
            optionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXPY, true, true);
            optionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY, true, true);
            optionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXNY, true, true);
            optionShapeArray[5].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, true, true);
            optionShapeArray[6].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, true, true);
            optionShapeArray[7].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, true, true);
            optionShapeArray[8].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, true, true);
            this.totalShapeObject = 9;

            // Each single-entry timeline gives its grid one accepted shape type. Grids A and C
            // take the two upper triangle pieces and B takes the vertical rectangle.
            timelineA.Add(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXPY);
            timelineB.Add(ShapeType.RECTANGLE_VERTICAL);
            timelineC.Add(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXPY);

            // Grids D and F each take two entries, a half-grid rectangle followed by a triangle
            // piece. D takes the NXNY triangle and F takes the PXNY one.
            timelineD.Add(ShapeType.HALF_GRID_RECTANGLE_VERTICAL);
            timelineD.Add(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY);

            timelineE.Add(ShapeType.RECTANGLE_VERTICAL);

            timelineF.Add(ShapeType.HALF_GRID_RECTANGLE_VERTICAL);
            timelineF.Add(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXNY);

            timelineG.Add(ShapeType.HALF_GRID_RECTANGLE_VERTICAL);

            timelineH.Add(ShapeType.HALF_GRID_RECTANGLE_VERTICAL);
        }

        if (shapeArragementIDX == 1)
        {
            // Arrangement 1 is the only branch of this method that uses option index 9, giving ten
            // options. The value 10 in totalShapeObject counts all of them.
            optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.SQUARE, true, true);
            optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.SQUARE, true, true);
            optionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, true, true);
            optionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, true, true);
            optionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, true, true);
            optionShapeArray[5].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, true, true);
            optionShapeArray[6].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY, true, true);
            optionShapeArray[7].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXPY, true, true);
            optionShapeArray[8].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXNY, true, true);
            optionShapeArray[9].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXPY, true, true);
            this.totalShapeObject = 10;

            // Here the timelines use each option type exactly as often as it is offered. SQUARE
            // appears twice (B and E), the half rectangle four times (D, F, G, H), and each of the
            // four triangle pieces once.
            timelineA.Add(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXPY);
            timelineB.Add(ShapeType.SQUARE);
            timelineC.Add(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXPY);

            timelineD.Add(ShapeType.HALF_GRID_RECTANGLE_VERTICAL);
            timelineD.Add(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXNY);

            timelineE.Add(ShapeType.SQUARE);

            timelineF.Add(ShapeType.HALF_GRID_RECTANGLE_VERTICAL);
            timelineF.Add(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXNY);

            timelineG.Add(ShapeType.HALF_GRID_RECTANGLE_VERTICAL);

            timelineH.Add(ShapeType.HALF_GRID_RECTANGLE_VERTICAL);
        }

        if (shapeArragementIDX == 2)
        {
            // Arrangement 2 offers the NXPY triangle twice, at options 5 and 7, and adds a single
            // TRAPEZOID_DOWN. That makes nine options in total.
            optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.SQUARE, true, true);
            optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, true, true);
            optionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, true, true);
            optionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.HALF_GRID_RECTANGLE_VERTICAL, true, true);
            optionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.TRAPEZOID_DOWN, true, true);
            optionShapeArray[5].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXPY, true, true);
            optionShapeArray[6].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXPY, true, true);
            optionShapeArray[7].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXPY, true, true);
            optionShapeArray[8].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXNY, true, true);
            this.totalShapeObject = 9;

            timelineA.Add(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXPY);
            timelineB.Add(ShapeType.SQUARE);
            timelineC.Add(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXPY);

            // Unlike the other branches, grid D takes only the trapezoid. Grid E takes the
            // trapezoid followed by an NXPY triangle.
            timelineD.Add(ShapeType.TRAPEZOID_DOWN);

            timelineE.Add(ShapeType.TRAPEZOID_DOWN);
            timelineE.Add(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_NXPY);

            timelineF.Add(ShapeType.HALF_GRID_RECTANGLE_VERTICAL);
            timelineF.Add(ShapeType.QUAD_GRID_TRIANGLE_VERTICAL_PXNY);

            timelineG.Add(ShapeType.HALF_GRID_RECTANGLE_VERTICAL);

            timelineH.Add(ShapeType.HALF_GRID_RECTANGLE_VERTICAL);
        }

        // The timelines are stored only after the branch has finished, so each grid slot gets the
        // list contents the chosen arrangement produced.
        answerTimelineByGrids[0] = timelineA;
        answerTimelineByGrids[1] = timelineB;
        answerTimelineByGrids[2] = timelineC;
        answerTimelineByGrids[3] = timelineD;
        answerTimelineByGrids[4] = timelineE;
        answerTimelineByGrids[5] = timelineF;
        answerTimelineByGrids[6] = timelineG;
        answerTimelineByGrids[7] = timelineH;

        // The loop pairs slot i with timeline i. For example, i = 3 gives grid gridsIDArray[3] =
        // 11 the list from timeline D, and then adds that grid to activeGridList.
        for (int i = 0; i < answerTimelineByGrids.Length; i++)
        {
            gridObjectArray[gridsIDArray[i]].GetComponent<P26_CakeGridScript>().SetUpAnswerShapeTypeList(answerTimelineByGrids[i]);
            this.activeGridList.Add(gridObjectArray[gridsIDArray[i]]);
        }
    }

    /// <summary>
    /// Sets up puzzle 33 on six grid slots arranged in pairs. Three question shapes sit on the
    /// first slot of each pair.
    /// </summary>
    private void SetUpShadowID33House()
    {
        int shapeArragementIDX = Random.Range(0, 3);
        // The result is 0 or 1, which matches exactly the two switch cases. Either way
        // gridsIDArray is replaced before it is read.
        int gridArragementIDX = Random.Range(0, 2); // 0-1: a-b

        Debug.Log("set up shadow question ID 33, house with gridArragementID: " + gridArragementIDX + ", ShapeArrangementID: " + shapeArragementIDX);

        // Set up GRID ARRAGMENT
        int[] gridsIDArray = new int[6];
        List<ShapeType>[] answerTimelineByGrids = new List<ShapeType>[6];

        List<ShapeType> timelineA = new List<ShapeType>();
        List<ShapeType> timelineB = new List<ShapeType>();
        List<ShapeType> timelineC = new List<ShapeType>();
        List<ShapeType> timelineD = new List<ShapeType>();
        List<ShapeType> timelineE = new List<ShapeType>();
        List<ShapeType> timelineF = new List<ShapeType>();

        switch (gridArragementIDX)
        {
            case 0:
                // Layout 1 is layout 0 with every grid ID raised by one. For example, slot 5 is
                // grid 17 in layout 0 and grid 18 in layout 1.
                gridsIDArray = new int[] { 6, 7, 11, 12, 16, 17 };
                break;
            case 1:
                gridsIDArray = new int[] { 7, 8, 12, 13, 17, 18 };
                break;
        }

        // The three question shapes use slots 0, 2 and 4. The odd slots and timelines B, D and F
        // still receive answer lists below.
        questionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.ISOCELES_TRIANGLE_UP, gridObjectArray[gridsIDArray[0]], 0);
        questionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.RECTANGLE_HORIZONTAL, gridObjectArray[gridsIDArray[2]], 0);
        questionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpQuestionShape(ShapeType.RECTANGLE_HORIZONTAL, gridObjectArray[gridsIDArray[4]], 0);

        this.activeQuestionShapeList.Add(questionShapeArray[0]);
        this.activeQuestionShapeList.Add(questionShapeArray[1]);
        this.activeQuestionShapeList.Add(questionShapeArray[2]);

        // The house sprite is anchored on the slot 0 grid, the same grid that holds the first
        // question shape. The numbers are passed as given.
        SetUpIcingLayerSpriteSizeAndPosition(houseSprite, gridObjectArray[gridsIDArray[0]], 2, 3, 150, 300, 450);

        // Arrangement 0 offers ten right-triangle options. NXPY and PXPY appear three times each,
        // and NXNY and PXNY twice each.
        if (shapeArragementIDX == 0)
        {
            optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_NXPY, true, true);
            optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_PXPY, true, true);
            optionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_NXNY, true, true);
            optionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_NXNY, true, true);
            optionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_NXPY, true, true);
            optionShapeArray[5].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_NXPY, true, true);
            optionShapeArray[6].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_PXNY, true, true);
            optionShapeArray[7].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_PXNY, true, true);
            optionShapeArray[8].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_PXPY, true, true);
            optionShapeArray[9].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RIGHT_TRIANGLE_PXPY, true, true);
            this.totalShapeObject = 10;

            // Grids A and B each accept one right-triangle orientation. Grids C to F share the
            // same four-orientation list.
            timelineA.Add(ShapeType.RIGHT_TRIANGLE_NXPY);
            timelineB.Add(ShapeType.RIGHT_TRIANGLE_PXPY);

            timelineC.Add(ShapeType.RIGHT_TRIANGLE_NXNY);
            timelineC.Add(ShapeType.RIGHT_TRIANGLE_NXPY);
            timelineC.Add(ShapeType.RIGHT_TRIANGLE_PXNY);
            timelineC.Add(ShapeType.RIGHT_TRIANGLE_PXPY);

            // Each new List copies the entries of timelineC into its own list object, so grids D
            // to F never share one list. Because these lists replace D to F before
            // answerTimelineByGrids is filled, the copies are the lists that get stored.
            timelineD = new List<ShapeType>(timelineC);
            timelineE = new List<ShapeType>(timelineC);
            timelineF = new List<ShapeType>(timelineC);
        }

        if (shapeArragementIDX == 1)
        {
            // Arrangement 1 offers five isosceles triangles: UP twice, plus DOWN, LEFT and RIGHT
            // once each. totalShapeObject is set to that count of 5.
            optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.ISOCELES_TRIANGLE_UP, true, true);
            optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.ISOCELES_TRIANGLE_UP, true, true);
            optionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.ISOCELES_TRIANGLE_DOWN, true, true);
            optionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.ISOCELES_TRIANGLE_LEFT, true, true);
            optionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.ISOCELES_TRIANGLE_RIGHT, true, true);
            this.totalShapeObject = 5;

            // Unlike the other two arrangements, grids C to F each get a different four-entry
            // list. Every such list mixes two isosceles and two right-triangle types.
            timelineA.Add(ShapeType.ISOCELES_TRIANGLE_UP);
            timelineB.Add(ShapeType.ISOCELES_TRIANGLE_UP);
            timelineC.Add(ShapeType.ISOCELES_TRIANGLE_DOWN);
            timelineC.Add(ShapeType.ISOCELES_TRIANGLE_RIGHT);
            timelineC.Add(ShapeType.RIGHT_TRIANGLE_NXNY);
            timelineC.Add(ShapeType.RIGHT_TRIANGLE_PXPY);

            timelineD.Add(ShapeType.ISOCELES_TRIANGLE_DOWN);
            timelineD.Add(ShapeType.ISOCELES_TRIANGLE_LEFT);
            timelineD.Add(ShapeType.RIGHT_TRIANGLE_PXNY);
            timelineD.Add(ShapeType.RIGHT_TRIANGLE_NXPY);

            timelineE.Add(ShapeType.ISOCELES_TRIANGLE_UP);
            timelineE.Add(ShapeType.ISOCELES_TRIANGLE_RIGHT);
            timelineE.Add(ShapeType.RIGHT_TRIANGLE_NXPY);
            timelineE.Add(ShapeType.RIGHT_TRIANGLE_PXNY);

            timelineF.Add(ShapeType.ISOCELES_TRIANGLE_UP);
            timelineF.Add(ShapeType.ISOCELES_TRIANGLE_LEFT);
            timelineF.Add(ShapeType.RIGHT_TRIANGLE_PXPY);
            timelineF.Add(ShapeType.RIGHT_TRIANGLE_NXNY);
        }

        if (shapeArragementIDX == 2)
        {
            // Arrangement 2 offers one isosceles triangle, one vertical rectangle and two of each
            // horizontal quad-grid triangle, ten options in all.
            optionShapeArray[0].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.ISOCELES_TRIANGLE_UP, true, true);
            optionShapeArray[1].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.RECTANGLE_VERTICAL, true, true);
            optionShapeArray[2].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_NXNY, true, true);
            optionShapeArray[3].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_NXPY, true, true);
            optionShapeArray[4].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_PXNY, true, true);
            optionShapeArray[5].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_PXPY, true, true);
            optionShapeArray[6].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_NXNY, true, true);
            optionShapeArray[7].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_NXPY, true, true);
            optionShapeArray[8].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_PXNY, true, true);
            optionShapeArray[9].GetComponent<P26_CakeDecoShapeScript>().SetUpShape(ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_PXPY, true, true);
            this.totalShapeObject = 10;

            // Grids A and B each take two entries, the isosceles triangle followed by a right
            // triangle. A takes the NXPY right triangle and B takes the PXPY one.
            timelineA.Add(ShapeType.ISOCELES_TRIANGLE_UP);
            timelineA.Add(ShapeType.RIGHT_TRIANGLE_NXPY);

            timelineB.Add(ShapeType.ISOCELES_TRIANGLE_UP);
            timelineB.Add(ShapeType.RIGHT_TRIANGLE_PXPY);

            timelineC.Add(ShapeType.RECTANGLE_VERTICAL);
            timelineC.Add(ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_NXNY);
            timelineC.Add(ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_NXPY);
            timelineC.Add(ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_PXNY);
            timelineC.Add(ShapeType.QUAD_GRID_TRIANGLE_HORIZONTAL_PXPY);

            // As in arrangement 0, grids D to F get their own copies of the five-entry list built
            // for grid C.
            timelineD = new List<ShapeType>(timelineC);
            timelineE = new List<ShapeType>(timelineC);
            timelineF = new List<ShapeType>(timelineC);
        }

        // Assigning only after the branches picks up any list that was replaced by a copy above.
        answerTimelineByGrids[0] = timelineA;
        answerTimelineByGrids[1] = timelineB;
        answerTimelineByGrids[2] = timelineC;
        answerTimelineByGrids[3] = timelineD;
        answerTimelineByGrids[4] = timelineE;
        answerTimelineByGrids[5] = timelineF;

        // With layout 1 and i = 2, grid 12 receives timeline C and is appended to activeGridList.
        // The list is added to here and never cleared.
        for (int i = 0; i < answerTimelineByGrids.Length; i++)
        {
            gridObjectArray[gridsIDArray[i]].GetComponent<P26_CakeGridScript>().SetUpAnswerShapeTypeList(answerTimelineByGrids[i]);
            this.activeGridList.Add(gridObjectArray[gridsIDArray[i]]);
        }
    }
}
