/*
 * Hides the input panel, shows a 2D announcement with the typed title and message, and shows the
 * panel again from the box's click callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestAnnouncementBox : MonoBehaviour
{

    public InputField titleInput;
    public InputField messageInput;
    public GameObject containerObject;

    public void SubmitAnnouncement()
    {
        containerObject.SetActive(false);
        // The integer Random.Range excludes its maximum, so the type is 1, 2 or 3.
        AnnouncementBox.ShowAnnouncementBox2D(Random.Range(1, 4), titleInput.text, messageInput.text, CloseAnnouncement);
    }

    public void CloseAnnouncement(GameMessageBox _gameMessageBox)
    {
        containerObject.SetActive(true);
    }
}
