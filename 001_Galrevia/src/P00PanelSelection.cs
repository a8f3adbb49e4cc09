using UnityEngine;

/// <summary>
/// Opening panel of the vertical multiplayer race: the player picks how many play (1 = easy with one
/// bot, 2 = medium, 3 = normal), the race's questions and ghosts are fetched, and when they have
/// come back the panel closes and the race starts.
/// </summary>
public class P00PanelSelection : MonoBehaviour
{
    public GameManagerP00_Vertical gameManager;
    public GameObject loadingObject;

    // This function is linked to by the selection buttons.
    public void ClickToSelectNumberOfPlayers(int in_number)
    {
        gameManager.setNumberOfPlayers(in_number);
        loadingObject.SetActive(true);
        gameManager.GETQuestion();
    }

    /// <summary>
    /// Called by the game manager once the questions and ghosts are in.
    /// </summary>
    public void returnedGET()
    {
        loadingObject.SetActive(false);
        gameObject.SetActive(false);
        gameManager.startGame();
    }
}
