/*
 * Holds the two pieces of one cut gem and moves them: their rest local positions are recorded,
 * restored on reset with alpha 0, faded back in, then tweened 30 units apart in the direction each
 * piece's type names. The gem script calls SetUpInitialPiecesPosition first, ResetPiecesPosition
 * when hiding, then RunTweenAlpha and RunTweenPosition in that order.
 */
using UnityEngine;

public class P04_SeperatedGemScript_250_AL : MonoBehaviour
{
    public GameObject piece1SpriteObject;
    public GameObject piece2SpriteObject;
    /// <summary>
    /// Direction each piece moves when separating, read by ReturnTargetPositionForTweenPosition.
    /// </summary>
    public SeparatedType piece1Type;
    public SeparatedType piece2Type;
    public Vector3 initialPiece1Position;
    public Vector3 initialPiece2Position;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void SetUpInitialPiecesPosition()
    {
        initialPiece1Position = piece1SpriteObject.transform.localPosition;
        initialPiece2Position = piece2SpriteObject.transform.localPosition;
    }

    /// <summary>
    /// Adds 30 units on each named axis to the rest position. Single-direction cases set the other
    /// axis to 0 rather than keep it: TOP from (12, 5, 0) gives (0, 35, 0), while LEFT_TOP gives
    /// (-18, 35, 0). Z is always 0, and an undefined enum value logs and returns the zero vector.
    /// </summary>
    Vector3 ReturnTargetPositionForTweenPosition(SeparatedType in_separatedType, Vector3 in_initialPosition)
    {
        Vector3 temp_returnPosition = new Vector3();
        switch (in_separatedType)
        {
            case SeparatedType.TOP:
                temp_returnPosition = new Vector3(0, in_initialPosition.y + 30, 0);
                break;

            case SeparatedType.BOTTOM:
                temp_returnPosition = new Vector3(0, in_initialPosition.y - 30, 0);
                break;

            case SeparatedType.LEFT:
                temp_returnPosition = new Vector3(in_initialPosition.x - 30, 0, 0);
                break;

            case SeparatedType.RIGHT:
                temp_returnPosition = new Vector3(in_initialPosition.x + 30, 0, 0);
                break;

            case SeparatedType.LEFT_TOP:
                temp_returnPosition = new Vector3(in_initialPosition.x - 30, in_initialPosition.y + 30, 0);
                break;

            case SeparatedType.LEFT_BOTTOM:
                temp_returnPosition = new Vector3(in_initialPosition.x - 30, in_initialPosition.y - 30, 0);
                break;

            case SeparatedType.RIGHT_TOP:
                temp_returnPosition = new Vector3(in_initialPosition.x + 30, in_initialPosition.y + 30, 0);
                break;

            case SeparatedType.RIGHT_BOTTOM:
                temp_returnPosition = new Vector3(in_initialPosition.x + 30, in_initialPosition.y - 30, 0);
                break;
            default:
                Debug.Log("error in return target position");
                break;
        }
        return temp_returnPosition;
    }

    /// <summary>
    /// Alpha 0 keeps the pieces invisible until RunTweenAlpha fades them to 1.
    /// </summary>
    public void ResetPiecesPosition()
    {
        piece1SpriteObject.transform.localPosition = initialPiece1Position;
        piece2SpriteObject.transform.localPosition = initialPiece2Position;
        piece1SpriteObject.GetComponent<UI2DSprite>().alpha = 0;
        piece2SpriteObject.GetComponent<UI2DSprite>().alpha = 0;
    }

    public void RunTweenAlpha()
    {
        TweenAlpha.Begin(piece1SpriteObject, 0.5f, 1f, 0f);
        TweenAlpha.Begin(piece2SpriteObject, 0.5f, 1f, 0f);
    }

    /// <summary>
    /// Targets are computed from the recorded rest positions, not the current ones, so repeated
    /// calls aim at the same spot over 0.5 seconds.
    /// </summary>
    public void RunTweenPosition()
    {
        TweenPosition.Begin(piece1SpriteObject, 0.5f, ReturnTargetPositionForTweenPosition(piece1Type, initialPiece1Position));
        TweenPosition.Begin(piece2SpriteObject, 0.5f, ReturnTargetPositionForTweenPosition(piece2Type, initialPiece2Position));
    }

    public enum SeparatedType
    {
        TOP,
        BOTTOM,
        LEFT,
        RIGHT,
        LEFT_TOP,
        RIGHT_TOP,
        LEFT_BOTTOM,
        RIGHT_BOTTOM
    }
}
