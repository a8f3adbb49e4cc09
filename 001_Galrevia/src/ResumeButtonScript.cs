using System;
using UnityEngine;

/// <summary>
/// Resume button of the pause menu: it resumes the game, then lets the game run what it needs after
/// a pause (onResumeCallback).
/// </summary>
public class ResumeButtonScript : MonoBehaviour
{
    public PanelPauseMenuScript pauseMenu;

    public Action onResumeCallback;

    void OnClick()
    {
        pauseMenu.ClickToResume();

        if (onResumeCallback != null)
        {
            onResumeCallback();
        }
    }
}
