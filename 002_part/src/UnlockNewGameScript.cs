using UnityEngine;

/// <summary>
/// "Share to unlock" panel for a new game: after the parent passes the parental gate, sharing
/// opens the share link and unlocks the game (unlockKey set to 1 in PlayerPrefs). Cancel just
/// closes the panel.
/// </summary>
public class UnlockNewGameScript : MonoBehaviour
{
    public GameObject unlockPanel;
    public string shareURL;
    public string unlockKey;

    public void ShareToSocialMedia()
    {
        Application.OpenURL(shareURL);

        PlayerPrefs.SetInt(unlockKey, 1);
        PlayerPrefs.Save();

        unlockPanel.SetActive(false);
    }

    public void OnClickCancelButton()
    {
        unlockPanel.SetActive(false);
    }
}
