using UnityEngine;

/// <summary>
/// Slide-out tray of the system menu buttons. A tap on the tray's handle opens or closes it; the
/// menu closes it by force when a topic is picked or back is pressed.
/// </summary>
public class SystemMenuButtonTray : MonoBehaviour
{
    // Plays forward to open the tray and in reverse to close it.
    public UITweener trayTween;

    private bool isOpen;

    /// <summary>
    /// True while the tray is open.
    /// </summary>
    public bool CheckState()
    {
        return isOpen;
    }

    public void ForceClose()
    {
        if (!isOpen)
        {
            return;
        }

        isOpen = false;
        trayTween.PlayReverse();
    }

    void OnClick()
    {
        if (isOpen)
        {
            ForceClose();
        }
        else
        {
            isOpen = true;
            trayTween.PlayForward();
        }
    }
}
