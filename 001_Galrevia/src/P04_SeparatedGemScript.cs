/*
 * Handles one gem cut made of two sprite pieces. SetUpInitialPiecesPosition stores their resting
 * positions, and ResetPiecesPosition puts them back and makes them invisible. RunTweenAlpha then
 * fades them in, and RunTweenPosition moves each piece 30 units in the direction given by its
 * SeparatedType.
 */
using UnityEngine;

public class P04_SeparatedGemScript : MonoBehaviour {

	public GameObject piece1SpriteObject;
	public GameObject piece2SpriteObject;

	public SeparatedType piece1Type;
	public SeparatedType piece2Type;

	public Vector3 initialPiece1Position;
	public Vector3 initialPiece2Position;

	public enum SeparatedType{

		TOP,
		BOTTOM,
		LEFT,
		RIGHT,
		LEFT_TOP,
		RIGHT_TOP,
		LEFT_BOTTOM,
		RIGHT_BOTTOM
	}

	// Use this for initialization
	void Start () {

	}

	#region reset animations

	/// <summary>
	/// Must run while the pieces are at rest, since these values are what ResetPiecesPosition
	/// restores and what the tween targets are offset from.
	/// </summary>
	public void SetUpInitialPiecesPosition(){
		
		initialPiece1Position = piece1SpriteObject.transform.localPosition;
		initialPiece2Position = piece2SpriteObject.transform.localPosition;
	}

	/// <summary>
	/// Offsets the stored position by 30 units along each named direction. Any axis the direction
	/// does not name is set to 0 instead of kept, and z is always 0. For example, from (12, 5, 0),
	/// TOP gives (0, 35, 0) and RIGHT_BOTTOM gives (42, -25, 0).
	/// </summary>
	private Vector3 ReturnTargetPositionForTweenPosition(SeparatedType in_separatedType, Vector3 in_initialPosition){

		Vector3 outputVector = Vector3.zero;

		switch (in_separatedType) {

		case SeparatedType.TOP:
			
			outputVector = new Vector3 (0.0f, in_initialPosition.y + 30.0f, 0.0f);
			break;

		case SeparatedType.BOTTOM:

			outputVector = new Vector3 (0.0f, in_initialPosition.y - 30.0f, 0.0f);
			break;

		case SeparatedType.LEFT:

			outputVector = new Vector3 (in_initialPosition.x - 30.0f, 0.0f, 0.0f);
			break;

		case SeparatedType.RIGHT:

			outputVector = new Vector3 (in_initialPosition.x + 30.0f, 0.0f, 0.0f);
			break;

		case SeparatedType.LEFT_TOP:

			outputVector = new Vector3 (in_initialPosition.x - 30.0f, in_initialPosition.y + 30.0f, 0.0f);
			break;

		case SeparatedType.LEFT_BOTTOM:

			outputVector = new Vector3 (in_initialPosition.x - 30.0f, in_initialPosition.y - 30.0f, 0.0f);
			break;

		case SeparatedType.RIGHT_TOP:

			outputVector = new Vector3 (in_initialPosition.x + 30.0f, in_initialPosition.y + 30.0f, 0.0f);
			break;

		case SeparatedType.RIGHT_BOTTOM:

			outputVector = new Vector3 (in_initialPosition.x + 30.0f, in_initialPosition.y - 30.0f, 0.0f);
			break;

		default:

			Debug.Log ("error in return target position");
			break;
		}

		return outputVector;
	}

	public void ResetPiecesPosition(){
		
		piece1SpriteObject.transform.localPosition = initialPiece1Position;
		piece2SpriteObject.transform.localPosition = initialPiece2Position;

		// Alpha 0 hides the pieces so RunTweenAlpha fades them in from nothing.
		piece1SpriteObject.GetComponent<UI2DSprite> ().alpha = 0.0f;
		piece2SpriteObject.GetComponent<UI2DSprite> ().alpha = 0.0f;
	}

	public void RunTweenAlpha(){

		// Each piece fades toward alpha 1 over 0.5 seconds.
		TweenAlpha.Begin (piece1SpriteObject, 0.5f, 1.0f, 0.0f);
		TweenAlpha.Begin (piece2SpriteObject, 0.5f, 1.0f, 0.0f);
	}

	public void RunTweenPosition(){

		TweenPosition.Begin (piece1SpriteObject, 0.5f, ReturnTargetPositionForTweenPosition (piece1Type, initialPiece1Position));
		TweenPosition.Begin (piece2SpriteObject, 0.5f, ReturnTargetPositionForTweenPosition (piece2Type, initialPiece2Position));
	}
	#endregion
}
