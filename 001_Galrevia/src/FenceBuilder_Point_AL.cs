/*
 * Sets up the four edge lines of one grid point. On Start it finds the line objects, places one at
 * each edge of the point, sizes them into a border 10 units thick and hides them all.
 */
using UnityEngine;

public class FenceBuilder_Point_AL : MonoBehaviour
{
    GameObject container_Lines;
    public bool isChecked, isEnclosed;
    public GameObject line_L, line_R, line_U, line_D;

    // Start is called before the first frame update
    void Start()
    {
        // Child order is fixed: the third child holds the lines, and its first four children
        // become left, right, up and down in that order.
        container_Lines = transform.GetChild(2).gameObject;

        line_L = container_Lines.transform.GetChild(0).gameObject;
        // Each line is offset by half the point's size, so the left and right lines sit on the
        // vertical edges and the up and down lines sit on the horizontal edges.
        line_L.transform.localPosition = new Vector2(-(this.GetComponent<UIWidget>().width / 2), 0);
        line_L.name = "L";

        line_R = container_Lines.transform.GetChild(1).gameObject;
        line_R.transform.localPosition = new Vector2(this.GetComponent<UIWidget>().width / 2, 0);
        line_R.name = "R";

        line_U = container_Lines.transform.GetChild(2).gameObject;
        line_U.transform.localPosition = new Vector2(0, this.GetComponent<UIWidget>().height / 2);
        line_U.name = "U";

        line_D = container_Lines.transform.GetChild(3).gameObject;
        line_D.transform.localPosition = new Vector2(0, -(this.GetComponent<UIWidget>().height / 2));
        line_D.name = "D";

        // Thickness is set across each line: width for the vertical L and R lines, height for the
        // horizontal U and D lines.
        line_D.GetComponent<UIWidget>().height = line_U.GetComponent<UIWidget>().height = line_R.GetComponent<UIWidget>().width = line_L.GetComponent<UIWidget>().width = 10;
        // Making each line's length match the point's own height or width closes the four lines
        // into a full outline.
        line_R.GetComponent<UIWidget>().height = line_L.GetComponent<UIWidget>().height = this.GetComponent<UIWidget>().height;
        line_D.GetComponent<UIWidget>().width = line_U.GetComponent<UIWidget>().width = this.GetComponent<UIWidget>().width;

        line_L.SetActive(false);
        line_R.SetActive(false);
        line_U.SetActive(false);
        line_D.SetActive(false);
    }
}
