using UnityEngine;

/// <summary>
/// Hexagon tile of the equation path game. Each tile holds one character of an equation (a digit,
/// an operator or "="); the finger passing over it hands it to the game, which selects it.
/// </summary>
public class HexScript : MonoBehaviour
{
    public enum state
    {
        DEFAULT,
        SELECTED
    }

    public state currentState = state.DEFAULT;
    public string myName;

    public GameManagerP_Hex gameManager;
    public GameObject selectedObject;

    public void setSelected(bool in_isSelected)
    {
        currentState = in_isSelected ? state.SELECTED : state.DEFAULT;

        if (selectedObject != null)
        {
            selectedObject.SetActive(in_isSelected);
        }
    }

    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            gameManager.hexComingIn(gameObject);
        }
    }

    void OnDragOver(GameObject draggedObject)
    {
        gameManager.hexComingIn(gameObject);
    }
}
