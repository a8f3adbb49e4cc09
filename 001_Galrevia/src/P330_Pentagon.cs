/*
 * Labels the pentagon with h1, w1 and h2; w2 goes unused.
 */
using UnityEngine;

public class P330_Pentagon : P330_Shape
{
    public override void SetData(string h1, string w1, string h2 = "", string w2 = "")
    {
        labels[0].text = h1;
        labels[1].text = w1;
        labels[2].text = h2;
    }
}
