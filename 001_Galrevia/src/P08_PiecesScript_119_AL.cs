/*
 * Tracks one board piece. A collider tagged "Player" entering its trigger makes the piece copy its
 * child label text and hand its GameObject to one of two game managers, chosen by flags.
 * SetIsRegisteredObject then sets the selection status and tints the sprite grey when registered,
 * white otherwise.
 */
using UnityEngine;

public class P08_PiecesScript_119_AL : MonoBehaviour 
{
	public enum pieceStatus
	{
		DESELECTED,
		SELECTED
	}

	/// <summary>
	/// These flags pick the manager. is_119AL is checked first, so if both are true only
	/// gameManager119AL gets the piece; if neither is true, nothing is registered.
	/// </summary>
	public bool is_119AL, is_133AL;
	public bool isRegisteredObject;
	public string piecesValue;
	public int piecesID;
	public pieceStatus currentStatus;

	public P08_GameManager_119_AL gameManager119AL;
	public P08_GameManager_133_AL gameManager133AL;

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

	void OnTriggerEnter2D(Collider2D in_collider2D)
	{
		if(in_collider2D.gameObject.tag.Equals ("Player"))
		{
			PiecesTriggered();
		}
	}

	void OnTriggerExit2D(Collider2D in_collider2D)
	{
		
	}

	public void PiecesTriggered()
	{
		// GetComponentInChildren also searches this object itself. The text is stored before
		// registering, so piecesValue already holds the current label when RegisterNewPiece runs.
		piecesValue = gameObject.GetComponentInChildren<UILabel>().text;

		if(is_119AL == true)
			gameManager119AL.RegisterNewPiece(gameObject);
		else if(is_133AL == true)
			gameManager133AL.RegisterNewPiece(gameObject);
	}

	public void SetPieceID(int in_ID)
	{
		piecesID = in_ID;
	}

	public void SetIsRegisteredObject(bool in_isRegistered)
	{
		isRegisteredObject = in_isRegistered;

		// Grey marks SELECTED and white marks DESELECTED, so status and tint always change
		// together here.
		if(in_isRegistered == true)
		{
			currentStatus = pieceStatus.SELECTED;
			gameObject.GetComponent<UI2DSprite>().color = Color.grey;
		}
		else
		{
			currentStatus = pieceStatus.DESELECTED;
			gameObject.GetComponent<UI2DSprite>().color = Color.white;
		}
	}

	public void ResetPiecesColor()
	{
		// Only the tint changes; currentStatus and isRegisteredObject keep their values.
		gameObject.GetComponent<UI2DSprite>().color = Color.white;
	}
}
