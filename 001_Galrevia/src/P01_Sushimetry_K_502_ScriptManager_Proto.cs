using UnityEngine;

/// <summary>
/// Sushimetry 502 prototype: a sushi piece that touches the bowl is served into it as a piece of the
/// same shape and sprite, and the served pieces of each shape are counted. A hint hand comes back
/// when the player has not touched the belt for a while.
/// </summary>
public class P01_Sushimetry_K_502_ScriptManager_Proto : MonoBehaviour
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

    public GameObject hand;
    public float handDelay = 10f;
    // While handbool is set, handtimer counts up with the pointer released; at handDelay the hint
    // hand shows again. Touching the belt hides the hand and restarts the count.
    public bool handbool;
    public float handtimer;

    /// <summary>
    /// Serves one piece; e.g. a circle with sprite 2 shows the next free circle copy in the bowl
    /// with sushiCircleSpriteArray[2]. Shapes other than these four are not served.
    /// </summary>
    public void GenerateSushiInBowl(P01_Sushimetry_K_SushiScript_Proto.ShapeType in_shapeType, int in_spriteID)
    {
        GameObject servedSushi;
        switch (in_shapeType)
        {
            case P01_Sushimetry_K_SushiScript_Proto.ShapeType.CIRCLE:
                servedSushi = servedSushiCircleArray[totalUserCircleSushi];
                servedSushi.GetComponent<UI2DSprite>().sprite2D = sushiCircleSpriteArray[in_spriteID];
                totalUserCircleSushi++;
                break;
            case P01_Sushimetry_K_SushiScript_Proto.ShapeType.RECTANGLE:
                servedSushi = servedSushiRectangleArray[totalUserRectangleSushi];
                servedSushi.GetComponent<UI2DSprite>().sprite2D = sushiRectangleSpriteArray[in_spriteID];
                totalUserRectangleSushi++;
                break;
            case P01_Sushimetry_K_SushiScript_Proto.ShapeType.SQUARE:
                servedSushi = servedSushiSquareArray[totalUserSquareSushi];
                servedSushi.GetComponent<UI2DSprite>().sprite2D = sushiSquareSpriteArray[in_spriteID];
                totalUserSquareSushi++;
                break;
            case P01_Sushimetry_K_SushiScript_Proto.ShapeType.TRIANGLE:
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

    void Update()
    {
        if (!handbool)
        {
            return;
        }

        if (!Input.GetMouseButton(0))
        {
            handtimer += Time.deltaTime;
        }

        if (handtimer >= handDelay)
        {
            handbool = false;
            handtimer = 0f;
            hand.SetActive(true);
        }
    }
}
