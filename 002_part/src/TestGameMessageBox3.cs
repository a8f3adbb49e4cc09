/*
 * Test hook that hides an input container and shows a universal message box with the typed title
 * and message, using the default OK label and width. The container comes back when the button is
 * clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestGameMessageBox3 : MonoBehaviour
{
    public InputField titleInput;

    public InputField messageInput;

    public GameObject containerObject;

    public void SubmitMessage()
    {
        containerObject.SetActive(false);

        GameMessageBox messageBox = GameMessageBox
            .ShowSmartMessageBoxUniversal(titleInput.text, messageInput.text, new GameMessageBox.OnClickCallback(CloseMessage));
    }

    public void CloseMessage(GameMessageBox e)
    {
        containerObject.SetActive(true);
    }
}
