/*
 * Shared base for musical-cell puzzles: tracks a two-click selection that swaps cell values,
 * shuffles values, writes strings into rows of cells and toggles their colliders. Subclasses
 * override Initialize, SetInputActive, SetUpCellAnimation, ResetAnswerCells and
 * GetUserInputAnswer, and subscribe CheckClick to their answer cells.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class QuestionSetup_MusicalCells : MonoBehaviour
{
    private Cell_MusicalCells previousCell;
    private Cell_MusicalCells currentCell;
    protected void CheckClick(Cell_MusicalCells cell)
    {
        // The first click stores the cell and clicking it again cancels; a second, different cell
        // swaps the two cells' values and clears both selections.
        if (currentCell == null)
        {
            currentCell = cell;
            return;
        }
        if (currentCell == cell)
        {
            currentCell = null;
            return;
        }
        if (previousCell == null)
        {
            previousCell = currentCell;
            currentCell = cell;

            previousCell.isSelected = false;
            currentCell.isSelected = false;
            previousCell.AnswerAnimationEffect();
            currentCell.AnswerAnimationEffect();
            var temp = previousCell.currentValue;
            previousCell.currentValue = currentCell.currentValue;
            currentCell.currentValue = temp;

            previousCell = null;
            currentCell = null;
        }
    }

    protected void Shuffle(List<Cell_MusicalCells> shuffleList)
    {
        string temp = string.Empty;
        int n = shuffleList.Count;

        for (int i = 0; i < n; i++)
        {
            // Forward Fisher–Yates: r falls in i..n-1 because the int Range upper bound is
            // exclusive; for n=3 and i=0 it picks 0, 1 or 2.
            int r = i + UnityEngine.Random.Range(0, n - i);

            temp = shuffleList[r].currentValue;
            shuffleList[r].currentValue = shuffleList[i].currentValue;

            shuffleList[i].currentValue = temp;
        }
    }

    protected void SetCellsClickable(List<Cell_MusicalCells> cellList, bool enable)
    {
        cellList.ForEach(x => x.boxCollider.enabled = enable);
    }

    virtual public void SetInputActive(bool enable)
    {

    }

    virtual public void Initialize()
    {

    }

    virtual public  void ResetAnswerCells()
    {
        // Clears a half-finished selection so the next click starts a new swap.
        previousCell = null;
        currentCell = null;
    }

    protected void ResetCells(List<Cell_MusicalCells> cellList)
    {
        cellList.ForEach(x => { x.isSelected = false; x.AnswerAnimationEffect(); });
    }

    protected void SetUpRow(List<Cell_MusicalCells> cellList, string question, bool isReverse)
    {
        // All cells are hidden first, so only the first question.Length cells show; a question
        // longer than the row throws ArgumentOutOfRangeException.
        cellList.ForEach(x => x.gameObject.SetActive(false));
        int length = question.Length;

        string concatArray = string.Empty;
        if (isReverse)
        {
            concatArray = new string(question.ToCharArray().Reverse().ToArray());
        }
        else
        {
            concatArray = question;
        }

        for (int i = 0; i < length; i++)
        {
            cellList[i].gameObject.SetActive(true);
            cellList[i].currentValue = concatArray[i].ToString();
        }
    }

    virtual public void SetUpCellAnimation()
    {
    }

    virtual public string GetUserInputAnswer()
    {
        return null;
    }
}
