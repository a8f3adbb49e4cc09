/*
 * Shows the preset dice for a first-stage answer: all dice are reset and hidden, then a run of
 * them is shown with numbers and idle animations taken from labels at the same indices.
 */
using System.Collections.Generic;
using UnityEngine;

public class FirstStageCorrectAnswer_SnakesAndLadders : MonoBehaviour
{
    public List<Dice_SnakesAndLadders> dice;
    public void Setup(string[] labels, int length)
    {
        dice.ForEach(x =>
        {
            x.ResetDice();
            x.gameObject.SetActive(false);
        });
        // With six dice, length 4 shows dice 1 to 4, length 5 shows 0 to 4 and length 6 shows all
        // of them; any other length leaves every die hidden. Each label that is used must parse as
        // an int.
        if (length == 4)
        {
            for (int i = 1; i < dice.Count - 1; i++)
            {
                dice[i].gameObject.SetActive(true);
                dice[i].DiceNumber = int.Parse(labels[i]);
                dice[i].animator.Play("DiceIdle" + labels[i]);
            }
        }
        else if (length == 5)
        {
            for (int i = 0; i < dice.Count - 1; i++)
            {
                dice[i].gameObject.SetActive(true);
                dice[i].DiceNumber = int.Parse(labels[i]);
                dice[i].animator.Play("DiceIdle" + labels[i]);
            }
        }
        else if (length == 6)
        {
            for (int i = 0; i < dice.Count; i++)
            {
                dice[i].gameObject.SetActive(true);
                dice[i].DiceNumber = int.Parse(labels[i]);
                dice[i].animator.Play("DiceIdle" + labels[i]);
            }
        }
    }
}
