/*
 * Shows a simple message panel by activating it and setting its label to the localized form of the
 * given text, and ClickToClose deactivates it again.
 */
using UnityEngine;

public class MessageBox : MonoBehaviour
{
    [SerializeField] private UILabel messageLabel;

    public void ShowMessage(string message)
    {
        gameObject.SetActive(true);

        if (messageLabel != null)
        {
            messageLabel.text = GameSetting.GetLocalizedString(message);
        }
    }

    public void ClickToClose()
    {
        gameObject.SetActive(false);
    }
}
