/*
 * Test hook that hides an input container and shows a smart 2D message box with the typed title
 * and message. The container comes back when the box's first button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestGameMessageBox2 : MonoBehaviour
{
    public InputField titleInput;

    public InputField messageInput;

    public GameObject containerObject;

    public void SubmitMessage()
    {
        containerObject.SetActive(false);

        GameMessageBox messageBox = GameMessageBox
            .ShowSmartMessageBox2D(titleInput.text, messageInput.text, new GameMessageBox.OnClickCallback(CloseMessage));
    }

    public void CloseMessage(GameMessageBox e)
    {
        containerObject.SetActive(true);
    }
}
