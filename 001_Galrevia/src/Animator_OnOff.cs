/*
 * Pauses the assigned Animator on press and resumes it on release by toggling its enabled flag.
 */
using UnityEngine;

public class Animator_OnOff : MonoBehaviour
{
    public Animator animatorToTurnOff;

    public void WhenPressed()
    {
        animatorToTurnOff.enabled = false;
    }

    public void WhenReleased()
    {
        animatorToTurnOff.enabled = true;
    }
}
