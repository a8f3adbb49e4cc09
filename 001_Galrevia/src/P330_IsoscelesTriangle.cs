/*
 * Labels the isosceles triangle with h1 and w1 only.
 */
using UnityEngine;

public class P330_IsoscelesTriangle : P330_Shape
{
    public override void SetData(string h1, string w1, string h2 = "", string w2 = "")
    {
        labels[0].text = h1;
        labels[1].text = w1;
    }
}
