/*
 * Builds a two-operand puzzle with a caller-supplied operator symbol, two question rows and one
 * answer row whose digits the player swaps into order. Initialize gathers the cells and hooks
 * answer clicks to the base swap handler. SetUp writes the numbers reversed and may scramble the
 * answer digits, and CheckUserAnswer or GetUserInputAnswer reverse the active answer cells back
 * into a string.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlusMinus_MusicalCells : QuestionSetup_MusicalCells
{
    public Transform questionRow1Parent;
    public Transform questionRow2Parent;
    public Transform answerParent;

    public List<Cell_MusicalCells> questionRow1 = new List<Cell_MusicalCells>();
    public List<Cell_MusicalCells> questionRow2 = new List<Cell_MusicalCells>();
    public List<Cell_MusicalCells> answerRow = new List<Cell_MusicalCells>();
    public Cell_MusicalCells symbolCell;

    public override void Initialize()
    {
        questionRow1.AddRange(questionRow1Parent.GetComponentsInChildren<Cell_MusicalCells>());
        questionRow2.AddRange(questionRow2Parent.GetComponentsInChildren<Cell_MusicalCells>());
        answerRow.AddRange(answerParent.GetComponentsInChildren<Cell_MusicalCells>());
        // Only answer cells receive clicks for swapping, and input starts disabled until
        // SetInputActive(true).
        answerRow.ForEach(x => x.OnClickCellEvent += CheckClick);
        SetInputActive(false);
    }

    public override void SetInputActive(bool enable)
    {
        SetCellsClickable(questionRow1, enable);
        SetCellsClickable(questionRow2, enable);
        SetCellsClickable(answerRow, enable);
    }

    public override void ResetAnswerCells()
    {
        base.ResetAnswerCells();
        ResetCells(answerRow);
    }

    public override void SetUpCellAnimation()
    {
        questionRow1.ForEach(x => x.Setup());
        questionRow2.ForEach(x => x.Setup());
        answerRow.ForEach(x => x.Setup());
    }

    public void SetUp(string question1, string question2, string answer, string symbol, bool isShuffle)
    {
        SetSymbol(symbol);
        SetUpRow(questionRow1, question1, true);
        SetUpRow(questionRow2, question2, true);
        // Each row is stored reversed: answer "57" fills the cells with 7, 5 and hides the unused
        // ones.
        SetUpRow(answerRow, answer, true);

        if (isShuffle)
            Shuffle(GetListToShuffle());
    }

    public void SetSymbol(string symbol)
    {
        symbolCell.label.text = symbol;
    }

    List<Cell_MusicalCells> GetListToShuffle()
    {
        List<Cell_MusicalCells> listToShuffle = new List<Cell_MusicalCells>();

        // Hidden cells are left out, so the shuffle only permutes the digits of the current
        // answer.
        listToShuffle = answerRow
            .Where(x => x.gameObject.activeSelf == true).ToList();

        return listToShuffle;
    }

    public bool CheckUserAnswer(string ans)
    {
        string[] ansCheck = answerRow.Where(x => x.gameObject.activeSelf == true).Select(x => x.currentValue).ToArray();
        // Joining active cells "7","5" gives "75", which is reversed to "57" to match the expected
        // answer string.
        string allAnswersInString = string.Join(string.Empty, ansCheck);
        var userAnswer = new string(allAnswersInString.ToCharArray().Reverse().ToArray());

        if (userAnswer == ans)
        {
            return true;
        }
        return false;
    }

    public override string GetUserInputAnswer()
    {
        // Reads the same active cells as CheckUserAnswer but does not compare them.
        string[] ans = answerRow.Where(x => x.gameObject.activeSelf == true).Select(x => x.currentValue).ToArray();
        string allAnswersInString = string.Join(string.Empty, ans);
        var userAnswer = new string(allAnswersInString.ToCharArray().Reverse().ToArray());
        return userAnswer;
    }
}
