/*
 * Sets a chart bar's sprite height to a value times chartHeightPerUnit, e.g. 3 gives 300.
 */
using UnityEngine;

public class Chart_MazeEscape : MonoBehaviour
{
    public UI2DSprite[] charts;
    public UILabel label;
    public int chartHeightPerUnit = 100;

    public void SetChartHeight(int index, int height)
    {
        charts[index].height = height * chartHeightPerUnit;
    }
}
