/*
 * Represents one hexagon piece that registers itself with a game controller when an object tagged
 * "Player" enters its 2D trigger. Before registering, it copies its child label text into
 * piecesValue, so the controller can read the value. Four flags choose which of four referenced
 * controllers receives the piece. Other code then calls SetIsRegisteredObject to switch the piece
 * between selected (grey) and deselected (white). ResetPiecesColor restores the white tint without
 * changing the stored state.
 */
using UnityEngine;

public class P08_HexagonPieces : MonoBehaviour
{
	public bool is_Ember_119;
	public bool is_Ember2_109;
	public bool is_Hive_133;
	public bool is_119;
	public bool is_133;
	public bool isRegisteredObject;
	public string piecesValue;
	public int piecesID;
	public pieceStatus currentStatus;
	public P08_ScriptManager hexagonScriptManagerObject;
	public P08_NumberHive_GameScript numberHiveScriptObject;
	public P08_GameManager_119 gameManager119;
	public P08_GameManager_133 gameManager133;

	public enum pieceStatus
	{
		DESELECTED,
		SELECTED
	}

	void Start ()
    {
		// Start always begins deselected and unregistered, overriding whatever values were set in
		// the inspector.
		currentStatus = pieceStatus.DESELECTED;
		isRegisteredObject = false;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnTriggerEnter2D(Collider2D in_collider2D)
	{
		if (in_collider2D.gameObject.tag == "Player")
        {
			PiecesTriggered ();
        }
	}

	void OnTriggerExit2D(Collider2D in_collider2D)
	{
		// Leaving the trigger does nothing, so a piece stays registered until other code clears
		// it.
		if (in_collider2D.gameObject.tag == "Player")
        {
			
		}
	}

	public void PiecesTriggered()
    {
		// The label text is read again on every trigger, so later label changes reach the
		// controller. This search also checks the piece's own GameObject before its children.
		piecesValue = this.gameObject.GetComponentInChildren<UILabel> ().text;
		// Only the first true flag in this order routes the piece. If no flag is set, piecesValue
		// still updates but no controller is told.
		if (is_Hive_133)
        {
			numberHiveScriptObject.RegisterNewPiece (this.gameObject);
        }
        else if (is_Ember2_109 || is_Ember_119)
        {
			hexagonScriptManagerObject.RegisterNewPiece (this.gameObject);
        }
		else if (is_119)
        {
			gameManager119.RegisterNewPiece (this.gameObject);
        }
		else if (is_133)
        {
			gameManager133.RegisterNewPiece (this.gameObject);
		}
    }

	public void SetPieceID(int in_ID)
    {
		piecesID = in_ID;
    }

	public void SetIsRegisteredObject(bool in_isRegistered)
    {
		isRegisteredObject = in_isRegistered;

		// The status and the tint always change together here, so grey means SELECTED and white
		// means DESELECTED.
		if (in_isRegistered)
        { 
			currentStatus = pieceStatus.SELECTED;
			this.gameObject.GetComponent<UI2DSprite> ().color = Color.grey;
		} 
		else
        {
			currentStatus = pieceStatus.DESELECTED;
			this.gameObject.GetComponent<UI2DSprite> ().color = Color.white;
		}
    }

	public void ResetPiecesColor()
    {
		// Only the tint changes here. currentStatus and isRegisteredObject keep their values.
		this.gameObject.GetComponent<UI2DSprite> ().color = Color.white;
    }
}
