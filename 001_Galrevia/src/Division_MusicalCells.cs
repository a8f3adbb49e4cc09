/*
 * Fills a division puzzle on screen: a dividend row, a divisor row, an answer row and five option
 * rows of Cell_MusicalCells, one character per cell. Initialize must run before anything else. It
 * collects each row's cells from its parent transform, subscribes CheckClick on the answer and
 * option cells, and starts with input off. The SetUp variants write strings into the rows, hide
 * the cells left over and, when asked, pass the visible answer and option cells to Shuffle.
 * CheckUserAnswer and GetUserInputAnswer read the visible cells back in list order and join their
 * values into strings.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
using System.Linq;
using System.Collections;

public class Division_MusicalCells : QuestionSetup_MusicalCells
{
    //SYBERIX-DVLTH
    public Transform dividendParent;
    /// <summary>
    /// Each parent's child cells, in hierarchy order, give the index positions the row setup
    /// methods write to. The parameterless GetComponentsInChildren skips inactive objects, so the
    /// cells must be active when Initialize runs.
    /// </summary>
    public Transform divisorParent;
    public Transform answerParent;
    public Transform option1Parent;
    public Transform option2Parent;
    public Transform option3Parent;
    public Transform option4Parent;
    public Transform option5Parent;

    /// <summary>
    /// Initialize appends to these lists with AddRange rather than replacing them. Entries already
    /// assigned stay in front, and a second Initialize call would duplicate every cell and every
    /// CheckClick subscription.
    /// </summary>
    public List<Cell_MusicalCells> dividendList;
    public List<Cell_MusicalCells> divisorList;
    public List<Cell_MusicalCells> answerList;
    public List<Cell_MusicalCells> option1List;
    public List<Cell_MusicalCells> option2List;
    public List<Cell_MusicalCells> option3List;
    public List<Cell_MusicalCells> option4List;
    public List<Cell_MusicalCells> option5List;

    public override void Initialize()
    {
        dividendList.AddRange(dividendParent.GetComponentsInChildren<Cell_MusicalCells>());
        divisorList.AddRange(divisorParent.GetComponentsInChildren<Cell_MusicalCells>());
        answerList.AddRange(answerParent.GetComponentsInChildren<Cell_MusicalCells>());
        option1List.AddRange(option1Parent.GetComponentsInChildren<Cell_MusicalCells>());
        option2List.AddRange(option2Parent.GetComponentsInChildren<Cell_MusicalCells>());
        option3List.AddRange(option3Parent.GetComponentsInChildren<Cell_MusicalCells>());
        option4List.AddRange(option4Parent.GetComponentsInChildren<Cell_MusicalCells>());
        option5List.AddRange(option5Parent.GetComponentsInChildren<Cell_MusicalCells>());

        // Only answer and option cells get the click handler; dividend and divisor cells get none.
        foreach(var cell in answerList)
        {
            cell.OnClickCellEvent += CheckClick;
        }

        foreach(var cell in option1List)
        {
            cell.OnClickCellEvent += CheckClick;
        }

        foreach (var cell in option2List)
        {
            cell.OnClickCellEvent += CheckClick;
        }

        foreach (var cell in option3List)
        {
            cell.OnClickCellEvent += CheckClick;
        }

        foreach (var cell in option4List)
        {
            cell.OnClickCellEvent += CheckClick;
        }

        foreach (var cell in option5List)
        {
            cell.OnClickCellEvent += CheckClick;
        }

        // Input is switched off right after wiring, so nothing reacts to clicks until a caller
        // enables it.
        SetInputActive(false);
    }

    //SYBERIX-4FCU
    #region QnA
    public void SwapDecimal(List<Cell_MusicalCells> cellList)
    {
        // Exchanges the values of the last two cells and needs at least two. For example, a row
        // ending "3","4" ends "4","3" afterwards. Hidden cells count too, because the index comes
        // from Count and not from visibility.
        string cache1 = cellList[cellList.Count - 2].currentValue;
        string cache2 = cellList[cellList.Count - 1].currentValue;
        cellList[cellList.Count - 2].currentValue = cache2;
        cellList[cellList.Count - 1].currentValue = cache1;
    }

    //SYBERIX-26CZ
    public void SwapDivisorDecimal(List<Cell_MusicalCells> cellList)
    {
        // Exchanges the values of cells 0 and 1, so the list needs at least two cells. Cell
        // visibility is not changed.
        string cache1 = cellList[1].currentValue;
        string cache2 = cellList[0].currentValue;
        cellList[1].currentValue = cache2;
        cellList[0].currentValue = cache1;
    }

    //SYBERIX-NAI6
    public void SwapDivisorDecimalCorrectAnswer(List<Cell_MusicalCells> cellList)
    {
        SwapDivisorDecimal(cellList);

        // After the swap, the last entry of the list is hidden whatever its value. That is the
        // last list element, which may differ from the last visible cell.
        int targetIndex = cellList.Count - 1;
        cellList[targetIndex].gameObject.SetActive(false);
    }


    //SYBERIX-0DTH
    public IEnumerator SwapDivisorDecimalDifficulty5(List<Cell_MusicalCells> cellList)
    {
        SwapDivisorDecimal(cellList);

        int lastCellIndex = cellList.Count - 1;
        // Nothing in this iterator runs, not even the swap, unless it is started as a coroutine.
        // Once started, the swap shows at once and the last cell disappears 0.3 seconds later.
        yield return new WaitForSeconds(0.3f);
        cellList[lastCellIndex].gameObject.SetActive(false);
    }
    #endregion



    //SYBERIX-I1BM
    public override void SetUpCellAnimation()
    {
        // Setup runs on every cell of all eight rows, hidden ones and the dividend and divisor
        // included.
        dividendList.ForEach(x => x.Setup());
        divisorList.ForEach(x => x.Setup());
        answerList.ForEach(x => x.Setup());
        option1List.ForEach(x => x.Setup());
        option2List.ForEach(x => x.Setup());
        option3List.ForEach(x => x.Setup());
        option4List.ForEach(x => x.Setup());
        option5List.ForEach(x => x.Setup());
    }

    //SYBERIX-Y9K5
    public void SetUp(string dividend, string divisor, string answer, string option1, string option2, string option3, string option4, string option5, bool isShuffle)
    {
        // Only the divisor row is set up with isReverse true. Option 1 goes through SetUpRow,
        // while options 2 to 5 use SetupSecondRow with its own placement of one-character strings.
        SetUpRow(dividendList, dividend, false);
        SetUpRow(divisorList, divisor, true);
        SetUpRow(answerList, answer, false);
        SetUpRow(option1List, option1, false);
        SetupSecondRow(option2List, option2, false);
        SetupSecondRow(option3List, option3, false);
        SetupSecondRow(option4List, option4, false);
        SetupSecondRow(option5List, option5, false);

        // Shuffling comes after every row is written, so it sees only the cells left active by
        // this setup.
        if (isShuffle)
        {
            Shuffle(GetListToShuffle());
        }
    }

    //SYBERIX-Y9K5
    public void SetUpDiff4(string dividend, string divisor, string answer, string option1, string option2, string option3, string option4, string option5, bool isShuffle)
    {
        SetUpRow(dividendList, dividend, false);
        SetUpRow(divisorList, divisor, true);
        // Differs from SetUp only in the answer row, where a two-character answer is shifted one
        // cell to the right.
        SetupAnswerRowDifficulty4(answerList, answer, false);
        SetUpRow(option1List, option1, false);
        SetupSecondRow(option2List, option2, false);
        SetupSecondRow(option3List, option3, false);
        SetupSecondRow(option4List, option4, false);
        SetupSecondRow(option5List, option5, false);

        if (isShuffle)
        {
            Shuffle(GetListToShuffle());
        }
    }

    //SYBERIX-Y9K5
    public void SetUpDiff5(string dividend, string divisor, string answer, string option1, string option2, string option3, string option4, string option5, bool isShuffle)
    {
        SetUpRow(dividendList, dividend, false);
        SetUpRow(divisorList, divisor, true);
        // Differs from SetUp only in the answer row, where a three-character answer is shifted one
        // cell to the right.
        SetupAnswerRowDifficulty5(answerList, answer, false);
        SetUpRow(option1List, option1, false);
        SetupSecondRow(option2List, option2, false);
        SetupSecondRow(option3List, option3, false);
        SetupSecondRow(option4List, option4, false);
        SetupSecondRow(option5List, option5, false);

        if (isShuffle)
        {
            Shuffle(GetListToShuffle());
        }
    }

    //SYBERIX-PB3Z
    private void SetupThirdRow(List<Cell_MusicalCells> cellList, string question, bool isReverse)
    {
        // Every cell is hidden first, so only the cells written below end up visible.
        cellList.ForEach(x => x.gameObject.SetActive(false));

        var questionLength = question.Length;

        //SYBERIX-4ODK
        if (questionLength <= 1)
        {
            // A one-character or empty string goes to cell 1, never cell 0. An empty string leaves
            // cell 1 visible with an empty value.
            cellList[1].currentValue = question;
            cellList[1].gameObject.SetActive(true);
        }
        else if (questionLength > 1)
        {
            // The loop starts at 1, so the first character is never shown and character i lands in
            // cell i. For example, "123" shows "2" in cell 1 and "3" in cell 2.
            for (int i = 1; i < questionLength; i++)
            {
                cellList[i].currentValue = question[i].ToString();
                cellList[i].gameObject.SetActive(true);
            }
        }
    }

    //SYBERIX-PB3Z
    private void SetupAnswerRowDifficulty4(List<Cell_MusicalCells> cellList, string question, bool isReverse)
    {
        cellList.ForEach(x => x.gameObject.SetActive(false));

        var questionLength = question.Length;

        //SYBERIX-4ODK
        var valueToEnable = string.Empty;

        // With isReverse the characters are written in reverse order; for example, "12" becomes
        // "21".
        if (isReverse)
        {
            valueToEnable = new string(question.ToCharArray().Reverse().ToArray());
        }
        else
        {
            valueToEnable = question;
        }

        int firstIndex = 0;
        int lastIndex = questionLength;

        // A two-character answer fills cells 1 and 2 with characters 0 and 1, leaving cell 0
        // hidden. For example, "45" gives cell1 "4" and cell2 "5". The list therefore needs length
        // + 1 cells in that case.
        if (questionLength == 2)
        {
            firstIndex = 1;
            lastIndex++;
            for (int i = firstIndex; i < lastIndex; i++)
            {

                cellList[i].gameObject.SetActive(true);
                cellList[i].currentValue = valueToEnable[i - 1].ToString();
            }
        }
        else
        {
            // Any other length maps character i to cell i starting at 0, so the list needs at
            // least as many cells as characters.
            for (int i = firstIndex; i < lastIndex; i++)
            {

                cellList[i].gameObject.SetActive(true);
                cellList[i].currentValue = valueToEnable[i].ToString();
            }
        }

    }

    //SYBERIX-PB3Z
    private void SetupAnswerRowDifficulty5(List<Cell_MusicalCells> cellList, string question, bool isReverse)
    {
        cellList.ForEach(x => x.gameObject.SetActive(false));

        var questionLength = question.Length;

        //SYBERIX-4ODK
        var valueToEnable = string.Empty;

        if (isReverse)
        {
            valueToEnable = new string(question.ToCharArray().Reverse().ToArray());
        }
        else
        {
            valueToEnable = question;
        }

        int firstIndex = 0;
        int lastIndex = questionLength;

        // A three-character answer is shifted right by one, so "123" fills cells 1 to 3 and leaves
        // cell 0 hidden. Other lengths start at cell 0.
        if (questionLength == 3)
        {
            firstIndex = 1;
            lastIndex++;
            for (int i = firstIndex; i < lastIndex; i++)
            {

                cellList[i].gameObject.SetActive(true);
                cellList[i].currentValue = valueToEnable[i - 1].ToString();
            }
        }
        else
        {
            for (int i = firstIndex; i < lastIndex; i++)
            {

                cellList[i].gameObject.SetActive(true);
                cellList[i].currentValue = valueToEnable[i].ToString();
            }
        }
    }

    //SYBERIX-LO3A
    private void SetupSecondRow(List<Cell_MusicalCells> cellList, string question, bool isReverse)
    {
        // All cells are hidden first; the row then shows only the characters written below.
        cellList.ForEach(x => x.gameObject.SetActive(false));

        var questionLength = question.Length;

        //SYBERIX-PBJS
        if (questionLength <= 1)
        {
            // A single character, or an empty string, is placed in cell 1, so the list needs at
            // least two cells. For example, "7" shows in cell 1 only.
            cellList[1].currentValue = question;
            cellList[1].gameObject.SetActive(true);
        }
        else if (questionLength > 1)
        {
            // Longer strings start at cell 0: for example, "78" fills cells 0 and 1.
            for (int i = 0; i < questionLength; i++)
            {
                cellList[i].currentValue = question[i].ToString();
                cellList[i].gameObject.SetActive(true);
            }
        }
    }

    //SYBERIX-ZV55
    public override void ResetAnswerCells()
    {
        // The base reset runs first, then the answer and option rows; dividend and divisor cells
        // are not reset here.
        base.ResetAnswerCells();

        ResetCells(answerList);
        ResetCells(option1List);
        ResetCells(option2List);
        ResetCells(option3List);
        ResetCells(option4List);
        ResetCells(option5List);
    }

    //SYBERIX-R4SU
    public override void SetInputActive(bool enable)
    {
        // Clickability is set on all eight rows, including dividend and divisor, even though those
        // two have no click handler.
        SetCellsClickable(dividendList, enable);
        SetCellsClickable(divisorList, enable);
        SetCellsClickable(answerList, enable);
        SetCellsClickable(option1List, enable);
        SetCellsClickable(option2List, enable);
        SetCellsClickable(option3List, enable);
        SetCellsClickable(option4List, enable);
        SetCellsClickable(option5List, enable);
    }

    //SYBERIX-HJFT
    List<Cell_MusicalCells> GetListToShuffle()
    {
        List<Cell_MusicalCells> newList = new List<Cell_MusicalCells>();

        // Rows are joined in the order answer, then options 1 to 5, and filtered on each cell's
        // own activeSelf flag. Hidden padding cells are therefore never handed to Shuffle.
        newList = answerList
            .Concat(option1List)
            .Concat(option2List)
            .Concat(option3List)
            .Concat(option4List)
            .Concat(option5List)
            .Where(x => x.gameObject.activeSelf == true).ToList();

        return newList;
    }

    //SYBERIX-3XED
    public bool CheckUserAnswer(string ans, string op1, string op2, string op3, string op4, string op5)
    {
        // SYBERIX-94BO
        var ansArray = answerList
            .Where(x => x.gameObject.activeSelf == true)
            .Select(x => x.currentValue)
            .ToArray();

        // Each row is read the same way: its active cells in list order, giving their current
        // values. This reflects the cells as they stand when the method is called.
        var option1Array = option1List
            .Where(x => x.gameObject.activeSelf == true)
            .Select(x => x.currentValue)
            .ToArray();

        var option2Array = option2List
            .Where(x => x.gameObject.activeSelf == true)
            .Select(x => x.currentValue)
            .ToArray();
        
        var option3Array = option3List
            .Where(x => x.gameObject.activeSelf == true)
            .Select(x => x.currentValue)
            .ToArray();

        var option4Array = option4List
            .Where(x => x.gameObject.activeSelf == true)
            .Select(x => x.currentValue)
            .ToArray();

        var option5Array = option5List
            .Where(x => x.gameObject.activeSelf == true)
            .Select(x => x.currentValue)
            .ToArray();

        // SYBERIX-EZ3U
        var ansStr = string.Join(string.Empty, ansArray);
        var option1Str = string.Join(string.Empty, option1Array);
        var option2Str = string.Join(string.Empty, option2Array);
        var option3Str = string.Join(string.Empty, option3Array);
        var option4Str = string.Join(string.Empty, option4Array);
        var option5Str = string.Join(string.Empty, option5Array);

        // All six rows must match their expected strings exactly with ordinal string equality, so
        // "05" and "5" differ. A mismatch in any row returns false.
        if (ansStr == ans && option1Str == op1 && option2Str == op2 && option3Str == op3 && option4Str == op4 && option5Str == op5)
            return true;

        return false;
    }

    //SYBERIX-HJFT
    //SYBERIX-JIC6
    public override string GetUserInputAnswer()
    {
        // Only the answer row is read here; option rows are ignored. A row with no active cells
        // gives an empty string.
        var ansArray = answerList
            .Where(x => x.gameObject.activeSelf == true)
            .Select(x => x.currentValue)
            .ToArray();

        var ansStr = string.Join(string.Empty, ansArray);

        return ansStr;
    }
}
