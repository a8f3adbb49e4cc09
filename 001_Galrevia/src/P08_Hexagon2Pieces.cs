using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Board tile whose label the manager collects; SetIsRegisteredObject is what switches it between
/// selected grey and normal colour.
/// </summary>
public class P08_Hexagon2Pieces : MonoBehaviour
{
	public bool isRegisteredObject;
	public string piecesValue;
	public int piecesID;

	public pieceStatus currentStatus;
	public valueStatus currentValueStatus;

	#region Gameobjects
	public P08_Hexagon2GameScript hexagonScriptManagerObject;
	#endregion

	#region Colors
	Color32 normalColor = new UnityEngine.Color32(156, 237, 225, 255);
	#endregion

	public enum pieceStatus
	{
		DESELECTED,
		SELECTED
	};

	public enum valueStatus
	{
		ISNUMBER,
		ISSYMBOL
	};


	// Use this for initialization
	void Start ()
	{
		currentStatus = pieceStatus.DESELECTED;
		isRegisteredObject = false;
	}

	// Update is called once per frame
	void Update ()
	{
		
	}

	void OnTriggerEnter2D (Collider2D in_collider2D)
	{
		// Only colliders tagged "Player" select a tile; anything else passing over it is ignored.
		if (in_collider2D.gameObject.tag == "Player")
		{
			PiecesTriggered();
		}
	}

	void OnTriggerExit2D (Collider2D in_collider2D)
	{
		if (in_collider2D.gameObject.tag == "Player")
		{
		}
	}

	//method to determine how to check pieces
	public void PiecesTriggered ()
	{
		// The label is read again on every touch, so a label changed after start is still the
		// value the manager receives.
		piecesValue = this.gameObject.GetComponentInChildren<UILabel>().text;
		this.hexagonScriptManagerObject.RegisterNewPiece(this.gameObject);
	}

	public void SetPieceID (int in_ID)
	{
		piecesID = in_ID;
	}

	//method to check whether this object is registered
	public void SetIsRegisteredObject (bool in_isRegistered)
	{
		isRegisteredObject = in_isRegistered;
		if (in_isRegistered)
		{
			currentStatus = pieceStatus.SELECTED;
			this.gameObject.GetComponent<UI2DSprite>().color = Color.grey;
		}
		else 
		{
			currentStatus = pieceStatus.DESELECTED;
			this.gameObject.GetComponent<UI2DSprite>().color = normalColor;
		}
	}

	//method to reset pieces to normal color
	public void ResetPiecesColor ()
	{
		// Only the colour is reset here; currentStatus and isRegisteredObject keep their values.
		this.gameObject.GetComponent<UI2DSprite>().color = normalColor;
	}

	//method to check whether this piece value is a symbol or a number
	public void SetValueStatus ()
	{
		piecesValue = this.gameObject.GetComponentInChildren<UILabel>().text;
		// Only "+", "-" and "*" count as operators; any other text, including an empty label or
		// "/", is marked as a number.
		if (piecesValue == "+" || piecesValue == "-" || piecesValue == "*")
		{
			currentValueStatus = valueStatus.ISSYMBOL;
		}
		else if (piecesValue != "+" && piecesValue != "-" && piecesValue != "*")
		{
			currentValueStatus = valueStatus.ISNUMBER;
		}
	}
}
