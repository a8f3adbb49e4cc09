using UnityEngine;

/// <summary>
/// Sushimetry 502: a sushi piece that touches the bowl is served into it as a piece of the
/// same shape and sprite, and the served pieces of each shape are counted.
/// </summary>
public class P01_Sushimetry_K_502_ScriptManager : MonoBehaviour
{
    // Bowl copies of each shape, used in turn: circle, rectangle, square, triangle.
    public GameObject[] servedSushiCircleArray = new GameObject[5];
    public GameObject[] servedSushiRectangleArray = new GameObject[5];
    public GameObject[] servedSushiSquareArray = new GameObject[5];
    public GameObject[] servedSushiTriangleArray = new GameObject[5];

    public Sprite[] sushiCircleSpriteArray = new Sprite[4];
    public Sprite[] sushiRectangleSpriteArray = new Sprite[4];
    public Sprite[] sushiSquareSpriteArray = new Sprite[4];
    public Sprite[] sushiTriangleSpriteArray = new Sprite[4];

    // Parent the served pieces move under, so they travel with the bowl.
    public GameObject activatedServedSushiParent;

    public int totalUserCircleSushi;
    public int totalUserRectangleSushi;
    public int totalUserSquareSushi;
    public int totalUserTriangleSushi;

    /// <summary>
    /// Serves one piece; e.g. a circle with sprite 2 shows the next free circle copy in the bowl
    /// with sushiCircleSpriteArray[2]. Shapes other than these four are not served.
    /// </summary>
    public void GenerateSushiInBowl(P01_Sushimetry_K_SushiScript.ShapeType in_shapeType, int in_spriteID)
    {
        GameObject servedSushi;
        switch (in_shapeType)
        {
            case P01_Sushimetry_K_SushiScript.ShapeType.CIRCLE:
                servedSushi = servedSushiCircleArray[totalUserCircleSushi];
                servedSushi.GetComponent<UI2DSprite>().sprite2D = sushiCircleSpriteArray[in_spriteID];
                totalUserCircleSushi++;
                break;
            case P01_Sushimetry_K_SushiScript.ShapeType.RECTANGLE:
                servedSushi = servedSushiRectangleArray[totalUserRectangleSushi];
                servedSushi.GetComponent<UI2DSprite>().sprite2D = sushiRectangleSpriteArray[in_spriteID];
                totalUserRectangleSushi++;
                break;
            case P01_Sushimetry_K_SushiScript.ShapeType.SQUARE:
                servedSushi = servedSushiSquareArray[totalUserSquareSushi];
                servedSushi.GetComponent<UI2DSprite>().sprite2D = sushiSquareSpriteArray[in_spriteID];
                totalUserSquareSushi++;
                break;
            case P01_Sushimetry_K_SushiScript.ShapeType.TRIANGLE:
                servedSushi = servedSushiTriangleArray[totalUserTriangleSushi];
                servedSushi.GetComponent<UI2DSprite>().sprite2D = sushiTriangleSpriteArray[in_spriteID];
                totalUserTriangleSushi++;
                break;
            default:
                Debug.Log("error in generate sushi in bowl: " + in_shapeType.ToString());
                return;
        }

        servedSushi.SetActive(true);
        servedSushi.transform.parent = activatedServedSushiParent.transform;
        servedSushi.GetComponent<P01_Sushimetry_K_ServedSushiScript>().GenerateToSushiBowl();
        servedSushi.GetComponent<P01_Sushimetry_K_ServedSushiScript>().ActivateServedSushi();
    }
}
