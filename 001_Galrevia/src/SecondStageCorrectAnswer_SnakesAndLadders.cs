/*
 * Fills a result panel by joining selected labels with a plus separator into the question text,
 * then shows the divisor and the answer.
 */
using UnityEngine;

public class SecondStageCorrectAnswer_SnakesAndLadders : MonoBehaviour
{

    public UILabel answerLabel;
    public UILabel divisorLabel;
    public UILabel questionLabel;

    public void Setup(string[] labels, int divisor, string answer)
    {
        questionLabel.text = string.Empty;

        // Divisor 4 skips the first and last labels, so {"0","2","3","0"} reads "2 + 3". Divisor 5
        // skips only the last label, divisor 6 uses every label, and any other divisor leaves the
        // question blank.
        if (divisor == 4)
        {
            int lastIndex = labels.Length - 1 - 1;
            for (int i = 1; i < (labels.Length - 1); i++)
            {
                questionLabel.text += labels[i];

                // lastIndex is the final label joined, which gets no trailing separator.
                if (i != lastIndex)
                {
                    questionLabel.text += " + ";
                }
            }

        }
        else if (divisor == 5)
        {

            int lastIndex = labels.Length - 1 - 1;
            for (int i = 0; i < (labels.Length - 1); i++)
            {
                questionLabel.text += labels[i];

                if (i != lastIndex)
                {
                    questionLabel.text += " + ";
                }
            }

        }
        else if (divisor == 6)
        {
            int lastIndex = labels.Length - 1;
            for (int i = 0; i < labels.Length; i++)
            {
                questionLabel.text += labels[i];

                if (i != lastIndex)
                {
                    questionLabel.text += " + ";
                }
            }
        }


        divisorLabel.text = divisor.ToString();
        answerLabel.text = answer;
    }
}
