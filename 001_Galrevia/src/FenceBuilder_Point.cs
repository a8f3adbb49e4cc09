/*
 * Sets up four edge lines around a point widget when it starts. They are placed on its left,
 * right, top and bottom edges, named L, R, U and D, sized to run along those edges, and then
 * hidden.
 */
using UnityEngine;

public class FenceBuilder_Point : MonoBehaviour
{
    GameObject container_Lines;
    public bool isChecked;
    public bool isEnclosed;
    public GameObject line_L;
    public GameObject line_R;
    public GameObject line_U;
    public GameObject line_D;

    void Start()
    {
        // The point's third child must hold the four lines as its first four children, in left,
        // right, up, down order.
        this.container_Lines = this.transform.GetChild(2).gameObject;

        this.line_L = this.container_Lines.transform.GetChild(0).gameObject;
        // Each offset is half the point's size, so a point 100 wide puts L at x=-50 and R at x=50.
        this.line_L.transform.localPosition = new Vector2(-(this.GetComponent<UIWidget>().width / 2), 0);
        this.line_L.name = "L";
        this.line_R = this.container_Lines.transform.GetChild(1).gameObject;
        this.line_R.transform.localPosition = new Vector2(+(this.GetComponent<UIWidget>().width / 2), 0);
        this.line_R.name = "R";
        this.line_U = this.container_Lines.transform.GetChild(2).gameObject;
        this.line_U.transform.localPosition = new Vector2(0, +(this.GetComponent<UIWidget>().height / 2));
        this.line_U.name = "U";
        this.line_D = this.container_Lines.transform.GetChild(3).gameObject;
        this.line_D.transform.localPosition = new Vector2(0, -(this.GetComponent<UIWidget>().height / 2));
        this.line_D.name = "D";

        var w = this.line_L.GetComponent<UIWidget>();
        // Every line is 10 thick: U and D get it as height, and L and R get it as width.
        var width = 10; this.line_D.GetComponent<UIWidget>().height = width;
        width = 10; this.line_U.GetComponent<UIWidget>().height = width;
        width = 10; this.line_R.GetComponent<UIWidget>().width = width;
             w.width = width;
        var h = this.line_L.GetComponent<UIWidget>();
        // L and R span the point's full height and U and D its full width, so together they
        // outline the widget.
        var height = this.GetComponent<UIWidget>().height; this.line_R.GetComponent<UIWidget>().height = height;
             h.height = height;
        var wh = this.line_U.GetComponent<UIWidget>();
        var widthheight = this.GetComponent<UIWidget>().width; this.line_D.GetComponent<UIWidget>().width = widthheight;
             wh.width = widthheight;

        this.line_L.SetActive(false);
        this.line_R.SetActive(false);
        this.line_U.SetActive(false);
        this.line_D.SetActive(false);
    }

    void Update()
    {

    }
}
