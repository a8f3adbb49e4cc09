/*
 * One scroller cell that keeps an integer and shows it as its label.
 */
using UnityEngine;

public class P331_NumberNode : MonoBehaviour
{
    [SerializeField] private UILabel label;

    public int number { get; private set; }

    public void SetData(int number)
    {
        this.number = number;
        label.text = number.ToString();
    }
}
