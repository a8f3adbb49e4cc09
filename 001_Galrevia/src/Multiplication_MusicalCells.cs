/*
 * Builds a multiplication puzzle from two question rows and three answer rows of cells, where the
 * player swaps digits among answer cells to rebuild two intermediate values and the product.
 * Initialize collects the cells and wires answer clicks to the base class's swap handler. SetUp
 * writes each number into its row and may scramble the answer digits, and CheckUserAnswer reads
 * the rows back and compares them to the expected strings. Each row stores digits right to left,
 * so every read reverses them again.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Multiplication_MusicalCells : QuestionSetup_MusicalCells
{
    public Transform questionRow1Parent;
    public Transform questionRow2Parent;
    public Transform answer1Parent;
    public Transform answer2Parent;
    public Transform answer3Parent;

    public List<Cell_MusicalCells> questionRow1 = new List<Cell_MusicalCells>();
    public List<Cell_MusicalCells> questionRow2 = new List<Cell_MusicalCells>();
    public List<Cell_MusicalCells> answerRow1 = new List<Cell_MusicalCells>();
    public List<Cell_MusicalCells> answerRow2 = new List<Cell_MusicalCells>();
    public List<Cell_MusicalCells> answerRow3 = new List<Cell_MusicalCells>();
    public Cell_MusicalCells symbolCell;

    public override void Initialize()
    {
        // Rows fill by appending child cells in hierarchy order, which is the order SetUpRow
        // writes digits into.
        questionRow1.AddRange(questionRow1Parent.GetComponentsInChildren<Cell_MusicalCells>());
        questionRow2.AddRange(questionRow2Parent.GetComponentsInChildren<Cell_MusicalCells>());
        answerRow1.AddRange(answer1Parent.GetComponentsInChildren<Cell_MusicalCells>());
        answerRow2.AddRange(answer2Parent.GetComponentsInChildren<Cell_MusicalCells>());
        answerRow3.AddRange(answer3Parent.GetComponentsInChildren<Cell_MusicalCells>());

        // Only answer cells get the swap handler, so question cells can never be swapped.
        answerRow1.ForEach(x => x.OnClickCellEvent += CheckClick);
        answerRow2.ForEach(x => x.OnClickCellEvent += CheckClick);
        answerRow3.ForEach(x => x.OnClickCellEvent += CheckClick);

        SetInputActive(false);
    }

    public void SetUp(string multiplicand, string multiplier, string op1, string op2, string answer, bool isShuffle)
    {
        SetSymbol("×");
        // Passing true reverses each number, so cell 0 holds the last digit: multiplicand "123"
        // puts 3, 2, 1 in the first three cells and hides the rest.
        SetUpRow(questionRow1, multiplicand, true);
        SetUpRow(questionRow2, multiplier, true);
        SetUpRow(answerRow1, op1, true);
        SetUpRow(answerRow2, op2, true);
        SetUpRow(answerRow3, answer, true);

        // The shuffle pool spans all three answer rows, so a digit can land in a different row
        // from the one it started in.
        if (isShuffle)
            Shuffle(GetListToShuffle());
    }

    public override void SetUpCellAnimation()
    {
        questionRow1.ForEach(x => x.Setup());
        questionRow2.ForEach(x => x.Setup());
        answerRow1.ForEach(x => x.Setup());
        answerRow2.ForEach(x => x.Setup());
        answerRow3.ForEach(x => x.Setup());
    }

    public override void ResetAnswerCells()
    {
        base.ResetAnswerCells();
        ResetCells(answerRow1);
        ResetCells(answerRow2);
        ResetCells(answerRow3);
    }

    void SetSymbol(string symbol)
    {
        symbolCell.label.text = symbol;
    }

    public override void SetInputActive(bool enable)
    {
        SetCellsClickable(questionRow1, enable);
        SetCellsClickable(questionRow2, enable);
        SetCellsClickable(answerRow1, enable);
        SetCellsClickable(answerRow2, enable);
        SetCellsClickable(answerRow3, enable);
    }

    List<Cell_MusicalCells> GetListToShuffle()
    {
        List<Cell_MusicalCells> listToShuffle = new List<Cell_MusicalCells>();

        listToShuffle = answerRow1
            .Concat(answerRow2)
            .Concat(answerRow3)
            .Where(x => x.gameObject.activeSelf == true).ToList();

        return listToShuffle;
    }

    public bool CheckUserAnswer(string ans, string op1, string op2)
    {
        // Only active cells count, read in list order; joining cells "2","1" gives "21", which is
        // reversed to "12" for comparison.
        string[] ansCheck = answerRow3.Where(x => x.gameObject.activeSelf == true).Select(x => x.currentValue).ToArray();
        string[] op1Check = answerRow1.Where(x => x.gameObject.activeSelf == true).Select(x => x.currentValue).ToArray();
        string[] op2Check = answerRow2.Where(x => x.gameObject.activeSelf == true).Select(x => x.currentValue).ToArray();

        var userAnswer = new string(string.Join(string.Empty, ansCheck).ToCharArray().Reverse().ToArray());
        var userOp1Answer = new string(string.Join(string.Empty, op1Check).ToCharArray().Reverse().ToArray());
        var userOp2Answer = new string(string.Join(string.Empty, op2Check).ToCharArray().Reverse().ToArray());

        // All three rows must match exactly for a true result.
        if (userAnswer == ans && userOp1Answer == op1 && userOp2Answer == op2)
        {
            return true;
        }

        return false;
    }

    public override string GetUserInputAnswer()
    {
        // Only the final answer row is returned, reversed back to normal digit order.
        string[] ans = answerRow3.Where(x => x.gameObject.activeSelf == true).Select(x => x.currentValue).ToArray();
        var userAnswer = new string(string.Join(string.Empty, ans).ToCharArray().Reverse().ToArray());

        return userAnswer;
    }
}
